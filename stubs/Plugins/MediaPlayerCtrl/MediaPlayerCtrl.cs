// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl (native video player): decodes nothing, moves its state and position with the frame loop;
// a local file that isn't there or a server's error status is its load error.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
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

    /// <summary>Error codes passed to OnVideoError and given by GetError: the player's codes (E_MEDIAPLAYER_ERROR_CODE).</summary>
    public enum MEDIAPLAYER_ERROR
    {
        ERROR_EXOPLAYER_LOADERROR = 10001
    }

    public delegate void VideoReady();
    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoFirstFrameReady();

    /// <summary>After a seek nothing past the new position is loaded for this long; the position holds.</summary>
    private const float SeekBufferingSeconds = 0.3f;

    private static readonly HttpClient _Http = new HttpClient();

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
    private float _SeekBufferingLeft = 0f;
    private int _Error = 0;
    private int _ErrorExtra = 0;
    /// <summary>The HTTP status of the URL being streamed, once it is read (0 when there was no answer).</summary>
    private Task<int> _Status;

    /// <summary>
    /// Opens the video; it becomes READY (OnReady, then autoplay) on the next frame and reports its first frame on the one after.
    /// A file:// path that doesn't exist fails instead; an http(s) URL is asked for, and fails when its server answers an error status.
    /// </summary>
    public void Load(string strFileName)
    {
        UnLoad();
        m_strFileName = strFileName;
        _DurationMs = AudioClip.MediaDurationMs;
        _bLoading = true;
        _iLoadFrame = Time.frameCount;
        if (strFileName.StartsWith("http://") || strFileName.StartsWith("https://"))
        {
            _Status = AskStatus(strFileName);
        }
    }

    private static async Task<int> AskStatus(string url)
    {
        try
        {
            using (HttpResponseMessage response = await _Http.GetAsync(url))
            {
                return (int)response.StatusCode;
            }
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public void UnLoad()
    {
        _State = MEDIAPLAYER_STATE.NOT_READY;
        _PositionMs = 0;
        _DurationMs = 0;
        _bLoading = false;
        _bFirstFramePending = false;
        _SeekBufferingLeft = 0f;
        _Error = 0;
        _ErrorExtra = 0;
        _Status = null;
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
            _SeekBufferingLeft = SeekBufferingSeconds;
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

    /// <summary>Buffered percentage: nothing is streamed, so a ready video is fully buffered, except for a moment after a seek.</summary>
    public int GetCurrentSeekPercent()
    {
        if (_State == MEDIAPLAYER_STATE.NOT_READY || _State == MEDIAPLAYER_STATE.ERROR || _SeekBufferingLeft > 0f)
        {
            return 0;
        }
        return 100;
    }

    /// <summary>The error code in the ERROR state (MEDIAPLAYER_ERROR), else 0.</summary>
    public int GetError()
    {
        return _Error;
    }

    /// <summary>The error's extra code: the server's HTTP status, 0 for a local file.</summary>
    public string GetErrorData()
    {
        return _Error == 0 ? string.Empty : _ErrorExtra.ToString();
    }

    private void Fail(int extra)
    {
        _bLoading = false;
        _bFirstFramePending = false;
        _Status = null;
        _State = MEDIAPLAYER_STATE.ERROR;
        _Error = (int)MEDIAPLAYER_ERROR.ERROR_EXOPLAYER_LOADERROR;
        _ErrorExtra = extra;
        if (OnVideoError != null)
        {
            OnVideoError(MEDIAPLAYER_ERROR.ERROR_EXOPLAYER_LOADERROR, (MEDIAPLAYER_ERROR)extra);
        }
    }

    void Update()
    {
        if (_Status != null && _Status.IsCompleted)
        {
            int status = _Status.Result;
            _Status = null;
            if (status >= 400)
            {
                Fail(status);
                return;
            }
        }

        if (_bLoading && Time.frameCount > _iLoadFrame && m_strFileName.StartsWith("file://")
            && !File.Exists(m_strFileName.Substring("file://".Length)))
        {
            Fail(0);
            return;
        }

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

        if (_SeekBufferingLeft > 0f)
        {
            _SeekBufferingLeft -= Time.deltaTime;
        }
        else if (_State == MEDIAPLAYER_STATE.PLAYING)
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
}
