using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

public class ExperienceTests : IDisposable
{
    // Scene s1 (5 s): a text, a text whose click goes to s2, a T,2000 display, a trigger without a
    // condition and a T,0 display. Scene s2 starts with an object that has no "comps".
    private const string Script = @"{""properties"":{""euid"":""e1""},""scenes"":[
 {""suid"":""s1"",""duration"":5000,""objects"":[
  {""ouid"":""o1"",""type"":""Text"",""location"":[0.5,0.5],""comps"":[{""cuid"":""c1"",""type"":""StyledText"",""style"":{""color"":""#FFF""},""content"":""a""}]},
  {""ouid"":""o2"",""type"":""Text"",""location"":[0.3,0.5],""comps"":[{""cuid"":""c2"",""type"":""Text"",""style"":{""color"":""#FFF""},""content"":""b"",
   ""events"":[{""type"":""onClick"",""actions"":[{""type"":""GotoSceneAction"",""target"":""s2""}]}]}]}],
  ""triggers"":[{""condition"":""T,2000"",""actions"":[{""type"":""DisplayAction"",""target"":[""o1""]}]},
   {""actions"":[]},
   {""condition"":""T,0"",""actions"":[{""type"":""DisplayAction"",""target"":[""o2""]}]}]},
 {""suid"":""s2"",""objects"":[{""ouid"":""bg"",""type"":""Background""},
  {""ouid"":""o3"",""type"":""Text"",""location"":[0.5,0.5],""comps"":[{""cuid"":""c3"",""type"":""Text"",""style"":{""color"":""#FFF""},""content"":""c""}]}]}]}";

    private readonly ExperienceSceneAdmin _Admin = Singleton<ExperienceSceneAdmin>.Instance;

    // The scene objects the experience reaches (the scene file is not in the repository), then
    // the player module loaded as App loads it.
    public ExperienceTests()
    {
        PlayerLoop.Reset();
        // A scene jump bans clicks until it is done; a test stopped in the middle of one leaves it set.
        ExpressButton.IsBanningClick = false;
        TestSetup.NewDataPath("zendebex-exp-");
        TestSetup.MainCamera();
        AppHierarchy hierarchy = TestSetup.PlayerObjects();
        hierarchy.ExperienceObjectRoot = new GameObject("ExperienceObjectRoot").transform;
        hierarchy.CardAnnotationRoot = new GameObject("CardAnnotationRoot");
        hierarchy.ExperienceAudioSourceContainer = new GameObject("ExperienceAudioSourceContainer").transform;
        hierarchy.VideoVRPanel = new GameObject("VideoVRPanel").AddComponent<VideoVRPanel>();
        new DataModule().LoadModule();
        Singleton<ContentPlayerModule>.Instance.LoadModule();

        Assert.True(MonoSingleton<ExperienceCoreAdmin>.Instance.ParseExperienceScript(Script));
        MonoSingleton<ExperienceCoreAdmin>.Instance.StartPlayExperience();
    }

    public void Dispose()
    {
        MonoSingleton<ExperienceCoreAdmin>.Instance.StopPlayExperience();
    }

    private bool Shown(string ouid)
    {
        return _Admin.GetObjectByOuid(ouid).ExpressedGameObject.activeSelf;
    }

    // An object without "comps" (first in s2) must not keep the objects after it from showing.
    [Fact]
    public void AScriptBuildsItsScenesObjectsComponentsAndEventsAndAClickGoesToTheNextScene()
    {
        Assert.Equal("e1", ExperienceCoreAdmin.CurrentExperienceScriptInfo.Euid);
        Assert.Equal(new[] { "s1", "s2" }, _Admin.SuidSceneDic.Keys.ToArray());
        ExperienceScene s1 = _Admin.SuidSceneDic["s1"];
        Assert.Same(s1, _Admin.CurrentScene);
        Assert.Equal(ExperienceSceneManagerState.Running, _Admin.CurrentState);
        Assert.Equal(new[] { "o1", "o2" }, s1.ObjectList.Select(o => o.ObjectUid).ToArray());
        Assert.All(s1.ObjectList, o => Assert.IsType<TextObject>(o));
        Assert.IsType<StyledTextComp>(s1.ObjectList[0].GetExperienceComponentById("c1"));
        ExperienceComponent c2 = s1.ObjectList[1].GetExperienceComponentById("c2");
        Assert.IsType<TextComp>(c2);
        Assert.Equal(new[] { "T,2000", "", "T,0" }, s1.SceneEventList.Select(e => e.Condition).ToArray());
        Assert.IsType<EventActionDisplay>(s1.SceneEventList[0].EventActionList.Single());
        Assert.All(s1.ObjectList, o => Assert.NotNull(o.ExpressedGameObject));

        ExperienceEventOnClick click = Assert.IsType<ExperienceEventOnClick>(c2.CompEventList.Single());
        Assert.IsType<EventActionGotoScene>(click.EventActionList.Single());
        PlayerLoop.RunFrame(0.05f);
        click.Btn.onClick.Invoke();
        PlayerLoop.RunFrames(2, 0.05f);

        ExperienceScene s2 = _Admin.SuidSceneDic["s2"];
        Assert.Same(s2, _Admin.CurrentScene);
        Assert.Equal(new[] { "bg", "o3" }, s2.ObjectList.Select(o => o.ObjectUid).ToArray());
        Assert.IsType<BackgroundObject>(s2.ObjectList[0]);
        Assert.All(s2.ObjectList, o => Assert.NotNull(o.ExpressedGameObject));
    }

    // A script's 3D button shows with its text, does not keep the objects after it from showing,
    // and its click runs its actions.
    [Fact]
    public void AButton3DCompShowsAndItsClickGoesToTheNextScene()
    {
        Play(@"{""properties"":{""euid"":""e6""},""scenes"":[{""suid"":""s1"",""objects"":["
            + @"{""ouid"":""b1"",""type"":""Text"",""location"":[0.5,0.5],""comps"":[{""cuid"":""cb"",""type"":""button-3d-comp"",""pos"":[0.5,0.5],""size"":[100,40],"
            + @"""text"":""Go"",""click-event"":{""GotoSceneAction"":{""target"":""s2""}}}]}," + Text("o1") + @"]},"
            + @"{""suid"":""s2"",""objects"":[" + Text("o3") + "]}]}");
        ExperienceScene s1 = _Admin.SuidSceneDic["s1"];
        Assert.All(s1.ObjectList, o => Assert.NotNull(o.ExpressedGameObject));
        UnityEngine.UI.Button button = s1.ObjectList[0].ExpressedGameObject.GetComponentInChildren<UnityEngine.UI.Button>(true);
        Assert.Equal("Go", button.GetComponentInChildren<UnityEngine.UI.Text>(true).text);

        PlayerLoop.RunFrame(0.05f);
        button.onClick.Invoke();
        PlayerLoop.RunFrames(2, 0.05f);
        Assert.Same(_Admin.SuidSceneDic["s2"], _Admin.CurrentScene);
    }

    // A mask button is built, sized and runs every action of its click event.
    [Fact]
    public void AMaskButtonCompIsSizedAndItsClickRunsAllItsActions()
    {
        Play(@"{""properties"":{""euid"":""e7""},""scenes"":[{""suid"":""s1"",""objects"":["
            + @"{""ouid"":""m1"",""type"":""Text"",""location"":[0.5,0.5],""comps"":[{""cuid"":""cm"",""type"":""mask-button-comp"",""pos"":[0.5,0.5],""size"":[200,50],"
            + @"""click-event"":{""GotoSceneAction"":{""target"":""s2""},""DisplayAction"":{""target"":[""o1""]}}}]}," + Text("o1") + @"]},"
            + @"{""suid"":""s2"",""objects"":[" + Text("o3") + "]}]}");
        VeerSiteMaskImagePrefab maskButton = _Admin.GetObjectByOuid("m1").ExpressedGameObject.GetComponentInChildren<VeerSiteMaskImagePrefab>(true);
        Assert.Equal(new Vector3(2f, 0.5f, 1f), maskButton.ScaleRoot.localScale);

        PlayerLoop.RunFrame(0.05f);
        maskButton.OnPointerClick(null);
        PlayerLoop.RunFrames(2, 0.05f);
        Assert.Same(_Admin.SuidSceneDic["s2"], _Admin.CurrentScene);
    }

    // The trigger without a condition sits before T,2000 in the timeline and must not stop it.
    [Fact]
    public void AConditionEventFiresAtItsTimeAndASeekBackUndoesIt()
    {
        PlayerLoop.RunFrames(2, 0.05f);
        Assert.True(Shown("o2"));
        Assert.False(Shown("o1"));

        PlayerLoop.RunFrames(38, 0.05f);
        Assert.False(Shown("o1"));
        PlayerLoop.RunFrames(2, 0.05f);
        Assert.True(Shown("o1"));

        _Admin.Timeline.SetTimeInPercentage(0.1f);
        Assert.Equal(500f, _Admin.Timeline.CurrentTimeInMs);
        Assert.False(Shown("o1"));
        Assert.True(Shown("o2"));
    }

    private static string Text(string ouid, string events = "")
    {
        return @"{""ouid"":""" + ouid + @""",""type"":""Text"",""location"":[0.5,0.5],""comps"":[{""cuid"":""c" + ouid
            + @""",""type"":""Text"",""style"":{""color"":""#FFF""},""content"":""" + ouid + @"""" + events + "}]}";
    }

    private static string Trigger(string condition, string action, string target)
    {
        return @"{""condition"":""" + condition + @""",""actions"":[{""type"":""" + action + @""",""target"":" + target + "}]}";
    }

    // Replaces the constructor's experience with another script, as a new experience does.
    private static void Play(string script)
    {
        Assert.True(MonoSingleton<ExperienceCoreAdmin>.Instance.ParseExperienceScript(script));
        MonoSingleton<ExperienceCoreAdmin>.Instance.StartPlayExperience();
    }

    // A seek runs or undoes the actions of the events it passes; a target that is not in the
    // scene must not keep the other targets from showing or hiding.
    [Fact]
    public void ASeekOverActionsWithAMissingTargetStillShowsAndHidesTheOthers()
    {
        Play(@"{""properties"":{""euid"":""e2""},""scenes"":[{""suid"":""s1"",""duration"":5000,""objects"":["
            + Text("o1") + "," + Text("o2") + @"],""triggers"":["
            + Trigger("T,1000", "AddAddonAction", @"[""gone"",""o1""]") + ","
            + Trigger("T,2000", "DisplayAction", @"[""gone"",""o2""]") + ","
            + Trigger("T,3000", "DeleteAddonAction", @"[""gone"",""o1""]") + "]}]}");

        _Admin.Timeline.SetTimeInPercentage(0.5f);
        Assert.True(Shown("o1"));
        Assert.True(Shown("o2"));
        _Admin.Timeline.SetTimeInPercentage(0.8f);
        Assert.False(Shown("o1"));

        _Admin.Timeline.SetTimeInPercentage(0.5f);
        Assert.True(Shown("o1"));
        _Admin.Timeline.SetTimeInPercentage(0.3f);
        Assert.False(Shown("o2"));
        Assert.True(Shown("o1"));
    }

    // "T,end" is read as an end condition like "T,END", and an end event runs again when the
    // scene is replayed to its end.
    [Fact]
    public void AnEndTriggerInLowerCaseRunsAgainWhenTheSceneIsReplayedToItsEnd()
    {
        Play(@"{""properties"":{""euid"":""e3""},""scenes"":[{""suid"":""s1"",""duration"":2000,""objects"":["
            + Text("o1") + "," + Text("o2") + @"],""triggers"":["
            + Trigger("T,1000", "DisplayAction", @"[""o1""]") + ","
            + Trigger("T,end", "DeleteAddonAction", @"[""o1""]") + ","
            + Trigger("T,2000", "DisplayAction", @"[""o2""]") + "]}]}");

        PlayerLoop.RunFrames(24, 0.05f);
        Assert.True(Shown("o1"));
        PlayerLoop.RunFrames(30, 0.05f);
        Assert.False(Shown("o1"));
        // A trigger at the scene's duration runs at its end too.
        Assert.True(Shown("o2"));

        PlayerControllerExperience.Instance.Replay();
        PlayerLoop.RunFrames(24, 0.05f);
        Assert.True(Shown("o1"));
        PlayerLoop.RunFrames(30, 0.05f);
        Assert.False(Shown("o1"));
    }

    // A trigger's goto with afterSceneEnd waits for the scene's end, loads the target once, and
    // waits again when the scene is visited a second time.
    [Fact]
    public void ADeferredGotoLoadsItsSceneOnceAtTheEndAndWaitsAgainOnTheNextVisit()
    {
        Play(@"{""properties"":{""euid"":""e4""},""scenes"":[{""suid"":""s1"",""duration"":2000,""objects"":["
            + Text("o1") + @"],""triggers"":[{""condition"":""T,500"",""actions"":[{""type"":""GotoSceneAction"",""target"":""s2"","
            + @"""afterSceneEnd"":true,""transition"":{""type"":""fade_to_black"",""duration"":300}}]}]},"
            + @"{""suid"":""s2"",""objects"":[" + Text("o3", @",""events"":[{""type"":""onClick"",""actions"":[{""type"":""GotoSceneAction"",""target"":""s1""}]}]") + "]}]}");
        int loads = 0;
        MessageHubModule.Register(this, "ExperienceMessage_OnBeginLoadScene", () => loads++);
        ExperienceScene s1 = _Admin.SuidSceneDic["s1"];
        ExperienceScene s2 = _Admin.SuidSceneDic["s2"];

        for (int visit = 0; visit < 2; visit++)
        {
            PlayerLoop.RunFrames(20, 0.05f);
            Assert.Same(s1, _Admin.CurrentScene);
            PlayerLoop.RunFrames(25, 0.05f);
            Assert.Same(s2, _Admin.CurrentScene);
            Assert.Equal(2 * visit + 1, loads);

            PlayerLoop.RunFrames(10, 0.05f);
            ((ExperienceEventOnClick)s2.ObjectList[0].GetExperienceComponentById("co3").CompEventList.Single()).Btn.onClick.Invoke();
            Assert.Same(s1, _Admin.CurrentScene);
            Assert.Equal(2 * visit + 2, loads);
        }
    }

    // A player panel as far as the experience controller reaches it: its play/pause buttons.
    private static T Panel<T>() where T : UIRootPanel
    {
        T panel = new GameObject(typeof(T).Name).AddComponent<T>();
        ExpressButton button = new GameObject("Button").AddComponent<ExpressButton>();
        typeof(UIRootPanel).GetProperty("PlayPauseReplayPart").SetValue(panel, new ContentPlayerPanelPart.PlayPauseReplayPart(panel, button, button, button));
        return panel;
    }

    // Pausing the experience pauses the audio it plays; playing it again resumes the audio. The
    // scene's clock is its duration, or its panorama video.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PausingTheExperiencePausesItsPlayingAudioAndPlayingResumesIt(bool bVideo)
    {
        string ogg = Path.Combine(Path.GetTempPath(), "zendebex-exp-" + Guid.NewGuid().ToString("N") + ".ogg");
        File.WriteAllBytes(ogg, new byte[] { 1, 2, 3 });
        MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel = Panel<ExperiencePortraitPanel>();
        MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel = Panel<ExperienceLandscapePanel>();
        JSONObject assetJson;
        Assert.True(MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.AddAssetAdditional(
            @"[{""type"":""audio"",""id"":""a1"",""medias"":[{""type"":""ogg"",""size"":3,""path"":""" + new Uri(ogg).AbsoluteUri + @"""}]},"
            + @"{""type"":""immersive_video"",""id"":""v1"",""medias"":[{""resolution"":1080,""path"":""http://host/v_1080.mp4""}]}]", out assetJson));
        Play(@"{""properties"":{""euid"":""e5""},""scenes"":[{""suid"":""s1"",""duration"":5000,""objects"":["
            + (bVideo ? @"{""ouid"":""bg"",""type"":""Background"",""comps"":[{""cuid"":""cv"",""type"":""VideoPano"",""auid"":""v1""}]}," : "")
            + @"{""ouid"":""au"",""type"":""Audio"",""location"":[0.5,0.5],""comps"":[{""cuid"":""cs"",""type"":""Sound"",""auid"":""a1"",""autoPlay"":true,""loop"":true}]}"
            + @"],""triggers"":[" + Trigger("T,100", "DisplayAction", @"[""au""]") + "]}]}");
        AudioObject audio = Assert.IsType<AudioObject>(_Admin.GetObjectByOuid("au"));
        HostTests.FramesUntil(null, () => audio.CurrentAudioObjectState == AudioObjectState.Playing);
        Assert.True(audio.AudioSource.isPlaying);
        Assert.Equal(bVideo ? ExperienceTimeLineControlMode.ExperienceVideo : ExperienceTimeLineControlMode.ExperienceAdmin, _Admin.TimelineControlMode);

        PlayerControllerExperience.Instance.Pause();
        Assert.Equal(ExperienceTimelineState.Paused, PlayerControllerExperience.Instance.GetCurrentIsPlaying());
        Assert.False(audio.AudioSource.isPlaying);
        PlayerControllerExperience.Instance.Play();
        PlayerLoop.RunFrame(0.05f);
        Assert.Equal(ExperienceTimelineState.Playing, PlayerControllerExperience.Instance.GetCurrentIsPlaying());
        Assert.True(audio.AudioSource.isPlaying);

        // A clip the user paused stays paused when the experience is paused and played again.
        audio.OnClickPauseIcon();
        PlayerControllerExperience.Instance.Pause();
        PlayerControllerExperience.Instance.Play();
        PlayerLoop.RunFrame(0.05f);
        Assert.Equal(AudioObjectState.Pause, audio.CurrentAudioObjectState);
        Assert.False(audio.AudioSource.isPlaying);
    }
}
