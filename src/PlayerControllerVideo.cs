/*
 * Plays video through one shared media player control. PlaySourceInternal stops any previous
 * video, wires the end and buffering callbacks, picks a stream URL and loads it, while
 * ChangeResolution swaps to another stream at the current position. UpdateVideoController is meant
 * to be called repeatedly: it compares the player's live state with the cached MediaPlayerState to
 * finish a pending resolution switch and to report errors. The resolution-change fields are shared
 * by ChangeResolution, UpdateVideoController and Stop, and Stop clears them before unloading.
 */
using System.Linq;
using System.Collections.Generic;
using VeerYeast;

public class PlayerControllerVideo : PlayerControllerBase
{
    /// <summary>
    /// These two flags form a two-step switch: ChangeResolution sets them to true and false, the
    /// player next entering Playing sets the second, and the first is cleared once the new stream
    /// reports a nonzero seek percent.
    /// </summary>
    private bool _bIsChangingResolution = false;
    private bool _bOnChangeResolutionFinishedReseeked = false;
    private int _ChangeResolutionReseekPos = 0;
    /// <summary>
    /// Counts transitions into Error since the player last reached Playing; above 5, the generic
    /// report text replaces the code-specific one.
    /// </summary>
    private int _ConsecutiveErrorCount = 0;

    /// <summary>
    /// Both values are read from the native platform on every access and not cached;
    /// HighestResolution caps ChangeResolution, and DefaultResolution seeds the first pick.
    /// </summary>
    public static int HighestResolution { get { return App.PlatformServiceSDK.NativeGetHighestResolution(); } }
    public static int DefaultResolution { get { return App.PlatformServiceSDK.NativeGetDefaultResolution(); } }

    public MediaPlayerCtrlBase MediaPlayerCtrl { get; private set; }
    public int CurrentResolutionIndex { get; private set; }
    public int CurrentResolution { get; private set; }
    /// <summary>
    /// Last state seen by UpdateVideoController, so it can lag the player's live state by one call;
    /// Stop and GetErrorCode read this cached value.
    /// </summary>
    public MediaPlayerState MediaPlayerState { get; private set; }

    /// <summary>
    /// Recomputed from CurrentContentInfo on every access, so it follows whatever content the base
    /// class currently holds.
    /// </summary>
    private VideoInfo _CurrentVideoInfo { get { return ContentUtils.EntityAsVideoInfo(CurrentContentInfo); } }

    public override void Init()
    {
        SetMediaPlayerCtrl();
    }

    private void SetMediaPlayerCtrl()
    {
        // The control is taken from the app hierarchy and shared; this class only activates it and
        // does not create it.
        MediaPlayerCtrl = VeerYeast.MonoSingleton<AppHierarchy>.Instance.LegacyCtrl;
        MediaPlayerCtrl.gameObject.SetActive(true);
    }

    protected override void PlaySourceInternal(ContentInfo contentInfo)
    {
        // Stopping first unloads the previous stream and clears any pending resolution change;
        // because Stop reads the old cached state, it may also send a play-end event for the
        // previous video.
        this.Stop();
        MediaPlayerCtrl.m_bPauseUpdateTexture = false;

        MediaPlayerCtrl.ResetTexture();
        MediaPlayerCtrl.OnEnd = OnVideoEnd;
        // Ready and error callbacks are cleared, so handlers left from earlier use of the shared
        // control do not fire; errors are picked up by polling in UpdateVideoController instead.
        MediaPlayerCtrl.OnReady = null;
        MediaPlayerCtrl.OnVideoError = null;
        MediaPlayerCtrl.OnVideoBuffering = OnVideoBuffering;
        MediaPlayerCtrl.OnVideoFirstFrameReady = EventManager.Instance.SendEventVideoInitialLoadComplete;

        VeerYeast.MonoSingleton<OnBoardingManager>.Instance.ProcessEvent("startplay", false);
        // Picking the URL also sets CurrentResolutionIndex, which the resolution-changed post and
        // the play-start event below then report.
        string VideoUrl = OnPlaySourceGetDefaultResolutionUrl();
        GvrViewer.Instance.Recenter();

        VeerYeast.Singleton<PlayerEnvironmentController>.Instance.ResetShpereAsVideoInfo(_CurrentVideoInfo, MediaPlayerCtrl);
        MediaPlayerCtrl.Load(VideoUrl, false);
        MediaPlayerCtrl.m_bAutoPlay = true;
        App.PlatformServiceSDK.NativeOnPlayingBegin(_CurrentVideoInfo.uid);
        VeerYeast.Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoResolutionChanged");
        EventManager.Instance.SendEventVideoPlayStart(contentInfo, this.CurrentResolutionIndex, MediaPlayerCtrl.m_bAutoPlay);
    }

