/*
 * Plays a local video file on the sphere through the shared legacy media player that PlayerManager
 * owns, and defines the FOV setting object both local players use. PlaySourceInternal stops and
 * unloads whatever that player held, clears its callbacks, fills FOV and stereo fields from the
 * video info, builds a URL and loads it with autoplay set. UpdateLocalVideoController has to be
 * polled to notice state changes; it reports errors to the HUD and the native platform and records
 * the last state, which GetErrorCode reads. Stereo and FOV changes reach the sphere at once and
 * can be saved natively by uid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using VeerYeast;

/// <summary>
/// Angles in degrees; a zero in either field is replaced with 360 or 180 when a local player fills
/// it from content info.
/// </summary>
public class VideoFOVSetting
{
    public int Horizontal = 0;
    public int Vertical = 0;
    // The older PlayerLocalUIController spells them in lower case.
    public int horizontal { get { return Horizontal; } set { Horizontal = value; } }
    public int vertical { get { return Vertical; } set { Vertical = value; } }
};

public class PlayerControllerLocalVideo : PlayerControllerBase, ILocalContentSetting
{
	public const int ErrorCodeNotSupported = 10099;
	public const int ErrorCodePlayer = 10000;
	public const int ErrorCodeLoad = 10001;
	/// <summary>
	/// Errors counted since the last Playing state; past five they are shown as unknown.
	/// </summary>
	private int _ErrorCount = 0;

	//for recover from error state. not very useful but acts as a visual indication to the player
	private MediaPlayerState 	_CurrentState = MediaPlayerState.Unknow;
	
	/// <summary>
	/// Not owned by this controller: every call reaches the single player held by PlayerManager.
	/// </summary>
	public MediaPlayerCtrlBase MediaPlayerCtrl {
		get {
			return Singleton<PlayerManager>.Instance.LegacyMediaPlayerCtrl;
		}
	}

	/// <summary>
	/// Set by Init; the last instance initialized is the one kept.
	/// </summary>
	public static PlayerControllerLocalVideo Instance;

	private LocalVideoInfo _CurrentLocalVideoInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }

            return ContentUtils.EntityAsLocalVideoInfo(CurrentContentInfo);
        }
    }

    private VideoFOVSetting _CurrentFOVSetting = new VideoFOVSetting();
    
    private string _CurrentStereoType = string.Empty;

	public override void Init()
	{
		PlayerControllerLocalVideo.Instance = this;
	}

	protected override void PlaySourceInternal(ContentInfo contentInfo)
    {
		if (contentInfo == null || _CurrentLocalVideoInfo == null)
        {
			return;
        }

		// Stop runs first so the player is stopped, unloaded and closed before the new load.
		this.Stop();

		MediaPlayerCtrl.gameObject.SetActive(true);
		MediaPlayerCtrl.ResetTexture();
		MediaPlayerCtrl.m_bPauseUpdateTexture = false;
		// Callbacks are cleared so handlers from an earlier session do not fire for this one.
		MediaPlayerCtrl.OnVideoFirstFrameReady = null;
		MediaPlayerCtrl.OnEnd = null;
		MediaPlayerCtrl.OnReady = null;
		MediaPlayerCtrl.OnVideoError = null;
		// The view is recentered for each new video.
		GvrViewer.Instance.Recenter();

		var playerEnvCtrl = Singleton<PlayerEnvironmentController>.Instance;
        playerEnvCtrl.ResetShpereAsLocalVideoInfo(_CurrentLocalVideoInfo, MediaPlayerCtrl);

        _CurrentFOVSetting.Horizontal = _CurrentLocalVideoInfo.horizontal_degree;
        if (_CurrentFOVSetting.Horizontal == 0)
        {
            _CurrentFOVSetting.Horizontal = 360;
        }

        _CurrentFOVSetting.Vertical = _CurrentLocalVideoInfo.vertical_degree;
        if (_CurrentFOVSetting.Vertical == 0)
        {
            _CurrentFOVSetting.Vertical = 180;
        }

        _CurrentStereoType = _CurrentLocalVideoInfo.stereo_type;

		string inputUrl = _CurrentLocalVideoInfo.url;
		inputUrl = inputUrl.Replace("\\", string.Empty);

		if (!inputUrl.Contains("://"))
		{
			inputUrl = "file://" + inputUrl;
		}

		MediaPlayerCtrl.Load(inputUrl, false);

	 	MediaPlayerCtrl.m_bAutoPlay = true;

	 	MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnContentBeginPlay"
		);
    }

	public void UpdateLocalVideoController()
	{
		// Acts only on a change of state, so a player that stays in Error is counted once, not on
		// every poll.
		MediaPlayerState curState = MediaPlayerCtrl.GetCurrentState();
		if(curState != _CurrentState ){

			if (curState == MediaPlayerState.Playing) {
				_ErrorCount = 0;
			}

			//shows the error in the UI
			if (curState == MediaPlayerState.Error && Singleton<PlayerManager>.Instance.CurrentCtrl == this) {
				
			 	// Counted only while this is the current controller; an error seen otherwise still
			 	// updates _CurrentState.
			 	_ErrorCount++;

                // For the first five errors, 10000, 10001 and 10099 map to their own localized
                // keys and any other code to the unknown key plus its number; from the sixth on,
                // every code gets the unknown text.
                int errorCode = MediaPlayerCtrl.GetError();
                string error = string.Empty;
                //for the excessive repeated error cases, just show it as unknow
                if (_ErrorCount > 5) {
                    error = LocalizationModule.GetLocalizedString("lt_error_unknown", "UNKNOW") + "(Error: " + errorCode + ")";
                }
                else if (errorCode == ErrorCodePlayer) { 
                    error = LocalizationModule.GetLocalizedString("lt_error_compatibility_1", "UNKNOW") + "(Error: " + errorCode + ")";
                }
                else if (errorCode == ErrorCodeLoad) { 
                    error = LocalizationModule.GetLocalizedString("lt_error_compatibility_2", "UNKNOW");
                }
                else if (errorCode == ErrorCodeNotSupported) {
                    error = LocalizationModule.GetLocalizedString("lt_error_loading", "UNKNOW");
                    BelnoRex.Log(MediaPlayerCtrl.m_strFileName);
                }
                else {
                    error = LocalizationModule.GetLocalizedString("lt_error_unknown", "UNKNOW") + "(Error: " + errorCode + ")";
                }
                HUDCanvas.Instance.ShowHUDInfo(error, 0f);

                // A second, fixed untranslated text per code is built for the native side and
                // prefixed by the number, e.g. code 10001 gives "10001 " followed by its fixed
                // text.
                if (errorCode == ErrorCodePlayer) { 
                    error = "ExoPlayer播放错误";
                }
                else if (errorCode == ErrorCodeLoad) { 
                    error = "加载错误";
                }
                else if (errorCode == ErrorCodeNotSupported) {
                    error = "解码器初始化错误";
                }
                else {
                    error = "未知错误";
                }
                error = errorCode +  " " + error;
                App.PlatformServiceSDK.NativePlayerError(error);
			}
			
			// Stored after the checks so the next poll compares against this state.
			_CurrentState = curState;
				
		}	
	}

	public int GetErrorCode()
	{
		// Relies on UpdateLocalVideoController having seen the Error state; without that poll it
		// returns 0 even if the player has since failed.
		if (_CurrentState == MediaPlayerState.Error) {

			return MediaPlayerCtrl.GetError();
		}
		return 0;
	}

	public int GetProcess() {
		// Passes through the player's seek position in its own units.
		return MediaPlayerCtrl.GetSeekPosition();
	}

	public int GetDuration() {
		return MediaPlayerCtrl.GetDuration();
	}	

    public override void OnBeforeBackToNative(bool external = false)
    {
        this.Stop();
    }

    public VideoFOVSetting GetCurrentFOVSetting()
    {
        return _CurrentFOVSetting;
    }

	public EStereoType GetCurrentStereoSetting()
    {
        return StereoTypeUtils.StringToStereoType(_CurrentStereoType);
    }

    public void SetStereoSetting(EStereoType stereoType)
    {
        _CurrentStereoType = StereoTypeUtils.StereoTypeToString(stereoType);
        
		Singleton<PlayerEnvironmentController>.Instance.SetAsStereoType(
			_CurrentStereoType, _CurrentFOVSetting.Horizontal,
			_CurrentFOVSetting.Vertical);
    }

    public void SetFOVSetting(VideoFOVSetting fovSetting)
    {
        _CurrentFOVSetting = fovSetting;
		Singleton<PlayerEnvironmentController>.Instance.SetAsStereoType(
			_CurrentStereoType, _CurrentFOVSetting.Horizontal,
			_CurrentFOVSetting.Vertical);
    }

	public void SaveFOVStereoSettings()
    {
        App.PlatformServiceSDK.NativeSetLocalContentFOVSetting(ContentUtils.ToEntityTypeString(EEntityType.LocalVideo), 
			this._CurrentLocalVideoInfo.uid, _CurrentStereoType,  _CurrentFOVSetting.Horizontal, _CurrentFOVSetting.Vertical);
    }

	public override void Play()
    {
		MediaPlayerCtrl.Play ();
	}


	public override void Pause()
	{
		MediaPlayerCtrl.Pause ();
	}

	public override void Replay()
	{
		// Replays from PlayerManager's current content, which goes through Stop and a full reload
		// rather than a seek.
		PlaySourceInternal(Singleton<PlayerManager>.Instance.CurrentContentInfo);
	}

	public override void Stop()
    {
        MediaPlayerCtrl.Stop();
		MediaPlayerCtrl.UnLoad ();
		MediaPlayerCtrl.Close ();

		// A full garbage collection is forced on every call, including each new play, since
		// PlaySourceInternal calls Stop.
		GC.Collect();
	}
}
