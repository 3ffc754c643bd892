using System;
using System.Collections.Generic;
using System.IO;
using com.solbedex.veervr.unity;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

/// <summary>
/// The user's touches and head and the native app's answers, from the host's start as a user
/// gives them: the host's commands drag, look and gaze, and the settings the helper answers from.
/// </summary>
public class HostInputTests
{
    /// <summary>
    /// On a phone with a gyroscope, look turns the head: the main camera follows and the heat map
    /// sent at the video's end holds the directions looked at (horizontal = yaw + 180, vertical =
    /// pitch + 90).
    /// </summary>
    [Fact]
    public void LookTurnsTheCameraAndTheHeatMapFollows()
    {
        Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", "2000");
        string dir;
        HostProgram host = HostTests.StartHost(out dir, s => s.Replace("\"hasGyroscope\": false", "\"hasGyroscope\": true"));
        try
        {
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(30);
            host.Command("look 90 0");
            host.Frames(30);
            Assert.Equal(90f, Camera.main.transform.rotation.eulerAngles.y, 1);
            host.Command("look -45 20");
            host.Frames(120);

            string heatmap = VEUnityHelper.Calls.FindLast(c => c.StartsWith("native: VeeREvent heatmap"));
            Assert.NotNull(heatmap);
            List<int> directions = HeatMapDirections(heatmap);
            Assert.Contains(180 * 180 + 90, directions);
            Assert.Contains(270 * 180 + 90, directions);
            Assert.Contains(135 * 180 + 110, directions);
        }
        finally
        {
            host.Stop();
            Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", null);
        }
    }

    /// <summary>
    /// On a phone without a gyroscope the head does not track (look moves nothing); a drag on
    /// nothing turns the view (300 px right: 30° left) and keeps it turned, also after a button was
    /// pressed, and a tap on nothing hides the open controls; recenter and a new video centre it.
    /// </summary>
    [Fact]
    public void DragTurnsTheViewWithoutGyroscopeAndATapOnNothingTogglesTheControls()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(30);
            host.Command("look 90 0");
            host.Frames(10);
            Assert.Equal(0f, Camera.main.transform.rotation.eulerAngles.y, 1);

            host.Command("tap VideoLandscapePanel/bind_Btn_Pause");
            host.Command("drag 300 0");
            host.Frames(10);
            Assert.Equal(330f, Camera.main.transform.rotation.eulerAngles.y, 1);

            UIRootPanel panel = MonoSingleton<AppExpressModule>.Instance.CurrentPanel;
            bool bOpened = panel.bMainUIOpened;
            host.Command("drag 0 0");
            host.Frames(10);
            Assert.NotEqual(bOpened, panel.bMainUIOpened);
            Assert.Equal(330f, Camera.main.transform.rotation.eulerAngles.y, 1);

            host.Command("tap VideoLandscapePanel/bind_Btn_Recenter");
            host.Frames(2);
            Assert.Equal(Vector3.zero, Camera.main.transform.rotation.eulerAngles);
            host.Command("drag 0 -200");
            host.Frames(10);
            Assert.Equal(340f, Camera.main.transform.rotation.eulerAngles.x, 1);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(30);
            Assert.Equal(Vector3.zero, Camera.main.transform.rotation.eulerAngles);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// In VR mode the reticle's dwell clicks what the gaze rests on: an experience object whose
    /// click goes to the second scene is clicked after 2 s of gaze, not when the gaze leaves it
    /// before, and again in the next experience played; a missing object is reported.
    /// </summary>
    [Fact]
    public void GazeDwellClicksAnExperienceObject()
    {
        string server = HostTests.ServerCopy();
        Experience(server, "{\"ouid\":\"o1\",\"type\":\"Text\",\"location\":[0.5,0.5],\"comps\":[{\"cuid\":\"c1\",\"type\":\"Text\",\"style\":{\"color\":\"#FFF\"},"
            + "\"content\":\"Next\",\"events\":[{\"type\":\"onClick\",\"actions\":[{\"type\":\"GotoSceneAction\",\"target\":\"s2\"}]}]}]}", "o1");
        string dir;
        HostProgram host = HostTests.StartHost(out dir, s => s.Replace("\"defaultVRMode\": false", "\"defaultVRMode\": true")
            .Replace("\"" + Path.Combine(HostTests.HostDir, "server") + "\"", "\"" + server + "\""));
        try
        {
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "experience.json"));
            HostTests.FramesUntil(host, () => HostProgram.FindActive("text_comp_c1") != null);

            host.Command("gaze text_comp_c1");
            host.Frames(60);
            host.Command("gaze none");
            host.Frames(1);
            host.Command("gaze text_comp_c1");
            host.Frames(60);
            Assert.Equal("s1", Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneUid);
            host.Frames(80);
            Assert.Equal("s2", Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneUid);

