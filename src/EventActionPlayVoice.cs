/*
 * Plays a voice clip downloaded from a URL through one static AudioSource that every instance
 * shares, on a GameObject created lazily. Starting a new voice stops the current one and kills its
 * download. A static counter stamps each downloader with an id.
 */
using UnityEngine;
using ZendeBex;
using VeerYeast;

/// <summary>
/// 响应数据变化
/// </summary>
[JsonTarget("play-voice")]
public class EventActionPlayVoice : ExperienceEventAction
{
    [JsonTarget("url")]
    public string Url;

    /// <summary>
    /// Incremented by each Execute and stamped on the new downloader; the callback plays only when
    /// the current downloader's id equals this counter.
    /// </summary>
    private static int _DownloadId = 0;
    private static GameObject _VoiceGameObject = null;
    private static AudioClip _CurrentClip = null;
    private static AudioSource _AudioSource = null;
    private static MP3AssetDownloader _Downloader = null;
    /// <summary>
    /// Before the first Execute creates the GameObject this does nothing. Otherwise it stops and
    /// clears the clip only if audio is playing, forgets the current clip and kills any active
    /// downloader.
    /// </summary>
    public static void StopCurrent()
    {
        if (_VoiceGameObject == null)
        {
            return;
        }
        if (_AudioSource.isPlaying)
        {
            _AudioSource.Stop();
            _AudioSource.clip = null;
        }
        _CurrentClip = null;
        if (_Downloader != null)
        {
            _Downloader.Kill();
        }
    }

    protected override void ExecuteInternal()
    {
        if (string.IsNullOrEmpty(Url))
        {
            Debug.Log("Url of PlayVoiceEvent is null or empty ...");
            return;
        }
        if (_VoiceGameObject == null)
        {
            _VoiceGameObject = new GameObject("Auto_PlayVoiceEvent_GameObject");
            _AudioSource = _VoiceGameObject.AddComponent<AudioSource>();
            _AudioSource.playOnAwake = false;
        }
        // The old voice and its download are stopped before the new downloader replaces the static
        // reference that the callback reads.
        StopCurrent();
        _Downloader = new MP3AssetDownloader(this.Url);
        _Downloader.DownloadId = ++_DownloadId;
        _Downloader.StartDownload((success, error) =>
        {
            if (success)
            {
                if (_Downloader.DownloadId != _DownloadId)
                {
                    return;
                }
                _CurrentClip = _Downloader.DownloadedClip;
                _AudioSource.clip = _CurrentClip;
                _AudioSource.Play();
            }
            else
            {
                Debug.Log(error);
            }
        }
        );
    }
    protected override void ExecuteDirectlyInternal()
    {
    }
    /// <summary>
    /// Undo stops playback if a clip is playing and forgets the current clip; it creates the shared
    /// GameObject first if none exists.
    /// </summary>
    protected override void UnexecuteInternal()
    {
        if (_VoiceGameObject == null)
        {
            _VoiceGameObject = new GameObject("Auto_PlayVoiceEvent_GameObject");
            _AudioSource = _VoiceGameObject.AddComponent<AudioSource>();
        }
        if (_AudioSource.isPlaying)
        {
            _AudioSource.Stop();
        }
        _CurrentClip = null;
    }
    protected override void ExpressEventActionInternal()
    {
        
    }
}