    private void OnVideoEnd()
    {
        VeerYeast.Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoEnd");
    }

    private void OnVideoBuffering(bool buffering)
    {
        if (buffering)
        {
            VeerYeast.Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoStartBuffering", _CurrentVideoInfo);
        }
        else
        {
            VeerYeast.Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoFinishBuffering", _CurrentVideoInfo);
        }
    }

    /// <summary>
    /// Returns null after a warning when the video has no media or no usable URL; otherwise it
    /// returns a URL that carries a scheme.
    /// </summary>
    private string OnPlaySourceGetDefaultResolutionUrl()
    {
        if (_CurrentVideoInfo.media == null || _CurrentVideoInfo.media.Count == 0)
        {
            BelnoRex.LogWarning("current content info as video info has no media");
            return null;
        }

        // The media list is sorted from lowest to highest resolution, and the index computed below
        // is taken after this sort.
        _CurrentVideoInfo.media = _CurrentVideoInfo.media.OrderBy(m => m.resolution).ToList();

        VideoUrl target = null;
        // Never asks for less than 1080: a native default of 720 becomes 1080, while 1440 stays
        // 1440.
        int defaultRe = DefaultResolution >= 1080 ? DefaultResolution : 1080;

        // A local copy takes priority; a remote stream is chosen by resolution only when no local
        // one is found.
        target = VideoInfoUtils.TryGetVideoUrlLocal(_CurrentVideoInfo);

        if (target == null)
        {
            target = VideoInfoUtils.GetVideoUrlWithTargetResolution(_CurrentVideoInfo, defaultRe, false);
        }

        if (target == null)
        {
            BelnoRex.LogWarning(" no valid default resolution url...");
            return null;
        }

        CurrentResolutionIndex = VideoInfoUtils.GetResolutionIndexByVideoUrl(_CurrentVideoInfo, target);
        string VideoUrl = target.url;
        VideoUrl = VideoUrl.Replace("\\", string.Empty);
        if (!VideoUrl.Contains("://"))
        {
            VideoUrl = "file://" + VideoUrl;
        }
        BelnoRex.Log(" selected resolution index : " + CurrentResolutionIndex);
        BelnoRex.Log(" selected resolution url : " + VideoUrl);

        return VideoUrl;
    }

    public void ChangeResolution(int resolutionIndex)
    {
        BelnoRex.Log(" change resolution index from " + CurrentResolutionIndex + " to " + resolutionIndex);

        // Every guard returns without touching the player, so the index and the playing stream
        // stay as they were.
        if (resolutionIndex == CurrentResolutionIndex)
        {
            return;
        }

        if (resolutionIndex < 0 || resolutionIndex >= _CurrentVideoInfo.media.Count)
        {
            return;
        }
        // Entries named local are never used as switch targets.
        if (_CurrentVideoInfo.media[resolutionIndex].name == "local")
        {
            return;
        }

        // For example, an entry of 2160 is refused when HighestResolution is 1080.
        if (_CurrentVideoInfo.media[resolutionIndex].resolution > HighestResolution)
        {
            BelnoRex.LogWarning(" target resolution is higher than supported highest resolution...");
            return;
        }

        string VideoUrl = _CurrentVideoInfo.media[resolutionIndex].url;

        if (string.IsNullOrEmpty(VideoUrl))
        {
            BelnoRex.LogWarning(" target VideoUrl's url has some error...");
            return;
        }

        BelnoRex.Log(" change resolution success from " + CurrentResolutionIndex + " to " + resolutionIndex);
        CurrentResolutionIndex = resolutionIndex;
        // The position is captured before the seek and load; UpdateVideoController logs it and
        // resets it to 0 once the player reaches Playing.
        _ChangeResolutionReseekPos = MediaPlayerCtrl.GetSeekPosition();
        BelnoRex.Log(" Change Resolution Seek Position : " + _ChangeResolutionReseekPos);
        _bOnChangeResolutionFinishedReseeked = false;

        MediaPlayerCtrl.SeekTo(_ChangeResolutionReseekPos);
        // The new stream resumes at the saved position; the texture stays paused until
        // UpdateVideoController sees it playing again.
        _bIsChangingResolution = true;
        // Texture updates stay frozen until UpdateVideoController sees Playing together with a
        // nonzero seek percent.
        MediaPlayerCtrl.m_bPauseUpdateTexture = true;
        MediaPlayerCtrl.Load(VideoUrl, true);
        MediaPlayerCtrl.m_bAutoPlay = true;

        VeerYeast.Singleton<EventManager>.Instance.EventOnVideoChangeResolution(_CurrentVideoInfo, CurrentResolutionIndex);
        VeerYeast.Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoResolutionChanged");
    }

