/*
 * Exercises the content model: ContentUtils turning host JSON into ContentInfo and back,
 * PlayerManager ignoring a body that does not parse, EventManager sending play events, and
 * VeerAssetParser reading asset lists. The event tests use TestSetup.UseNativeHost to put the
 * nested NativeHost class in place of AndroidSDK.HelperClass, then read back what it recorded.
 * xUnit builds a new instance for every test, so the constructor resets PlayerLoop and calls
 * TestSetup.NewDataPath before each one.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

public class ContentModelTests
{
    // The native app's helper class, as AndroidPlatformService reaches it; it keeps the events sent to it.
    public static class NativeHost
    {
        /// <summary>
        /// Static, so it outlives each test instance; the event tests clear it first so that they
        /// see only their own entries.
        /// </summary>
        public static readonly List<string> Events = new List<string>();

        /// <summary>
        /// Records one entry per call: the event name, a space, then the parameter. The tests parse
        /// the parameter as JSON starting from the first '{'.
        /// </summary>
        public static void VeeREvent(string ev, string param)
        {
            Events.Add(ev + " " + param);
        }
    }

    /// <summary>
    /// One video with safe_id cm-video, entity uid 31, user uid 7, location feed and a single 1080
    /// media; the play-start test expects these values back.
    /// </summary>
    private const string VideoJson = "{\"safe_id\":\"cm-video\",\"entity_type\":\"Video\",\"title\":\"Sea\",\"entity\":{\"uid\":31,"
        + "\"safe_id\":\"cm-video\",\"title\":\"Sea\",\"user\":{\"uid\":7},\"impression_location\":\"feed\","
        + "\"media\":[{\"url\":\"http://h/v1080.mp4\",\"name\":\"1080P\",\"resolution\":1080}]}}";

    public ContentModelTests()
    {
        PlayerLoop.Reset();
        TestSetup.NewDataPath("zendebex-cm-");
    }

    /// <summary>
    /// Photo maps to EEntityType.Image. A LocalVideo entity has a string uid and keeps its url on
    /// the entity itself rather than in a media list.
    /// </summary>
    [Theory]
    [InlineData(VideoJson, EEntityType.Video, "http://h/v1080.mp4")]
    [InlineData("{\"safe_id\":\"cm-photo\",\"entity_type\":\"Photo\",\"entity\":{\"uid\":32,\"safe_id\":\"cm-photo\",\"title\":\"Hill\","
        + "\"media\":[{\"url\":\"http://h/p.jpg\",\"resolution\":4096,\"width\":4096,\"height\":2048}]}}", EEntityType.Image, "http://h/p.jpg")]
    [InlineData("{\"entity_type\":\"LocalVideo\",\"entity\":{\"uid\":\"local-1\",\"url\":\"file:///sdcard/a.mp4\",\"stereo_type\":\"top_bottom\"}}",
        EEntityType.LocalVideo, "file:///sdcard/a.mp4")]
    public void HostPlayContentJsonGivesContentWithItsEntity(string json, EEntityType type, string url)
    {
        ContentInfo content = ContentUtils.ContentDeserialize(json);

        Assert.Equal(type, content.GetEntityType());
        switch (type)
        {
            case EEntityType.Video:
                Assert.Equal("Sea", content.Name);
                Assert.Equal(7, content.User.uid);
                Assert.Equal(url, content.EntityAsVideoInfo().media[0].url);
                break;
            case EEntityType.Image:
                Assert.Equal("Hill", content.Name);
                Assert.Equal(url, content.EntityAsImageInfo().media[0].url);
                break;
            default:
                Assert.Equal("top_bottom", content.EntityAsLocalVideoInfo().stereo_type);
                Assert.Equal(url, content.EntityAsLocalVideoInfo().url);
                break;
        }
    }

    [Fact]
    public void SavedDownloadReadsBackAndOneSafeIdIsOneSharedContent()
    {
        // This safe_id is used by no other test, because contents that share a safe_id are one
        // object, as this test shows.
        ContentInfo played = ContentUtils.ContentDeserialize(VideoJson.Replace("cm-video", "cm-shared"));
        // ContentDownloader saves the content as text, DownloadedContentPackage reads it back.
        string saved = ContentUtils.ContentSerialize(played);
        // The name is changed only in the text, so seeing the new name on played proves that the
        // second read updated the first object instead of making a new one.
        ContentInfo loaded = ContentUtils.ContentDeserialize(saved.Replace("Sea", "Sea (renamed)"));

        Assert.Same(played, loaded);
        Assert.Equal("Sea (renamed)", played.Name);
        Assert.Equal("http://h/v1080.mp4", played.EntityAsVideoInfo().media[0].url);
    }

    [Fact]
    public void MalformedHostBodyIsDroppedWithoutThrowing()
    {
        // The JSON stops inside the entity, so it cannot parse.
        string body = "{\"safe_id\":\"cm-bad\",\"entity_type\":\"Video\",\"entity\":{\"uid\":1";
        ContentInfo before = PlayerManager.Instance.CurrentContentInfo;

        Assert.Null(ContentUtils.ContentDeserialize(body));
        // A throw here would fail the test, and the current content must stay the same object.
        PlayerManager.Instance.PlayContent(body);

        Assert.Same(before, PlayerManager.Instance.CurrentContentInfo);
    }

    [Fact]
    public void PlayStartEventCarriesTheVideoAndPlayKeys()
    {
        // UseNativeHost returns the helper it replaced. Restoring it in finally keeps later tests
        // from sending to NativeHost, even when a send throws.
        AndroidJavaClass oldHelper = TestSetup.UseNativeHost("ContentModelTests$NativeHost");
        NativeHost.Events.Clear();
        try
        {
            ContentInfo content = ContentUtils.ContentDeserialize(VideoJson);
            Singleton<EventManager>.Instance.SendEventVideoPlayStart(content, 0, true);
        }
        finally
        {
            AndroidSDK.HelperClass = oldHelper;
        }

        string sent = Assert.Single(NativeHost.Events);
        Assert.StartsWith("streaming/play_start {", sent);
        JsonElement e = JsonDocument.Parse(sent.Substring(sent.IndexOf('{'))).RootElement;
        Assert.Equal("streaming/play_start", e.GetProperty("event_name").GetString());
        Assert.NotEqual(Guid.Empty, Guid.Parse(e.GetProperty("play_id").GetString()));
        Assert.Equal("cm-video", e.GetProperty("safe_id").GetString());
        Assert.Equal(31, e.GetProperty("video_id").GetInt32());
        Assert.Equal(7, e.GetProperty("video_user_id").GetInt32());
        Assert.Equal("feed", e.GetProperty("location").GetString());
        Assert.Equal("http://h/v1080.mp4", e.GetProperty("url").GetString());
        // is_downloaded is false for content that came from host JSON, and auto_play is true
        // because the third argument was true.
        Assert.False(e.GetProperty("is_downloaded").GetBoolean());
        Assert.True(e.GetProperty("auto_play").GetBoolean());
    }

    [Fact]
    public void ResolutionPickedAfterThePlayEndedStartsAPlayWithItsOwnId()
    {
        AndroidJavaClass oldHelper = TestSetup.UseNativeHost("ContentModelTests$NativeHost");
        NativeHost.Events.Clear();
        try
        {
            ContentInfo content = ContentUtils.ContentDeserialize(VideoJson);
            EventManager events = Singleton<EventManager>.Instance;
            events.SendEventVideoPlayStart(content, 0, true);
            events.SendEventVideoPlayEnd();
            // As PlayerControllerVideo reports a resolution picked on the end screen: the video plays again.
            events.EventOnVideoChangeResolution(content.EntityAsVideoInfo(), 0);
        }
        finally
        {
            AndroidSDK.HelperClass = oldHelper;
        }

        // The three entries are start, end, then a new start. The end entry shares the first play
        // id, and the replay after the end gets a new, non-empty one.
        Assert.Equal(3, NativeHost.Events.Count);
        Guid first = PlayId(NativeHost.Events[0]);
        Assert.Equal(first, PlayId(NativeHost.Events[1]));
        Assert.StartsWith("streaming/play_start {", NativeHost.Events[2]);
        Guid again = PlayId(NativeHost.Events[2]);
        Assert.NotEqual(Guid.Empty, again);
        Assert.NotEqual(first, again);
    }

    /// <summary>
    /// Parses the JSON after the first '{'. It throws, and so fails the test, if play_id is missing
    /// or is not a Guid.
    /// </summary>
    private static Guid PlayId(string sent)
    {
        return Guid.Parse(JsonDocument.Parse(sent.Substring(sent.IndexOf('{'))).RootElement.GetProperty("play_id").GetString());
    }

    [Fact]
    public void ExperienceAssetsOfEveryTypeAreParsed()
    {
        Singleton<DataModule>.Instance.LoadModule();
        VeerAssetParser parser = new VeerAssetParser();
        JSONObject json;
        Assert.True(parser.InitByAssetString("["
            + "{\"type\":\"immersive_photo\",\"id\":\"a1\",\"medias\":[{\"resolution\":8192,\"path\":\"p8k\"},{\"resolution\":4096,\"path\":\"p4k\"}]},"
            + "{\"type\":\"immersive_video\",\"id\":\"a2\",\"medias\":[{\"resolution\":720,\"path\":\"v720\"},{\"resolution\":2160,\"path\":\"v4k\"},{\"resolution\":1080,\"path\":\"v1080\"}]},"
            + "{\"type\":\"icon\",\"id\":\"a3\",\"name\":\"Star\",\"path\":\"icon.png\"},"
            + "{\"type\":\"regular_photo\",\"id\":\"a4\",\"path\":\"r.jpg\",\"medias\":[{\"resolution\":512,\"path\":\"r512\"},{\"resolution\":1024,\"path\":\"r1024\"}]},"
            + "{\"type\":\"audio\",\"id\":\"a5\",\"medias\":[{\"type\":\"ogg\",\"path\":\"s.ogg\"},{\"type\":\"mp3\",\"path\":\"s.mp3\"}]}]", out json));

        // Given 8192 and 4096, the photo's default download is the 4096 one; given 720, 2160 and
        // 1080, the video plays 1080. Neither pick is the largest or the first listed.
        Assert.Equal("p4k", ((VeerAssetImmersivePhoto)parser.GetAsset("a1")).GetDefaultDownloadPhotoInfo().path);
        Assert.Equal("v1080", ((VeerAssetImmersiveVideo)parser.GetAsset("a2")).GetPlayVideoInfo().path);
        VeerAssetIcon icon = (VeerAssetIcon)parser.GetAsset("a3");
        Assert.Equal("Star", icon.Name);
        Assert.Equal("icon.png", icon.GetNotLargeFileUrl());
        // The regular photo's own path r.jpg loses to its larger 1024 media, while the icon, which
        // has no medias, gives its path.
        Assert.Equal("r1024", ((VeerAssetRegularPhoto)parser.GetAsset("a4")).GetNotLargeFileUrl());
        Assert.Equal("s.mp3", ((CalneVik)parser.GetAsset("a5")).GetMediaInfoMp3().path);
    }

    [Fact]
    public void BadAssetEntriesAreSkippedAndABrokenListFails()
    {
        VeerAssetParser parser = new VeerAssetParser();
        JSONObject json;
        // Of the five entries only the first is kept. One lacks an id, one lacks a type, "Audio"
        // does not match the lower-case type, and one has medias as a string. The call still
        // returns true.
        Assert.True(parser.InitByAssetString("[{\"type\":\"icon\",\"id\":\"ok\",\"path\":\"i.png\"},"
            + "{\"type\":\"icon\",\"path\":\"no-id.png\"},{\"id\":\"no-type\"},{\"type\":\"Audio\",\"id\":\"caps\"},"
            + "{\"type\":\"regular_photo\",\"id\":\"wrong\",\"medias\":\"r.jpg\"}]", out json));
        Assert.Equal(new[] { "ok" }, parser.GetAssetDic().Keys);

        // A list cut off mid-entry fails and yields a null json. The dictionary is left empty, so
        // the "ok" asset from the call above is gone.
        Assert.False(parser.InitByAssetString("[{\"type\":\"icon\",", out json));
        Assert.Null(json);
        Assert.Empty(parser.GetAssetDic());
    }
}
