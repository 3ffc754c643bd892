/*
 * Takes a screenshot by rendering the dedicated screenshot camera into an offscreen texture of the
 * given size (default 1280 by 720). The image is encoded as a quality-80 JPG and written to the
 * platform data path.
 */
using UnityEngine;

using System.IO;
using VeerYeast;

public static class ScreenshotUtils
{
    private static Camera _Camera
    {
        get
        {
            return MonoSingleton<AppHierarchy>.Instance.ScreenshotCamera;
        }
    }

    private const int DEF_SCREENSHOT_WIDTH = 1280;
    private const int DEF_SCREENSHOT_HEIGHT = 720;
    private const string DEF_SCREENSHOT_FILE_NAME = "screenshot.jpg";

    /// <summary>
    /// 执行截图保存
    /// </summary>
    /// <returns>文件路径</returns>
    public static string ExecuteScreenshotSave(int width = DEF_SCREENSHOT_WIDTH, int height = DEF_SCREENSHOT_HEIGHT, string filename = DEF_SCREENSHOT_FILE_NAME)
    {
        byte[] bytes = ExecuteScreenshotToBytes(width, height);

        string path = Path.Combine(App.PlatformServiceSDK.NativeGetDataPath(), filename);

        File.WriteAllBytes(path, bytes);

        // Returns null if the file isn't there after writing; each call with the same file name
        // overwrites it.
        if (File.Exists(path))
        {
            return path;
        }
        else
        {
            return null;
        }
    }

    private static byte[] ExecuteScreenshotToBytes(int width = DEF_SCREENSHOT_WIDTH, int height = DEF_SCREENSHOT_HEIGHT)
    {
        var rt = new RenderTexture(width, height, 0);

        // Copies the main camera's field of view and sets the aspect from the target size, 1280 /
        // 720 ≈ 1.78 by default.
        _Camera.fieldOfView = Camera.main.fieldOfView;
        _Camera.enabled = true;
        _Camera.aspect = (float)width / (float)height;
        _Camera.targetTexture = rt;
        _Camera.Render();

        // ReadPixels reads from the active render texture, so it is set just before the read and
        // cleared after.
        RenderTexture.active = rt;

        var screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        RenderTexture.active = null;
        _Camera.targetTexture = null;
        // Disabled again so the camera renders only through the explicit Render call.
        _Camera.enabled = false;

        Object.Destroy(rt);

        byte[] bytes = screenShot.EncodeToJPG(80);
        Object.Destroy(screenShot);

        return bytes;
    }
}
