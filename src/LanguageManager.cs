/*
 * Loads localized text from XML resources and serves it by group and keyword. The static
 * constructor reads the language list, which maps each language name to a resource name and always
 * includes English. It then loads the current language's file into textGroupsDictionary, a map
 * from group name to keyword-to-text maps. ChangeLanguage swaps the file, reloads the groups,
 * refreshes the UI font and only then raises onLanguageChanged, so listeners read the new text.
 * Lookups that miss return DEFAULT_TEXT instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public static class LanguageManager
{
	public const string DEFAULT_LANGUAGE_NAME = "English";

	public const string DEFAULT_TEXT = "NO TEXT";

	private const string LANGUAGES_FILE_NAME = "languages";

	private const string DEFAULT_LANGUAGE_FILE_NAME = "english";

	/// <summary>
	/// Starts as the default name, and ChangeLanguage only switches it to a name present in
	/// languagesDictionary.
	/// </summary>
	private static string language;

	/// <summary>
	/// Language name to resource file name, filled from the languages XML.
	/// </summary>
	public static Dictionary<string, string> languagesDictionary;

	/// <summary>
	/// Group name, then keyword, to text, for the current language only; rebuilt completely on each
	/// load.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> textGroupsDictionary;

	static LanguageManager()
	{
		// The dictionaries must exist before LoadLanguages runs, because it clears and fills them.
		LanguageManager.language = DEFAULT_LANGUAGE_NAME;
		LanguageManager.languagesDictionary = new Dictionary<string, string>();
		LanguageManager.textGroupsDictionary = new Dictionary<string, Dictionary<string, string>>();
		LanguageManager.LoadLanguages();
	}

	public static event LanguageManager.Callback onLanguageChanged;

	public static string CurrentLanguage
	{
		get
		{
			return LanguageManager.language;
		}
	}

	public static string[] GetAllGroups()
	{
		List<string> list = new List<string>();
		list.AddRange(LanguageManager.textGroupsDictionary.Keys);
		return list.ToArray();
	}

	public static string[] GetAllKeyWords(string aGroupName)
	{
		List<string> list = new List<string>();
		if (LanguageManager.textGroupsDictionary.ContainsKey(aGroupName))
		{
			list.AddRange(LanguageManager.textGroupsDictionary[aGroupName].Keys);
		}
		return list.ToArray();
	}

	public static string GetText(string aGroupName, string aKeyWord)
	{
		Dictionary<string, string> dictionary;
		string result;
		if (LanguageManager.textGroupsDictionary.TryGetValue(aGroupName, out dictionary) && dictionary.TryGetValue(aKeyWord, out result))
		{
			return result;
		}
		// An empty group or keyword falls through to DEFAULT_TEXT silently; only genuine misses
		// are logged.
		if (!string.IsNullOrEmpty(aGroupName) && !string.IsNullOrEmpty(aKeyWord))
		{
			XTDDebug.LogWarning(string.Format("Could not get text from group: {0} by key: {1} for {2} language! Returned as {3}", new object[]
			{
				aGroupName,
				aKeyWord,
				LanguageManager.language,
				DEFAULT_TEXT
			}));
		}
		return DEFAULT_TEXT;
	}

	public static string GetTextFormatted(string aGroupName, string aKeyWord, params object[] args)
	{
		// A missing entry yields DEFAULT_TEXT, which has no placeholders and passes through Format
		// unchanged.
		string text = LanguageManager.GetText(aGroupName, aKeyWord);
		try
		{
			return string.Format(text, args);
		}
		catch (Exception exception)
		{
			// For example, the text "{0} of {1}" with one argument makes Format throw; the failure
			// is logged and DEFAULT_TEXT is returned.
			XTDDebug.LogError(string.Format("LanguageManager.GetTextFormatted failed with Language:{0} GroupName:{1} KeyWord:{2} Text:{3} Exception:{4}. Returned result is {5}", new object[]
			{
				LanguageManager.language,
				aGroupName,
				aKeyWord,
				text,
				exception,
				DEFAULT_TEXT
			}));
		}
		return DEFAULT_TEXT;
	}

	public static void ChangeLanguage(string aLanguageName)
	{
		// Asking for the current language or an unknown name does nothing, so there is no reload
		// and no event.
		if (LanguageManager.language != aLanguageName && LanguageManager.languagesDictionary.ContainsKey(aLanguageName))
		{
			LanguageManager.language = aLanguageName;
			// Texts are reloaded before the event fires, so handlers such as
			// LocalizedObject.UpdateText already see the new groups.
			LanguageManager.LoadTextGroups();
			UIManager.UpdateFont();
			if (LanguageManager.onLanguageChanged != null)
			{
				LanguageManager.onLanguageChanged();
			}
		}
	}

	public static string[] GetLanguagesNames()
	{
		// Names come out in the dictionary's enumeration order.
		string[] array = new string[LanguageManager.languagesDictionary.Keys.Count];
		LanguageManager.languagesDictionary.Keys.CopyTo(array, 0);
		return array;
	}

	public static void LoadLanguages()
	{
		try
		{
			XTDDebug.LogSystem("Loading languages...");
			LanguageManager.languagesDictionary.Clear();
			// Seeded right after Clear, so English stays selectable even if the XML fails or lacks
			// it; an English element in the XML overwrites its file name.
			LanguageManager.languagesDictionary[DEFAULT_LANGUAGE_NAME] = DEFAULT_LANGUAGE_FILE_NAME;
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched during parsing.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(ResourcesManager.GetLocalization(LANGUAGES_FILE_NAME).text);
			XmlNode documentElement = xmlDocument.DocumentElement;
			if (documentElement != null)
			{
				foreach (XmlNode xmlNode in documentElement.ChildNodes)
				{
					LanguageManager.ReadLanguage(xmlNode);
				}
			}
			// Each reload of the language list also reloads the texts for the current language.
			LanguageManager.LoadTextGroups();
		}
		catch (Exception exception)
		{
			// Any failure is logged and swallowed, and the dictionaries keep whatever was filled
			// before the exception.
			XTDDebug.LogException(exception);
		}
	}

	private static string GetFullPath(string aFileName)
	{
		// For example, "english" becomes FULL_RESOURCES_LOCALIZATION_PATH + "/english.xml".
		return string.Format("{0}/{1}.xml", ResourcesManager.FULL_RESOURCES_LOCALIZATION_PATH, aFileName);
	}

	private static void ReadLanguage(XmlNode aLanguageNode)
	{
		// Skips comments, whitespace and childless elements. The element name is the language
		// name, and its first child's text is the resource name.
		if (aLanguageNode.NodeType != XmlNodeType.Element || !aLanguageNode.HasChildNodes)
		{
			return;
		}
		LanguageManager.languagesDictionary[aLanguageNode.Name] = aLanguageNode.FirstChild.InnerText;
	}

	private static void LoadTextGroups()
	{
		try
		{
			XTDDebug.LogSystem("Loading text groups...");
			// Cleared first, so a failed load leaves no text from the previous language and
			// lookups return DEFAULT_TEXT.
			LanguageManager.textGroupsDictionary.Clear();
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			// If the current language has no entry, the indexer throws and the catch below logs
			// it.
			xmlDocument.LoadXml(ResourcesManager.GetLocalization(LanguageManager.languagesDictionary[LanguageManager.language]).text);
			XmlNode documentElement = xmlDocument.DocumentElement;
			if (documentElement != null)
			{
				foreach (XmlNode xmlNode in documentElement.ChildNodes)
				{
					LanguageManager.ReadTextGroup(xmlNode);
				}
			}
		}
		catch (Exception exception)
		{
			XTDDebug.LogException(exception);
		}
	}

	private static void ReadTextGroup(XmlNode aTextGroupNode)
	{
		if (aTextGroupNode.NodeType != XmlNodeType.Element)
		{
			return;
		}
		Dictionary<string, string> dictionary;
		// Groups with the same name merge into one map, and later duplicate keywords overwrite
		// earlier ones.
		if (!LanguageManager.textGroupsDictionary.TryGetValue(aTextGroupNode.Name, out dictionary))
		{
			dictionary = new Dictionary<string, string>();
			LanguageManager.textGroupsDictionary[aTextGroupNode.Name] = dictionary;
		}
		foreach (XmlNode xmlNode in aTextGroupNode.ChildNodes)
		{
			// Childless entries are skipped. Each value is its first child's text, with the
			// two-character sequence backslash-n turned into a real line break.
			if (xmlNode.HasChildNodes)
			{
				dictionary[xmlNode.Name] = xmlNode.FirstChild.InnerText.Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// The parameterless signature that onLanguageChanged subscribers must match.
	/// </summary>
	public delegate void Callback();
}
