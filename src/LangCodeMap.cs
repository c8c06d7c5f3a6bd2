/*
 * Maps language names to two-letter codes through a static dictionary that is filled on first use.
 * GetCode looks a name up and returns null when the name is not listed.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LangCodeMap
{
	private LangCodeMap() {
	}

	/// <summary>
	/// Fills the table only while it is empty, so the entries are added once. "Unknown" maps to
	/// "en", and names such as "ChineseSimplified" are not listed.
	/// </summary>
	public static Dictionary<string, string> Map {
		get {
			if (_map.Count == 0) {
				_map.Add ("Afrikaans", "af");
				_map.Add ("Arabic", "ar");
				_map.Add ("Basque", "eu");
				_map.Add ("Belarusian", "be");
				_map.Add ("Bulgarian", "bg");
				_map.Add ("Catalan", "ca");
				_map.Add ("Chinese", "zh");
				_map.Add ("Czech", "cs");
				_map.Add ("Danish", "da");
				_map.Add ("Dutch", "nl");
				_map.Add ("English", "en");
				_map.Add ("Estonian", "et");
				_map.Add ("Faroese", "fo");
				_map.Add ("Finnish", "fi");
				_map.Add ("French", "fr");
				_map.Add ("German", "de");
				_map.Add ("Greek", "el");
				_map.Add ("Hebrew", "he");
				_map.Add ("Icelandic", "is");
				_map.Add ("Indonesian", "id");
				_map.Add ("Italian", "it");
				_map.Add ("Japanese", "ja");
				_map.Add ("Korean", "ko");
				_map.Add ("Latvian", "lv");
				_map.Add ("Lithuanian", "lt");
				_map.Add ("Norwegian", "nb");
				_map.Add ("Portuguese", "pt");
				_map.Add ("Romanian", "ro");
				_map.Add ("Russian", "ru");
				_map.Add ("SerboCroatian", "sr");
				_map.Add ("Slovenian", "sl");
				_map.Add ("Spanish", "es");
				_map.Add ("Swedish", "sv");
				_map.Add ("Thai", "th");
				_map.Add ("Turkish", "tr");
				_map.Add ("Ukrainian", "uk");
				_map.Add ("Vietnamese", "vi");
				_map.Add ("Unknown", "en");
				_map.Add ("Hungarian", "hu");
			}
			return _map;
		}
	}
	
	private static Dictionary<string, string> _map = new Dictionary<string, string> ();

	/// <summary>
	/// Returns null for an unlisted name, so GetCode("Chinese") gives "zh" but
	/// GetCode("ChineseSimplified") gives null. A null lang makes TryGetValue throw
	/// ArgumentNullException.
	/// </summary>
	public static string GetCode (string lang)
	{
		string ret;
		Map.TryGetValue (lang, out ret);
		return ret;
	}
}
