// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl (native video player): decodes nothing, moves its state and position with the frame loop.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    /// <summary>Error codes passed to OnVideoError; the scripts name no member.</summary>
    public enum MEDIAPLAYER_ERROR
    {
    }

    public delegate void VideoReady();
    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoFirstFrameReady();

    /// <summary>Environment variable with the duration (ms) every loaded video reports.</summary>
    private const string DurationSetting = "ZENDEBEX_VIDEO_DURATION_MS";
    private const int DefaultDurationMs = 60000;

    public string m_strFileName = string.Empty;
    public GameObject[] m_TargetMaterial;
    public bool m_bAutoPlay = true;
    public bool m_bLoop = false;
    public bool m_bPauseUpdateTexture = false;
    public float m_fVolume = 1.0f;

    public VideoReady OnReady;
    public VideoEnd OnEnd;
    public VideoError OnVideoError;
    public VideoFirstFrameReady OnVideoFirstFrameReady;

    private MEDIAPLAYER_STATE _State = MEDIAPLAYER_STATE.NOT_READY;
    private double _PositionMs = 0;
    private int _DurationMs = 0;
    private bool _bLoading = false;
    private int _iLoadFrame = 0;
    private bool _bFirstFramePending = false;

    /// <summary>Opens the video; it becomes READY (OnReady, then autoplay) on the next frame and reports its first frame on the one after.</summary>
    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        _State = MEDIAPLAYER_STATE.NOT_READY;
        _PositionMs = 0;
        _DurationMs = ReadDurationSetting();
        _bLoading = true;
        _iLoadFrame = Time.frameCount;
        _bFirstFramePending = false;
    }

    public void UnLoad()
    {
        _State = MEDIAPLAYER_STATE.NOT_READY;
        _PositionMs = 0;
        _DurationMs = 0;
        _bLoading = false;
        _bFirstFramePending = false;
    }

    public void Play()
    {
        if (_State == MEDIAPLAYER_STATE.READY || _State == MEDIAPLAYER_STATE.PAUSED ||
            _State == MEDIAPLAYER_STATE.STOPPED || _State == MEDIAPLAYER_STATE.END)
        {
            if (_PositionMs >= _DurationMs)
            {
                _PositionMs = 0;
            }
            _State = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Pause()
    {
        if (_State == MEDIAPLAYER_STATE.PLAYING)
        {
            _State = MEDIAPLAYER_STATE.PAUSED;
        }
    }

    public void Stop()
    {
        if (_State != MEDIAPLAYER_STATE.NOT_READY && _State != MEDIAPLAYER_STATE.ERROR)
        {
            _State = MEDIAPLAYER_STATE.STOPPED;
            _PositionMs = 0;
        }
    }

    public void SeekTo(int iSeek)
    {
        if (_State != MEDIAPLAYER_STATE.NOT_READY && _State != MEDIAPLAYER_STATE.ERROR)
        {
            _PositionMs = Math.Max(0, Math.Min(iSeek, _DurationMs));
        }
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return _State;
    }

    /// <summary>Position in ms.</summary>
    public int GetSeekPosition()
    {
        return (int)_PositionMs;
    }

    /// <summary>Duration in ms; 0 until the video is ready.</summary>
    public int GetDuration()
    {
        if (_State == MEDIAPLAYER_STATE.NOT_READY || _State == MEDIAPLAYER_STATE.ERROR)
        {
            return 0;
        }
        return _DurationMs;
    }

    /// <summary>Position as a fraction of the duration (0..1).</summary>
    public float GetSeekBarValue()
    {
        int duration = GetDuration();
        if (duration <= 0)
        {
            return 0f;
        }
        return (float)(_PositionMs / duration);
    }

    /// <summary>Buffered percentage: nothing is streamed, so a ready video is fully buffered.</summary>
    public int GetCurrentSeekPercent()
    {
        if (_State == MEDIAPLAYER_STATE.NOT_READY || _State == MEDIAPLAYER_STATE.ERROR)
        {
            return 0;
        }
        return 100;
    }

    public int GetError()
    {
        return 0;
    }

    public string GetErrorData()
    {
        return string.Empty;
    }

    void Update()
    {
        if (_bLoading && Time.frameCount > _iLoadFrame)
        {
            _bLoading = false;
            _bFirstFramePending = true;
            _State = MEDIAPLAYER_STATE.READY;
            if (OnReady != null)
            {
                OnReady();
            }
            if (m_bAutoPlay)
            {
                Play();
            }
            return;
        }

        if (_bFirstFramePending)
        {
            _bFirstFramePending = false;
            if (OnVideoFirstFrameReady != null)
            {
                OnVideoFirstFrameReady();
            }
        }

        if (_State == MEDIAPLAYER_STATE.PLAYING)
        {
            _PositionMs += Time.deltaTime * 1000.0;
            if (_PositionMs >= _DurationMs)
            {
                _PositionMs = _DurationMs;
                _State = MEDIAPLAYER_STATE.END;
                if (OnEnd != null)
                {
                    OnEnd();
                }
                if (m_bLoop && _State == MEDIAPLAYER_STATE.END)
                {
                    _PositionMs = 0;
                    _State = MEDIAPLAYER_STATE.PLAYING;
                }
            }
        }
    }

    private static int ReadDurationSetting()
    {
        int durationMs;
        string setting = Environment.GetEnvironmentVariable(DurationSetting);
        if (!string.IsNullOrEmpty(setting) && int.TryParse(setting, out durationMs) && durationMs > 0)
        {
            return durationMs;
        }
        return DefaultDurationMs;
    }
}
