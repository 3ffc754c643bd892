/*
 * Routes a content item to the matching player controller and tracks which kind of content is
 * playing. PlayContent takes JSON or a ContentInfo, clears the HUD, onboarding, the previous
 * player and the sphere, and stores the item. It then dispatches on the EntityType string to a
 * Play* method. Each Play* method asks PlayerControllerUtils for a controller, starts it, records
 * the new state and posts begin-play messages. Init must run first, because the volume and mute
 * setters use VideoCtrl. CurrentCtrl, CurrentContentInfo and CurrentPlayerManagerState are the
 * state that all play, stop and query methods share.
 */
using UnityEngine;
using System.Collections.Generic;
using VeerYeast;

public class PlayerManager : Singleton<PlayerManager>
{
    /// <summary>
    /// Unknow is the first member, so it is the value CurrentPlayerManagerState holds before Init;
    /// this lets the PlayNothing guard pass on the first call.
    /// </summary>
    public enum EPlayerManagerState
    {
        Unknow,
        PlayNothing,
        PlayVideo,
        PlayLocalVideo,
        PlayImage,
        PlayLocalImage,
        PlayExperience,
        PlayLocalVideoScreenshot,
        PlayLocalImageOrientation,
    }

    /// <summary>
    /// A Singleton LegacyMediaPlayerCtrl
    /// </summary>
    public LegacyMediaPlayerCtrl LegacyMediaPlayerCtrl { get { return AppHierarchy.Instance.LegacyCtrl; } }

    /// <summary>
    /// A Singleton FFMPEGMediaPlayerCtrl
    /// </summary>
    public FFMPEGMediaPlayerCtrl FFMPEGMediaPlayerCtrl { get { return AppHierarchy.Instance.FFMPEGCtrl; } }

    #region - Player Controller -
    /// <summary>
    /// Played video Controller
    /// </summary>
    public PlayerControllerVideo VideoCtrl { get; private set; }
    /// <summary>
    /// Played local video Controller
    /// </summary>
    public PlayerControllerLocalVideo LocalVideoCtrl { get; private set; }
    /// <summary>
    /// Played image Controller
    /// </summary>
    public PlayerControllerImage ImageCtrl { get; private set; }
    /// <summary>
    /// Played local image Controller
    /// </summary>
    public PlayerControllerLocalImage LocalImageCtrl { get; private set; }
    /// <summary>
    /// Played experience Controller
    /// </summary>
    public PlayerControllerExperience ExperienceCtrl { get; private set; }
    /// <summary>
    /// current player controller
    /// </summary>
    public PlayerControllerBase CurrentCtrl { get; private set; }

    #endregion

    /// <summary>
    /// Current player state machine state
    /// </summary>
    public EPlayerManagerState CurrentPlayerManagerState { get; private set; }

    /// <summary>
    /// Current content info
    /// </summary>
    public ContentInfo CurrentContentInfo { get; private set; }

    /// <summary>
    /// Current content entity type
    /// </summary>
    public EEntityType CurrentContentEntityType
    {
        // ContentUtils.GetEntityType runs on every read, and any exception it throws becomes
        // Unknow, so callers such as PlayContentInternal never see that exception.
        get
        {
            EEntityType rEntityType;
            try
            {
                rEntityType = ContentUtils.GetEntityType(CurrentContentInfo);
            }
            catch (System.Exception)
            {
                rEntityType = EEntityType.Unknow;
            }
            return rEntityType;
        }
    }
    #region - Override member function -
    /// <summary>
    /// Order matters: InitVoice assigns MediaVolume and MediaSoundOff, whose setters dereference
    /// VideoCtrl, so the controllers must already exist. The state step runs last, while
    /// CurrentCtrl is still null, so its PlayerTryStop call returns without stopping anything.
    /// </summary>
    public void Init()
    {
        InitMediaPlayer();
        InitPlayerController();
        InitVoice();
        InitPlayerManagerState();
    }

