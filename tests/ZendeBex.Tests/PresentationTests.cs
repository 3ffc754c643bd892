using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VeerYeast;
using Xunit;

public class PresentationTests
{
    public PresentationTests()
    {
        PlayerLoop.Reset();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static LocalVideoScreenshotPanel BuildScreenshotPanel(bool bWithFlasher)
    {
        GameObject root = new GameObject("LocalVideoScreenshotPanel");
        LocalVideoScreenshotPanel panel = root.AddComponent<LocalVideoScreenshotPanel>();
        Child(root, "bind_MainRoot").AddComponent<CanvasGroup>();
        GameObject result = Child(root, "bind_screenshot_result_panel");
        result.SetActive(false);
        Child(result, "bind_screenshot_image").AddComponent<RawImage>();
        if (bWithFlasher)
        {
            Child(root, "bind_screenshot_flasher").AddComponent<Flasher>();
        }
        return panel;
    }

    [Fact]
    public void PanelInitBindsItsFieldsFromChildrenAndReportsAMissingOne()
    {
        LocalVideoScreenshotPanel panel = BuildScreenshotPanel(true);

        string log = TestSetup.CaptureLog(panel.Init);

        Assert.Equal("bind_screenshot_result_panel", panel.ScreenshotResultPanel.name);
        // Found under an inactive child.
        Assert.Equal("bind_screenshot_image", panel.ScreenshotImage.name);
        Assert.NotNull(panel.ScreenshotFlasher);
        // The base class field is bound too, and InternalInit closes that main UI.
        Assert.Equal(0f, panel.MainRoot.alpha);
        Assert.False(panel.MainRoot.blocksRaycasts);
        Assert.False(panel.gameObject.activeSelf);
        Assert.DoesNotContain("ObjectBinder", log);

        LocalVideoScreenshotPanel broken = BuildScreenshotPanel(false);
        log = TestSetup.CaptureLog(broken.Init);
        Assert.Contains("bind_screenshot_flasher", log);
        Assert.Null(broken.ScreenshotFlasher);
        Assert.NotNull(broken.ScreenshotImage);
    }

    [Fact]
    public void BinderKeepsInspectorValuesAndBindsNestedComponentsUnderThemselves()
    {
        LocalVideoScreenshotPanel panel = BuildScreenshotPanel(true);
        // Same name as a child of the like button, but outside it.
        Child(panel.gameObject, "bind_unliked_image").AddComponent<Image>();
        GameObject likeGo = Child(panel.gameObject, "bind_LikeButton");
        LikeContentButton like = likeGo.AddComponent<LikeContentButton>();
        Image unliked = Child(likeGo, "bind_unliked_image").AddComponent<Image>();
        Child(likeGo, "bind_liked_image").AddComponent<Image>();
        Child(likeGo, "bind_login_for_like_popup");
        Image preset = Child(panel.gameObject, "Preset").AddComponent<Image>();
        like.LikedImage = preset;

        panel.Init();

        Assert.Same(like, panel.LikeButton);
        Assert.Same(unliked, like.UnlikedImage);
        // bind_liked_image is bound with bHardcode false: the value set in the Inspector stays.
        Assert.Same(preset, like.LikedImage);
    }

    private static ExpressButton BuildButton(Vector3 localPosition)
    {
        GameObject parent = new GameObject("Bar");
        GameObject go = Child(parent, "Btn");
        go.transform.localPosition = localPosition;
        return go.AddComponent<ExpressButton>();
    }

    [Fact]
    public void StylesApplyByIdAndTheButtonFollowsTheStyle()
    {
        ExpressButton button = BuildButton(Vector3.zero);
        Image icon = Child(button.gameObject, "Icon").AddComponent<Image>();

        ButtonStyle.ApplyButtonStyle(button, "keybutton");
        ColorStyle.ApplyColorStyle(icon, "red");

        Assert.Equal(Color.white, button.colors.normalColor);
        Assert.Equal(ColorStyleRegister.BLUE.Color, button.colors.highlightedColor);
        Assert.Equal(ColorStyleRegister.RED.Color, icon.color);

        button.OnPointerEnter(new PointerEventData(null));
        PlayerLoop.RunFrames(30);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), button.transform.localScale);
    }

    [Fact]
    public void ButtonStyleRules()
    {
        // Multi-graphic preset: the extra graphics take the multi colours, the button the first four.
        ExpressButton gradient = BuildButton(Vector3.zero);
        ButtonStyle.ApplyButtonStyle(gradient, "gradientbutton");
        Assert.Equal(ColorStyleRegister.GRADIENTDEFAULT.Color, gradient.colors.normalColor);
        Assert.Equal(Color.white, gradient.GraphicsColorBlock.normalColor);
        Assert.Equal(ColorStyleRegister.ALPHA40.Color, gradient.GraphicsColorBlock.disabledColor);

        // Position targets are offsets from where the button stands.
        ExpressButton like = BuildButton(new Vector3(3f, 0f, 5f));
        ButtonStyle.ApplyButtonStyle(like, "likebutton");
        Assert.True(like.EnablePositionTransition);
        Assert.Equal(new Vector3(3f, 0f, -5f), like.HoverLocalPosition);
        Assert.Equal(new Vector3(3f, 0f, 0f), like.PressLocalPosition);

        // An unknown id is reported and leaves the button as it was.
        ExpressButton plain = BuildButton(Vector3.zero);
        ColorBlock before = plain.colors;
        string log = TestSetup.CaptureLog(() => ButtonStyle.ApplyButtonStyle(plain, "nosuchstyle"));
        Assert.Contains("nosuchstyle from Bar/Btn", log);
        Assert.Equal(before, plain.colors);
        Assert.False(plain.EnableScaleTransition);
    }

    // The scene AppExpressModule.LoadModule needs, with what the player draws on.
    private static AppExpressModule BuildExpressScene()
    {
        Singleton<DataModule>.Instance.LoadModule();
        AppExpressModule module = MonoSingleton<AppExpressModule>.Instance;
        TestSetup.ExpressObjects();
        TestSetup.PlayerObjects();
        return module;
    }

    [Fact]
    public void ExpressModuleLoadsThePanelOfTheContentAndViewType()
    {
        AppExpressModule module = BuildExpressScene();
        ImageVRPanel imageVR = new GameObject("ImageVRPanel").AddComponent<ImageVRPanel>();
        VideoVRPanel videoVR = new GameObject("VideoVRPanel").AddComponent<VideoVRPanel>();

        module.LoadModule();
        Assert.True(imageVR.bInited);
        Assert.False(imageVR.gameObject.activeSelf);

        int vrPosts = 0, normalPosts = 0;
        MessageHubModule.Register(this, AppExpressModuleMessage.OnViewModeSetAsVR, () => vrPosts++);
        MessageHubModule.Register(this, AppExpressModuleMessage.OnViewModeSetAsNormal, () => normalPosts++);

        Singleton<PlayerManager>.Instance.PlayContent(new ContentInfo { EntityType = "Photo" });
        // From the unset mode the first switch goes to normal view; this scene has no 2D image panel.
        module.SwitchViewMode();
        Assert.Null(module.CurrentPanel);
        Assert.Equal(1, normalPosts);

        module.SwitchViewMode();
        Assert.Equal(1, vrPosts);
        Assert.Equal(1, normalPosts);
        Assert.Equal(EViewType.VR, module.CurrentViewType);
        Assert.Same(imageVR, module.CurrentPanel);
        Assert.True(imageVR.gameObject.activeSelf);
        Assert.False(videoVR.gameObject.activeSelf);
        Assert.True(AppHierarchy.Instance.VRMode2DPanelInst.gameObject.activeSelf);

        module.SwitchViewMode();
        Assert.Null(module.CurrentPanel);
        Assert.False(imageVR.gameObject.activeSelf);
    }

    [Fact]
    public void DragTurnsTheViewOnceOnADeviceWithoutGyroscope()
    {
        AppExpressModule module = BuildExpressScene();
        module.LoadModule();
        // As App.InitGvrViewer sets it when the device has no gyroscope.
        module.Head.trackRotation = false;
        AppExpressSession.RotationDragBias = Vector3.zero;

        // A 30 px drag to the right on nothing, handed on as UIRootPanel.PanelUpdate does.
        Input.mousePosition = new Vector3(100f, 100f, 0f);
        Input.SetMouseButtonDown(0);
        module.UpdateModule();
        PlayerLoop.RunFrame();
        Input.mousePosition = new Vector3(130f, 100f, 0f);
        module.UpdateModule();
        AppExpressSession.ProcessDragBias(module._PressInput);
        Input.SetMouseButtonUp(0);
        module.UpdateModule();

        PlayerLoop.RunFrames(10);
        Assert.Equal(357f, module.Head.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void GazeOnAButtonClicksItOnceAfterTheDwell()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        GameObject hud = new GameObject("ReticleCanvas");
        hud.AddComponent<Canvas>().worldCamera = camera;
        GameObject reticleGo = Child(hud, "Reticle");
        Child(reticleGo, "Gaze").AddComponent<PlayerReticleGaze>();
        PlayerReticle reticle = reticleGo.AddComponent<PlayerReticle>();
        Button button = new GameObject("Btn").AddComponent<Button>();
        GazeActionUIButton gazeButton = button.gameObject.AddComponent<GazeActionUIButton>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        // What the gaze input module does when the gaze lands on the button: the object gets the
        // pointer enter, the pointer (reticle) gets the gaze start.
        gazeButton.OnPointerEnter(new PointerEventData(null));
        reticle.OnGazeStart(camera, button.gameObject, new Vector3(0f, 0f, 5f), true);

        // triggerTime is 2 s; 3 s of dwell fires it once (continuousGaze is off).
        PlayerLoop.RunFrames(180);
        Assert.Equal(1, clicks);
    }

    // A local photo playing on the player as ContentPlayerModule loads it, the FOV dropdown of its
    // settings with the six items Init needs.
    private static PlayerLocalFOVSelectItem[] BuildLocalPhotoFOVDropdown(string stereoType)
    {
        BuildExpressScene();
        Singleton<ContentPlayerModule>.Instance.LoadModule();
        Singleton<PlayerManager>.Instance.PlayContent("{\"entity_type\":\"LocalPhoto\",\"entity\":{\"uid\":\"p1\",\"url\":\"file:///sdcard/p.jpg\",\"stereo_type\":\"" + stereoType + "\"}}");

        GameObject settingGo = new GameObject("LocalContentSetting");
        PlayerLocalVRMediaSetting setting = settingGo.AddComponent<PlayerLocalVRMediaSetting>();
        GameObject fovGo = Child(settingGo, "FOVSelection");
        PlayerLocalFOVSelection2D selection = fovGo.AddComponent<PlayerLocalFOVSelection2D>();
        selection.splitterItem = Child(fovGo, "Splitter");
        selection.currentFov = Child(fovGo, "CurrentFov").AddComponent<Text>();
        GameObject panel = Child(fovGo, "Panel");
        panel.AddComponent<CanvasGroup>();
        selection.panel = panel.AddComponent<RectTransform>();
        for (int i = 0; i < 6; i++)
        {
            GameObject item = Child(panel, "Item" + i);
            item.AddComponent<Button>();
            Child(item, "Text").AddComponent<Text>();
            item.AddComponent<PlayerLocalFOVSelectItem>();
        }
        setting.fovSelection = selection;
        setting.Init();
        return panel.GetComponentsInChildren<PlayerLocalFOVSelectItem>(true);
    }

    [Fact]
    public void AFOVPresetOnALocalPhotoKeepsThePhotosStereoLayout()
    {
        PlayerLocalFOVSelectItem[] items = BuildLocalPhotoFOVDropdown("top_bottom");

        // "180 x 180".
        items[1].OnClick();

        Material sphere = Singleton<PlayerEnvironmentController>.Instance.LeftSphereRenderer.sharedMaterial;
        // Top/bottom: the left eye sees only the top half of the frame.
        Assert.Equal(0.5f, sphere.GetFloat("_VMax"));
    }

    // The host program (scene, server, native app) as HostTests starts it, three frames on: the
    // player is up.
    [Fact]
    public void TheLandscapeVideoPanelHidesThePlayingControlsWhileTheNextVideoIsNotReady()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        host.Frames(3);
        try
        {
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(5);
            VideoLandscapePanel panel = Assert.IsType<VideoLandscapePanel>(MonoSingleton<AppExpressModule>.Instance.CurrentPanel);
            Assert.True(panel.BtnScreenshot.gameObject.activeSelf);
            Assert.True(panel.TopBarActionBtnRoot.activeSelf);

            // The next video starts loading (the player stand-in is ready one frame later).
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));

            Assert.Equal(MediaPlayerState.NotReady, PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState());
            Assert.False(panel.BtnScreenshot.gameObject.activeSelf);
            Assert.False(panel.TopBarActionBtnRoot.activeSelf);
        }
        finally
        {
            host.Stop();
        }
    }
}
