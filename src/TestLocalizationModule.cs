/*
 * Manual test scene for localization. Awake loads DataModule and LocalizationModule and caches
 * every Text found at that moment. The buttons log the current id, switch to LanguageInput, or
 * rewrite each cached Text with the string keyed by its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

public class TestLocalizationModule : MonoBehaviour
{
    /// <summary>
    /// Unknown is absent from LanguageIdMap, so Change Language with this default falls back to en.
    /// </summary>
    public SystemLanguage LanguageInput = SystemLanguage.Unknown;

    private Text[] _Texts;

    private void Awake()
    {
        Singleton<DataModule>.Instance.LoadModule();
        Singleton<LocalizationModule>.Instance.LoadModule();


        _Texts = FindObjectsOfType<Text>();
    }


    private void OnGUI()
    {
        if (GUILayout.Button("Show Current Language"))
        {
            BelnoRex.Log("Current Language : " + LocalizationModule.CurrentLanguageId);
        }


        if (GUILayout.Button("Change Language"))
        {
            LocalizationModule.SetLanguage(LanguageInput);
        }

        if (GUILayout.Button("Parse Localization"))
        {
            for (int i = 0; i < _Texts.Length; i++)
            {
                _Texts[i].text = LocalizationModule.GetLocalizedString(_Texts[i].gameObject.name);
            }
        }
    }
}
