// Stand-in for the Unity player's scene load (the scene file is not in the repository): the scene's objects, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using Picker;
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
    /// hold as set in the editor (prefabs are kept under an inactive holder, outside the scene). Every root stays inactive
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
        reticle.gameObject.AddComponent<Image>();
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
                    // The follow button only on the panels whose code expresses it.
                    if (partType == typeof(FollowButton) && !(owner is VideoPortraitPanel || owner is ImagePortraitPanel || owner is ExperiencePortraitPanel))
                    {
                        continue;
                    }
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
        // (a thumbnail, a title and a button; prefabs are kept under an inactive holder, as assets are out of the scene).
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Func<string, GameObject> prefab = delegate (string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(prefabs.transform, false);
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

        Texture2D placeholder = new Texture2D(2, 2);
        placeholder.name = "PlaceholderTexture";
        Sprite placeholderSprite = Sprite.Create(placeholder, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        // A button, and the click call set on one in the editor (the method of target, given argument if it takes one).
        Func<string, Transform, Button> button = delegate (string name, Transform parent)
        {
            return (Button)part(name, parent, typeof(Button));
        };
        List<HostClickCall> appCalls = new List<HostClickCall>();
        Func<GameObject, UnityEngine.Object, string, HostClickCall> onClick = delegate (GameObject go, UnityEngine.Object target, string method)
        {
            HostClickCall call = go.AddComponent<HostClickCall>();
            call.Target = target;
            call.Method = method;
            return call;
        };
        Func<string, Transform, Text> text = delegate (string name, Transform parent)
        {
            return (Text)part(name, parent, typeof(Text));
        };

        // The modal dialogs: the manager under the screen canvas, with its two dialog prefabs (a title, a
        // text and buttons that report their index).
        PopupDialogManager dialogs = (PopupDialogManager)part("PopupDialogManager", canvas.transform, typeof(PopupDialogManager));
        dialogs.DialogRoot = dialogs.transform;
        dialogs.InfoDialogPrefab = prefab("PopupInfoDialog").AddComponent<PopupInfoDialog>();
        dialogs.InfoDialogPrefab.titleText = text("Title", dialogs.InfoDialogPrefab.transform);
        dialogs.InfoDialogPrefab.contentText = text("Content", dialogs.InfoDialogPrefab.transform);
        Button ok = button("OkButton", dialogs.InfoDialogPrefab.transform);
        onClick(ok.gameObject, dialogs.InfoDialogPrefab, "DialogButtonClick");
        dialogs.InfoDialogPrefab.buttonText = text("Text", ok.transform);
        dialogs.YesNoDialogPrefab = prefab("PopupYesNoDialog").AddComponent<PopupYesNoDialog>();
        dialogs.YesNoDialogPrefab.titleText = text("Title", dialogs.YesNoDialogPrefab.transform);
        dialogs.YesNoDialogPrefab.contentText = text("Content", dialogs.YesNoDialogPrefab.transform);
        for (int i = 0; i < 2; i++)
        {
            Button yesNo = button(i == 0 ? "OkButton" : "CancelButton", dialogs.YesNoDialogPrefab.transform);
            onClick(yesNo.gameObject, dialogs.YesNoDialogPrefab, "DialogButtonClick").IntArgument = i;
            if (i == 0) dialogs.YesNoDialogPrefab.buttonText1 = text("Text", yesNo.transform);
            else dialogs.YesNoDialogPrefab.buttonText2 = text("Text", yesNo.transform);
        }

        // The content actions: each button calls its click; its login popup (closed) has a button that asks
        // the native app for its login screen; the liked image pops (a tween started by the script).
        Action<GameObject, Button> loginPopup = delegate (GameObject go, Button login)
        {
            go.AddComponent<CanvasGroup>();
            go.AddComponent<BasicPopupPanel>();
            appCalls.Add(onClick((login != null ? login : button("LoginButton", go.transform)).gameObject, null, "ToNativeLogin"));
            go.SetActive(false);
        };
        foreach (LikeContentButton like in canvas.GetComponentsInChildren<LikeContentButton>(true))
        {
            onClick(like.gameObject.AddComponent<ExpressButton>().gameObject, like, "OnLikeClicked");
            loginPopup(like.transform.Find("bind_login_for_like_popup").gameObject, null);
            TweenScale pop = like.transform.Find("bind_liked_image").gameObject.AddComponent<TweenScale>();
            pop.from = new Vector3(1.3f, 1.3f, 1f);
            pop.duration = 0.3f;
            pop.enabled = false;
        }
        foreach (BookmarkContentButton bookmark in canvas.GetComponentsInChildren<BookmarkContentButton>(true))
        {
            onClick(bookmark.gameObject.AddComponent<ExpressButton>().gameObject, bookmark, "OnBookmarkClicked");
            loginPopup(bookmark.transform.Find("bind_login_for_bookmark_popup").gameObject, null);
        }
        foreach (AddToCollectionButton collection in canvas.GetComponentsInChildren<AddToCollectionButton>(true))
        {
            onClick(collection.gameObject.AddComponent<ExpressButton>().gameObject, collection, "OnAddToCollectionClicked");
            Transform popupRoot = collection.transform.Find("bind_login_for_add_to_collection_popup");
            Transform login = collection.transform.Find("bind_Btn_Login");
            login.SetParent(popupRoot, false);
            loginPopup(popupRoot.gameObject, login.gameObject.AddComponent<Button>());
        }
        foreach (FollowButton follow in canvas.GetComponentsInChildren<FollowButton>(true))
        {
            onClick(follow.transform.Find("bind_Btn_Follow").gameObject.AddComponent<Button>().gameObject, follow, "OnFollowClicked");
            onClick(follow.transform.Find("bind_Btn_Unfollow").gameObject.AddComponent<Button>().gameObject, follow, "OnUnfollowClicked");
            loginPopup(follow.LoginRoot, null);
        }

        // The share popups: the result toast beside each (it outlives the popup), a sliding background, the
        // channel buttons laid out by the script in pages of five grids, and the copy-link button.
        string[] channelIds = new string[] { "wechat", "moments", "weibo", "qq", "qzone", "facebook", "twitter" };
        Func<Transform, ShareResultToast> toast = delegate (Transform parent)
        {
            ShareResultToast result = (ShareResultToast)part("ShareResultToast", parent, typeof(ShareResultToast));
            result.canvasGroup = result.gameObject.AddComponent<CanvasGroup>();
            result.icon = (Image)part("Icon", result.transform, typeof(Image));
            result.text = text("Text", result.transform);
            result.successSprite = Sprite.Create(placeholder, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            result.failSprite = Sprite.Create(placeholder, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            result.gameObject.SetActive(false);
            return result;
        };
        Func<Transform, PickerScrollRect> pages = delegate (Transform parent)
        {
            PickerScrollRect scroll = (PickerScrollRect)part("ShareScrollRect", parent, typeof(PickerScrollRect));
            for (int i = 0; i < 2; i++)
            {
                part("Grid", make("Page" + i, scroll.transform, rect).transform, typeof(GridLayoutGroup));
            }
            return scroll;
        };
        Func<Transform, MonoBehaviour, string, ShareChannelButton[]> channels = delegate (Transform parent, MonoBehaviour owner, string method)
        {
            ShareChannelButton[] buttons = new ShareChannelButton[channelIds.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = button("Channel_" + channelIds[i], parent).gameObject.AddComponent<ShareChannelButton>();
                buttons[i].channelId = channelIds[i];
                onClick(buttons[i].gameObject, owner, method).ObjectArgument = buttons[i];
            }
            return buttons;
        };
        foreach (PlayerSharePanel share in canvas.GetComponentsInChildren<PlayerSharePanel>(true))
        {
            share.resultToast = toast(share.transform.parent);
            share.bg = (RawImage)part("Background", share.transform, typeof(RawImage));
            TweenPos slide = share.bg.gameObject.AddComponent<TweenPos>();
            slide.from = share.InitPosition;
            slide.duration = 0.3f;
            slide.enabled = false;
            slide.onFinished.AddListener(share.TweenFinished);
            share.sharePanel = (CanvasGroup)part("SharePanel", share.bg.transform, typeof(CanvasGroup));
            share.shareScrollRect = pages(share.sharePanel.transform);
            share.scrollRectDots = (PickerPageDots)part("PageDots", share.sharePanel.transform, typeof(PickerPageDots));
            share.channels = channels(share.shareScrollRect.transform, share, "ShareClick");
            share.saveButton = (Image)part("CopyLinkButton", share.sharePanel.transform, typeof(Image));
            ShareChannelButton copyLink = share.saveButton.gameObject.AddComponent<ShareChannelButton>();
            copyLink.channelId = "url";
            share.saveButton.gameObject.AddComponent<Button>();
            onClick(share.saveButton.gameObject, share, "ShareClick").ObjectArgument = copyLink;
            share.saveText = text("Text", share.saveButton.transform);
            share.saveSprite = placeholderSprite;
            share.saveSuccessSprite = placeholderSprite;
            share.gameObject.SetActive(false);
        }
        // The screenshot popups: the captured preview on a dimmed background, the normal and 360 tabs, the
        // watermark toggles (one group), the share pages and the save buttons; the panel's own close and
        // 360 save buttons.
        foreach (PlayerScreenShotSharePanel shot in canvas.GetComponentsInChildren<PlayerScreenShotSharePanel>(true))
        {
            shot.resultToast = toast(shot.transform.parent);
            shot.bg = (RawImage)part("Background", shot.transform, typeof(RawImage));
            shot.screenShot = (RawImage)part("ScreenShot", shot.transform, typeof(RawImage));
            shot.tabControl = (MoveSelectTabControl)part("Tabs", shot.transform, typeof(MoveSelectTabControl));
            shot.tabControl.tabs = new Button[] { button("NormalTab", shot.tabControl.transform), button("PanoTab", shot.tabControl.transform) };
            shot.tabControl.selectMark = make("SelectMark", shot.tabControl.transform, rect).GetComponent<RectTransform>();
            shot.normalShotPanel = make("NormalShotPanel", shot.transform, rect);
            shot.panoShotPanel = make("PanoShotPanel", shot.transform, rect);
            shot.save360Button = button("bind_Btn_SavePano", shot.panoShotPanel.transform);
            shot.panoShotPanel.SetActive(false);
            button("bind_Btn_CloseScreenshot", shot.transform);
            shot.sharePanel = (CanvasGroup)part("SharePanel", shot.normalShotPanel.transform, typeof(CanvasGroup));
            shot.group = (ButtonToggleGroup)part("Watermarks", shot.sharePanel.transform, typeof(ButtonToggleGroup));
            shot.toggles = new ButtonToggle[3];
            for (int i = 0; i < shot.toggles.Length; i++)
            {
                shot.toggles[i] = button("Watermark" + i, shot.group.transform).gameObject.AddComponent<ButtonToggle>();
                shot.toggles[i].gameObject.AddComponent<RawImage>();
                shot.toggles[i].group = shot.group;
                shot.toggles[i].onObject = make("On", shot.toggles[i].transform, rect);
                shot.toggles[i].onObject.SetActive(false);
            }
            shot.defaultTabIcon = placeholder;
            shot.shareScrollRect = pages(shot.sharePanel.transform);
            shot.scrollRectDots = (PickerPageDots)part("PageDots", shot.sharePanel.transform, typeof(PickerPageDots));
            shot.channels = channels(shot.shareScrollRect.transform, shot, "ShareChannelClick");
            shot.saveButton = (Image)part("SaveButton", shot.sharePanel.transform, typeof(Image));
            onClick(shot.saveButton.gameObject.AddComponent<Button>().gameObject, shot, "SaveScreenshotClick");
            shot.saveText = text("Text", shot.saveButton.transform);
            shot.saveLoading = (Image)part("SaveLoading", shot.sharePanel.transform, typeof(Image));
            shot.saveSprite = placeholderSprite;
            shot.saveSuccessSprite = placeholderSprite;
        }

        // The quality lists: a root placed by the script with four items (a button and its label) under it.
        foreach (PlayerResolutionSelection2D selection in canvas.GetComponentsInChildren<PlayerResolutionSelection2D>(true))
        {
            selection.PanelRoot = make("PanelRoot", selection.transform, rect).GetComponent<RectTransform>();
            for (int i = 0; i < 4; i++)
            {
                Button item = button("ResolutionItem" + i, selection.PanelRoot);
                item.gameObject.AddComponent<PlayerResolutionSelectItem>();
                text("Text", item.transform);
            }
        }

        // The local content settings: the FOV presets (six items, a splitter line, the opening button and
        // the chosen one's text), the stereo presets (one item per stereo type, its label named by its
        // localisation key, an icon) and the custom FOV panel (two sliders, apply and close).
        foreach (PlayerLocalVRMediaSetting setting in canvas.GetComponentsInChildren<PlayerLocalVRMediaSetting>(true))
        {
            setting.fovSelection = (PlayerLocalFOVSelection2D)part("FOVSelection", setting.transform, typeof(PlayerLocalFOVSelection2D));
            PlayerLocalFOVSelection2D fov = setting.fovSelection;
            fov.selectionTextColor = ColorStyleRegister.BLUE_500.Color;
            fov.selectButton = (Image)part("FOVButton", setting.transform, typeof(Image));
            onClick(fov.selectButton.gameObject.AddComponent<Button>().gameObject, fov, "Open");
            fov.currentFov = text("Text", fov.selectButton.transform);
            fov.panel = (RectTransform)part("Panel", fov.transform, typeof(CanvasGroup)).transform;
            for (int i = 0; i < 6; i++)
            {
                if (i == 2)
                {
                    fov.splitterItem = make("Splitter", fov.panel, rect);
                }
                Button item = button("FOVItem" + i, fov.panel);
                item.gameObject.AddComponent<PlayerLocalFOVSelectItem>();
                text("Text", item.transform);
            }
            fov.gameObject.SetActive(false);

            setting.stereoSelection = (PlayerLocalStereoSelection2D)part("StereoSelection", setting.transform, typeof(PlayerLocalStereoSelection2D));
            PlayerLocalStereoSelection2D stereo = setting.stereoSelection;
            stereo.selectionTextColor = ColorStyleRegister.BLUE_500.Color;
            stereo.selectButton = (Image)part("StereoButton", setting.transform, typeof(Image));
            onClick(stereo.selectButton.gameObject.AddComponent<Button>().gameObject, stereo, "Open");
            stereo.currentStereoSetting = text("Text", stereo.selectButton.transform);
            stereo.selectButtonIcon = (Image)part("Icon", stereo.selectButton.transform, typeof(Image));
            stereo.panel = (RectTransform)part("Panel", stereo.transform, typeof(CanvasGroup)).transform;
            foreach (EStereoType type in new EStereoType[] { EStereoType.STEREO_TYPE_NOT_3D, EStereoType.STEREO_TYPE_LEFT_RIGHT, EStereoType.STEREO_TYPE_TOP_BOTTOM })
            {
                PlayerLocalStereoSelectItem item = button("StereoItem_" + type, stereo.panel).gameObject.AddComponent<PlayerLocalStereoSelectItem>();
                item.stereoSetting = type;
                item.text = text("lt_setting_" + type.ToString().Substring("STEREO_TYPE_".Length).ToLowerInvariant(), item.transform);
                item.icon = (Image)part("Icon", item.transform, typeof(Image));
                item.icon.sprite = placeholderSprite;
            }
            stereo.gameObject.SetActive(false);

            setting.customFOVPanel = (PlayerLocalCustomFOV)part("CustomFOVPanel", setting.transform, typeof(PlayerLocalCustomFOV));
            PlayerLocalCustomFOV custom = setting.customFOVPanel;
            custom.setting = setting;
            custom.horizontalSlider = (Slider)part("HorizontalSlider", custom.transform, typeof(Slider));
            custom.horizontalSlider.minValue = 1;
            custom.horizontalSlider.maxValue = 360;
            custom.horizontalSlider.onValueChanged.AddListener(custom.OnHorizontalValueChanged);
            custom.verticalSlider = (Slider)part("VerticalSlider", custom.transform, typeof(Slider));
            custom.verticalSlider.minValue = 1;
            custom.verticalSlider.maxValue = 180;
            custom.verticalSlider.onValueChanged.AddListener(custom.OnVerticalValueChanged);
            Button apply = button("ApplyButton", custom.transform);
            onClick(apply.gameObject, custom, "ApplyClose");
            custom.applyButtonText = text("Text", apply.transform);
            onClick(button("CloseButton", custom.transform).gameObject, custom, "Close");
            custom.gameObject.SetActive(false);
        }

        // The flashers' full-screen graphic, hidden until a flash.
        foreach (Flasher flasher in canvas.GetComponentsInChildren<Flasher>(true))
        {
            flasher.gameObject.AddComponent<Image>();
            flasher.gameObject.SetActive(false);
        }

        // The landscape up-next lists' cell (a title, a thumbnail, the duration; a tap plays it), laid under the list.
        SceneVideoItem2D upNextCell = prefab("SceneVideoItem2D").AddComponent<SceneVideoItem2D>();
        upNextCell.title = text("Title", upNextCell.transform);
        upNextCell.thumbnail = (RawImage)part("Thumbnail", upNextCell.transform, typeof(RawImage));
        upNextCell.duration = text("Duration", upNextCell.transform);
        upNextCell.canvasGroup = upNextCell.GetComponent<CanvasGroup>();
        onClick(upNextCell.gameObject.AddComponent<Button>().gameObject, upNextCell, "PlayVideoClick");
        foreach (SceneVideoList list in canvas.GetComponentsInChildren<SceneVideoList>(true))
        {
            list.itemPrefab = upNextCell;
            list.itemRoot = make("Items", list.transform, rect).transform;
        }
        // A tap on a scrolled list's cell plays its video, or the photo tapped (the photo lists are the recommended ones).
        onClick(videoCell.gameObject.AddComponent<Button>().gameObject, videoCell, "PlayVideoClick");
        foreach (ScenePhotoListEnhanced photos in canvas.GetComponentsInChildren<ScenePhotoListEnhanced>(true))
        {
            photos.isRecommend = true;
            for (int i = 0; i < photos.itemPrefab.images.Length; i++)
            {
                onClick(photos.itemPrefab.images[i].gameObject.AddComponent<Button>().gameObject, photos.itemPrefab, "PlayImageClick").IntArgument = i;
            }
        }

        // The buttons a panel's (or a part's) StaBtn_ handlers name, where the panel has none of that name:
        // the up-next card's in its popup (none without one), the thumbnail capture's in its result panel, the others on the panel.
        foreach (MonoBehaviour owner in canvas.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (!(owner is UIRootPanel) && !(owner is InfoPanel))
            {
                continue;
            }
            foreach (MethodInfo handler in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                string name = handler.Name.Replace("StaBtn_", "bind_Btn_");
                if (!handler.Name.StartsWith("StaBtn_") || name.EndsWith("_HoverBegin") || name.EndsWith("_HoverEnd")
                    || ObjectBinderUtils.FindDescendant(owner.transform, name) != null || ObjectBinderUtils.FindDescendant(owner.transform, name.Substring(5)) != null)
                {
                    continue;
                }
                Transform parent = null;
                if (name.ToLowerInvariant().Contains("upnext"))
                {
                    parent = ObjectBinderUtils.FindDescendant(owner.transform, "bind_UpnextPopupRoot");
                    if (parent == null)
                    {
                        continue;
                    }
                }
                else if (name.StartsWith("bind_Btn_ScreenshotC"))
                {
                    parent = ObjectBinderUtils.FindDescendant(owner.transform, "bind_screenshot_result_panel");
                }
                button(name, parent != null ? parent : owner.transform);
            }
        }

        // The experience cards' parts, set on them in the editor, and their scroll views' content and bars.
        foreach (GameObject card in new GameObject[] { layout0Modal, layout1Modal, layout0Annotation, layout1Annotation })
        {
            MonoBehaviour layout = card.GetComponent<ExperienceCardLayout0>() != null ? (MonoBehaviour)card.GetComponent<ExperienceCardLayout0>() : card.GetComponent<ExperienceCardLayout1>();
            addParts(layout);
            ObjectBinderUtils.BindObjects(layout, card.transform);
            foreach (ScrollRect scroll in card.GetComponentsInChildren<ScrollRect>(true))
            {
                scroll.content = make("Content", scroll.transform, rect).GetComponent<RectTransform>();
                scroll.horizontalScrollbar = (Scrollbar)part("HorizontalScrollbar", scroll.transform, typeof(Scrollbar));
                scroll.verticalScrollbar = (Scrollbar)part("VerticalScrollbar", scroll.transform, typeof(Scrollbar));
            }
        }

        // The hidden debug console (opened from the info drawer) and its texts.
        GameObject console = make("ConsoleRoot", canvas.transform, rect);
        Text consoleText = text("ConsoleText", console.transform);
        Text debugText = text("DebugText", console.transform);
        console.SetActive(false);

        // The start-of-video hints of the video panels: one for a phone with a gyroscope, one without.
        foreach (UIRootPanel panel in canvas.GetComponentsInChildren<UIRootPanel>(true))
        {
            if (panel is VideoLandscapePanel || panel is VideoPortraitPanel)
            {
                foreach (string id in new string[] { "has_gyro", "no_gyro" })
                {
                    OnboardingItemBase hint = (OnboardingItemBase)part("Onboarding_" + id, panel.transform, typeof(OnboardingItemBase));
                    hint.OnboardingEventId = id;
                    text("Text", hint.transform);
                    hint.gameObject.SetActive(false);
                }
            }
        }

        // Cards are shown when an experience opens one.
        foreach (GameObject card in new GameObject[] { cardModalRoot, cardAnnotationRoot, layout0Modal, layout1Modal, layout0Annotation, layout1Annotation })
        {
            card.SetActive(false);
        }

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
        hierarchy.ToastBg = placeholderSprite;
        hierarchy.CardModalRoot = cardModalRoot;
        hierarchy.CardAnnotationRoot = cardAnnotationRoot;
        hierarchy.CardLayout0Modal = layout0Modal.GetComponent<ExperienceCardLayout0>();
        hierarchy.CardLayout1Modal = layout1Modal.GetComponent<ExperienceCardLayout1>();
        hierarchy.CardLayout0Annotation = layout0Annotation.GetComponent<ExperienceCardLayout0>();
        hierarchy.CardLayout1Annotation = layout1Annotation.GetComponent<ExperienceCardLayout1>();
        hierarchy.ExperienceAudioSourceContainer = experienceAudio.transform;
        App app = root.AddComponent<App>();
        foreach (HostClickCall call in appCalls)
        {
            call.Target = app;
        }
        app.ConsoleRoot = console;
        app.ConsoleText = consoleText;
        app.DebugText = debugText;
        root.AddComponent<PlatformMessage>();

        foreach (GameObject go in roots)
        {
            go.SetActive(true);
        }
    }
}

/// <summary>
/// A click call set on a button in the editor (a persistent listener), which Instantiate copies with
/// the button: on Awake the button's click calls Target's Method, with ObjectArgument or IntArgument
/// when the method takes one.
/// </summary>
public class HostClickCall : MonoBehaviour
{
    public UnityEngine.Object Target;
    public string Method;
    public int IntArgument;
    public UnityEngine.Object ObjectArgument;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(delegate
        {
            MethodInfo method = Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                arguments[0] = parameters[0].ParameterType == typeof(int) ? (object)IntArgument : ObjectArgument;
            }
            method.Invoke(Target, arguments);
        });
    }
}
