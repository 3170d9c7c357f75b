using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Define and store game localization for varios configurations.
/// </summary>
public class LocalizationManager
{
	/// <summary>
	/// Private instance so that there can be only one LocalizationManager.
	/// </summary>
	private static LocalizationManager instance;

	/// <summary>
	/// Filename of game localizations.
	/// </summary>
	private const string LOCALIZATION_FILENAME = "Localization";
	/// <summary>
	/// <para>Localization key within file for default (first to find) language.</para>
	/// </summary>
	private const string DEFAULT_LANGUAGE_CODE = "EN";

	/// <summary>
	/// Current language code; one of "EN", "RU", "CN".
	/// </summary>
	private string languageCode;

	/// <summary>
	/// Stores localizations relative to 'languageCode' code.
	/// </summary>
	private Dictionary<string, string> dictionary;
	/// <summary>
	/// Stores localization relative to 'DEFAULT_LANGUAGE_CODE' code.
	/// </summary>
	private Dictionary<string, string> defaultDictionary;

	/// <summary>
	/// Store whether corresponding key was ever requested.
	/// </summary>
	private Dictionary<string, bool> everBeenRequested;

	/// <summary>
	/// Initializes the <see cref="LocalizationManager"/> class and read all definitions from file.
	/// </summary>
	private LocalizationManager()
	{

        // The Steam language setting takes priority. The operating system language is used only
        // when Steam is unavailable. Any language outside EN/RU/CN falls back to EN.
        if (SteamManager.Initialized)
        {
            switch (SteamApps.GetCurrentGameLanguage())
            {
                case "english": languageCode = DEFAULT_LANGUAGE_CODE; break;
                case "russian": languageCode = "RU"; break;
                case "schinese": languageCode = "CN"; break;
                default: SteamDebug.Log("Undefined Current Game Language!"); languageCode = DEFAULT_LANGUAGE_CODE; break;
            }
            SteamDebug.Log("Language (" + SteamApps.GetCurrentGameLanguage() + ") to XML attribute (" + languageCode + ")");
        }
        else
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    languageCode = DEFAULT_LANGUAGE_CODE;
                    break;
                case SystemLanguage.Russian:
                    languageCode = "RU";
                    break;
                case SystemLanguage.ChineseSimplified:
                    languageCode = "CN";
                    break;
                default:
                    languageCode = DEFAULT_LANGUAGE_CODE;
                    break;
            }
            Debug.Log("NO STEAM CONNECTION. System language XML attribute : " + languageCode);
        }

		XmlDocument doc = new XmlDocument();
		// The "Localization" TextAsset must exist under Resources, otherwise .text is read on null
		// and construction fails.
		doc.LoadXml(LoadResource(LOCALIZATION_FILENAME).text);
		// Selects child elements of the root that carry a non-empty attribute named after the
		// language code. The element name becomes the key and the attribute value the text.
		XmlNodeList nodes = doc.DocumentElement.SelectNodes("*[@" + languageCode + "][@" + languageCode + " != \"\"]");
		Debug.Log("<b><color=blue>" + nodes.Count + " elements' " + languageCode + " localization is defined</color></b>");

		dictionary = new Dictionary<string, string>(nodes.Count);
		for (int i = 0; i < nodes.Count; i++) {
			// Dictionary.Add throws on a duplicate element name, so each key may appear only once
			// in the file.
			dictionary.Add(nodes[i].Name, nodes[i].Attributes[languageCode].InnerXml);
		}
		if (languageCode == DEFAULT_LANGUAGE_CODE) {
			defaultDictionary = dictionary;
		} else {
			nodes = doc.DocumentElement.SelectNodes("*[@" + DEFAULT_LANGUAGE_CODE + "][@" + DEFAULT_LANGUAGE_CODE + " != \"\"]");
			defaultDictionary = new Dictionary<string, string>(nodes.Count);
			for (int i = 0; i < nodes.Count; i++) {
				defaultDictionary.Add(nodes[i].Name, nodes[i].Attributes[DEFAULT_LANGUAGE_CODE].InnerXml);
			}
		}
		// At this point nodes holds the EN selection whenever the language is not EN, so the
		// tracked keys are those with default-language text.
		everBeenRequested = new Dictionary<string, bool>(nodes.Count);
		for (int i = 0; i < nodes.Count; i++) {
			everBeenRequested.Add(nodes[i].Name, false);
		}
	}

	/// <summary>
	/// Gets the single instance of the <see cref="LocalizationManager"/> class.
	/// </summary>
	/// <value>The current instance.</value>
	public static LocalizationManager Instance {
		get {
			if (instance == null) {
				instance = new LocalizationManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Get a file relatively to default 'Resources' directory.
	/// </summary>
	/// <returns>The resource file.</returns>
	/// <param name="resourceName">Name of the file in resources.</param>
	private TextAsset LoadResource(string resourceName)
	{
		return Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
	}

	/// <summary>
	/// Gets the local text.
	/// </summary>
	/// <returns>The local text.</returns>
	/// <param name="key">The key in XML file.</param>
	public string GetLocalText(string key)
	{
		string toReturn;
		bool temp;
		// Keys that are absent from the file are also recorded, so the never-requested count
		// covers only known keys. A null key makes the dictionary throw.
		if (everBeenRequested.TryGetValue(key, out temp)) {
			everBeenRequested[key] = true;
		} else {
			everBeenRequested.Add(key, true);
		}
		// This scans every tracked key on each call, and the result is used only in the log line.
		int notEver = everBeenRequested.Keys.Where(k => !everBeenRequested[k]).Count();
		// Falls back to the EN text when the current language has no entry, and to an empty string
		// when neither language has one.
		if (dictionary.TryGetValue(key, out toReturn) || defaultDictionary.TryGetValue(key, out toReturn)) {
			Debug.Log("<color=blue>\"" + key + "\" => " + toReturn + ". Never: " + notEver + "</color>");
			return toReturn;
		} else {
			Debug.Log("<color=blue>No localization found for key \"" + key + "\"; using empty string</color>");
			return string.Empty;
		}
	}
}
