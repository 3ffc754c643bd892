using System;
using System.IO;
using System.Reflection;
using System.Threading;
using com.solbedex.veervr.unity;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

public class HostTests
{
    public static readonly string HostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Host"));

    /// <summary>
    /// The README's start with its own data folder and a free port; the samples are copied to dir
    /// with their media pointed at that port. editSettings, if given, changes the settings' text.
    /// </summary>
    public static HostProgram StartHost(out string dir, Func<string, string> editSettings = null)
    {
        PlayerLoop.Reset();
        dir = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string settings = File.ReadAllText(Path.Combine(HostDir, "settings.json"))
            .Replace("\"serverFolder\": \"server\"", "\"serverFolder\": " + Json(Path.Combine(HostDir, "server")))
            .Replace("\"resourcesPath\": \"../../Resources\"", "\"resourcesPath\": " + Json(Path.Combine(HostDir, "../../Resources")))
            .Replace("\"dataPath\": \"\"", "\"dataPath\": " + Json(Path.Combine(dir, "data")))
            .Replace("\"serverPort\": 18765", "\"serverPort\": 0");
        if (editSettings != null) settings = editSettings(settings);
        File.WriteAllText(Path.Combine(dir, "settings.json"), settings);
        // The scripts read the server's address once per process; each start here has its own server.
        typeof(HttpApiUtils).GetField("_baseUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // So are the lists registered with the playlist manager (an app's start has none).
        typeof(Singleton<PlaylistManager>).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        HostProgram host = HostProgram.Start(Path.Combine(dir, "settings.json"));
        foreach (string sample in Directory.GetFiles(Path.Combine(HostDir, "samples")))
        {
            File.WriteAllText(Path.Combine(dir, Path.GetFileName(sample)), File.ReadAllText(sample).Replace("http://127.0.0.1:18765/", host.Server.Url));
        }
        return host;
    }

    /// <summary>
    /// The README's start, driven frame by frame: the scene starts, the host hears OnPlayerInit two
    /// frames after Start, a photo sent as PlayContent plays, and quit unloads the modules.
    /// </summary>
    [Fact]
    public void StartPlayPhotoAndQuit()
    {
        string dir;
        HostProgram host = StartHost(out dir);
        try
        {
            host.Frames(2);
            Assert.DoesNotContain("native: OnPlayerInit", VEUnityHelper.Calls);
            host.Frames(1);
            Assert.Contains("native: OnPlayerInit", VEUnityHelper.Calls);

            host.Command("PlayContent " + Path.Combine(dir, "photo.json"));
            host.Frames(5);
            Assert.Equal(PlayerManager.EPlayerManagerState.PlayImage, PlayerManager.Instance.CurrentPlayerManagerState);
            Assert.IsType<PlayerControllerImage>(PlayerManager.Instance.CurrentCtrl);

            host.Command("quit");
            Assert.True(File.Exists(ContentDownloadUtilities.GetReplacedSeparatorDownloadRootPath() + "downloaded"));
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// An experience sent as PlayContent fetches its script and its scenes' thumbnails from the
    /// server and plays in the landscape panel: the first scene runs, the scene list shows both
    /// scenes and the progress bar follows the scene's timeline.
    /// </summary>
    [Fact]
    public void StartPlayExperience()
    {
        string dir;
        HostProgram host = StartHost(out dir);
        try
        {
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "experience.json"));
            FramesUntil(host, () => PlayerControllerExperience.CurrentExperienceSimpleInfo != null);
            host.Frames(30);

            Assert.Equal(PlayerManager.EPlayerManagerState.PlayExperience, PlayerManager.Instance.CurrentPlayerManagerState);
            Assert.Equal("s1", Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneUid);
            ExperienceLandscapePanel panel = Assert.IsType<ExperienceLandscapePanel>(MonoSingleton<AppExpressModule>.Instance.CurrentPanel);
            Assert.Equal(2, panel.SceneSelectionScrollView.GetComponentInChildren<EnhancedScroller>(true).NumberOfCells);
            Assert.True(panel.ContentProgressBar.ProgressBarSlider.value > 0f);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// Runs the host's frames (the player loop's without a host) until the condition holds, for at most 30 s:
    /// the server and the disk answer on other threads, later on a loaded machine.
    /// </summary>
    public static void FramesUntil(HostProgram host, Func<bool> condition)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < 30 && !condition())
        {
            if (host != null)
            {
                host.Frames(1);
            }
            else
            {
                PlayerLoop.RunFrame();
            }
            Thread.Sleep(5);
        }
    }

    /// <summary>A copy of the host's server folder, for files of a test's own.</summary>
    public static string ServerCopy()
    {
        string source = Path.Combine(HostDir, "server");
        string copy = Path.Combine(Path.GetTempPath(), "hostserver-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return copy;
    }

    private static string Json(string path)
    {
        return "\"" + path.Replace("\\", "\\\\") + "\"";
    }
}
