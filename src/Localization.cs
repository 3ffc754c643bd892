/*
 * Loads one string table per configured language from CSV text assets in Awake, then chooses
 * Chinese or English in Start from the platform language id. Lookups go to the table named after
 * that language, and use the fallback table only when that table is absent.
 */
using System;
using System.Collections.Generic;
using Google.ProtocolBuffers;
using Veer.Protobuf.Json;
using Veer.Protobuf.Proto;
using VeerYeast;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using Veer.Sportsvision.Common;
using VeerYeast.Interface;
using Veer.Sportsvision;
using UnityEngine.UI;

[Serializable]
public class LocalizationTable {
    public string lang;
    public string langID;
    public TextAsset data;
}

public class Localization : MonoSingleton<Localization> {
	public LocalizationTable[] items;
	/// <summary>
	/// Maps a table name, matched against SystemLanguage names such as English, to its
	/// key-to-string table.
	/// </summary>
	Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
	public string fallbackLocale = "oversea";
	SystemLanguage _Language = SystemLanguage.English;

	void Awake () {
		int count = 0;
		for(int i=0 ;i<items.Length;i++) {
			Dictionary<string, string> langTable = new Dictionary<string, string>();
			// A repeated lang name, or a repeated key within one CSV, makes Dictionary.Add throw.
			dic.Add(items[i].lang, langTable);
			List<Dictionary<string,object>> rows = CSVReader.Read(items[i].data.text);
			for(int j = 0; j<rows.Count; j++) {
				// Rows with an empty key column are skipped and are not counted.
				if(String.IsNullOrEmpty(rows[j]["key"].ToString())) continue;
				langTable.Add(rows[j]["key"].ToString(), rows[j]["str"].ToString());
				count++;
			}
		}
		Debug.Log("Loaded " + dic.Count + " localizations, total "+count+" items");
	}

	void Start() {
        if(App.PlatformServiceSDK.NativeGetLanguageId().Contains("zh")) {
            _Language = SystemLanguage.Chinese;
        } else {
            _Language = SystemLanguage.English;
        }
	}

	string InstanceGetLocalizedString(string key) {
		if(String.IsNullOrEmpty(key)) {
			return String.Empty;
		}

		if(dic.ContainsKey(_Language.ToString())) {
			if(dic[_Language.ToString()].ContainsKey(key)) {
				string resString = dic[_Language.ToString()][key];
				// Turns the two-character sequence backslash-n stored in the CSV into a real line
				// break.
				return resString.Replace("\\n","\n");
			}
			// A key missing from an existing language table returns empty; the fallback table is
			// not tried.
			return String.Empty;
		} else {
			if(dic.ContainsKey(fallbackLocale)) {
				if(dic[fallbackLocale].ContainsKey(key)) {
					string resString = dic[fallbackLocale][key];
					return resString.Replace("\\n","\n");
				}
				return String.Empty;
			}
			return String.Empty;
		}
	}

	public static string GetLocalizedString(string key) {
		if(Localization.Instance == null) {
			BelnoRex.LogWarning("GetLocalizationString can only be called after Localization has been initialized (after Awake)");
			return String.Empty;	
		}

		return Localization.Instance.InstanceGetLocalizedString(key);
	}

    /// <summary>
    /// An empty result, whether from a missing key or a missing instance, is replaced by
    /// defaultStr.
    /// </summary>
    public static string GetLocalizedString(string key, string defaultStr) {
        string result = GetLocalizedString(key);
        if(String.IsNullOrEmpty(result)) {
            return defaultStr;
        }

        return result;
    }
}