    public List<VideoUrl> GetResolutionList()
    {
        if (_CurrentVideoInfo != null)
        {
            return _CurrentVideoInfo.media;
        }

        return null;
    }

    public bool GetIsBuffering()
    {
        bool retval = false;
        // Compares how much of the stream is loaded with where playback is: with a seek bar value
        // of 0.4 and 30 percent loaded, 30 < 40 reports buffering.
        int percent = this.MediaPlayerCtrl.GetCurrentSeekPercent();
        if (this.MediaPlayerCtrl.m_strFileName.StartsWith("file://"))
        {
            percent = 100;
        }
        retval = percent < (this.MediaPlayerCtrl.GetSeekBarValue() * 100.0f);
        return retval;
    }

    public int GetDuration()
    {
        return this.MediaPlayerCtrl.GetDuration();
    }

    public int GetProcess()
    {
        return this.MediaPlayerCtrl.GetSeekPosition();
    }

    public VideoInfo GetCurrentVideoInfo()
    {
        return _CurrentVideoInfo;
    }

    public bool IsChangingResolution()
    {
        return _bIsChangingResolution;
    }

    public void UpdateVideoController()
    {
        MediaPlayerState state = this.MediaPlayerCtrl.GetCurrentState();
        // This check uses the cached state from the previous call, so the texture is unfrozen no
        // earlier than the call after the one that marks the reseek finished below.
        if (this.MediaPlayerState == MediaPlayerState.Playing)
        {
            if (_bIsChangingResolution && _bOnChangeResolutionFinishedReseeked)
            {
                // Waiting for a nonzero seek percent keeps the texture frozen until the new stream
                // reports loaded data.
                if (this.MediaPlayerCtrl.GetCurrentSeekPercent() > 0)
                {
                    this.MediaPlayerCtrl.m_bPauseUpdateTexture = false;
                    _bIsChangingResolution = false;
                    BelnoRex.Log("PauseUpdate = false");
                }
            }
        }

        // Everything below runs only when the state changes, so a player that stays in Error is
        // reported once rather than on every call.
        if (state != this.MediaPlayerState)
        {
            if (state == MediaPlayerState.Playing)
            {
                // Reaching Playing ends the error streak.
                _ConsecutiveErrorCount = 0;
                // A quality switch that was waiting is marked finished and its position cleared,
                // also when it was made at position 0.
                if (_bIsChangingResolution && !_bOnChangeResolutionFinishedReseeked)
                {
                    _bOnChangeResolutionFinishedReseeked = true;
                    BelnoRex.Log("Reseek to: " + _ChangeResolutionReseekPos);
                    _ChangeResolutionReseekPos = 0;
                }
            }
            // The local video controller reports the errors of the shared player while it plays.
            if (state == MediaPlayerState.Error && Singleton<PlayerManager>.Instance.CurrentCtrl != Singleton<PlayerManager>.Instance.LocalVideoCtrl)
            {
                _ConsecutiveErrorCount++;
                int error = this.MediaPlayerCtrl.GetError();
                string extra = this.MediaPlayerCtrl.GetErrorExtra();
                string reportStr = string.Empty, errorStr = string.Empty;
                // Any code other than the three known ones is named as unknown.
                if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_UNKNOWN)
                {
                    errorStr = E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_UNKNOWN.ToString();
                }
                else if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_LOADERROR)
                {
                    errorStr = E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_LOADERROR.ToString();
                }
                else if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_DECODERERROR)
                {
                    errorStr = E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_DECODERERROR.ToString();
                }
                else
                {
                    errorStr = E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_UNKNOWN.ToString();
                }

