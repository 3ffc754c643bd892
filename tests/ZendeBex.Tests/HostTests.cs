using System;
using System.IO;
using com.solbedex.veervr.unity;
using UnityEngine;
using VeerYeast;
using Xunit;

public class HostTests
{
    /// <summary>
    /// The README's start, driven frame by frame: the scene starts, the host hears OnPlayerInit two
    /// frames after Start, a photo sent as PlayContent plays, and quit unloads the modules.
    /// </summary>
    [Fact]
    public void StartPlayPhotoAndQuit()
    {
        PlayerLoop.Reset();
        string hostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Host"));
        string dir = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string settings = File.ReadAllText(Path.Combine(hostDir, "settings.json"))
            .Replace("\"serverFolder\": \"server\"", "\"serverFolder\": " + Json(Path.Combine(hostDir, "server")))
            .Replace("\"resourcesPath\": \"../../001_ZendeBex/Resources\"", "\"resourcesPath\": " + Json(Path.Combine(hostDir, "../../001_ZendeBex/Resources")))
            .Replace("\"dataPath\": \"\"", "\"dataPath\": " + Json(Path.Combine(dir, "data")))
            .Replace("\"serverPort\": 18765", "\"serverPort\": 0");
        File.WriteAllText(Path.Combine(dir, "settings.json"), settings);

        HostProgram host = HostProgram.Start(Path.Combine(dir, "settings.json"));
        try
        {
            host.Frames(2);
            Assert.DoesNotContain("native: OnPlayerInit", VEUnityHelper.Calls);
            host.Frames(1);
            Assert.Contains("native: OnPlayerInit", VEUnityHelper.Calls);

            string photo = Path.Combine(dir, "photo.json");
            File.WriteAllText(photo, File.ReadAllText(Path.Combine(hostDir, "samples/photo.json")).Replace("http://127.0.0.1:18765/", host.Server.Url));
            host.Command("PlayContent " + photo);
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
