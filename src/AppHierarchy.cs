/*
 * Scene reference holder: a singleton behaviour whose public fields are assigned in the inspector.
 * Other code reaches shared scene objects through AppHierarchy.Instance without searching the
 * scene: roots, both media player controllers, placeholder textures, panels, toast roots and card
 * layouts.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using UnityEngine.EventSystems;

public class AppHierarchy : MonoSingleton<AppHierarchy>
{
    public EventSystem EventSystem;

    public Transform WorldObjectRoot;
    public Transform ContentObjectRoot;

    public GameObject LeftSphere;
    public GameObject RightSphere;
    public FFMPEGMediaPlayerCtrl FFMPEGCtrl; // FFMPEG插件
    public LegacyMediaPlayerCtrl LegacyCtrl; // Unity Legacy Movie Texture

    public Camera ScreenshotCamera;

    public Texture2D PlaceholderTexture;
    public Texture2D UserPlaceholderTexture;

    public Material FastUIMaterial;

    public VRMode2DPanel VRMode2DPanelInst;
    public VideoVRPanel VideoVRPanel;

    public Transform OtherUIRoot;

    public Transform ExperienceObjectRoot;
    public RectTransform ExperienceWorldCanvasRoot;
    public Material ExperienceUguiGraphicMaterial;
    public ExperiencePortraitPanel ExperiencePortraitPanel;
    public ExperienceLandscapePanel ExperienceLandscapePanel;

    public Transform AppExpressUIToastRootLandscape;
    public Transform AppExpressUIToastRootPortrait;
    public Sprite ToastBg;

    public GameObject CardModalRoot;
    public GameObject CardAnnotationRoot;
    public ExperienceCardLayout0 CardLayout0Modal;
    public ExperienceCardLayout1 CardLayout1Modal;
    /// <summary>
    /// Each card layout type exists twice, once under the modal root and once under the annotation
    /// root.
    /// </summary>
    public ExperienceCardLayout0 CardLayout0Annotation;
    public ExperienceCardLayout1 CardLayout1Annotation;

    public Transform ExperienceAudioSourceContainer;

}
