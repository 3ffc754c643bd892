/*
 * Plays local VR video files through a MediaPlayerCtrl onto a left and a right sphere mesh, and
 * keeps a set of PlayerUI panels in step with playback and view mode. TryPlay is the entry point:
 * it takes over from PlayerUIController, stops the old clip, derives stereo layout and field of
 * view from the LocalVideoInfo, sets texture scale, offset and UV bounds on the sphere materials,
 * rotates both spheres, then loads the file. Update polls the player each frame, turns state
 * changes into error messages, and pushes progress to every visible panel. Next, previous, replay
 * and view-mode toggles all come back through TryPlay or GvrViewer. The FOV and stereo values it
 * keeps are shared by TryPlay, UpdateStereoSetting, UpdateFov and SaveFOVSetting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerLocalUIController : MonoBehaviour
{
    /// <summary>
    /// Error codes matched against playerCtrl.GetError() in StateUpdate to pick the message text.
    /// </summary>
    public const int errorPlayer = 10000;
    public const int errorLoad = 10001;
    public const int errorNotSupported = 10099;

    public MediaPlayerCtrl playerCtrl;
    public PlayerUI[] playerUI;

    public Texture2D defaultVideoTexture;
    public MeshFilter leftSphere;
    public MeshFilter rightSphere;
    public MeshRenderer leftSphereRenderer;
    public MeshRenderer rightSphereRenderer;
    public Material leftMaterial_TopBottom;
    public Material rightMaterial_TopBottom;
    public Material leftMaterial_LeftRight;
    public Material rightMaterial_LeftRight;
    public Material normalMaterial;

    /// <summary>
    /// Last GvrViewer VR mode seen by Update; a difference from the live value triggers
    /// OnVRModeChanged.
    /// </summary>
    private bool VRModeEnabled;

    /// <summary>
    /// Player state from the previous frame, so StateUpdate reacts only on transitions.
    /// </summary>
    private MediaPlayerCtrl.MEDIAPLAYER_STATE state;
    private bool changingRes;

    /// <summary>
    /// When false, OnPlayerFirstFrameReady pauses the next clip on its first frame and then sets
    /// this back to true, so it applies to one clip only.
    /// </summary>
    private bool autoplay = true;
    private bool reseeked;

    /// <summary>
    /// Number of ERROR transitions since the last PLAYING state; above 5, StateUpdate shows the
    /// generic unknown-error message whatever the code.
    /// </summary>
    private int errCount;

    /// <summary>
    /// Flags cleared by TryPlay at the start of each clip.
    /// </summary>
    private bool[] progressPoints = new bool[8] { false, false, false, false, false, false, false, false };
    private int[] progressPointsValue = new int[7] { 0, 5, 10, 20, 50, 90, 95 };

    private LocalVideoInfo currentVideoInfo;
    private LocalVideoInfo nextVideoInfo;
    private LocalVideoInfo prevVideoInfo;

    private Texture2D nextVideoThumb;

    /// <summary>
    /// Realtime stamps used to ignore next/previous and view-mode requests that come within 0.2
    /// seconds of the last one.
    /// </summary>
    private float lastChangeVideoTime = 0;
    private float lastToggleViewModeTime = 0;

    /// <summary>
    /// Culling mask saved in Start (every layer except "Right") so it can be put back when leaving
    /// VR mode.
    /// </summary>
    private int mainCullingMask;
    /// <summary>
    /// Set by PauseVideo when it was called while the player was not playing; while set,
    /// ResumeVideo does nothing.
    /// </summary>
    private bool user_paused;

    private int reseekPos = 0;

    private int lastSelectedResolution = 0;

    /// <summary>
    /// Field of view of the current clip in degrees, horizontal in 1..360 and vertical in 1..180
    /// after TryPlay or UpdateFov clamps it.
    /// </summary>
    private VideoFOVSetting current_fov = new VideoFOVSetting();
    private StereoSetting current_stereosetting;
    /// <summary>
    /// Last instance to run Awake; other scripts reach the controller through this.
    /// </summary>
    public static PlayerLocalUIController instance = null;

    /// <summary>
    /// Starts disabled so OnEnable does not subscribe to player events until TryPlay enables the
    /// component.
    /// </summary>
    void Awake()
    {
        instance = this;
        this.enabled = false;

    }


    /// <summary>
    /// Seeds VRModeEnabled with the opposite of the live VR mode, so the first Update always sees a
    /// change and runs RefreshPlayerUI once.
    /// </summary>
    void Start()
    {
        // 开始
        VRModeEnabled = !GvrViewer.Instance.VRModeEnabled;
        // XOR with -1 (all bits set) clears only the "Right" layer bit, so the main camera renders
        // every layer but that one.
        Camera.main.cullingMask = -1 ^ LayerMask.GetMask(new string[] { "Right" });
        mainCullingMask = Camera.main.cullingMask;

        // All five sphere materials show the placeholder texture until a video frame replaces it.
        normalMaterial.mainTexture = defaultVideoTexture;

        leftMaterial_LeftRight.mainTexture = defaultVideoTexture;
        leftMaterial_TopBottom.mainTexture = defaultVideoTexture;
        rightMaterial_LeftRight.mainTexture = defaultVideoTexture;
        rightMaterial_TopBottom.mainTexture = defaultVideoTexture;
    }

    void OnPlayerError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {


    }

	/// <summary>
	/// Each frame: detect VR mode changes, handle player state transitions, then send progress to
	/// every panel that is active in the hierarchy.
	/// </summary>
	void Update() {
        if (GvrViewer.Instance.VRModeEnabled != VRModeEnabled)
        {
            VRModeEnabled = GvrViewer.Instance.VRModeEnabled;
            OnVRModeChanged();
        }

        float progress = playerCtrl.GetSeekBarValue();
        MediaPlayerCtrl.MEDIAPLAYER_STATE newState = playerCtrl.GetCurrentState();
        int buffered_progress = playerCtrl.GetCurrentSeekPercent();

        // Local files count as fully buffered, so the buffering flag below stays false for
        // progress up to 1.
        if (playerCtrl.m_strFileName.StartsWith("file://"))
        {
            buffered_progress = 100;
        }

        bool displayVRMode = GvrViewer.Instance.VRModeEnabled; 

        StateUpdate(newState);

        for (int i = 0; i < playerUI.Length; ++i)
        {
            if (playerUI[i] != null && playerUI[i].gameObject.activeInHierarchy)
            {
                // Last argument marks buffering: progress is a 0..1 fraction while the buffered
                // value is a percentage, e.g. progress 0.4 gives 40, and buffered 30 makes it
                // true.
                playerUI[i].OnUpdate(progress, newState, displayVRMode, (buffered_progress < progress * 100));
            }
        }


        // The Escape key (Android back button) hands control back to the native UI.
        if(Input.GetKeyDown(KeyCode.Escape))
        {

            Manager.instance.BackToNativeUI();

        }
    }

    public bool IsChangingResolution()
    {
        return changingRes;
    }

    /// <summary>
    /// Acts only on a change of state, so one error is counted once and not once per frame while
    /// the player stays in ERROR.
    /// </summary>
    private void StateUpdate(MediaPlayerCtrl.MEDIAPLAYER_STATE newState)
    {
        if (newState != state)
        {
            
            if (newState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {

                // A clip that reaches PLAYING clears the error streak.
                errCount = 0;
               
            }
            if (newState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {
                errCount ++;
                int errorCode = playerCtrl.GetError();
                string ErrorText = string.Empty;
                if (errCount > 5)
                {
                    // After more than five errors with no PLAYING in between, the generic message
                    // is shown even for known codes.
                    ErrorText = Localization.GetLocalizedString("ErrorLocalTextUnknown", "\x0008" + "未知错误, 无法播放视频") + "(Error: " + errorCode.ToString() + ")";

                }
                else if (errorCode == errorPlayer)
                {
                    ErrorText = Localization.GetLocalizedString("ErrorLocalTextCompatibility2", "手机无法兼容此视频格式") + "(Error: " + errorCode.ToString() + ")";
                }
                else if (errorCode == errorNotSupported)
                {
                    ErrorText = Localization.GetLocalizedString("ErrorLocalTextCompatibility1", "手机无法兼容此视频");
                }
                else if(errorCode == errorLoad)
                {
                    
                    ErrorText = Localization.GetLocalizedString("ErrorLocalTextNetwork", "数据读取错误");
                }
                else
                {
                    
                    ErrorText = Localization.GetLocalizedString("ErrorLocalTextUnknown", "未知错误, 无法播放视频") + "(Error: " + errorCode.ToString() + ")";
                }
                // The localized text goes to the on-screen HUD; a second, non-localized text built
                // below is sent to the native side.
                HUDCanvas.Instance.ShowHUDInfo(ErrorText, 0);


                if (errorCode == errorPlayer)
                {
                    ErrorText = "ExoPlayer播放错误";
                }
                else if (errorCode == errorLoad)
                {
                    ErrorText = "加载错误";
                }
                else if (errorCode == errorNotSupported)
                {
                    ErrorText = "解码器初始化错误";
                }
                else
                {
                    ErrorText = "未知错误";
                }
                // The native message leads with the numeric code, e.g. errorLoad gives "10001
                // 加载错误".
                ErrorText = errorCode.ToString() + " " + ErrorText;

                Manager.NativePlayerError(ErrorText);

            }
            this.state = newState;
        }
    }
    

    /// <summary>
    /// Returns 0 unless the last state StateUpdate saw was ERROR.
    /// </summary>
    public int GetErrorCode()
    {
        if (this.state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            return playerCtrl.GetError();
        }
        return 0;
    }

    /// <summary>
    /// Comparison for List.Sort that orders VideoUrl entries by ascending resolution.
    /// </summary>
    int SortResolutionList(VideoUrl a, VideoUrl b)
    {
        return a.resolution.CompareTo(b.resolution);
    }

    /// <summary>
    /// A panel with its active flag set is shown only when it allows the current mode
    /// (ActiveIn2DMode in 2D, ActiveInVRMode in VR); a panel without it is always hidden.
    /// </summary>
    private void RefreshPlayerUI()
    {
        for (int i = 0; i < playerUI.Length; ++i)
        {
            if (playerUI[i].active)
            {
                playerUI[i].gameObject.SetActive((playerUI[i].ActiveIn2DMode && !VRModeEnabled) || (playerUI[i].ActiveInVRMode && VRModeEnabled));
            }
            else
            {
                playerUI[i].gameObject.SetActive(false);
            }
        }
    }


    public void PlayVideo(LocalVideoInfo videoInfo)
    {
        
        TryPlay(videoInfo);
    }

    public VideoFOVSetting GetCurrentFOVSetting()
    {
        return current_fov;
    }



    public StereoSetting GetCurrentStereoSetting()
    {
        return current_stereosetting;
    }


    /// <summary>
    /// Sets up and starts playback of videoInfo; the steps must run in this order because the
    /// material setup reads current_fov and current_stereosetting, which are computed just before
    /// it.
    /// </summary>
    private void TryPlay(LocalVideoInfo videoInfo)
    {
        if (PlayerUIController.instance != null)
        {
            PlayerUIController.instance.enabled = false;
            // Enabling this component runs OnEnable, which subscribes to player events and
            // refreshes the panels.
            this.enabled = true;
            if (OnBoardingManager.Instance != null)
            {
                OnBoardingManager.Instance.DisableOnBoarding();
                OnBoardingManager.Instance.gameObject.SetActive(false);
            }
            RefreshPlayerUI();
        }

        // A null videoInfo only does the takeover above and plays nothing.
        if (videoInfo != null)
        {
            // Stops and unloads the previous clip and puts the placeholder texture back before
            // panels are told a new clip is coming.
            StopPlaying();

            for (int i = 0; i < playerUI.Length; ++i)
            {
                if (playerUI[i] != null)
                {
                    playerUI[i].OnPlayingBeforeBegin(videoInfo);
                }
            }


            string src = string.Empty;
            currentVideoInfo = videoInfo;
            
            HUDCanvas.Instance.HideHUDInfo();
            src = videoInfo.url;

            changingRes = false;
            playerCtrl.m_bPauseUpdateTexture = false;
         
            reseekPos = 0;
            for (int i = 0; i < progressPoints.Length; ++i)
            {
                progressPoints[i] = false;
            }


            // Renderers are fetched from the sphere MeshFilters only when one is not assigned.
            if (leftSphereRenderer == null || rightSphereRenderer == null)
            {
                this.leftSphereRenderer = leftSphere.GetComponent<MeshRenderer>();
                this.rightSphereRenderer = rightSphere.GetComponent<MeshRenderer>();
            }

            current_fov.horizontal = 0;
            current_fov.vertical = 0;

            if ( current_fov.horizontal == 0)
            {
                current_fov.horizontal = 360;
            }

            if (current_fov.vertical == 0)
            {
                current_fov.vertical = 180;
            }


            current_stereosetting = StereoSetting.none;

            // Stereo type is matched case-insensitively; any value other than "top_bottom" or
            // "left_right" gives a mono layout.
            if(videoInfo.stereo_type.ToLower() == "none")
            {
                current_stereosetting =  StereoSetting.none;
            }else if(videoInfo.stereo_type.ToLower() == "top_bottom")
            {
                current_stereosetting = StereoSetting.top_bottom;
            }else if (videoInfo.stereo_type.ToLower() == "left_right")
            {
                current_stereosetting =  StereoSetting.left_right;
            }
            else
            {
                current_stereosetting = StereoSetting.none;
            }





            // A degree value of 0 in the video info means full coverage: 360 horizontal or 180
            // vertical.
            current_fov.horizontal = videoInfo.horizontal_degree;
            current_fov.vertical = videoInfo.vertical_degree;
            
            if (current_fov.horizontal == 0)
            {
                current_fov.horizontal = 360;
            }
            
            if (current_fov.vertical == 0)
            {
                current_fov.vertical = 180;
            }





            // Clamping keeps the divisors below at least 1, so 180/vertical and 360/horizontal
            // never divide by zero.
            current_fov.horizontal = Mathf.Clamp(current_fov.horizontal, 1, 360);
            current_fov.vertical = Mathf.Clamp(current_fov.vertical, 1, 180);
            Vector2 tmp_scale = Vector2.zero;
            Vector2 tmp_offset = Vector2.zero;
            if ( current_stereosetting != StereoSetting.none)
            {
                // Side-by-side: each eye takes half the texture width. For a 360x180 clip the
                // scale is (0.5, 1) and offset y is 0; the second material moves its offset x to
                // 0.5 and limits U to 0.5..1.
                if (current_stereosetting == StereoSetting.left_right)
                {
                    leftSphereRenderer.sharedMaterial = rightMaterial_LeftRight;
                    rightSphereRenderer.sharedMaterial = leftMaterial_LeftRight;

                    tmp_scale.x = 180.0f / current_fov.horizontal;
                    tmp_scale.y = 180.0f / current_fov.vertical;
                    tmp_offset.x = 0;
                    // Vertical offset centres a partial frame; with vertical 90, the scale y is 2
                    // and offset y is 0.5 - 1 = -0.5.
                    tmp_offset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

                    leftMaterial_LeftRight.SetTextureScale("_MainTex", tmp_scale);
                    leftMaterial_LeftRight.SetTextureOffset("_MainTex", tmp_offset);
                    leftMaterial_LeftRight.SetFloat("_UMin", 0);
                    leftMaterial_LeftRight.SetFloat("_UMax", 0.5f);
                    leftMaterial_LeftRight.SetFloat("_VMin", 0.0f);
                    leftMaterial_LeftRight.SetFloat("_VMax", 1.0f);

                    // Only offset x changes for the second half; the scale is the same for both
                    // eyes.
                    tmp_offset.x = 0.5f;
                    rightMaterial_LeftRight.SetTextureScale("_MainTex", tmp_scale);
                    rightMaterial_LeftRight.SetTextureOffset("_MainTex", tmp_offset);
                    rightMaterial_LeftRight.SetFloat("_UMin", 0.5f);
                    rightMaterial_LeftRight.SetFloat("_UMax", 1.0f);
                    rightMaterial_LeftRight.SetFloat("_VMin", 0.0f);
                    rightMaterial_LeftRight.SetFloat("_VMax", 1.0f);
                }
                else
                {
                    // Over-under: each eye takes half the texture height. For a 360x180 clip the
                    // scale is (1, 0.5), the first eye's offset y is 0 with V limited to 0..0.5,
                    // and the second's is 0.5 with V limited to 0.5..1.
                    leftSphereRenderer.sharedMaterial = leftMaterial_TopBottom;
                    rightSphereRenderer.sharedMaterial = rightMaterial_TopBottom;

                    tmp_scale.x = 360.0f / current_fov.horizontal;
                    tmp_scale.y = (180.0f / current_fov.vertical) / 2.0f;
                    tmp_offset.x = 0;
                    tmp_offset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f;

                    // Settings are applied through the renderers' shared materials, so they change
                    // the material assets themselves and every object using them.
                    leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                    leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
                    leftSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
                    leftSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
                    leftSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.0f);
                    leftSphereRenderer.sharedMaterial.SetFloat("_VMax", 0.5f);


                    tmp_offset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f + 0.5f;
                    rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                    rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
                    rightSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
                    rightSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
                    rightSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.5f);
                    rightSphereRenderer.sharedMaterial.SetFloat("_VMax", 1.0f);
                }
            }
            else
            {
                // Mono: both spheres share one material and the whole texture. A 180x180 clip
                // gives scale (2, 1) and offset y 0.
                leftSphereRenderer.sharedMaterial = normalMaterial;
                rightSphereRenderer.sharedMaterial = normalMaterial;

                tmp_scale.x = 360.0f / current_fov.horizontal;
                tmp_scale.y = 180.0f / current_fov.vertical;
                tmp_offset.x = 0;
                tmp_offset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

                leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
                rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
            }
       
            Quaternion tmp_q=Quaternion.identity;
            // Yaw centres the covered arc in front of the viewer: horizontal 360 gives -90
            // degrees, horizontal 180 gives -90 + 90 = 0.
            tmp_q.eulerAngles = new Vector3(0.0f, -90.0f + (360.0f - current_fov.horizontal) / 2, 0.0f);
            leftSphere.transform.rotation = tmp_q;
            rightSphere.transform.rotation = tmp_q;
    

            // Resets the head-tracking origin so the new clip starts facing its centre.
            GvrViewer.Instance.Recenter();

            src = src.Replace("\\", string.Empty);
           
            if(!src.Contains("://"))
            {
                src = "file://" + src;
            }
            playerCtrl.Load(src);
            playerCtrl.m_bAutoPlay = true;

            // Neighbours are cached here so HasNextVideo and HasPrevVideo can answer without a
            // native call.
            nextVideoInfo = Manager.instance.GetNextLocalVideoInfo();
            prevVideoInfo = Manager.instance.GetPrevLocalVideoInfo();

            for (int i = 0; i < playerUI.Length; ++i)
            {
                if (playerUI[i] != null)
                {
                    playerUI[i].OnPlayingBegin(videoInfo);
                }
            }


        }
    }

    /// <summary>
    /// Pauses only the first clip loaded after SetAutoplay(false), then turns autoplay back on.
    /// </summary>
    void OnPlayerFirstFrameReady()
    {
        if (!autoplay)
        {
            playerCtrl.Pause();
            autoplay = true;
        }
    }

    /// <summary>
    /// Must be called before the clip's first frame is ready to take effect for that clip.
    /// </summary>
    public void SetAutoplay(bool ap)
    {
        autoplay = ap;
    }



    void OnVRModeChanged()
    {
        RefreshPlayerUI();
    }

    void OnPlayerReady()
    {
        
     }

    /// <summary>
    /// On end of playback, asks the native side for the next clip, tells every panel (null when
    /// there is none), informs Manager, and frees any previous thumbnail.
    /// </summary>
    void OnPlayerPlayEnd()
    {
        try
        {

            nextVideoInfo = null;
            nextVideoInfo = GetNextVideoInfo();

            for (int i = 0; i < playerUI.Length; ++i)
            {
                if (playerUI[i] != null)
                {
                    playerUI[i].OnPlayingEnd(nextVideoInfo);
                }
            }

            Manager.instance.OnPlayerPlayingEnd();
            
            if (nextVideoThumb != null)
            {
                Object.Destroy(nextVideoThumb);
            }
            
            
            nextVideoThumb = null;
            string thumb_url = string.Empty;

            // Panels receive a null thumbnail, which clears whatever next-clip preview they show.
            if(string.IsNullOrEmpty(thumb_url))
            {
                for (int i = 0; i < playerUI.Length; ++i)
                {
                    playerUI[i].OnNextThumbnailLoaded(null);
                }
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            nextVideoInfo = null;
        }
    }

    /// <summary>
    /// Parses the native JSON description of the next clip; a parse failure is logged and returns
    /// null.
    /// </summary>
    LocalVideoInfo GetNextVideoInfo()
    {
        string videoInfo = Manager.GetNextLocalVideo();
        try
        {
            return FastJson.Deserialize<LocalVideoInfo>(videoInfo);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Same as GetNextVideoInfo, for the previous clip.
    /// </summary>
    LocalVideoInfo GetPrevVideoInfo()
    {
        string videoInfo = Manager.GetPrevLocalVideo();
        try
        {
            return FastJson.Deserialize<LocalVideoInfo>(videoInfo);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            return null;
        }
    }


    public bool HasNextVideo()
    {
        return nextVideoInfo != null;
    }


    public bool HasPrevVideo()
    {
        return prevVideoInfo != null; 
    }

    /// <summary>
    /// Ignores calls within 0.2 seconds of the last change; with no cached next clip it asks the
    /// native side once and does nothing if none comes back, though the time stamp is still
    /// updated.
    /// </summary>
    public void TryPlayNextVideo(bool user = false)
    {

        if (Time.realtimeSinceStartup - lastChangeVideoTime < 0.2f)
        {
            return;
        }

        if (nextVideoInfo == null)
        {
            nextVideoInfo = GetNextVideoInfo();
            if (nextVideoInfo != null)
            {
                Manager.NativeOnPlayLocalNext();
                TryPlay(nextVideoInfo);

            }
        }
        else
        {
            Manager.NativeOnPlayLocalNext();
            TryPlay(nextVideoInfo);
        }

        lastChangeVideoTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Mirror of TryPlayNextVideo for the previous clip, sharing the same 0.2-second debounce
    /// stamp.
    /// </summary>
    public void TryPlayPrevVideo(bool user = false)
    {
        if (Time.realtimeSinceStartup - lastChangeVideoTime < 0.2f)
        {
            return;
        }
        if (prevVideoInfo == null)
        {
            prevVideoInfo = GetPrevVideoInfo();
            if (prevVideoInfo != null)
            {
                Manager.NativeOnPlayLocalPrev();
                TryPlay(prevVideoInfo);

            }
        }
        else
        {
            Manager.NativeOnPlayLocalPrev();
            TryPlay(prevVideoInfo);
        }

        lastChangeVideoTime = Time.realtimeSinceStartup;
    }

    public int GetCurrentDuration()
    {
        return playerCtrl.GetDuration();
    }

    public LocalVideoInfo GetCurrentVideoInfo()
    {
        return currentVideoInfo;
    }

    /// <summary>
    /// mode 0 toggles VR, 1 forces 2D, 2 forces VR; during the first second after startup the
    /// 0.2-second debounce is skipped.
    /// </summary>
    public void ToggleViewMode(int mode = 0)
    {
        if(Time.realtimeSinceStartup > 1.0f && Time.realtimeSinceStartup - lastToggleViewModeTime < 0.2f)
        {
            return;
        }
        if (mode == 0)
        {
            GvrViewer.Instance.VRModeEnabled = !GvrViewer.Instance.VRModeEnabled;
            // VR allows only landscape, turning a portrait screen to LandscapeLeft; 2D allows all
            // four orientations with auto-rotation.
            if (GvrViewer.Instance.VRModeEnabled)
            {
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                if (Screen.orientation == ScreenOrientation.Portrait)
                {
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            }
            else
            {
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }
        else if (mode == 1)
        {
            GvrViewer.Instance.VRModeEnabled = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        else if (mode == 2)
        {
            GvrViewer.Instance.VRModeEnabled = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            if (Screen.orientation == ScreenOrientation.Portrait)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }



        lastToggleViewModeTime = Time.realtimeSinceStartup;
    }


    /// <summary>
    /// After the frame ends, the main camera gets back the saved mask in 2D and renders nothing in
    /// VR.
    /// </summary>
    IEnumerator ToggleViewModeDelay()
    {

        yield return new WaitForEndOfFrame();

        if (!GvrViewer.Instance.VRModeEnabled)
        {
            Camera.main.cullingMask = mainCullingMask;
        }
        else
        {
            Camera.main.cullingMask = 0;
        }

    }

    /// <summary>
    /// When playing, pauses and clears user_paused; otherwise only sets user_paused, which makes
    /// the next ResumeVideo do nothing.
    /// </summary>
    public void PauseVideo()
    {
        if (playerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            playerCtrl.Pause();
            user_paused = false;
        }
        else
        {
            user_paused = true;
        }
    }

    public void ResumeVideo()
    {
        if (user_paused)
        {
            return;
        }
        playerCtrl.Play();
    }


    /// <summary>
    /// Restarts the current clip through the full TryPlay setup, including a recentre and fresh
    /// neighbour lookup.
    /// </summary>
    public void ReplayVideo()
    {
        TryPlay(currentVideoInfo);
    }



    /// <summary>
    /// Reads the state from PlayerUIController's player; PLAYING pauses, STOPPED, PAUSED or READY
    /// plays, and END moves on only when a next clip is cached.
    /// </summary>
    public void PlayPauseButtonClick()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = PlayerUIController.instance.playerCtrl.GetCurrentState();
        Debug.Log(state.ToString());

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            playerCtrl.Pause();
        }
        else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED || state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED || state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
        {
            playerCtrl.Play();
        }
        else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
        {
            if(nextVideoInfo != null)
            {
                TryPlayNextVideo(true);
            }
        }
    }

    /// <summary>
    /// Stops and unloads the clip, then puts the placeholder texture on each target renderer's
    /// shared material before forcing a garbage collection.
    /// </summary>
    public void StopPlaying()
    {
        playerCtrl.Stop();
        playerCtrl.UnLoad();


        for (int i = 0; i < PlayerUIController.instance.playerCtrl.m_TargetMaterial.Length; ++i)
        {
            PlayerUIController.instance.playerCtrl.m_TargetMaterial[i].GetComponent<Renderer>().sharedMaterial.mainTexture = defaultVideoTexture;
            
        }
        System.GC.Collect();


    }

    /// <summary>
    /// Forwards the cancel of the pending next clip to every panel.
    /// </summary>
    public void CancelPlayNext()
    {
        for (int i = 0; i < playerUI.Length; ++i)
        {
            playerUI[i].OnNextCanceled();
        }
    }

    public void OnShowNativeWindow()
    {
        for (int i = 0; i < playerUI.Length; ++i)
        {
            playerUI[i].OnShowNativeWindow();
        }

    }

    /// <summary>
    /// Only panels whose own GameObject is active get ShowUI; inactive parents are not checked.
    /// </summary>
    public void ShowUI()
	{
		for (int i = 0; i < playerUI.Length; ++i)
		{
			if(playerUI[i].gameObject.activeSelf)
			{
				playerUI[i].ShowUI();
			}
		}
		
	}
    
    public void HideUI()
	{
		for (int i = 0; i < playerUI.Length; ++i)
		{
			if(playerUI[i].gameObject.activeSelf)
			{
				playerUI[i].HideUI();
			}
		}
	}



    /// <summary>
    /// Subscribes to the player's events and shows the panels allowed for the current mode;
    /// OnDisable removes exactly these handlers, so enabling twice does not add them twice.
    /// </summary>
    void OnEnable()
    {
        playerCtrl.OnVideoFirstFrameReady += OnPlayerFirstFrameReady;

        this.playerCtrl.OnEnd += OnPlayerPlayEnd;
        this.playerCtrl.OnReady += OnPlayerReady;
        this.playerCtrl.OnVideoError += OnPlayerError;

        RefreshPlayerUI();
    }

    /// <summary>
    /// Besides unsubscribing, hides every non-null panel.
    /// </summary>
    void OnDisable()
    {
        playerCtrl.OnVideoFirstFrameReady -= OnPlayerFirstFrameReady;

        this.playerCtrl.OnEnd -= OnPlayerPlayEnd;
        this.playerCtrl.OnReady -= OnPlayerReady;
        this.playerCtrl.OnVideoError -= OnPlayerError;

        for (int i = 0; i < playerUI.Length; ++i)
        {
            if (playerUI[i] != null)
            {
                playerUI[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-lays the textures for a new stereo layout using the current FOV, with the same numbers as
    /// TryPlay, then stores the layout for UpdateFov and SaveFOVSetting.
    /// </summary>
    public void UpdateStereoSetting(StereoSetting setting)
    {
        Vector2 tmp_scale = Vector2.zero;
        Vector2 tmp_offset = Vector2.zero;
        if (setting != StereoSetting.none)
        {
            if (setting == StereoSetting.left_right)
            {
                leftSphereRenderer.sharedMaterial = rightMaterial_LeftRight;
                rightSphereRenderer.sharedMaterial = leftMaterial_LeftRight;

                tmp_scale.x = 180.0f / current_fov.horizontal;
                tmp_scale.y = 180.0f / current_fov.vertical;
                tmp_offset.x = 0;
                tmp_offset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

                leftMaterial_LeftRight.SetTextureScale("_MainTex", tmp_scale);
                leftMaterial_LeftRight.SetTextureOffset("_MainTex", tmp_offset);
                leftMaterial_LeftRight.SetFloat("_UMin", 0);
                leftMaterial_LeftRight.SetFloat("_UMax", 0.5f);
                leftMaterial_LeftRight.SetFloat("_VMin", 0.0f);
                leftMaterial_LeftRight.SetFloat("_VMax", 1.0f);

                tmp_offset.x = 0.5f;
                rightMaterial_LeftRight.SetTextureScale("_MainTex", tmp_scale);
                rightMaterial_LeftRight.SetTextureOffset("_MainTex", tmp_offset);
                rightMaterial_LeftRight.SetFloat("_UMin", 0.5f);
                rightMaterial_LeftRight.SetFloat("_UMax", 1.0f);
                rightMaterial_LeftRight.SetFloat("_VMin", 0.0f);
                rightMaterial_LeftRight.SetFloat("_VMax", 1.0f);
            }
            else
            {
                leftSphereRenderer.sharedMaterial = leftMaterial_TopBottom;
                rightSphereRenderer.sharedMaterial = rightMaterial_TopBottom;

                tmp_scale.x = 360.0f / current_fov.horizontal;
                tmp_scale.y = (180.0f / current_fov.vertical) / 2.0f;
                tmp_offset.x = 0;
                tmp_offset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f;

                leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
                leftSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
                leftSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
                leftSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.0f);
                leftSphereRenderer.sharedMaterial.SetFloat("_VMax", 0.5f);


                tmp_offset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f + 0.5f;
                rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
                rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
                rightSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
                rightSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
                rightSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.5f);
                rightSphereRenderer.sharedMaterial.SetFloat("_VMax", 1.0f);
            }
        }
        else
        {
            leftSphereRenderer.sharedMaterial = normalMaterial;
            rightSphereRenderer.sharedMaterial = normalMaterial;

            tmp_scale.x = 360.0f / current_fov.horizontal;
            tmp_scale.y = 180.0f / current_fov.vertical;
            tmp_offset.x = 0;
            tmp_offset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

            leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
            rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", tmp_scale);
            leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
            rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", tmp_offset);
        }
        current_stereosetting = setting;
        Quaternion tmp_q = Quaternion.identity;
        tmp_q.eulerAngles = new Vector3(0.0f, -90.0f + (360.0f - current_fov.horizontal) / 2, 0.0f);
        leftSphere.transform.rotation = tmp_q;
        rightSphere.transform.rotation = tmp_q;
    
    }

    /// <summary>
    /// Applies a new FOV to the current stereo layout; null is ignored, and the values are clamped
    /// to 1..360 and 1..180 before the UV maths.
    /// </summary>
    public void UpdateFov(VideoFOVSetting fovsetting)
    {
        if (fovsetting == null)
        {
            return;
        }

        current_fov.horizontal = fovsetting.horizontal;
        current_fov.vertical = fovsetting.vertical;
        current_fov.horizontal = Mathf.Clamp(fovsetting.horizontal, 1, 360);
        current_fov.vertical = Mathf.Clamp(fovsetting.vertical, 1, 180);

        Vector2 uvScale = Vector2.zero;
        Vector2 uvOffset = Vector2.zero;
        if (current_stereosetting == StereoSetting.left_right)
        {
            uvScale.x = 180.0f / current_fov.horizontal;
            uvScale.y = 180.0f / current_fov.vertical;
            uvOffset.x = 0;
            uvOffset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

            leftMaterial_LeftRight.SetTextureScale("_MainTex", uvScale);
            leftMaterial_LeftRight.SetTextureOffset("_MainTex", uvOffset);
            leftMaterial_LeftRight.SetFloat("_UMin", 0);
            leftMaterial_LeftRight.SetFloat("_UMax", 0.5f);
            leftMaterial_LeftRight.SetFloat("_VMin", 0.0f);
            leftMaterial_LeftRight.SetFloat("_VMax", 1.0f);

            uvOffset.x = 0.5f;
            rightMaterial_LeftRight.SetTextureScale("_MainTex", uvScale);
            rightMaterial_LeftRight.SetTextureOffset("_MainTex", uvOffset);
            rightMaterial_LeftRight.SetFloat("_UMin", 0.5f);
            rightMaterial_LeftRight.SetFloat("_UMax", 1.0f);
            rightMaterial_LeftRight.SetFloat("_VMin", 0.0f);
            rightMaterial_LeftRight.SetFloat("_VMax", 1.0f);
        }
        else if (current_stereosetting == StereoSetting.top_bottom)
        {
            // Over-under maths as in TryPlay, applied to whatever materials the renderers hold
            // now.
            uvScale.x = 360.0f / current_fov.horizontal;
            uvScale.y = (180.0f / current_fov.vertical) / 2.0f;
            uvOffset.x = 0;
            uvOffset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f;

            leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", uvScale);
            leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", uvOffset);
            leftSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
            leftSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
            leftSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.0f);
            leftSphereRenderer.sharedMaterial.SetFloat("_VMax", 0.5f);


            uvOffset.y = 0.25f - (180.0f / current_fov.vertical) * 0.25f + 0.5f;
            rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", uvScale);
            rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", uvOffset);
            rightSphereRenderer.sharedMaterial.SetFloat("_UMin", 0);
            rightSphereRenderer.sharedMaterial.SetFloat("_UMax", 1.0f);
            rightSphereRenderer.sharedMaterial.SetFloat("_VMin", 0.5f);
            rightSphereRenderer.sharedMaterial.SetFloat("_VMax", 1.0f);

        }
        else
        {
            // Mono maths as in TryPlay: e.g. horizontal 180 and vertical 90 give scale (2, 2) and
            // offset y -0.5.
            uvScale.x = 360.0f / current_fov.horizontal;
            uvScale.y = 180.0f / current_fov.vertical;
            uvOffset.x = 0;
            uvOffset.y = 0.5f - (180.0f / current_fov.vertical) * 0.5f;

            leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", uvScale);
            rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", uvScale);
            leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", uvOffset);
            rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", uvOffset);
        }

        Quaternion tmp_q = Quaternion.identity;
        tmp_q.eulerAngles = new Vector3(0.0f, -90.0f + (360.0f - fovsetting.horizontal) / 2, 0.0f);
        leftSphere.transform.rotation = tmp_q;
        rightSphere.transform.rotation = tmp_q;
    }



    /// <summary>
    /// Sends the current clip's uid, the stereo layout's enum name and the FOV degrees to the
    /// native side for storage; needs a clip to have been played so currentVideoInfo is set.
    /// </summary>
    public void SaveFOVSetting()
    {
        Manager.NativeSetLocalFOVSetting(currentVideoInfo.uid, current_stereosetting.ToString(), current_fov.horizontal, current_fov.vertical);
    }
}
