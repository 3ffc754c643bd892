/*
 * Inspector toggles for development and editor testing: process bar and world canvas scale, forced
 * orientation and view type, a user info asset, and local experience script options.
 */
using UnityEngine;
using VeerYeast;

public class DevTemp : MonoSingleton<DevTemp>
{
    [Header("TEST_RSY")]
    public bool bEnableProcessBar = true;
    public float bWorldCanvasScale = 0.07f;

    public bool bEditorTestScreenOrientationEnable = false;
    public ScreenOrientation EditorTestScreenOrientation = ScreenOrientation.Portrait;

    public bool bEditorTestViewTypeEnable = false;
    public EViewType EditorTestViewType = EViewType.Portrait;

    public TextAsset UserInfoTemp;

    public bool bUseLocalExperienceScript = false;

    public bool bSaveExperienceScript = false;

    public string LocalExperienceScript {
        get {
            return GetLocalExperienceScript ();
        }
    }

    /// <summary>
    /// Reads a fixed local file; if loading fails, the result is an empty string rather than null.
    /// </summary>
    string GetLocalExperienceScript()
    {
        string content;
        if (FileIOUtils.LoadTextFile ("/Users/admin/UnityProjects/Unity2017.2.0f3/ScriptJson/script1.json", out content)) {
            return content;
        }
        return string.Empty;
    }
}