                // From the sixth consecutive error onward, the generic message wins over
                // code-specific advice.
                if (this._ConsecutiveErrorCount > 5)
                {
                    reportStr = LocalizationModule.GetLocalizedString("lt_error_unknown_report") + "(Error: " + errorStr + ")";
                }
                else if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_UNKNOWN)
                {
                    reportStr = LocalizationModule.GetLocalizedString("lt_error_compatibility_report_1") + "(Error: " + errorStr + ")";
                }
                else if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_DECODERERROR)
                {
                    reportStr = LocalizationModule.GetLocalizedString("lt_error_compatibility_report_2");
                }
                else if (error == (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_LOADERROR)
                {
                    reportStr = LocalizationModule.GetLocalizedString("lt_error_network") + "＋_＋连接不给力，换个更好的网络或者刷新试试看？";
                }
                else
                {
                    reportStr = LocalizationModule.GetLocalizedString("lt_error_unknown_report") + "(Error: " + errorStr + ")";
                }

                // The localized text goes to the HUD; the string is then rebuilt with the code,
                // name and extra details for the native report and the play-error event.
                HUDCanvas.Instance.ShowHUDInfo(reportStr, 0.0f);
                reportStr = error.ToString() + " " + errorStr + ", extra: " + extra;
                App.PlatformServiceSDK.NativePlayerError(reportStr);
                string errorDescription = reportStr;
                if (string.IsNullOrEmpty(errorDescription))
                {
                    errorDescription = reportStr;
                }

                VeerYeast.Singleton<EventManager>.Instance.SendEventVideoPlayError(errorDescription);
            }

            // The state is cached last, after the checks above have compared against the previous
            // value.
            this.MediaPlayerState = state;
        }
    }

    public int GetErrorCode()
    {
        // Based on the cached state, so a failure that UpdateVideoController has not yet seen
        // returns 0.
        if (this.MediaPlayerState == MediaPlayerState.Error)
        {
            return this.MediaPlayerCtrl.GetError();
        }

        return 0;
    }

    public void OnPlayContentEnd()
    {
        this.Stop();
    }

    public override void OnBeforeBackToNative(bool external = false)
    {
        this.Stop();
    }
    public override void Play()
    {
        // The resume event is sent only when leaving Paused; Play is forwarded to the player in
        // every case.
        if (this.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Paused)
        {
            EventManager.Instance.SendEventVideoPlayResume();
        }

        this.MediaPlayerCtrl.Play();
    }

    public override void Pause()
    {
        // The pause event is sent only when leaving Playing; Pause is forwarded to the player in
        // every case.
        if (this.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Playing)
        {
            EventManager.Instance.SendEventVideoPause(false);
        }

        this.MediaPlayerCtrl.Pause();
    }

    public override void Replay()
    {
        // Replaying goes through the full load path, which stops the player and selects the URL
        // again.
        PlaySourceInternal(this.CurrentContentInfo);
    }

    public override void Stop()
    {
        bool bSkipPlayEndEvent = false;
        // Checked against the cached state: a video that failed or never became ready ends without
        // a play-end event.
        if (MediaPlayerState == MediaPlayerState.Error || MediaPlayerState == MediaPlayerState.NotReady)
        {
            bSkipPlayEndEvent = true;
        }

        // _bOnChangeResolutionFinishedReseeked is left as it is; ChangeResolution sets it to false
        // before the next switch.
        _bIsChangingResolution = false;
        _ChangeResolutionReseekPos = 0;
        MediaPlayerCtrl.UnLoad();
        MediaPlayerCtrl.Close();
        MediaPlayerCtrl.ResetTexture();
        // A full garbage collection is forced after the player and texture are released.
        System.GC.Collect();

        if (!bSkipPlayEndEvent)
        {
            EventManager.Instance.SendEventVideoPlayEnd();
        }
    }
}