    /// <summary>
    /// Init singelton media player
    /// </summary>
    void InitMediaPlayer()
    {
        // set target material
        LegacyMediaPlayerCtrl.SetTargetMaterial(new GameObject[] { AppHierarchy.Instance.LeftSphere, AppHierarchy.Instance.RightSphere });

        // set target sphere
        FFMPEGMediaPlayerCtrl.SetTargetMaterial(new GameObject[] { AppHierarchy.Instance.LeftSphere, AppHierarchy.Instance.RightSphere });
    }

    /// <summary>
    /// create each player controller
    /// </summary>
    void InitPlayerController()
    {
        // Init VideoCtrl
        VideoCtrl = new PlayerControllerVideo();
        VideoCtrl.Init();

        // Init LocalVideoCtrl
        LocalVideoCtrl = new PlayerControllerLocalVideo();
        LocalVideoCtrl.Init();

        // Init ImageCtrl
        ImageCtrl = new PlayerControllerImage();
        ImageCtrl.Init();

        // Init LocalImageCtrl
        LocalImageCtrl = new PlayerControllerLocalImage();
        LocalImageCtrl.Init();

        // Init ExperienceCtrl
        ExperienceCtrl = new PlayerControllerExperience();
        ExperienceCtrl.Init();
    }

    /// <summary>
    /// Init voice
    /// </summary>
    void InitVoice()
    {
        // Volume is assigned before mute, so a stored mute of true wins: the volume setter first
        // applies the level, then the MediaSoundOff setter overrides the video player to 0.
        MediaVolume = DataModule.GetFloat("config/global_config.json", "content_player_volume", 1);
        MediaSoundOff = DataModule.GetBool("config/global_config.json", "content_player_sound_off", false);
    }

    /// <summary>
    /// Init player manager state machine
    /// </summary>
    void InitPlayerManagerState()
    {
        // Because the state starts as Unknow, this call always passes its guard and posts
        // OnSetStatePlayNothing once at startup.
        SetStatePlayNothing();
    }
    #endregion

    #region - Update Controller Or Player State -
    /// <summary>
    /// Update previous playing player controller
    /// </summary>
    public void PlayerManagerUpdate()
    {
        // Only the two video controllers get this per-frame update, and nothing in this class
        // calls it, so the owner must drive it every frame.
        VideoCtrl.UpdateVideoController();
        LocalVideoCtrl.UpdateLocalVideoController();
    }
    #endregion

