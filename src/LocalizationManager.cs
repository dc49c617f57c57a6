/*
 * Loads one language's XML string table into static dictionaries and serves lookups by key. init
 * runs once: it sets up the language list, the dictionaries and the cached temp keys, then calls
 * changeLanguage, which reads the language index from Loader.currentSettings and rebuilds the
 * tables. Most public entry points call init first if needed. The text table maps each "String"
 * element's key to its text, plus a placeholder for each temp key. Keys starting with "tip_" are
 * also copied into the tips table. Debug mode appends the key in braces to each value.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

//class to manage the languages an its texts
public static class LocalizationManager {
	static List<string> languages;
	//file with the texts
	static TextAsset localizedStringsFile;
	//xml to handle it
	static XmlDocument root;
	public static Dictionary<string, string> localizatedText;
	public static Dictionary<string, string> localizatedTips;
	public static int langCount;
	static bool initialized=false;
	static int currentLanguage=0;
	static List<string> tempKeys = new List<string>();
	static bool debugEnabled = false;

	public static void init() {
		if (initialized) {
			return;
		}
		initialized = true;

		// The order of this list defines the language index stored in the settings: 0 is es_ES and
		// 1 is en_US.
		languages = new List<string> () { "es_ES", "en_US" };
		localizedStringsFile = new TextAsset(); 
		localizedStringsFile = Loader.getLanguage ("en_US");
		root = new XmlDocument ();
		// A null resolver stops the parser from fetching external resources, such as DTDs, that
		// the file references.
		root.XmlResolver = null;
		root.LoadXml (localizedStringsFile.text);
		localizatedText = new Dictionary<string, string> ();
		localizatedTips = new Dictionary<string, string> ();

		// The temp keys are read once here, and each language load adds a placeholder for each of
		// them.
		tempKeys = Loader.getTempKeys ();

		langCount = languages.Count;

		changeLanguage();
	}
	public static int getcurrentLanguage(){
		return currentLanguage;
	}
	public static void changeLanguage(){
		currentLanguage = Loader.currentSettings.language;
		changeLanguage (currentLanguage);
	}

	static void changeLanguage(int index){
		if (!initialized) {
				init ();
		}
		currentLanguage = index;
		// The index wraps around. With two languages, 2 becomes 0 and -1 becomes 1.
		if (currentLanguage > languages.Count - 1) {
			currentLanguage = 0;
		} else if (currentLanguage < 0) {
			currentLanguage = languages.Count - 1;
		}

		localizedStringsFile = new TextAsset();
		localizedStringsFile = Loader.getLanguage (languages [currentLanguage]);
		root = new XmlDocument ();
		root.XmlResolver = null;
		root.LoadXml (localizedStringsFile.text);
		XmlNodeList nodeList = root.GetElementsByTagName ("String");
		// Both tables are cleared, then " " and "" are re-seeded to map to an empty string, so
		// looking them up never reaches getText's error path.
		localizatedText.Clear ();
		//no text is an space " "
		localizatedText.Add (" ", string.Empty);
		localizatedText.Add (string.Empty, string.Empty);
		//no tips
		localizatedTips.Clear ();
		foreach (XmlNode node in nodeList) {
			try {
				// Each element is read by position: its first attribute is the key and its second
				// child node holds the text. Add throws on a duplicate key, and the catch logs it,
				// so the first occurrence wins.
				localizatedText.Add (node.Attributes [0].Value, (node.ChildNodes [1].InnerText) + (debugEnabled ? " {" + node.Attributes [0].Value + "}" : string.Empty));
				// The prefix match ignores case, so "TIP_jump" also counts as a tip.
				if (node.Attributes [0].Value.ToLower ().StartsWith ("tip_")) {
					localizatedTips.Add (node.Attributes [0].Value, node.ChildNodes [1].InnerText + (debugEnabled ? " {" + node.Attributes [0].Value + "}" : string.Empty));
				}
			} catch (System.Exception e) {
				Debug.Log (node.Attributes [0].Value + " - " + e);
			}

		}

		if (tempKeys != null) {
			foreach (string key in tempKeys) {
				try {
					// A temp key already present in the file makes Add throw and is only logged,
					// so real text takes priority over the placeholder.
					localizatedText.Add (key, "-[TEMP_KEY]-" + (debugEnabled ? " {" + key + "}" : string.Empty));
				} catch (System.Exception e) {
					Debug.Log (e.ToString ());
				}
			}
		}

		Debug.Log( (debugEnabled ? "[DEBUG ENABLED]" : string.Empty) + "Language loaded: " + languages [currentLanguage] + " [" + currentLanguage + "]" );
	}

    //recoge el texto del label pasado
    public static string getText(string key)
    {
        // A missing key returns the literal "NULL" and logs an error instead of throwing.
        string value = "NULL";
        if (!initialized) init();
        try
        {
            value = localizatedText[key];
        }
        catch (System.Exception)
        {
            Debug.LogError("La clave '" + key + "' no existe");
        }

        return value;
    }

    //create a list with all the keys in the current language file.
    //can use a filter
    public static List<string> getKeys(string filter = null)
    {
        if (!initialized)
        {
            init();
        }
        List<string> keys = new List<string>();
        //create a list with all the keys and the keys added in code
        List<string> totalKeys = new List<string>();
        totalKeys.AddRange(localizatedText.Keys);
        // Temp keys already in localizatedText are not added twice.
        totalKeys.AddRange(Loader.getTempKeys().FindAll(key => !localizatedText.ContainsKey(key)));

        foreach (string key in totalKeys)
        {
            // The filter is a case-insensitive substring match. For example, "TIP" matches
            // "tip_jump", and a null filter returns every key.
            if (filter != null && key.ToLower().Contains(filter.ToLower()))
            {
                keys.Add(key);
            }
            else if (filter == null)
            {
                keys.Add(key);
            }
        }
        return keys;
    }
    //adding a tempKey will show "-[TEMP_KEY]-" in the language selected
    public static void addTempKey(string key)
    {
        tempKeys.Add(key);
        Loader.writeTempKey(key);
        // The placeholder is added without the debug suffix that changeLanguage would append.
        localizatedText.Add(key, "-[TEMP_KEY]-");
    }

    public static void setDebugKeys()
    {
        // The language is reloaded after the toggle so that every value gains or loses the key
        // suffix.
        debugEnabled = !debugEnabled;
        changeLanguage();
    }
}
