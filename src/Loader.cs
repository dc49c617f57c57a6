using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads and saves the settings, and gives the language files and the temporary localization keys.
/// Everything is loaded on first use; the files live in Application.persistentDataPath.
/// </summary>
public static class Loader {
	const string settingsFileName = "settings.xml";
	const string tempKeysFileName = "tempKeys.txt";

	static settings _currentSettings;

	/// <summary>
	/// Read from the settings file the first time it is asked for; with no file (or an unreadable one)
	/// it is a new settings with every default applied. Setting it to null makes the next read load
	/// the file again.
	/// </summary>
	public static settings currentSettings {
		get {
			if (_currentSettings == null) {
				_currentSettings = loadSettings ();
			}
			return _currentSettings;
		}
		set { _currentSettings = value; }
	}

	static string settingsPath { get { return Path.Combine (Application.persistentDataPath, settingsFileName); } }
	static string tempKeysPath { get { return Path.Combine (Application.persistentDataPath, tempKeysFileName); } }

	static settings loadSettings () {
		settings s = null;
		if (File.Exists (settingsPath)) {
			try {
				using (FileStream stream = File.OpenRead (settingsPath)) {
					s = (settings)new XmlSerializer (typeof(settings)).Deserialize (stream);
				}
			} catch (System.Exception e) {
				Debug.LogError ("Settings file could not be read, defaults used: " + e.Message);
				s = null;
			}
		}
		if (s == null) {
			s = new settings ();
			s.collectibles = new List<bool> ();
			s.playedinPRO = new List<bool> ();
			s.playedinCOOP = new List<bool> ();
			s.ResetAllSettingsByDefault ();
		}
		// The game indexes 16 collectibles and 10 levels in these lists.
		fill (ref s.collectibles, 16);
		fill (ref s.playedinPRO, 10);
		fill (ref s.playedinCOOP, 10);
		return s;
	}

	static void fill (ref List<bool> list, int count) {
		if (list == null) {
			list = new List<bool> ();
		}
		while (list.Count < count) {
			list.Add (false);
		}
	}

	public static void saveSettings (settings s) {
		Directory.CreateDirectory (Application.persistentDataPath);
		using (FileStream stream = File.Create (settingsPath)) {
			new XmlSerializer (typeof(settings)).Serialize (stream, s);
		}
	}

	/// <summary>
	/// The language file for a code such as "es_ES", read from Resources.
	/// </summary>
	public static TextAsset getLanguage (string code) {
		TextAsset file = Resources.Load<TextAsset> (code);
		if (file == null) {
			Debug.LogError ("Language file '" + code + "' not found");
		}
		return file;
	}

	/// <summary>
	/// The temporary localization keys, one a line in a file beside the settings; empty when there is none.
	/// </summary>
	public static List<string> getTempKeys () {
		List<string> keys = new List<string> ();
		if (File.Exists (tempKeysPath)) {
			foreach (string line in File.ReadAllLines (tempKeysPath)) {
				if (line.Trim ().Length > 0) {
					keys.Add (line.Trim ());
				}
			}
		}
		return keys;
	}

	public static void writeTempKey (string key) {
		Directory.CreateDirectory (Application.persistentDataPath);
		File.AppendAllText (tempKeysPath, key + System.Environment.NewLine);
	}
}
