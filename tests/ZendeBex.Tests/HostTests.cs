using System;
using System.IO;
using com.solbedex.veervr.unity;
using UnityEngine;
using VeerYeast;
using Xunit;

public class HostTests
{
    public static readonly string HostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Host"));

    /// <summary>
    /// The README's start with its own data folder and a free port; the samples are copied to dir
    /// with their media pointed at that port.
    /// </summary>
    public static HostProgram StartHost(out string dir)
    {
        PlayerLoop.Reset();
        dir = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string settings = File.ReadAllText(Path.Combine(HostDir, "settings.json"))
            .Replace("\"serverFolder\": \"server\"", "\"serverFolder\": " + Json(Path.Combine(HostDir, "server")))
            .Replace("\"resourcesPath\": \"../../001_ZendeBex/Resources\"", "\"resourcesPath\": " + Json(Path.Combine(HostDir, "../../001_ZendeBex/Resources")))
            .Replace("\"dataPath\": \"\"", "\"dataPath\": " + Json(Path.Combine(dir, "data")))
            .Replace("\"serverPort\": 18765", "\"serverPort\": 0");
        File.WriteAllText(Path.Combine(dir, "settings.json"), settings);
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

    private static string Json(string path)
    {
        return "\"" + path.Replace("\\", "\\\\") + "\"";
    }
}
