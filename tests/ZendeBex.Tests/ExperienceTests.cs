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
        Environment.SetEnvironmentVariable("ZENDEBEX_DATA_PATH", Path.Combine(Path.GetTempPath(), "zendebex-exp-" + Guid.NewGuid().ToString("N")));
        new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        AppHierarchy hierarchy = new GameObject("App").AddComponent<AppHierarchy>();
        hierarchy.ContentObjectRoot = new GameObject("ContentObjectRoot").transform;
        hierarchy.ExperienceObjectRoot = new GameObject("ExperienceObjectRoot").transform;
        hierarchy.ExperienceWorldCanvasRoot = new GameObject("ExperienceWorldCanvasRoot").AddComponent<RectTransform>();
        hierarchy.ExperienceUguiGraphicMaterial = new Material(Shader.Find("UI/Default"));
        hierarchy.CardAnnotationRoot = new GameObject("CardAnnotationRoot");
        hierarchy.LeftSphere = Sphere("LeftSphere");
        hierarchy.RightSphere = Sphere("RightSphere");
        hierarchy.LegacyCtrl = new GameObject("LegacyMediaPlayerCtrl").AddComponent<LegacyMediaPlayerCtrl>();
        hierarchy.FFMPEGCtrl = new GameObject("FFMPEGMediaPlayerCtrl").AddComponent<FFMPEGMediaPlayerCtrl>();
        new DataModule().LoadModule();
        Singleton<ContentPlayerModule>.Instance.LoadModule();

        Assert.True(MonoSingleton<ExperienceCoreAdmin>.Instance.ParseExperienceScript(Script));
        MonoSingleton<ExperienceCoreAdmin>.Instance.StartPlayExperience();
    }

    public void Dispose()
    {
        MonoSingleton<ExperienceCoreAdmin>.Instance.StopPlayExperience();
    }

    private static GameObject Sphere(string name)
    {
        GameObject sphere = new GameObject(name);
        sphere.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sphere"));
        sphere.AddComponent<SphereMirror>();
        return sphere;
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
}
