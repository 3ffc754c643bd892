using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Setup the test files share: the scene objects the scripts reach (the scene file is not in the
/// repository), a data folder of their own, the native app's helper class and the log.
/// </summary>
public static class TestSetup
{
    /// <summary>Points ZENDEBEX_DATA_PATH at a new folder under the temp folder and returns it.</summary>
    public static string NewDataPath(string prefix)
    {
        string path = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ZENDEBEX_DATA_PATH", path);
        return path;
    }

    /// <summary>
    /// What the player draws on and plays with: the content root, the two eye spheres, both video
    /// back ends, and the experience world canvas with its material.
    /// </summary>
    public static AppHierarchy PlayerObjects()
    {
        AppHierarchy hierarchy = AppHierarchy.Instance;
        hierarchy.ContentObjectRoot = new GameObject("ContentObjectRoot").transform;
        hierarchy.LeftSphere = Sphere("LeftSphere");
        hierarchy.RightSphere = Sphere("RightSphere");
        hierarchy.LegacyCtrl = new GameObject("LegacyMediaPlayerCtrl").AddComponent<LegacyMediaPlayerCtrl>();
        hierarchy.FFMPEGCtrl = new GameObject("FFMPEGMediaPlayerCtrl").AddComponent<FFMPEGMediaPlayerCtrl>();
        hierarchy.ExperienceWorldCanvasRoot = new GameObject("ExperienceWorldCanvasRoot").AddComponent<RectTransform>();
        hierarchy.ExperienceUguiGraphicMaterial = new Material(Shader.Find("UI/Default"));
        return hierarchy;
    }

    private static GameObject Sphere(string name)
    {
        GameObject sphere = new GameObject(name);
        sphere.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sphere"));
        sphere.AddComponent<SphereMirror>();
        return sphere;
    }

    /// <summary>What AppExpressModule.LoadModule reaches: the VR mode 2D panel and the main camera.</summary>
    public static Camera ExpressObjects()
    {
        AppHierarchy.Instance.VRMode2DPanelInst = new GameObject("VRMode2DPanel").AddComponent<VRMode2DPanel>();
        return MainCamera();
    }

    /// <summary>The main camera on the Google VR head.</summary>
    public static Camera MainCamera()
    {
        GameObject head = new GameObject("Head");
        head.AddComponent<GvrHead>();
        GameObject cam = new GameObject("Main Camera");
        cam.transform.SetParent(head.transform, false);
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    /// <summary>
    /// Makes className (a test's stand-in for the native app's helper class) the one
    /// AndroidPlatformService calls; returns the helper to put back.
    /// </summary>
    public static AndroidJavaClass UseNativeHost(string className)
    {
        // The service is made first, so the helper it sets up is the one put back afterwards.
        Assert.NotNull(App.PlatformServiceSDK);
        AndroidJavaClass oldHelper = AndroidSDK.HelperClass;
        AndroidSDK.HelperClass = new AndroidJavaClass(className);
        return oldHelper;
    }

    /// <summary>Runs action and returns what it logged (BelnoRex -> Debug -> Console).</summary>
    public static string CaptureLog(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter oldOut = Console.Out, oldErr = Console.Error;
        Console.SetOut(log);
        Console.SetError(log);
        try { action(); }
        finally { Console.SetOut(oldOut); Console.SetError(oldErr); }
        return log.ToString();
    }
}
