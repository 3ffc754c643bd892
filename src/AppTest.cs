/*
 * Editor test panel. Inspector fields choose server, native and content settings, and the methods
 * feed the chosen JSON text assets or message strings into PlatformMessage as if they came from
 * the native side.
 */
using VeerYeast;
using UnityEngine;
 
public class AppTest : GUITestBase
{
    static AppTest _Instance;
    /// <summary>
    /// Found lazily with FindObjectOfType and cached; with no AppTest in the scene it stays null
    /// and the search repeats on each access.
    /// </summary>
    public static AppTest Instance {
        get {
            if (_Instance == null) {
                _Instance = GameObject.FindObjectOfType<AppTest> ();
            }
            return _Instance;
        }
    }

    [Header("IN EDITOR TEST")]
    [Space]
    [Header("SERVER CONFIG")]
    public bool bTestServerUseStage;
    public bool bTestServerUseOverSea;
    public bool TestOversea;
    public bool TestEditorLogedIn;
    public string TestEditorToken;

    public bool TestNeedOnboarding;
    public bool TestDefaultVRMode;

    [Header("CONTENT CONFIG")]
    [Space]
    public EEntityType TestEntityType;
    public TextAsset TestContentVideoJson;
    public TextAsset TestContentPhotoJson;
    public TextAsset TestContentExperienceJson;

    public TextAsset TestRecommendVideoListJson;
    public TextAsset TestRecommendPhotoListJson;
    public TextAsset TestNextContentJson;

    public TextAsset TestContentLocalVideoJson;
    public TextAsset TestContentLocalPhotoJson;

    [Header("NATIVE CONFIG")]
    [Space]
    public string TestLanguageId = "en";
    public bool TestHasGyro = true;
    public string TestNativeSendMessage = "213,true,{}";

    /// <summary>
    /// Passes TestNativeSendMessage unchanged to UnityTaskCallback, so the string must be in the
    /// format that callback parses.
    /// </summary>
    public void Test_NativeSendMessage()
    {
        MonoSingleton<PlatformMessage>.Instance.UnityTaskCallback (TestNativeSendMessage);
    }


    /// <summary>
    /// Also runnable from the component's context menu. Each branch waits one frame before playing:
    /// local types go through PlayLocalContent and online ones through PlayContent. Types with no
    /// branch do nothing.
    /// </summary>
    [ContextMenu("EditorTest")]
    public void Test_EditorTest()
    {
        if (TestEntityType == EEntityType.LocalVideo) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                MonoSingleton<PlatformMessage>.Instance.PlayLocalContent (TestContentLocalVideoJson.text);
            }));
        } else if (TestEntityType == EEntityType.LocalVideoScreenshot) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                // Reuses the local video JSON, replacing every "LocalVideo" substring with
                // "LocalVideoScreenshot".
                MonoSingleton<PlatformMessage>.Instance.PlayLocalContent (TestContentLocalVideoJson.text.Replace ("LocalVideo", "LocalVideoScreenshot"));
            }));
        } else if (TestEntityType == EEntityType.Video) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                MonoSingleton<PlatformMessage>.Instance.PlayContent (TestContentVideoJson.text);
            }));
        } else if (TestEntityType == EEntityType.Image) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                MonoSingleton<PlatformMessage>.Instance.PlayContent (TestContentPhotoJson.text);
            }));
        } else if (TestEntityType == EEntityType.LocalImage) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                MonoSingleton<PlatformMessage>.Instance.PlayLocalContent (TestContentLocalPhotoJson.text);
            }));
        } else if (TestEntityType == EEntityType.LocalImageOrientation) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                // Sends exactly the same JSON as the LocalImage branch.
                MonoSingleton<PlatformMessage>.Instance.PlayLocalContent (TestContentLocalPhotoJson.text);
            }));
        } else if (TestEntityType == EEntityType.Experience) {
            StartCoroutine (CoroutineUtils.WaitForFrame (1, delegate {
                MonoSingleton<PlatformMessage>.Instance.PlayContent (TestContentExperienceJson.text);
            }));
        }
    }

    public void Test_ChangeToLandscape()
    {
        // Only sets the orientation that DevTemp holds for editor tests; nothing is rotated here.
        MonoSingleton<DevTemp>.Instance.EditorTestScreenOrientation = ScreenOrientation.LandscapeLeft;
    }

    public void Test_ChangeToPortrait()
    {
        MonoSingleton<DevTemp>.Instance.EditorTestScreenOrientation = ScreenOrientation.Portrait;
    }

    public void Test_ChangeToVRMode()
    {
    }
}