    #region - Handle press escape or cardboard button to go back to native UI -
    /// <summary>
    /// Escape always counts, while joystick button 1 counts only when Cardboard VR mode is off. In
    /// both cases an open popup blocks the return to the native UI.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!PopupDialogManager.Instance.IsShowingPopup())
            {
                App.Instance.BackToNativeUI();
            }
        }
        else if(!GvrViewer.Instance.VRModeEnabled && Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (!PopupDialogManager.Instance.IsShowingPopup())
            {
                App.Instance.BackToNativeUI();
            }
        }
    }

    #endregion

    #region - Play Interface -
    /// <summary>
    /// If deserialization yields null, the raw JSON is logged and nothing is reset, so any current
    /// playback continues.
    /// </summary>
    public void PlayContent(string contentJsonString)
    {
        ContentInfo rContentInfo = ContentUtils.ContentDeserialize(contentJsonString);
        if (rContentInfo != null)
        {
            PlayContent(rContentInfo);
        }
        else
        {
            BelnoRex.LogWarning(" deserialize content failed : " + contentJsonString);
        }
        return;
    }

    public void PlayContent(ContentInfo contentInfo)
    {
        // The null check comes before the reset, so a null input leaves the current content and
        // controller untouched.
        if (contentInfo == null)
        {
            BelnoRex.LogWarning(" play content but input is null...");
            return;
        }

        // The reset must run before CurrentContentInfo is replaced, because its PlayerTryStop
        // stops the controller still held in CurrentCtrl.
        OnBeforePlayContentReset();

        // This has to be set before dispatch, because PlayContentInternal picks the controller
        // from CurrentContentEntityType, which is derived from this property.
        CurrentContentInfo = contentInfo;

        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnBeforeContentBeginPlay");
        // For an unrecognised EntityType string the default branch does nothing. The old player
        // has already been stopped and CurrentContentInfo replaced, but the state enum keeps its
        // previous value.
        switch (contentInfo.EntityType)
        {
            case "Video":
                PlayVideo(contentInfo);
                break;
            case "Photo":
                PlayImage(contentInfo);
                break;
            case "Experience":
                PlayExperience(contentInfo);
                break;
            case "LocalVideo":
                PlayLocalVideo(contentInfo);
                break;
            case "LocalPhoto":
                PlayLocalImage(contentInfo);
                break;
            case "LocalVideoScreenshot":
                PlayLocalVideoScreenshot(contentInfo);
                break;
            case "LocalPhotoOrientation":
                PlayLocalImageOrientation(contentInfo);
                break;
            default:
                break;
        }
    }

    void OnBeforePlayContentReset()
    {
        // content info
        HUDCanvas.Instance.HideHUDInfo();
        HUDCanvas.Instance.SetReticleActive(false);

        // onboarding
        if(OnBoardingManager.Instance.bEffective)
        {
            OnBoardingManager.Instance.ResetOnBoarding();
        }

        // player
        PlayerTryStop();

        // sphere
        PlayerEnvironmentController.Instance.ResetShpereAsNoInfo();
    }

    /// <summary>
    /// Played video.
    /// </summary>
    public bool PlayVideo(ContentInfo contentInfo)
    {
        // On an exception the method logs the message and stack, returns false, and changes
        // neither the state nor the messages posted.
        try
        {
            PlayContentInternal(contentInfo);
        }catch(System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return false;
        }
        // SetStatePlayVideo posts OnSetStatePlayVideo only when the state actually changes. For
        // example, two videos in a row post it once, but OnContentBeginPlay is posted for each
        // successful play.
        SetStatePlayVideo();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnVideoBeginPlay", contentInfo);
        return true;
    }

    /// <summary>
    /// Plays the image.
    /// </summary>
    public void PlayImage(ContentInfo contentInfo)
    {
        // Unlike the other Play* methods this returns nothing, so a failure shows up only in the
        // log.
        try
        {
            PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return;
        }

        SetStatePlayImage();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnImageBeginPlay", contentInfo);
    }

    /// <summary>
    /// Plays the experience.
    /// </summary>
    public void PlayExperience(ContentInfo contentInfo)
    {
        try
        {
			PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return;
        }

        SetStatePlayInteractiveExperience();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnExperienceBeginPlay", contentInfo);
    }

    /// <summary>
    /// Played local video.
    /// </summary>
    public bool PlayLocalVideo(ContentInfo contentInfo)
    {
        try
        {
            PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return false;
        }

        SetStatePlayLocalVideo();
		MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnLocalVideoBeginPlay", contentInfo);
        return true;
    }

    public bool PlayLocalImage(ContentInfo contentInfo)
    {
        try
        {
            PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return false;
        }

        SetStatePlayLocalImage();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnLocalImageBeginPlay", contentInfo);
        return true;
    }

    /// <summary>
    /// Only the generic OnContentBeginPlay message is posted for this type; there is no
    /// type-specific message, unlike video, image and experience.
    /// </summary>
    public bool PlayLocalVideoScreenshot(ContentInfo contentInfo)
    {
        try
        {
            PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return false;
        }

        SetStatePlayLocalVideoScreenshot();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        return true;
    }

    /// <summary>
    /// Like the screenshot case, this posts only the generic begin-play message after the state
    /// change.
    /// </summary>
    public bool PlayLocalImageOrientation(ContentInfo contentInfo)
    {
        try
        {
            PlayContentInternal(contentInfo);
        }
        catch (System.Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return false;
        }
        SetStatePlayLocalImageOrientation();
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnContentBeginPlay", contentInfo);
        return true;
    }

    void PlayContentInternal(ContentInfo contentInfo)
    {
        // When no controller is returned, the method returns without throwing, so the calling
        // Play* method still sets its state and posts begin-play. CurrentCtrl then stays null, so
        // every PlayerTry* call does nothing.
        CurrentCtrl = PlayerControllerUtils.GetPlayerControllerBySourceType(CurrentContentEntityType);
        if (CurrentCtrl == null)
        {
            return;
        }
        CurrentCtrl.PlaySource(contentInfo);
    }
    #endregion

    #region - Change state -
    /// <summary>
    /// PlayerTryStop runs before CurrentCtrl is cleared, because it needs the controller to stop.
    /// If the state is already PlayNothing, the method returns false and nothing is stopped or
    /// cleared.
    /// </summary>
    public bool SetStatePlayNothing()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayNothing)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayNothing;
        // invoke player stop
        PlayerTryStop();
        CurrentCtrl = null;

        // After this, CurrentContentEntityType reads from a null content info, and any exception
        // there is mapped to Unknow.
        CurrentContentInfo = null;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayNothing");
        return true;
    }

    /// <summary>
    /// These private setters only change the enum and post a message; starting or stopping a
    /// controller is left to the Play* methods and PlayerTryStop.
    /// </summary>
    bool SetStatePlayVideo()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayVideo)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayVideo;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayVideo");
        return true;
    }

    bool SetStatePlayImage()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayImage)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayImage;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayImage");
        return true;
    }

    bool SetStatePlayInteractiveExperience()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayExperience)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayExperience;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayInteractiveExperience");
        return true;
    }

    bool SetStatePlayLocalVideo()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayLocalVideo)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayLocalVideo;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayLocalVideo");
        return true;
    }

    bool SetStatePlayLocalImage()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayLocalImage)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayLocalImage;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayLocalImage");
        return true;
    }

    bool SetStatePlayLocalVideoScreenshot()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayLocalVideoScreenshot)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayLocalVideoScreenshot;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayLocalVideoScreenshot");
        return true;
    }

    bool SetStatePlayLocalImageOrientation()
    {
        if (CurrentPlayerManagerState == EPlayerManagerState.PlayLocalImageOrientation)
            return false;

        CurrentPlayerManagerState = EPlayerManagerState.PlayLocalImageOrientation;
        MessageHubModule.Post(ContentPlayerModule.Instance, "ContentPlayerModule_OnSetStatePlayLocalImageOrientation");
        return true;
    }

    #endregion

    #region - Callback invoked by native and clear function -
    /// <summary>
    /// Raises the player playing end event. (invoked by native)
    /// </summary>
    public void OnPlayerPlayingEnd()
    {
        // native player callback
        App.PlatformServiceSDK.NativeOnPlayingEnd();
    }
    #endregion

    #region - Local Content Save And Use Function -
    /// <summary>
    /// Gets the current local content setting controller if exist.
    /// </summary>
    /// <returns>The current local content setting controller.</returns>
    public ILocalContentSetting GetCurrentLocalContentSettingController()
    {
        // Returns null when there is no current controller or when it does not implement
        // ILocalContentSetting.
        ILocalContentSetting rlocalCtrl = null;
        if (CurrentCtrl != null && 
            CurrentCtrl is ILocalContentSetting)
        {
            rlocalCtrl = CurrentCtrl as ILocalContentSetting;
        }
        return rlocalCtrl;
    }


    public void OnBeforeBackToNative()
    {
        // The controller is notified with false only when one exists; the playlist textures are
        // cleaned on every call.
        if (CurrentCtrl != null)
            CurrentCtrl.OnBeforeBackToNative(false);

        PlaylistManager.Instance.CleanListsTexture();
    }

    #endregion

    #region - Media Volume And Mute Setting -

    /// <summary>
    /// Starts at full volume until InitVoice loads the stored value.
    /// </summary>
    private float _MediaVolume = 1f;
    public float MediaVolume
    {
        get
        {
            return _MediaVolume;
        }
        set
        {
            // While muted, the new level is stored but not sent to the video player, so unmuting
            // later restores it.
            _MediaVolume = value;
            if (!MediaSoundOff)
            {
                VideoCtrl.MediaPlayerCtrl.SetVolume(_MediaVolume);
            }
            ZendeBex.ExperienceCoreAdmin.ExperienceVolume = _MediaVolume;
        }
    }

    private bool _MediaSoundOff = false;
    public bool MediaSoundOff
    {
        get
        {
            return _MediaSoundOff;
        }
        set
        {
            // For example, with a volume of 0.6, muting sends 0 to the video player and the
            // experience, and unmuting sends 0.6 back to both.
            _MediaSoundOff = value;
            if (_MediaSoundOff)
            {
                VideoCtrl.MediaPlayerCtrl.SetVolume(0);
            }
            else
            {
                VideoCtrl.MediaPlayerCtrl.SetVolume(_MediaVolume);
            }
            ZendeBex.ExperienceCoreAdmin.ExperienceVolume = !_MediaSoundOff ? _MediaVolume : 0f;
        }
    }


    /// <summary>
    /// Save Muisc Off And Volume To Config Json
    /// </summary>
    public void SaveVolumeConfig()
    {
        // Uses the same config file and keys that InitVoice reads, so the saved values come back
        // on the next Init.
        DataModule.SetBool("config/global_config.json", "content_player_sound_off", _MediaSoundOff, false);

        DataModule.SetFloat("config/global_config.json", "content_player_volume", _MediaVolume, true);
    }
    #endregion

    #region - Player Internal Controller Invoke -
    /// <summary>
    /// Each PlayerTry* method does nothing when CurrentCtrl is null. These post with this manager
    /// as sender, while the Play* methods post with ContentPlayerModule.Instance.
    /// </summary>
    public void PlayerTryPlay()
    {
        if (CurrentCtrl == null)
        {
            return;
        }
        CurrentCtrl.Play();
        MessageHubModule.Post(this, "ContentPlayerModule_TryContentPlay");
    }

    public void PlayerTryPause()
    {
        if (CurrentCtrl == null)
        {
            return;
        }
        CurrentCtrl.Pause();
        MessageHubModule.Post(this, "ContentPlayerModule_TryContentPause");
    }

    public void PlayerTryReplay()
    {
        if (CurrentCtrl == null)
        {
            return;
        }
        CurrentCtrl.Replay();
        MessageHubModule.Post(this, "ContentPlayerModule_TryContentReplay");
    }

    public void PlayerTryStop()
    {
        if(CurrentCtrl == null)
        {
            return;
        }

        // Unlike Play, Pause and Replay, the stop message is posted before the controller acts, so
        // listeners hear it while the old content is still active.
        MessageHubModule.Post(this, "ContentPlayerModule_TryContentStop");
        CurrentCtrl.Stop();
    }

    /// <summary>
    /// Returns a media player only for the network and local video controllers; images, experiences
    /// and no current controller give null. The local-video case reads
    /// PlayerControllerLocalVideo.Instance rather than the LocalVideoCtrl property.
    /// </summary>
    public MediaPlayerCtrlBase GetCurrentMediaPlayerCtrl()
    {
        MediaPlayerCtrlBase mediaPlayerCtrl = null;
        if (CurrentCtrl is PlayerControllerVideo)
        {
            mediaPlayerCtrl = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl;
        }
        else if (CurrentCtrl is PlayerControllerLocalVideo)
        {
            mediaPlayerCtrl = PlayerControllerLocalVideo.Instance.MediaPlayerCtrl;
        }
        return mediaPlayerCtrl;
    }
    #endregion
}

/// <summary>
/// Display options and the scene list for an experience. Both flags default to false, and the list
/// starts empty rather than null.
/// </summary>
public class ExperienceSimpleInfo
{
    public bool bHideSceneList = false;
    public bool bHideTimeLine = false;
    public List<ExperienceSceneInternalInfo> SceneInternalInfoList = new List<ExperienceSceneInternalInfo>();
}

public class ExperienceSceneInternalInfo
{
    public EEntityType SceneEntityType;
    public string SceneThumbnailUrl;
    public string SceneUid;
    public string SceneTitle;
    /// <summary>
    /// Copies the four values as given, without any checks.
    /// </summary>
    public ExperienceSceneInternalInfo(EEntityType sceneEntityType, string sceneThumbnailUrl, string sceneUid, string sceneTitle)
    {
        this.SceneEntityType = sceneEntityType;
        this.SceneThumbnailUrl = sceneThumbnailUrl;
        this.SceneUid = sceneUid;
        this.SceneTitle = sceneTitle;
    }
}
