using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Texts/&lt;lang&gt; (one "key=value" per line, "\n" in a value is a line
/// break, lines starting with # are comments). English fills the keys a language lacks; a key found
/// nowhere is returned as it is.
/// </summary>
public static class TextManager {

	private static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

	public static string Lang {
		get { return Application.systemLanguage == SystemLanguage.French ? "fr" : "en"; }
	}

	public static string GetText(string key) {
		string text;
		Dictionary<string, string> table = Table(Lang);
		if(table != null && table.TryGetValue(key, out text)){
			return text;
		}
		table = Table("en");
		if(table != null && table.TryGetValue(key, out text)){
			return text;
		}
		return key;
	}

	// Loaded once per language; a missing file is looked for again on the next call.
	private static Dictionary<string, string> Table(string lang) {
		Dictionary<string, string> table;
		if(tables.TryGetValue(lang, out table)){
			return table;
		}
		TextAsset asset = Resources.Load("Texts/"+lang, typeof(TextAsset)) as TextAsset;
		if(asset == null){
			return null;
		}
		table = new Dictionary<string, string>();
		foreach(string raw in asset.text.Split('\n')){
			string line = raw.TrimEnd('\r');
			int eq = line.IndexOf('=');
			if(line.StartsWith("#") || eq <= 0){
				continue;
			}
			table[line.Substring(0, eq).Trim()] = line.Substring(eq+1).Replace("\\n", "\n");
		}
		tables[lang] = table;
		return table;
	}
}
