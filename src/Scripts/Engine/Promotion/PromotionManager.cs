/*
 * Loads a list of promoted apps from a line-based text asset in Resources, attaches banner texture
 * names found in a Resources folder, and hands out banners for a chosen app or orientation. The
 * single shared instance is created on first access, and the entry list is parsed on the first
 * read of Promotions. Parsing matches banners before it returns, so each parsed entry already
 * holds its texture names. AvailableCount asks each entry whether it runs on the current platform
 * string and caches the total. Textures are loaded only when requested, by rebuilding their
 * resource path from the orientation and the stored name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Scripts.Engine.Promotion
{
    public class PromotionManager
    {
        /// <summary>
        /// Resource path of the text asset that lists one promotion per line, relative to a
        /// Resources folder and without extension.
        /// </summary>
        private const string OURAPPS_FILE_PATH = "Build/OurApps";
        /// <summary>
        /// Folder of banner textures, each named as orientation, underscore, name, for example
        /// tall_Foo.
        /// </summary>
        private const string BANNER_FILE_PATH = "Promotion/";

        private static PromotionManager instance;

        private List<PromotionEntry> promotions;
        /// <summary>
        /// The '=' splits a key from its value, and '|' splits a line into parameters.
        /// </summary>
        private readonly char[] valueSeparators = { '=' };
        private readonly char[] parameterSeparators = { '|' };

        /// <summary>
        /// -1 marks the count as not yet computed; once computed, the total is kept and never
        /// recalculated.
        /// </summary>
        private int availableCount = -1;

        public static PromotionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PromotionManager();
                }

                return instance;
            }
        }

        public int AvailableCount
        {
            get
            {
                if (availableCount < 0)
                {
                    availableCount = 0;
                    for (int i = 0; i < this.Promotions.Count; ++i)
                    {
                        // The entry is a struct: the answered copy is stored back, so Valid can
                        // read it.
                        PromotionEntry promotion = this.Promotions[i];
                        if (promotion.Available(ActivePlatform))
                        {
                            availableCount++;
                        }
                        this.Promotions[i] = promotion;
                    }
                }

                return availableCount;
            }
        }

        public List<PromotionEntry> Promotions
        {
            get
            {
                // If the asset is missing, ParsePromotions returns null, so the field stays null
                // and the next read tries to parse again.
                if (this.promotions == null)
                {
                    promotions = ParsePromotions();
                }

                return promotions;
            }
        }

        /// <summary>
        /// Maps the runtime platform to the keys the parser uses: Android gives "android" and
        /// iPhone player gives "ios". Any other platform gives its lowercased enum name, such as
        /// "windowseditor", which the parser never puts in an entry's platform list.
        /// </summary>
        public static string ActivePlatform
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return "android";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return "ios";
                }
                else
                {
                    return Application.platform.ToString().ToLower();
                }
            }
        }

        public Texture2D GetBannerTexture(BannerOrientation orientation, string appName, bool returnRandomFallback = true)
        {
            if (promotions == null)
            {
                ParsePromotions();
            }
            if (appName != null)
            {
                for (int i = 0; i < this.Promotions.Count; i++)
                {
                    PromotionEntry promo = this.Promotions[i];
                    // The name comparison is exact and case-sensitive. If a matching entry has no
                    // texture for this orientation, the loop goes on to later entries with the
                    // same name.
                    if (promo.name == appName)
                    {
                        List<string> names;
                        bool success = promo.PromotionTextures.TryGetValue(orientation, out names);
                        if (success && names.Count > 0)
                        {
                            // The integer Random.Range excludes its upper bound, so any index from
                            // 0 to Count-1 can be picked. The path is the folder, the lowercased
                            // orientation, an underscore and the stored name, so Tall and "Foo"
                            // give "Promotion/tall_Foo".
                            string name = names[Random.Range(0, names.Count)];
                            return Resources.Load<Texture2D>(BANNER_FILE_PATH + orientation.ToString().ToLower() + "_" + name);
                        }
                    }
                }
            }

            // Reached when appName is null, when no entry has that name, or when none of those
            // entries has a texture of this orientation.
            Debug.LogError("Failed to return any banner texture! " + orientation + " Appname: " + appName);
            return null;
        }

        List<PromotionEntry> ParsePromotions(string filePath = OURAPPS_FILE_PATH)
        {
            TextAsset databaseFile = Resources.Load<TextAsset>(filePath);
        
            if (databaseFile == null)
            {
                Debug.LogError("Failed to parse file: TextAsset 'Assets/Resources/" + filePath + "' not found!");
                return null;
            }
            List<PromotionEntry> outPromos = new List<PromotionEntry>();

            StringReader reader = new StringReader(databaseFile.text);

            string line = reader.ReadLine();

            int lineIndex = 0;
            // lineIndex is 1-based and counts every line, blank ones included, so log messages and
            // the entry's stored index match the file line.
            while (line != null)
            {
                lineIndex++;

                string[] parameters = line.Split(parameterSeparators);
                Dictionary<string, string> attributes = new Dictionary<string, string>();

                foreach (string str in parameters)
                {
                    // Splitting into at most two parts keeps any later '=' in the value: "a=b=c"
                    // gives key "a" and value "b=c".
                    string[] values = str.Split(valueSeparators, 2);
                    
                    string key  = values[0];
                    // When a key repeats on a line, the first value is kept and later ones are
                    // ignored.
                    if(!attributes.ContainsKey(key))
                    {                        
                        // A parameter without '=' is still stored with an empty value, so it
                        // counts toward the three-key minimum.
                        if (values.Length < 2)
                        {
                            Debug.LogWarning("Failed to parse parameter in line:\n" + line);
                            attributes.Add(key, string.Empty);
                        }
                        else
                        {
                            string value = values[1];
                            attributes.Add(key, value);
                        }
                    }
                }

                // A line needs at least three distinct keys. A blank line yields a single empty
                // key, so it is rejected here with an error.
                if (attributes.Count > 2)
                {
                    string name = string.Empty;
                    // On a miss, TryGetValue sets name to null. The entry is still created with a
                    // null name after the error is logged; the same applies to url.
                    if (!attributes.TryGetValue("name", out name))
                    {
                        Debug.LogError(string.Format("Promotion: Line {0}, entry has no name defined!", lineIndex));
                    }

                    string url = string.Empty;
                    if (!attributes.TryGetValue("url", out url))
                    {
                        Debug.LogError(string.Format("Promotion: Line {0}, entry '{1}' has no URL defined!", lineIndex, name));
                    }

                    string bool_str = string.Empty;
                    List<string> availablePlatforms = new List<string>();

                    // ANDROID
                    if (attributes.TryGetValue("android", out bool_str) && bool_str == "true")
                    {
                        availablePlatforms.Add("android");
                    }

                    // IOS
                    if (attributes.TryGetValue("ios", out bool_str) && bool_str == "true")
                    {
                        availablePlatforms.Add("ios");
                    }

                    var promotion = new PromotionEntry(name, url, lineIndex, availablePlatforms);
                    outPromos.Add(promotion);
                }
                else
                {
                    Debug.LogError(string.Format("Promotion: Line {0} failed to be parsed; too few parameters given!", lineIndex));
                }

                line = reader.ReadLine();
            }

            // Banners are matched only after every line has been read, because each texture goes
            // to the first matching entry in file order.
            InitBanners(outPromos);
            return outPromos;
        }

        void InitBanners(List<PromotionEntry> promotions)
        {
            var banners = Resources.LoadAll<Texture>(BANNER_FILE_PATH);

            if (banners.Length > 0)
            {
                for (int i = banners.Length - 1; i >= 0; i--)
                {
                    var tex = banners[i];
                    var splittedTexName = tex.name.Split('_');
                    // A name with no underscore, or with more than one, fails this check, so the
                    // app part of a texture name can't contain '_'.
                    if (splittedTexName.Length == 2)
                    {
                        string texName = splittedTexName[1];
                        // Any prefix other than "tall", compared case-insensitively, is taken as
                        // Wide.
                        BannerOrientation orient = splittedTexName[0].ToLower() == "tall" ? BannerOrientation.Tall : BannerOrientation.Wide;
                        for (int j = 0; j < promotions.Count; j++)
                        {
                            PromotionEntry promo = promotions[j];
                            // This is a substring test, and the first entry in file order that
                            // matches takes the texture. For example, "wide_FooHD" goes to an
                            // entry named "Foo". An entry without a name takes none.
                            if (!string.IsNullOrEmpty(promo.name) && texName.Contains(promo.name))
                            {
                                // A new orientation gets a one-element list, and a name already
                                // listed under that orientation isn't added again.
                                if (!promo.PromotionTextures.ContainsKey(orient))
                                {
                                    promo.PromotionTextures.Add(orient, new List<string> { texName });
                                }
                                else if (!promo.PromotionTextures[orient].Contains(texName))
                                {
                                    promo.PromotionTextures[orient].Add(texName);
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Can't split banner texture name: " + tex.name);
                    }

                }
            }
            else
            {
                Debug.LogError("No banner images found at: " + BANNER_FILE_PATH);
            }
        }

        /// <summary>
        /// Picks uniformly among entries that have at least one texture for the orientation. At
        /// least one such entry must exist: with an empty list, Random.Range(0, 0) returns 0 and
        /// indexing the list throws.
        /// </summary>
        internal PromotionEntry GetRandomPromotionWithBanner(BannerOrientation orientation)
        {
            List<PromotionEntry> promosWithBannersOfType = new List<PromotionEntry>();
            for (int i = 0; i < Promotions.Count; i++)
            {
                PromotionEntry p = Promotions[i];
                if (p.PromotionTextures.ContainsKey(orientation))
                {
                    promosWithBannersOfType.Add(p);
                }
            }
            return promosWithBannersOfType[Random.Range(0, promosWithBannersOfType.Count)];
        }
    }
}