            // The next experience, on the VR panel that stays loaded, has the reticle too.
            host.Command("gaze none");
            host.Command("PlayContent " + Path.Combine(dir, "experience.json"));
            HostTests.FramesUntil(host, () => HostProgram.FindActive("text_comp_c1") != null);
            host.Command("gaze text_comp_c1");
            host.Frames(140);
            Assert.Equal("s2", Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneUid);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A video that can't be loaded is reported to the native app as the player's load error (10001):
    /// a local file that isn't there, and a stream whose server answers 404.
    /// </summary>
    [Fact]
    public void AVideoThatCannotBeLoadedIsAPlayerError()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            File.WriteAllText(Path.Combine(dir, "missing.json"), File.ReadAllText(Path.Combine(dir, "localvideo.json"))
                .Replace(host.Server.Url + "media/video_1080.mp4", Path.Combine(dir, "missing.mp4")));
            File.WriteAllText(Path.Combine(dir, "gone.json"), File.ReadAllText(Path.Combine(dir, "video.json"))
                .Replace("media/video_1080.mp4", "media/gone_1080.mp4"));
            host.Frames(3);
            host.Command("PlayLocalContent " + Path.Combine(dir, "missing.json"));
            host.Frames(3);
            Assert.Contains(VEUnityHelper.Calls, c => c.StartsWith("native: PlayerError 10001"));

            host.Command("PlayContent " + Path.Combine(dir, "gone.json"));
            HostTests.FramesUntil(host, () => VEUnityHelper.Calls.Contains("native: PlayerError 10001 ERROR_EXOPLAYER_LOADERROR, extra: 404"));
            Assert.Contains("native: PlayerError 10001 ERROR_EXOPLAYER_LOADERROR, extra: 404", VEUnityHelper.Calls);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// An experience's sound plays for the length of its clip (a compressed one lasts the media
    /// duration setting, here 1 s) and then is silent.
    /// </summary>
    [Fact]
    public void AnExperienceSoundPlaysForItsLength()
    {
        Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", "1000");
        string server = HostTests.ServerCopy();
        string dir;
        HostProgram host = HostTests.StartHost(out dir, s => s.Replace("\"" + Path.Combine(HostTests.HostDir, "server") + "\"", "\"" + server + "\""));
        try
        {
            File.WriteAllBytes(Path.Combine(server, "media", "sound.ogg"), new byte[] { 1, 2, 3 });
            File.WriteAllText(Path.Combine(server, "asset", "assets.json"), "[{\"type\":\"audio\",\"id\":\"a1\",\"medias\":[{\"type\":\"ogg\",\"size\":3,\"path\":\""
                + host.Server.Url + "media/sound.ogg\"}]}]");
            Experience(server, "{\"ouid\":\"au\",\"type\":\"Audio\",\"location\":[0.5,0.5],\"comps\":[{\"cuid\":\"cs\",\"type\":\"Sound\",\"auid\":\"a1\",\"autoPlay\":true}]}", "au");
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "experience.json"));
            AudioObject audio = null;
            HostTests.FramesUntil(host, () =>
            {
                audio = Singleton<ExperienceSceneAdmin>.Instance.CurrentScene == null ? null : (AudioObject)Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid("au");
                return audio != null && audio.CurrentAudioObjectState == AudioObjectState.Playing;
            });

            host.Frames(30);
            Assert.True(audio.AudioSource.isPlaying);
            host.Frames(40);
            Assert.False(audio.AudioSource.isPlaying);
        }
        finally
        {
            host.Stop();
            Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", null);
        }
    }

    /// <summary>
    /// The like button asks a logged-in user's like of the native app (userToken set), and opens its
    /// login popup for a user who isn't logged in.
    /// </summary>
    [Theory]
    [InlineData("tok-1", "native: LikeVideo 2001 true", false)]
    [InlineData("", null, true)]
    public void TheLikeButtonLikesForALoggedInUserOnly(string token, string like, bool bLoginShown)
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir, s => s.Replace("\"userToken\": \"\"", "\"userToken\": \"" + token + "\""));
        try
        {
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(10);
            host.Command("tap VideoLandscapePanel/bind_LikeButton");
            host.Frames(2);

            Assert.Equal(like, VEUnityHelper.Calls.Find(c => c.StartsWith("native: LikeVideo")));
            Assert.Equal(bLoginShown, HostProgram.FindActive("bind_LikeButton/bind_login_for_like_popup") != null);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>Serves the experience sample's script as one 30 s scene with this object, shown at its start.</summary>
    private static void Experience(string server, string objectJson, string ouid)
    {
        string script = "{\"properties\":{\"euid\":\"host-experience-1\"},\"scenes\":[{\"suid\":\"s1\",\"duration\":30000,\"objects\":[" + objectJson + "],"
            + "\"triggers\":[{\"condition\":\"T,0\",\"actions\":[{\"type\":\"DisplayAction\",\"target\":[\"" + ouid + "\"]}]}]},"
            + "{\"suid\":\"s2\",\"duration\":30000,\"objects\":[],\"triggers\":[]}]}";
        File.WriteAllText(Path.Combine(server, "experiences", "host-experience-1", "play.json"),
            "{\"data\":{\"script\":" + System.Text.Json.JsonSerializer.Serialize(script) + ",\"assets\":\"[]\"}}");
    }

    /// <summary>The direction of each heat map point (horizontal * 180 + vertical), from its payload.</summary>
    private static List<int> HeatMapDirections(string heatmapCall)
    {
        const string key = "\"payload\":\"";
        string payload = heatmapCall.Substring(heatmapCall.IndexOf(key) + key.Length);
        List<int> directions = new List<int>();
        for (int i = 0; i + 6 <= payload.Length && payload[i] != '"'; i += 6)
        {
            directions.Add((payload[i] - '0') * 4096 + (payload[i + 1] - '0') * 64 + (payload[i + 2] - '0'));
        }
        return directions;
    }
}
