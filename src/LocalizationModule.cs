/*
 * Chooses the UI language and serves translated strings from a JSON resource. LocalizationConfig
 * lazily builds the supported ids and a map from Unity's SystemLanguage to ids. LoadModule reads
 * the device language from the platform SDK, normalizes it and calls SetLanguage, which loads
 * Localization/<id> from Resources into the singleton's JSON. The static lookup methods then read
 * keys from that JSON and fall back to a default string whenever nothing is loaded, the key is
 * missing or the value is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;

public static class LocalizationConfig
{
    public const string LocalizationFileFolderPath = "Localization/";

    public const string EN = "en";
    public const string ZH = "zh_CN";
    public const string JA = "ja";
    public const string ES = "es";

    public const SystemLanguage DefaultLanguage = SystemLanguage.English;
    public const string DefaultLanguageId = "en";

    private static List<string> _SupportedLanguageId = null;

    /// <summary>
    /// The list is built on first read and cached. It holds en and zh_CN plus the default id passed
    /// through AddIfNotContain, so ja and es from LanguageIdMap fail the support check in
    /// SetLanguage.
    /// </summary>
    public static List<string> SupportedLanguageId
    {
        get
        {
            if (_SupportedLanguageId == null)
            {
                _SupportedLanguageId = new List<string>();
                _SupportedLanguageId.Add(EN);
                _SupportedLanguageId.Add(ZH);
                _SupportedLanguageId.AddIfNotContain(LocalizationConfig.DefaultLanguageId);
            }

            return _SupportedLanguageId;
        }    
    }

    private static Dictionary<SystemLanguage , string> _LanguageIdMap = null;

    /// <summary>
    /// All three Chinese variants map to zh_CN. SetLanguage(SystemLanguage.Japanese) resolves ja
    /// here and then falls back to en because ja is not supported.
    /// </summary>
    public static Dictionary<SystemLanguage, string> LanguageIdMap
    {
        get
        {
            if (_LanguageIdMap == null)
            {
                _LanguageIdMap = new Dictionary<SystemLanguage, string>();
                _LanguageIdMap.Add(SystemLanguage.English, LocalizationConfig.EN);
                _LanguageIdMap.Add(SystemLanguage.Chinese, LocalizationConfig.ZH);
                _LanguageIdMap.Add(SystemLanguage.ChineseSimplified, LocalizationConfig.ZH);
                _LanguageIdMap.Add(SystemLanguage.ChineseTraditional , LocalizationConfig.ZH);
                _LanguageIdMap.Add(SystemLanguage.Spanish, LocalizationConfig.ES);
                _LanguageIdMap.Add(SystemLanguage.Japanese, LocalizationConfig.JA);
            }

            return _LanguageIdMap;
        }
    }

}

public class LocalizationModule : Singleton<LocalizationModule> , IModule
{

    // data

    private JSONObject _LocalizationJson;

    /// <summary>
    /// The value is null until the first SetLanguage that finds its file, and a later missing file
    /// leaves the previous value.
    /// </summary>
    public static string CurrentLanguageId
    {
        get;
        private set;
    }

    #region method

    public void LoadModule()
    {
        // The native id is lowercased and matched by substring, with zh checked first. For
        // example, zh-tw becomes zh_CN and en-gb becomes en, while ja-jp is kept as it is, fails
        // the support check and ends as en.
        string targetLanguageId = App.PlatformServiceSDK.NativeGetLanguageId().ToLower();

        if (targetLanguageId.Contains("zh"))
        {
            targetLanguageId = "zh_CN";
        }
        else if (targetLanguageId.Contains("en"))
        {
            targetLanguageId = "en";
        }

        if (!LocalizationConfig.SupportedLanguageId.Contains(targetLanguageId))
        {
            targetLanguageId = LocalizationConfig.DefaultLanguageId;
        }

        // Passing false keeps this device-derived choice out of the saved config.
        SetLanguage(targetLanguageId, false );
    }

    public static void SetLanguage(SystemLanguage targetLanguage, bool bSaveConfig = false)
    {
        // Languages absent from the map, such as SystemLanguage.Unknown, take English's id, en.
        string targetLanguageId = !LocalizationConfig.LanguageIdMap.ContainsKey(targetLanguage) ? LocalizationConfig.LanguageIdMap[SystemLanguage.English] : LocalizationConfig.LanguageIdMap[targetLanguage];

        SetLanguage(targetLanguageId, bSaveConfig);
    }

    public static void SetLanguage(string targetLanguageId, bool bSaveConfig = false)
    {

        if (!LocalizationConfig.SupportedLanguageId.Contains(targetLanguageId))
        {
            targetLanguageId = LocalizationConfig.DefaultLanguageId;
        }

        string localizationFilePath = GetLocalizationFilePath(targetLanguageId);
        TextAsset txtAsset = Resources.Load<TextAsset>(localizationFilePath);
        if (txtAsset == null)
        {
                BelnoRex.LogError(" LocalizationModule can not get localization file : " + localizationFilePath);
                return;
        }

        // A null parse result is only logged and execution continues, so the stored JSON becomes
        // null and every lookup returns its default.
        JSONObject localizationJson = JSONObject.Create(txtAsset.text, -2, false, false);
        if (localizationJson == null)
        {
            BelnoRex.LogError(" LocalizationModule parse localization json failed : " + localizationFilePath );
        }

        BelnoRex.Log(" LocalizationModule set localization language success : " + targetLanguageId);

        // The current id and the JSON are both set here, after loading, whether or not the parse
        // error above was logged; a missing file keeps the previous language.
        CurrentLanguageId = targetLanguageId;

        Instance._LocalizationJson = localizationJson;

        //save config
        if (bSaveConfig)
        {
            // The chosen id is stored under the language key of the global config only when the
            // caller asks for it.
            DataModule.SetString("config/global_config.json", "language", targetLanguageId,true);
        }
    }

    private static string GetLocalizationFilePath(string languageId)
    {
        return LocalizationConfig.LocalizationFileFolderPath + languageId;
    }

    public void UnloadModule()
    {
    }



    /// <summary>
    /// GetLocalizedString(key)
    /// 获取本地化字符串
    /// </summary>
    public static string GetLocalizedString(string key , string def = "UNKNOW")
    {
        // Each miss returns def: no JSON loaded, key absent, or a null or empty value. An
        // untranslated key therefore shows as UNKNOW unless the caller passes another default.
        if (Instance._LocalizationJson == null)
        {
            return def;
        }

        if (!Instance._LocalizationJson.HasField(key))
        {
            return def;
        }

        string text = (string)Instance._LocalizationJson[key];

        return string.IsNullOrEmpty(text) ? def : text;
    }

    public static string GetLocalizedIntString(string key, int number, string def = "UNKNOW")
    {
        if (Instance._LocalizationJson == null)
        {
            return def;
        }

        if (!Instance._LocalizationJson.HasField(key))
        {
            return def;
        }

        string text = def;


        // An array value holds singular and plural forms: a number of 0 or 1 picks entry 0 and any
        // other number picks entry 1. With ["{0} view", "{0} views"], 1 gives 1 view, 0 gives 0
        // view and 3 gives 3 views.
        if (Instance._LocalizationJson[key].IsArray)
        {
            if (number == 1 || number == 0)
            {
                text = (string)Instance._LocalizationJson[key][0];
            }
            else
            {
                text = (string)Instance._LocalizationJson[key][1];
            }        
        }
        else
        {
            text = (string)Instance._LocalizationJson[key];
        }

        text = string.IsNullOrEmpty(text) ? def : text;

        // The placeholder is replaced in plain string values and in the default text as well.
        return text.Replace("{0}", number.ToString());
    }

    /// <summary>
    /// 
    /// bPlural => "admin", "admins" => admins
    /// !bPlural => "admin", "admins" => admin
    /// </summary>
    public static string GetLocalizedIntString(string key, string numberStr,bool bPlural , string def = "UNKNOW")
    {
        if (Instance._LocalizationJson == null)
        {
            return def;
        }

        if (!Instance._LocalizationJson.HasField(key))
        {
            return def;
        }

        string text = def;


        // The caller picks the form through bPlural instead of a count, and numberStr is inserted
        // verbatim, so preformatted text such as 1.2K can be shown.
        if (Instance._LocalizationJson[key].IsArray)
        {
            if (!bPlural)
            {
                text = (string)Instance._LocalizationJson[key][0];
            }
            else
            {
                text = (string)Instance._LocalizationJson[key][1];
            }
        }
        else
        {
            text = (string)Instance._LocalizationJson[key];
        }

        text = string.IsNullOrEmpty(text) ? def : text;

        return text.Replace("{0}", numberStr);
    }

    #endregion

}
