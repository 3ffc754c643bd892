// Stand-in for the Unity player's scene load (the scene file is not in the repository): the scene's objects, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VeerRegister;

public static class HostScene
{
    /// <summary>The scene's root, carrying App, AppHierarchy and PlatformMessage; the native app's messages go to it.</summary>
    public const string RootName = "App";

    /// <summary>
    /// Builds the objects the scene holds and the scripts reach on start-up and playback, with
    /// blank placeholders for missing art: the root with App, AppHierarchy and PlatformMessage and
    /// what AppHierarchy references, the Google VR rig, the video players, the HUD and reticle, and
    /// one object per player panel with the parts its [ObjectBinder] fields name and those its parts
    /// hold as set in the editor (lists' cell prefabs are inactive objects). Every root stays inactive
    /// until the references are filled; then the root with App is activated first and the others
    /// after it (Awake, OnEnable), and the next frame runs their Start.
    /// </summary>
    public static void Build()
    {
        List<GameObject> roots = new List<GameObject>();
        Func<string, Transform, Type[], GameObject> make = delegate (string name, Transform parent, Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            else
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            return go;
        };
        Type[] none = new Type[0];
        Type[] rect = new Type[] { typeof(RectTransform) };
        // A UI child: a RectTransform and the component.
        Func<string, Transform, Type, Component> part = delegate (string name, Transform parent, Type type)
        {
            return make(name, parent, new Type[] { typeof(RectTransform), type }).GetComponent(type);
        };

        GameObject root = make(RootName, null, none);

        GameObject eventSystem = make("EventSystem", null, new Type[] { typeof(EventSystem) });

        // Google VR rig: the viewer, the head carrying the main camera and its two eyes; the screenshot camera.
        make("GvrViewerMain", null, new Type[] { typeof(GvrViewer) });
        GameObject head = make("Head", null, new Type[] { typeof(GvrHead) });
        GameObject mainCamera = make("Main Camera", head.transform, new Type[] { typeof(Camera), typeof(StereoController) });
        mainCamera.tag = "MainCamera";
        make("Main Camera Left", mainCamera.transform, new Type[] { typeof(GvrEye) });
        make("Main Camera Right", mainCamera.transform, new Type[] { typeof(GvrEye) });
        GameObject screenshotCamera = make("ScreenshotCamera", null, new Type[] { typeof(Camera) });

        // World: the two eye spheres the content is drawn on, experience objects, audio sources and world canvas.
        GameObject world = make("WorldObjectRoot", null, none);
        GameObject contentRoot = make("ContentObjectRoot", world.transform, none);
        GameObject leftSphere = make("LeftSphere", contentRoot.transform, new Type[] { typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereMirror) });
        leftSphere.layer = LayerMask.NameToLayer("Left");
        leftSphere.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        GameObject rightSphere = make("RightSphere", contentRoot.transform, new Type[] { typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereMirror) });
        rightSphere.layer = LayerMask.NameToLayer("Right");
        rightSphere.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        GameObject experienceObjectRoot = make("ExperienceObjectRoot", world.transform, none);
        GameObject experienceAudio = make("ExperienceAudioSourceContainer", world.transform, none);
        GameObject experienceCanvas = make("ExperienceWorldCanvasRoot", world.transform, new Type[] { typeof(RectTransform), typeof(Canvas) });
        GameObject cardAnnotationRoot = make("CardAnnotationRoot", experienceCanvas.transform, rect);
        GameObject layout0Annotation = make("CardLayout0Annotation", cardAnnotationRoot.transform, new Type[] { typeof(RectTransform), typeof(ExperienceCardLayout0) });
        GameObject layout1Annotation = make("CardLayout1Annotation", cardAnnotationRoot.transform, new Type[] { typeof(RectTransform), typeof(ExperienceCardLayout1) });

        // Video players: both back ends draw on the spheres.
        GameObject legacyCtrl = make("LegacyMediaPlayerCtrl", null, new Type[] { typeof(LegacyMediaPlayerCtrl) });
        GameObject ffmpegCtrl = make("FFMPEGMediaPlayerCtrl", null, new Type[] { typeof(FFMPEGMediaPlayerCtrl) });

        // Head-up layer: the loading image the panels show and hide; the gaze reticle on its canvas before the eyes.
        GameObject hud = make("HUDCanvas", null, new Type[] { typeof(RectTransform), typeof(Canvas), typeof(HUDCanvas) });
        hud.GetComponent<HUDCanvas>().loadingImage = make("LoadingImage", hud.transform, rect);
        Canvas reticleCanvas = (Canvas)part("ReticleCanvas", mainCamera.transform, typeof(Canvas));
        reticleCanvas.worldCamera = mainCamera.GetComponent<Camera>();
        PlayerReticle reticle = (PlayerReticle)part("Reticle", reticleCanvas.transform, typeof(PlayerReticle));
        part("Gaze", reticle.transform, typeof(PlayerReticleGaze));
        hud.GetComponent<HUDCanvas>().reticle = reticle;

        // Screen UI: one object per player panel class AppExpressModule looks up (UIRegister), the VR-mode
        // overlay, modal cards, toast roots and the root for other UI.
        GameObject canvas = make("Canvas", null, new Type[] { typeof(RectTransform), typeof(Canvas) });

        // A panel's parts are the children its [ObjectBinder] fields name (bound on Init), with the field's component.
        Action<Component> addParts = null;
        addParts = delegate (Component owner)
        {
            for (Type t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ObjectBinderAttribute binder = (ObjectBinderAttribute)Attribute.GetCustomAttribute(field, typeof(ObjectBinderAttribute));
                    if (binder == null || ObjectBinderUtils.FindDescendant(owner.transform, binder.ObjectName) != null)
                    {
                        continue;
                    }
                    Type partType = field.FieldType;
                    bool bComponent = typeof(Component).IsAssignableFrom(partType) && partType != typeof(Transform) && !partType.IsAbstract;
                    GameObject part = make(binder.ObjectName, owner.transform, bComponent ? new Type[] { typeof(RectTransform), partType } : rect);
                    if (bComponent && field.IsDefined(typeof(ObjectBinderRootAttribute), false))
                    {
                        addParts(part.GetComponent(partType));
                    }
                }
            }
        };
        List<Type> panelTypes = new List<Type>();
        foreach (Dictionary<EViewType, Type> views in UIRegister.UIRootDic.Values)
        {
            foreach (Type panelType in views.Values)
            {
                if (panelType != null && !panelTypes.Contains(panelType))
                {
                    panelTypes.Add(panelType);
                    GameObject panel = make(panelType.Name, canvas.transform, new Type[] { typeof(RectTransform), panelType });
                    addParts(panel.GetComponent(panelType));
                }
            }
        }
        GameObject vrMode2DPanel = make("VRMode2DPanel", canvas.transform, new Type[] { typeof(RectTransform), typeof(VRMode2DPanel) });
        GameObject cardModalRoot = make("CardModalRoot", canvas.transform, new Type[] { typeof(RectTransform), typeof(Button) });
        GameObject layout0Modal = make("CardLayout0Modal", cardModalRoot.transform, new Type[] { typeof(RectTransform), typeof(ExperienceCardLayout0) });
        GameObject layout1Modal = make("CardLayout1Modal", cardModalRoot.transform, new Type[] { typeof(RectTransform), typeof(ExperienceCardLayout1) });
        GameObject toastRootLandscape = make("AppExpressUIToastRootLandscape", canvas.transform, rect);
        GameObject toastRootPortrait = make("AppExpressUIToastRootPortrait", canvas.transform, rect);
        GameObject otherUIRoot = make("OtherUIRoot", canvas.transform, rect);

        // Parts' own references read on the way in: the resolution selectors' text and fading group (the video
        // panels write and open them; closed at first), the follow buttons' login popup (hidden with its panel).
        foreach (PlayerResolutionSelection2D selection in canvas.GetComponentsInChildren<PlayerResolutionSelection2D>(true))
        {
            selection.gameObject.AddComponent<CanvasGroup>();
            selection.CurrentResolutionText = make("CurrentResolutionText", selection.transform, new Type[] { typeof(RectTransform), typeof(Text) }).GetComponent<Text>();
            selection.gameObject.SetActive(false);
        }
        foreach (FollowButton follow in canvas.GetComponentsInChildren<FollowButton>(true))
        {
            follow.LoginRoot = make("LoginRoot", follow.transform, rect);
        }
        // The experience panels' scene list: its buttons (hooked in Awake), its scroller and the cell prefab
        // (a thumbnail, a title and a button; kept inactive outside the scene, as a prefab asset is).
        Func<string, GameObject> prefab = delegate (string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            return go;
        };
        GameObject sceneItem = prefab("SceneSelectItem");
        SceneSelectItem sceneItemView = sceneItem.AddComponent<SceneSelectItem>();
        sceneItemView.ThumbnailRawImage = (RawImage)part("Thumbnail", sceneItem.transform, typeof(RawImage));
        sceneItemView.TitleText = (Text)part("Title", sceneItem.transform, typeof(Text));
        sceneItemView.Button = sceneItem.AddComponent<Button>();
        sceneItemView.Button.targetGraphic = sceneItemView.ThumbnailRawImage;
        foreach (SceneSelectionScrollView scenes in canvas.GetComponentsInChildren<SceneSelectionScrollView>(true))
        {
            scenes.showScenes = make("showScenes", scenes.transform, new Type[] { typeof(RectTransform), typeof(Button) }).GetComponent<Button>();
            scenes.hideScenes = make("hideScenes", scenes.transform, new Type[] { typeof(RectTransform), typeof(Button) }).GetComponent<Button>();
            part("Scroller", scenes.transform, typeof(EnhancedScroller));
            scenes.itemPrefab = sceneItemView;
        }
        // The progress bars' sliders.
        foreach (ProgressBarEnhanced bar in canvas.GetComponentsInChildren<ProgressBarEnhanced>(true))
        {
            bar.ProgressBarSlider = bar.gameObject.AddComponent<Slider>();
        }
        // The local video VR panel's parts: its two floating canvases, buttons, texts, setting panel and gaze seek bar.
        foreach (LocalVideoVRPanel vr in canvas.GetComponentsInChildren<LocalVideoVRPanel>(true))
        {
            vr.controllerCanvas = (CanvasGroup)part("ControllerCanvas", vr.transform, typeof(CanvasGroup));
            vr.controllerCanvas.gameObject.AddComponent<SphereTransform>();
            vr.actionCanvas = (CanvasGroup)part("ActionCanvas", vr.transform, typeof(CanvasGroup));
            vr.actionCanvas.gameObject.AddComponent<SphereTransform>();
            vr.buttonNextVideo = (Button)part("NextVideo", vr.transform, typeof(Button));
            vr.buttonPrevVideo = (Button)part("PrevVideo", vr.transform, typeof(Button));
            vr.buttonReplay = (Button)part("Replay", vr.transform, typeof(Button));
            vr.currentTitle = (Text)part("CurrentTitle", vr.transform, typeof(Text));
            vr.currentTime = (Text)part("CurrentTime", vr.transform, typeof(Text));
            vr.durationTime = (Text)part("DurationTime", vr.transform, typeof(Text));
            vr.settingPanel = make("SettingPanel", vr.transform, rect);
            vr.triggerExceptions = new RectTransform[0];
            Image seekBar = (Image)part("SeekBar", vr.transform, typeof(Image));
            Slider previewSlider = (Slider)part("PreviewSlider", seekBar.transform, typeof(Slider));
            previewSlider.handleRect = part("Handle", previewSlider.transform, typeof(Image)).GetComponent<RectTransform>();
            vr.seekBar = seekBar.gameObject.AddComponent<SeekBarCtrlVR>();
            vr.seekBar.seekSlider = (Slider)part("SeekSlider", seekBar.transform, typeof(Slider));
            vr.seekBar.previewSlider = previewSlider;
            vr.seekBar.previewTime = (Text)part("PreviewTime", seekBar.transform, typeof(Text));
        }
        // The portrait panels' info bar: its two tabs and their pages (opened on the recommendations tab).
        foreach (InfoPanel info in canvas.GetComponentsInChildren<InfoPanel>(true))
        {
            info.infoTab = (Toggle)part("InfoTab", info.transform, typeof(Toggle));
            info.recommendTab = (Toggle)part("RecommendTab", info.transform, typeof(Toggle));
            info.videoDetailPanel = make("VideoDetailPanel", info.transform, rect);
            info.recommendScroller = (EnhancedScroller)part("RecommendPanel", info.transform, typeof(EnhancedScroller));
            info.recommendPanel = info.recommendScroller.gameObject;
        }
        // The recommendation lists scroll (the up-next cards put them back at the top); the scrolled ones build
        // their cells from a prefab: a video cell (title, thumbnail), a photo row (one image per photo of a line).
        SceneVideoItem2DEnhanced videoCell = prefab("SceneVideoItem2DEnhanced").AddComponent<SceneVideoItem2DEnhanced>();
        videoCell.title = (Text)part("Title", videoCell.transform, typeof(Text));
        videoCell.thumbnail = (RawImage)part("Thumbnail", videoCell.transform, typeof(RawImage));
        foreach (MonoBehaviour list in canvas.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (list is SceneVideoList || list is SceneVideoListEnhanced || list is ScenePhotoListEnhanced)
            {
                list.gameObject.AddComponent<ScrollRect>();
            }
            if (list is SceneVideoListEnhanced)
            {
                ((SceneVideoListEnhanced)list).itemPrefab = videoCell;
            }
            if (list is ScenePhotoListEnhanced)
            {
                ScenePhotoListEnhanced photos = (ScenePhotoListEnhanced)list;
                ScenePhotoItem2DEnhanced photoCell = prefab("ScenePhotoItem2DEnhanced").AddComponent<ScenePhotoItem2DEnhanced>();
                photoCell.images = new RawImage[photos.itemCountPerLine];
                for (int i = 0; i < photoCell.images.Length; i++)
                {
                    photoCell.images[i] = (RawImage)part("Image" + i, photoCell.transform, typeof(RawImage));
                }
                photos.itemPrefab = photoCell;
            }
        }
        // The screenshot popup, closed at first.
        foreach (PlayerScreenShotSharePanel screenshotPopup in canvas.GetComponentsInChildren<PlayerScreenShotSharePanel>(true))
        {
            screenshotPopup.gameObject.SetActive(false);
        }

        // Cards are shown when an experience opens one.
        foreach (GameObject card in new GameObject[] { cardModalRoot, cardAnnotationRoot, layout0Modal, layout1Modal, layout0Annotation, layout1Annotation })
        {
            card.SetActive(false);
        }

        Texture2D placeholder = new Texture2D(2, 2);
        placeholder.name = "PlaceholderTexture";
        Texture2D userPlaceholder = new Texture2D(2, 2);
        userPlaceholder.name = "UserPlaceholderTexture";

        AppHierarchy hierarchy = root.AddComponent<AppHierarchy>();
        hierarchy.EventSystem = eventSystem.GetComponent<EventSystem>();
        hierarchy.WorldObjectRoot = world.transform;
        hierarchy.ContentObjectRoot = contentRoot.transform;
        hierarchy.LeftSphere = leftSphere;
        hierarchy.RightSphere = rightSphere;
        hierarchy.FFMPEGCtrl = ffmpegCtrl.GetComponent<FFMPEGMediaPlayerCtrl>();
        hierarchy.LegacyCtrl = legacyCtrl.GetComponent<LegacyMediaPlayerCtrl>();
        hierarchy.ScreenshotCamera = screenshotCamera.GetComponent<Camera>();
        hierarchy.PlaceholderTexture = placeholder;
        hierarchy.UserPlaceholderTexture = userPlaceholder;
        hierarchy.FastUIMaterial = new Material(Shader.Find("UI/Default"));
        hierarchy.VRMode2DPanelInst = vrMode2DPanel.GetComponent<VRMode2DPanel>();
        hierarchy.VideoVRPanel = canvas.GetComponentInChildren<VideoVRPanel>(true);
        hierarchy.OtherUIRoot = otherUIRoot.transform;
        hierarchy.ExperienceObjectRoot = experienceObjectRoot.transform;
        hierarchy.ExperienceWorldCanvasRoot = experienceCanvas.GetComponent<RectTransform>();
        hierarchy.ExperienceUguiGraphicMaterial = new Material(Shader.Find("UI/Default"));
        hierarchy.ExperiencePortraitPanel = canvas.GetComponentInChildren<ExperiencePortraitPanel>(true);
        hierarchy.ExperienceLandscapePanel = canvas.GetComponentInChildren<ExperienceLandscapePanel>(true);
        hierarchy.AppExpressUIToastRootLandscape = toastRootLandscape.transform;
        hierarchy.AppExpressUIToastRootPortrait = toastRootPortrait.transform;
        hierarchy.ToastBg = Sprite.Create(placeholder, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        hierarchy.CardModalRoot = cardModalRoot;
        hierarchy.CardAnnotationRoot = cardAnnotationRoot;
        hierarchy.CardLayout0Modal = layout0Modal.GetComponent<ExperienceCardLayout0>();
        hierarchy.CardLayout1Modal = layout1Modal.GetComponent<ExperienceCardLayout1>();
        hierarchy.CardLayout0Annotation = layout0Annotation.GetComponent<ExperienceCardLayout0>();
        hierarchy.CardLayout1Annotation = layout1Annotation.GetComponent<ExperienceCardLayout1>();
        hierarchy.ExperienceAudioSourceContainer = experienceAudio.transform;
        root.AddComponent<App>();
        root.AddComponent<PlatformMessage>();

        foreach (GameObject go in roots)
        {
            go.SetActive(true);
        }
    }
}
