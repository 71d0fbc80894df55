/*
 * Keeps all profiles in a dictionary keyed by slot index, tracks the selected one and announces
 * every selection change through OnCurrentProfileChanged. The static constructor loads
 * profiles.bin from the persistent data path on first use, creating and selecting a default
 * profile in slot 0 when needed. Each newly selected profile gets Update before the signal fires;
 * SetProfile also saves, while adding and removing change memory only.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Profiles = System.Collections.Generic.Dictionary<int, Profile>;

public static class ProfileManager {
    #region Fields
    /// <summary>
    /// Created by its field initializer before the static constructor body runs, so LoadProfiles
    /// can already dispatch to it.
    /// </summary>
    public readonly static Assets.Scripts.Signals.Signal<Profile> OnCurrentProfileChanged = new Assets.Scripts.Signals.Signal<Profile>();

    private const string PROFILES_FILE_NAME = @"profiles.bin";

    private static Profile currentProfile;
    /// <summary>
    /// -1 means no slot is selected; SetProfile then stores into slot 0.
    /// </summary>
    private static int currentProfileIndex = -1;
    private static Profiles profilesDictionary;
    /// <summary>
    /// Set at the end of LoadProfiles so later calls return at once.
    /// </summary>
    private static bool isLoaded;   
    #endregion

    #region Properties
    public static Profile CurrentProfile {
        get {
            return currentProfile;
        }
    }

    public static bool HasSelectedProfile {
        get {
            return currentProfile != null;
        }
    }
    #endregion

    #region Methods
    static ProfileManager() {
        LoadProfiles();
    }

    public static void SetProfile(Profile aProfile) {
        if (aProfile == null || CurrentProfile == aProfile) {
            return;
        }

        currentProfile = aProfile;
        // With no selection the profile goes into slot 0; otherwise it replaces whatever is in the
        // selected slot.
        currentProfileIndex = currentProfileIndex >= 0 ? currentProfileIndex : 0;
        profilesDictionary[currentProfileIndex] = aProfile;
        
        currentProfile.Update();
        OnCurrentProfileChanged.Dispatch(aProfile);
        
        SaveProfiles();
    }

    public static void AddProfile(int anIndex, Profile aProfile) {
        if (aProfile == null) {
            return;
        }

        // Replacing the slot that holds the selected profile also selects the new one, with Update
        // and the signal, so the selection does not point at the replaced profile.
        if (profilesDictionary.ContainsKey(anIndex) &&
            profilesDictionary[anIndex] == currentProfile) {

            currentProfileIndex = anIndex;
            currentProfile = aProfile;
            
            currentProfile.Update();
            OnCurrentProfileChanged.Dispatch(aProfile);
        }

        profilesDictionary[anIndex] = aProfile;
    }

    public static void RemoveProfile(int anIndex) {
        // An unknown index returns null here, so with nothing selected the signal still fires with
        // null.
        if (currentProfile == GetProfileByIndex(anIndex)) {
            currentProfileIndex = -1;
            currentProfile = null;
            OnCurrentProfileChanged.Dispatch(null);
        }

        profilesDictionary.Remove(anIndex);
    }

    public static Profile GetProfileByIndex(int anIndex) {
        if (profilesDictionary.ContainsKey(anIndex)) {
            return profilesDictionary[anIndex];
        }

        return null;
    }

    public static bool SelectProfileByIndex(int anIndex) {
        if (profilesDictionary.ContainsKey(anIndex)) {
            Profile aProfile = profilesDictionary[anIndex];

            // Reselecting the current profile, or a slot holding null, changes nothing, yet the
            // method still returns true because the slot exists.
            if (aProfile != null && currentProfile != aProfile) {
                currentProfileIndex = anIndex;
                currentProfile = aProfile;
                
                currentProfile.Update();              
                OnCurrentProfileChanged.Dispatch(currentProfile);
            }

            return true;
        }

        return false;
    }

    public static void SaveProfiles() {
        XTDDebug.LogSystem("Saving profiles...");
        string aPath = Application.persistentDataPath;
        if (!Directory.Exists(aPath)) {
            Directory.CreateDirectory(aPath);
        }
        aPath += @"/" + PROFILES_FILE_NAME;
        XTDSerializer.SerializeObjectToFile(profilesDictionary, aPath);
    }

    public static void LoadProfiles() {
        // Load profiles only once
        if (isLoaded) {
            return;
        }
      
        XTDDebug.LogSystem("Loading profiles...");
        string aPath = Application.persistentDataPath + @"/" + PROFILES_FILE_NAME;
        // A result that is null or not this dictionary type leaves null here, which leads to a
        // fresh default profile.
        profilesDictionary = XTDSerializer.DeserializeObjectFromFile(aPath) as Profiles;
        
        if (profilesDictionary == null) {
            // Create the default one and add it
            XTDDebug.LogSystem("Creating default profile...");
            profilesDictionary = new Profiles();
            AddProfile(0, new Profile());
        }

        // Slot 0 is selected at startup; if the loaded data lacks it, a new profile fills it
        // first.
        if (GetProfileByIndex(0) != null) {
            SelectProfileByIndex(0);
        } else {
            AddProfile(0, new Profile());
            SelectProfileByIndex(0);
        }

        // Loaded confirmation
        isLoaded = true;
    }
    #endregion
}
