/*
 * Keeps its own error, buffering, volume and resume state on top of the native player. Load resets
 * that state, copies the public flags down and marks buffering until the first frame arrives. The
 * native callbacks then apply volume, seek back after a resolution switch, auto-play and end
 * buffering. Update keeps the flags in sync and derives later buffering from play position against
 * loaded percent. A locally set error code overrides the native state and error in
 * GetCurrentState, GetError and GetErrorExtra, and blocks Play until the next Load or UnLoad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The active video backend: online, local and experience video all play through it. It drives
/// the native movie player component (MediaPlayerCtrl) on the same GameObject, creating it when
/// the scene has none, maps its state to MediaPlayerState and raises the base delegates as the
/// native player reports them.
/// </summary>
public class LegacyMediaPlayerCtrl : MediaPlayerCtrlBase
{
    /// <summary>
    /// ResetTexture puts this texture on the targets, and GetCurrentFrame treats it as meaning that
    /// no frame is shown.
    /// </summary>
    public Texture2D defaultTexture = null;

    /// <summary>
    /// Also passed to the native player; it is kept here so ResetTexture and GetVideoTexture can
    /// reach the same objects.
    /// </summary>
    private GameObject[] m_TargetMaterial = null;
    /// <summary>
    /// Every name is reset by ResetTexture, but only index 0 is read as the video texture.
    /// </summary>
    private string[] _ShaderTextureNames = new string[] { "_RGB" };

    private MediaPlayerCtrl _NativeCtrl = null;

    /// <summary>
    /// Re-applied to the native player on every Load and again when it reports ready.
    /// </summary>
    private float _Volume = 1.0f;
    /// <summary>
    /// 0 means no local error; any other value overrides the native state and error queries.
    /// </summary>
    private int _ErrorCode = 0;
    private string _ErrorExtra = string.Empty;
    /// <summary>
    /// The last buffering value reported, so SetBuffering raises events only when it changes.
    /// </summary>
    private bool _bBuffering = false;
    /// <summary>
    /// Set by Load and cleared by the first frame, an error or UnLoad; while it is set, Update
    /// leaves buffering alone.
    /// </summary>
    private bool _bWaitingFirstFrame = false;
    /// <summary>
    /// Position (ms) to return to once a resolution switch has loaded the new source.
    /// </summary>
    private int _ResumePosition = 0;

    /// <summary>
    /// The native player; found or created on first use, whichever call comes first.
    /// </summary>
    private MediaPlayerCtrl NativeCtrl
    {
        get
        {
            // The handlers are wired only here, once, when the component is first found or
            // created.
            if (_NativeCtrl == null)
            {
                _NativeCtrl = GetComponent<MediaPlayerCtrl>();
                if (_NativeCtrl == null)
                {
                    _NativeCtrl = gameObject.AddComponent<MediaPlayerCtrl>();
                }
                // Auto play is decided here when the native player reports ready, so the flag
                // can still be set after Load.
                _NativeCtrl.m_bAutoPlay = false;
                // These assignments replace, rather than add to, any handlers already on the
                // native component.
                _NativeCtrl.OnReady = OnNativeReady;
                _NativeCtrl.OnEnd = OnNativeEnd;
                _NativeCtrl.OnVideoError = OnNativeError;
                _NativeCtrl.OnVideoFirstFrameReady = OnNativeFirstFrameReady;
            }
            return _NativeCtrl;
        }
    }

    public void SetTargetMaterial(GameObject[] targetMaterial)
    {
        m_TargetMaterial = targetMaterial;
        NativeCtrl.m_TargetMaterial = targetMaterial;
    }

    /// <summary>
    /// Passes the public flags on and watches for buffering while playing: buffering means the
    /// loaded percent is behind the play position.
    /// </summary>
    void Update()
    {
        MediaPlayerCtrl native = NativeCtrl;
        // Copied every frame so that a change to loop or texture pausing takes effect without
        // reloading.
        native.m_bLoop = m_bLoop;
        native.m_bPauseUpdateTexture = m_bPauseUpdateTexture;

        // The buffering that starts with Load ends with the first frame.
        if (_bWaitingFirstFrame)
        {
            return;
        }

        // Example: with the seek bar at 0.5 and 40 percent loaded, 40 < 50 gives buffering; once
        // loading reaches 50 percent it ends.
        bool bBuffering = GetCurrentState() == MediaPlayerState.Playing &&
            GetCurrentSeekPercent() < GetSeekBarValue() * 100f;
        SetBuffering(bBuffering);
    }

    #region - Native player callbacks -
    private void OnNativeReady()
    {
        _NativeCtrl.m_fVolume = _Volume;

        if (OnReady != null)
        {
            OnReady();
        }

        // Seeking happens before auto play so playback starts at the saved position; 0 means no
        // resolution switch, and it is cleared so it is used once.
        if (_ResumePosition > 0)
        {
            _NativeCtrl.SeekTo(_ResumePosition);
            _ResumePosition = 0;
        }

        // The wrapper's own flag is read at ready time, since the native flag is forced to false.
        if (m_bAutoPlay)
        {
            _NativeCtrl.Play();
        }
    }

    private void OnNativeFirstFrameReady()
    {
        // Clearing the wait lets Update start its buffering checks from here on.
        _bWaitingFirstFrame = false;
        SetBuffering(false);

        if (OnVideoFirstFrameReady != null)
        {
            OnVideoFirstFrameReady();
        }
    }

    private void OnNativeEnd()
    {
        if (OnEnd != null)
        {
            OnEnd();
        }
    }

    private void OnNativeError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
        int code = (int)errorCode;
        // A native code of 0 becomes 10000, so the local code is nonzero and the state reads as
        // Error.
        if (code == 0)
        {
            code = (int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_UNKNOWN;
        }
        SetError(code, (int)errorCodeExtra);
    }
    #endregion

    private void SetError(int errorCode, int errorCodeExtra)
    {
        _ErrorCode = errorCode;
        // Stored as text for GetErrorExtra; clearing the wait and buffering here ends a load-time
        // buffering with OnVideoBufferEnd.
        _ErrorExtra = errorCodeExtra.ToString();
        _bWaitingFirstFrame = false;
        SetBuffering(false);

        if (OnVideoError != null)
        {
            OnVideoError(errorCode, errorCodeExtra);
        }
    }

    private void SetBuffering(bool bBuffering)
    {
        // Events fire only when the value changes; e.g. Update passing false every frame raises
        // nothing until the value flips.
        if (bBuffering == _bBuffering)
        {
            return;
        }
        _bBuffering = bBuffering;

        if (OnVideoBuffering != null)
        {
            // The general event fires first with the new value, then the start or end event.
            OnVideoBuffering(bBuffering);
        }

        if (bBuffering)
        {
            if (OnVideoBufferStart != null)
            {
                OnVideoBufferStart();
            }
        }
        else
        {
            if (OnVideoBufferEnd != null)
            {
                OnVideoBufferEnd();
            }
        }
    }

    public override void Resize()
    {
        if (OnResize != null)
        {
            OnResize();
        }
    }

    public override MediaPlayerState GetCurrentState()
    {
        // A local error wins even while the native player still reports another state.
        if (_ErrorCode != 0)
        {
            return MediaPlayerState.Error;
        }

        switch (NativeCtrl.GetCurrentState())
        {
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY:
                return MediaPlayerState.NotReady;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.READY:
                return MediaPlayerState.Ready;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.END:
                return MediaPlayerState.End;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING:
                return MediaPlayerState.Playing;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED:
                return MediaPlayerState.Paused;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED:
                return MediaPlayerState.Stopped;
            case MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR:
                return MediaPlayerState.Error;
            default:
                // Any native state not listed maps to Unknow.
                return MediaPlayerState.Unknow;
        }
    }

    public override void Play()
    {
        // While a local error stands, Play does nothing; Load or UnLoad clears it first.
        if (_ErrorCode != 0)
        {
            return;
        }
        NativeCtrl.Play();
    }

    public override void Pause()
    {
        NativeCtrl.Pause();
    }

    public override void Stop()
    {
        NativeCtrl.Stop();
    }

    /// <summary>
    /// An empty file name is a load error (10001), as the native player would report it.
    /// </summary>
    public override void Load(string strFileName, bool changingResolution = false)
    {
        // The position is read before the native Load replaces the source; without a resolution
        // switch, 0 means no seek on ready.
        _ResumePosition = changingResolution ? GetSeekPosition() : 0;
        _ErrorCode = 0;
        _ErrorExtra = string.Empty;

        m_strFileName = strFileName;

        MediaPlayerCtrl native = NativeCtrl;
        // Flags and volume are copied before loading so they apply to the new source.
        native.m_TargetMaterial = m_TargetMaterial;
        native.m_bLoop = m_bLoop;
        native.m_bPauseUpdateTexture = m_bPauseUpdateTexture;
        native.m_fVolume = _Volume;

        if (string.IsNullOrEmpty(strFileName))
        {
            // The native player unloads the old source; SetError then raises OnVideoError and ends
            // any buffering that was on.
            native.UnLoad();
            SetError((int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_LOADERROR, 0);
            return;
        }

        // This buffering lasts until the first frame or an error, and Update does not override it
        // meanwhile.
        _bWaitingFirstFrame = true;
        SetBuffering(true);
        native.Load(strFileName);
    }

    public override void SetVolume(float fVolume)
    {
        // Values outside 0 to 1 are ignored; e.g. 1.5 leaves the volume unchanged.
        if (fVolume >= 0.0f && fVolume <= 1.0f)
        {
            _Volume = fVolume;
            NativeCtrl.m_fVolume = fVolume;
        }
    }

    public override float GetVolume()
    {
        return _Volume;
    }

    public override int GetSeekPosition()
    {
        return NativeCtrl.GetSeekPosition();
    }

    public override void SeekTo(int iSeek)
    {
        NativeCtrl.SeekTo(iSeek);
    }

    public override int GetDuration()
    {
        return NativeCtrl.GetDuration();
    }

    public override float GetSeekBarValue()
    {
        return NativeCtrl.GetSeekBarValue();
    }

    public override void SetSeekBarValue(float fValue)
    {
        int duration = GetDuration();
        // With no duration yet nothing happens; e.g. a duration of 120000 ms and a value of 0.25
        // seeks to 30000.
        if (duration <= 0)
        {
            return;
        }
        SeekTo((int)(duration * fValue));
    }

    public override int GetCurrentSeekPercent()
    {
        return NativeCtrl.GetCurrentSeekPercent();
    }

    public override int GetVideoWidth()
    {
        Texture frame = GetVideoTexture();
        // Measures whatever texture the first target shows, which can be defaultTexture; 0 when
        // there is none.
        return frame != null ? frame.width : 0;
    }

    public override int GetVideoHeight()
    {
        Texture frame = GetVideoTexture();
        return frame != null ? frame.height : 0;
    }

    public override void UnLoad()
    {
        NativeCtrl.UnLoad();
        // Clears the local error so Play works again; buffering is reset without raising
        // OnVideoBufferEnd.
        _ErrorCode = 0;
        _ErrorExtra = string.Empty;
        _ResumePosition = 0;
        _bWaitingFirstFrame = false;
        _bBuffering = false;
    }

    public override void Close()
    {
        // Only restores the default texture; the native player is not unloaded.
        ResetTexture();
    }

    /// <summary>
    /// Puts the default texture back under every shader texture name of the targets.
    /// </summary>
    public override void ResetTexture()
    {
        if (m_TargetMaterial == null)
        {
            return;
        }

        for (int i = 0; i < m_TargetMaterial.Length; i++)
        {
            // Null entries are skipped, and a MeshRenderer is preferred over a RawImage on the
            // same object.
            if (m_TargetMaterial[i] == null)
                continue;

            MeshRenderer meshRenderer = m_TargetMaterial[i].GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                for (int j = 0; j < _ShaderTextureNames.Length; j++)
                {
                    // Changing sharedMaterial changes every renderer that shares that material.
                    meshRenderer.sharedMaterial.SetTexture(_ShaderTextureNames[j], defaultTexture);
                }
            }
            else
            {
                RawImage image = m_TargetMaterial[i].GetComponent<RawImage>();
                if (image != null)
                {
                    image.texture = defaultTexture;
                }
            }
        }
    }

    public override int GetError()
    {
        if (_ErrorCode != 0)
        {
            return _ErrorCode;
        }
        // With no local error, the native player's error is returned.
        return NativeCtrl.GetError();
    }

    public override string GetErrorExtra()
    {
        if (_ErrorCode != 0)
        {
            return _ErrorExtra;
        }
        return NativeCtrl.GetErrorData();
    }

    /// <summary>
    /// Copies the frame the player shows on the first target into a new readable texture; null
    /// when no frame is there. The caller destroys the result.
    /// </summary>
    public override Texture2D GetCurrentFrame()
    {
        Texture frame = GetVideoTexture();
        if (frame == null || frame == defaultTexture)
        {
            return null;
        }

        // GetVideoTexture has already checked that the first target has a MeshRenderer with a
        // material; the blit goes through that material so the copy matches what it shows.
        MeshRenderer renderer = m_TargetMaterial[0].GetComponent<MeshRenderer>();
        RenderTexture rt = new RenderTexture(frame.width, frame.height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        Graphics.Blit(frame, rt, renderer.sharedMaterial);

        Texture2D destTex = new Texture2D(frame.width, frame.height, TextureFormat.ARGB32, false);
        // ReadPixels reads from the active RenderTexture, so it is set here, then cleared and the
        // temporary texture destroyed.
        RenderTexture.active = rt;
        destTex.ReadPixels(new Rect(0, 0, frame.width, frame.height), 0, 0, false);
        destTex.Apply();
        RenderTexture.active = null;
        Destroy(rt);

        return destTex;
    }

    public override void SetShaderTexture(string[] names)
    {
        if (names == null || names.Length == 0)
            return;

        // A null or empty array keeps the previous names, so index 0 stays valid for
        // GetVideoTexture.
        _ShaderTextureNames = names;
    }

    /// <summary>
    /// The video texture on the first target's material, under the first shader texture name.
    /// </summary>
    private Texture GetVideoTexture()
    {
        if (m_TargetMaterial == null || m_TargetMaterial.Length == 0 || m_TargetMaterial[0] == null)
        {
            return null;
        }

        MeshRenderer meshRenderer = m_TargetMaterial[0].GetComponent<MeshRenderer>();
        if (meshRenderer == null || meshRenderer.sharedMaterial == null)
        {
            return null;
        }
        // May return defaultTexture after ResetTexture; callers compare against it.
        return meshRenderer.sharedMaterial.GetTexture(_ShaderTextureNames[0]);
    }
}
