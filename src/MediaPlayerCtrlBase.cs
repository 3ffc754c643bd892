/*
 * Defines the abstract contract for a video player component: public settings and callback slots,
 * plus abstract methods for loading, playback, seeking, volume, size, errors and textures that
 * each concrete subclass must implement. The callbacks are plain delegate fields rather than
 * events, so any code holding the component can assign, replace or invoke them directly.
 */
using UnityEngine;

public abstract class MediaPlayerCtrlBase : MonoBehaviour {

	public string 	m_strFileName;
	public bool 	m_bPauseUpdateTexture;
	public bool 	m_bAutoPlay;
	public bool 	m_bLoop;

	public VideoResize		OnResize;
	public VideoReady 		OnReady;
	public VideoEnd 		OnEnd;
	public VideoError		OnVideoError;
	public VideoFirstFrameReady	OnVideoFirstFrameReady;

	public VideoBufferStart 	OnVideoBufferStart;
	public VideoBufferEnd 		OnVideoBufferEnd;
	public VideoBuffering 		OnVideoBuffering;

	public delegate void VideoReady();
	public delegate void VideoResize();
	public delegate void VideoEnd();
	/// <summary>
	/// Handlers receive two integer codes, while GetError and GetErrorExtra expose an error as an
	/// int and a string.
	/// </summary>
	public delegate void VideoError(int errorCode, int errorCodeExtra);
	public delegate void VideoFirstFrameReady();

	public delegate void VideoBufferStart();
	public delegate void VideoBufferEnd();
	public delegate void VideoBuffering(bool isBuffering);

	public abstract void Resize();
	public abstract MediaPlayerState  GetCurrentState();
	public abstract void Play();
	public abstract void Pause();
	public abstract void Stop();
	/// <summary>
	/// changingResolution is optional and defaults to false, so callers can pass just the file
	/// name.
	/// </summary>
	public abstract void Load(string strFileName, bool changingResolution = false);
	public abstract void SetVolume(float fVolume);
	public abstract float GetVolume();
	public abstract int GetSeekPosition();
	public abstract void SeekTo(int iSeek);
	public abstract int GetDuration();
	public abstract float GetSeekBarValue();
	public abstract void SetSeekBarValue(float fValue);
	public abstract int GetCurrentSeekPercent();
	public abstract int GetVideoWidth();
	public abstract int GetVideoHeight();
	public abstract void UnLoad();
	public abstract void Close();
	public abstract void ResetTexture();
	public abstract int GetError();
	public abstract string GetErrorExtra();
	public abstract Texture2D GetCurrentFrame();
	public abstract void SetShaderTexture(string[] names);
}
