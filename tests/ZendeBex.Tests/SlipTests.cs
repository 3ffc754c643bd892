using com.solbedex.veervr.unity;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

/// <summary>
/// Slips seen when the jobs were run from the host's start, each run there with server files of
/// its own.
/// </summary>
public class SlipTests
{
    // A copy of the host's server folder; the host's settings point at it.
    private static string ServerCopy(out Func<string, string> editSettings)
    {
        string server = HostTests.ServerCopy();
        editSettings = s => s.Replace(Path.Combine(HostTests.HostDir, "server"), server);
        return server;
    }

    private static void Write(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>
    /// An experience whose video scene has three qualities plays the highest the device takes;
    /// picking the lowest loads its stream where the play was, hides the scene's objects until it
    /// buffers, then shows them again. Picking the quality already playing loads nothing.
    /// </summary>
    [Fact]
    public void AQualityPickedInAnExperienceLoadsItsStreamWhereThePlayWas()
    {
        Func<string, string> edit;
        string server = ServerCopy(out edit);
        string dir;
        HostProgram host = HostTests.StartHost(out dir, edit);
        try
        {
            string medias = string.Join(",", new[] { 720, 1080, 480 }.Select(r =>
                "{\"resolution\":" + r + ",\"path\":\"" + host.Server.Url + "media/q_" + r + ".mp4\"}"));
            Write(Path.Combine(server, "asset", "assets.json"), "[{\"type\":\"immersive_video\",\"id\":\"v1\",\"medias\":[" + medias + "]}]");
            foreach (int r in new[] { 720, 1080, 480 }) Write(Path.Combine(server, "media", "q_" + r + ".mp4"), "video");
            string script = "{\"properties\":{\"euid\":\"slip-exp\"},\"scenes\":[{\"suid\":\"s1\",\"duration\":20000,\"initOrientation\":[0,90,0],\"objects\":["
                + "{\"ouid\":\"bg\",\"type\":\"Background\",\"comps\":[{\"cuid\":\"cv\",\"type\":\"VideoPano\",\"auid\":\"v1\"}]},"
                + "{\"ouid\":\"t1\",\"type\":\"Text\",\"location\":[0.5,0.5],\"comps\":[{\"cuid\":\"ct\",\"type\":\"StyledText\",\"style\":{\"color\":\"#FFF\"},\"content\":\"t\"}]}],"
                + "\"triggers\":[{\"condition\":\"T,100\",\"actions\":[{\"type\":\"DisplayAction\",\"target\":[\"t1\"]}]}]}]}";
            Write(Path.Combine(server, "experiences", "slip-exp", "play.json"),
                "{\"data\":{\"script\":" + System.Text.Json.JsonSerializer.Serialize(script) + ",\"assets\":\"[]\"}}");
            Write(Path.Combine(dir, "slip-exp.json"), File.ReadAllText(Path.Combine(dir, "experience.json")).Replace("host-experience-1", "slip-exp"));
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "slip-exp.json"));
            MediaPlayerCtrlBase player = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl;
            HostTests.FramesUntil(host, () => player.GetSeekPosition() > 500);
            GameObject text = Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid("t1").ExpressedGameObject;
            Assert.EndsWith("q_1080.mp4", player.m_strFileName);
            Assert.True(text.activeSelf);

            // The items list the qualities from the lowest; the highest is playing.
            host.Command("tap ExperienceLandscapePanel/bind_Btn_SelectResolution");
            host.Frames(2);
            host.Command("tap PanelRoot/ResolutionItem2");
            Assert.False(PlayerControllerExperience.Instance.IsChangingResolution);

            int position = player.GetSeekPosition();
            host.Command("tap PanelRoot/ResolutionItem0");
            Assert.EndsWith("q_480.mp4", player.m_strFileName);
            Assert.False(text.activeSelf);
            host.Frames(3);
            Assert.False(PlayerControllerExperience.Instance.IsChangingResolution);
            Assert.True(text.activeSelf);
            Assert.Equal(MediaPlayerState.Playing, player.GetCurrentState());
            Assert.True(player.GetSeekPosition() >= position);
            Assert.Equal(0, PlayerControllerExperience.Instance.CurrentResolutionIndex);

            // The scene's start yaw turns its full-round video (no degrees given) to face ahead,
            // and a video played after the experience starts without it.
            Assert.Equal(0f, AppHierarchy.Instance.ContentObjectRoot.localEulerAngles.y, 1f);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            Assert.Equal(270f, AppHierarchy.Instance.ContentObjectRoot.localEulerAngles.y, 1f);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A video and a photo queued after the host's start (nothing in the program queues them) are
    /// fetched from the server into Download/ and read back as downloaded on the next start; a
    /// resolution the video does not offer is refused, and a video or an experience icon that the
    /// server answers with 404 fails the download; an experience whose large file fails while another
    /// still comes in fails again when retried, and photos that share a file both link to it.
    /// </summary>
    [Fact]
    public void QueuedContentIsDownloadedIntoTheDownloadFolderAndReadBackOnTheNextStart()
    {
        Func<string, string> edit;
        string server = ServerCopy(out edit);
        string dir, data = server + "-data";
        Func<string, string> sameData = s => System.Text.RegularExpressions.Regex.Replace(edit(s), "\"dataPath\": \"[^\"]*\"", "\"dataPath\": \"" + data + "\"");
        HostProgram host = HostTests.StartHost(out dir, sameData);
        ContentInfo video, photo;
        var slow = new System.Net.HttpListener();
        try
        {
            File.WriteAllBytes(Path.Combine(server, "media", "clip.mp4"), new byte[50000]);
            string user = "\"username\": \"host\", \"profile\": { \"avatar_url\": \"" + host.Server.Url + "media/photo.png\" }";
            string videoJson = File.ReadAllText(Path.Combine(dir, "video.json")).Replace("host-video-1", "slip-video").Replace("\"username\": \"host\"", user)
                .Replace("media/video_1080.mp4", "media/clip.mp4").Replace("\"size\": 0", "\"size\": 50000");
            string photoJson = File.ReadAllText(Path.Combine(dir, "photo.json")).Replace("host-photo-1", "slip-photo").Replace("\"username\": \"host\"", user);
            Write(Path.Combine(server, "contents", "slip-video.json"), "{\"data\":" + videoJson + "}");
            Write(Path.Combine(server, "contents", "slip-photo.json"), "{\"data\":" + photoJson + "}");
            // A missing file on the server answers 404: a video's, or an experience's second icon's.
            string missingJson = videoJson.Replace("slip-video", "slip-missing").Replace("media/clip.mp4", "media/missing.mp4");
            Write(Path.Combine(server, "contents", "slip-missing.json"), "{\"data\":" + missingJson + "}");
            string experienceJson = File.ReadAllText(Path.Combine(dir, "experience.json")).Replace("host-experience-1", "slip-icons").Replace("\"username\": \"host\"", user);
            string icons = "{\"type\":\"icon\",\"id\":\"i1\",\"path\":\"" + host.Server.Url + "media/photo.png\"},{\"type\":\"icon\",\"id\":\"i2\",\"path\":\"" + host.Server.Url + "media/none.png\"}";
            // Two photos of one file, as when a scene reuses another's, run one download. A large
            // file that fails while another still comes in, from a server that sends it slowly
            // (the host's answers one request at a time): the download is retried.
            string slowUrl = new HostServer(server, 0).Url;
            slow.Prefixes.Add(slowUrl);
            slow.Start();
            System.Threading.Tasks.Task.Run(async () =>
            {
                while (slow.IsListening)
                {
                    System.Net.HttpListenerContext context = await slow.GetContextAsync();
                    _ = System.Threading.Tasks.Task.Run(async () =>
                    {
                        context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("big.png") ? 200 : 404;
                        context.Response.ContentLength64 = context.Response.StatusCode == 200 ? 2000000 : 0;
                        for (int i = 0; i < 100 && context.Response.StatusCode == 200 && context.Request.HttpMethod == "GET"; i++)
                        {
                            await context.Response.OutputStream.WriteAsync(new byte[20000]);
                            await System.Threading.Tasks.Task.Delay(1);
                        }
                        context.Response.Close();
                    });
                }
            });
            Func<string, string, string> photoAsset = (id, url) => "{\"type\":\"immersive_photo\",\"id\":\"" + id + "\",\"medias\":[{\"resolution\":4096,\"path\":\"" + url + "\"}]}";
            foreach (var (id, list) in new[] { ("slip-icons", icons), ("slip-shared", photoAsset("p1", host.Server.Url + "media/photo.png") + "," + photoAsset("p2", host.Server.Url + "media/photo.png")), ("slip-retry", photoAsset("big", slowUrl + "big.png") + "," + photoAsset("none", slowUrl + "none.png")) })
            {
                Write(Path.Combine(server, "contents", id + ".json"), "{\"data\":" + experienceJson.Replace("slip-icons", id) + "}");
                Write(Path.Combine(server, "experiences", id, "play.json"), "{\"data\":{\"script\":\"{}\",\"assets\":" + System.Text.Json.JsonSerializer.Serialize("[" + list + "]") + "}}");
            }
            video = ContentUtils.ContentDeserialize(videoJson);
            photo = ContentUtils.ContentDeserialize(photoJson);
            host.Frames(3);
            ContentDownloadManager downloads = Singleton<LocalCacheModule>.Instance.ContentDownloadManager;

            Assert.False(downloads.AddContentToQueue(video, 720));
            Assert.True(downloads.AddContentToQueue(video, 1080));
            Assert.True(downloads.AddContentToQueue(photo, 4096));
            ContentInfo missing = ContentUtils.ContentDeserialize(missingJson), experience = ContentUtils.ContentDeserialize(experienceJson);
            Assert.True(downloads.AddContentToQueue(missing, 1080));
            Assert.True(downloads.AddContentToQueue(experience, 0));
            Assert.True(downloads.AddContentToQueue(ContentUtils.ContentDeserialize(experienceJson.Replace("slip-icons", "slip-shared")), 0));
            Func<ContentInfo, bool> failed = c => downloads.GetQueueItemInfoByContent(c)?.Status == ContentDownloaderStatus.Error;
            ContentInfo retried = ContentUtils.ContentDeserialize(experienceJson.Replace("slip-icons", "slip-retry"));
            Assert.True(downloads.AddContentToQueue(retried, 0));
            HostTests.FramesUntil(host, () => failed(retried));
            downloads.StartQueueItem(retried);
            Assert.False(failed(retried));
            HostTests.FramesUntil(host, () => downloads.GetDownloadedContentCount() == 3 && failed(missing) && failed(experience) && failed(retried));
            string assets = string.Concat(Directory.GetFiles(Path.Combine(data, "Download"), ContentDownloadConst.ASSET_FILE_NAME, SearchOption.AllDirectories).Select(File.ReadAllText));
            Assert.All(System.Text.RegularExpressions.Regex.Matches(assets, "file://[^\"]+"), m => Assert.True(File.Exists(new Uri(m.Value).LocalPath), m.Value));
            Assert.True(failed(missing));
            Assert.True(failed(experience));
            Assert.True(failed(retried));
            host.Command("quit");
        }
        finally
        {
            slow.Close();
            host.Stop();
        }

        host = HostTests.StartHost(out dir, sameData);
        try
        {
            host.Frames(3);
            ContentDownloadManager downloads = Singleton<LocalCacheModule>.Instance.ContentDownloadManager;
            Assert.True(downloads.IsContentDownloaded(video));
            Assert.True(downloads.IsContentDownloaded(photo));
            string file = new Uri(((VideoUrl)downloads.GetDownloadedContentUrlObject(video)).url).LocalPath;
            Assert.StartsWith(Path.Combine(data, "Download"), file);
            Assert.Equal(50000, new FileInfo(file).Length);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The share popups lay their visible channels out in pages of five while hidden: every
    /// opening shows both pages of the seven channels, so a channel on the second page shares. A
    /// channel slot left empty is skipped.
    /// </summary>
    [Fact]
    public void EachOpeningOfASharePopupShowsThePagesOfItsVisibleChannels()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            host.Frames(3);
            GameObject canvas = HostProgram.FindActive("Canvas");
            foreach (PlayerSharePanel share in canvas.GetComponentsInChildren<PlayerSharePanel>(true))
                share.channels = share.channels.Append(null).ToArray();
            foreach (PlayerScreenShotSharePanel shot in canvas.GetComponentsInChildren<PlayerScreenShotSharePanel>(true))
                shot.channels = shot.channels.Append(null).ToArray();
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(5);
            for (int i = 0; i < 2; i++)
            {
                host.Command("tap VideoLandscapePanel/bind_Btn_Share");
                host.Frames(2);
                host.Command("tap Page1/Grid/Channel_qzone");
                host.Frames(60);
            }
            host.Command("tap VideoLandscapePanel/bind_Btn_ScreenShot");
            host.Frames(40);
            host.Command("tap Page1/Grid/Channel_qzone");

            Assert.Equal(2, VEUnityHelper.Calls.Count(c => c == "native: ShareVideo 2001 qzone"));
            Assert.Contains(VEUnityHelper.Calls, c => c.StartsWith("native: ShareScreenshot ") && c.EndsWith(" qzone 2001"));
        }
        finally
        {
            host.Stop();
        }
    }
}
