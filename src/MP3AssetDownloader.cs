/*
 * Downloads an MP3 by URL and hands back a streaming AudioClip, reporting through State and at
 * most one callback call per attempt. StartDownload clears the clip, fails at once on an empty
 * URL, and otherwise starts DownloadMP3 as a coroutine, keeping the handle so Abort can stop it.
 * The coroutine polls the WWW each frame, fails on any error text, and builds the clip once enough
 * data has arrived. GetDownloadProcess reads progress from that same WWW, and IsDone is true only
 * after Success.
 */
using System.Collections;
using VeerYeast;
using UnityEngine;

/// <summary>
/// Streams an MP3 through WWW on the AssetDownloadModule's coroutine runner.
/// </summary>
public class MP3AssetDownloader : BaseAssetDownloader {

    public string Url;
    public AudioClip DownloadedClip;

    WWW _WWW;

    Coroutine _DownloadCoroutine;

    public MP3AssetDownloader(string url)
    {
        Url = url;
    }

    public override void StartDownload(OnDownloadAssetFinished callback)
    {
        // State becomes Downloading before the URL check, so an empty URL passes from Downloading
        // to Failed within this one call.
        State = DownloaderState.Downloading;

        //初始化
        DownloadedClip = null;

        if (string.IsNullOrEmpty(Url)) {
            State = DownloaderState.Failed;
            callback (false, "url is null or empty ...");
            return;
        }

        // The handle is kept so that Abort can stop the coroutine on the same module instance that
        // started it.
        _DownloadCoroutine = AssetDownloadModule.Instance.StartCoroutine (DownloadMP3 (callback));
    }

    public IEnumerator DownloadMP3 (OnDownloadAssetFinished callback)
    {
        _WWW = new WWW (Url);
        DownloadedClip = null;

        while (true) {
            // The error is checked before progress on every frame, so an error reported at any
            // point before 20% ends the coroutine with Failed.
            if (!string.IsNullOrEmpty (_WWW.error)) {
                State = DownloaderState.Failed;
                callback (false, "WWW streaming download MP3 error : " + _WWW.error + " " + Url);
                yield break;
            }
            // Waits only until 20% progress, then makes a streaming clip so playback can start
            // before the file has fully arrived.
            if (_WWW.progress < 0.2f) {
                yield return null;
            } else {
                break;
            }
        }

        // The clip is 2D (threeD false), streamed (stream true) and decoded as MPEG; a null result
        // counts as failure below.
        DownloadedClip = _WWW.GetAudioClip (false, true, AudioType.MPEG);

        if (DownloadedClip != null) {
            State = DownloaderState.Success;
            callback (true, null);
        } else {
            State = DownloaderState.Failed;
            callback (false, "WWW streaming download MP3 failed : " + Url);
        }
    }

    public override float GetDownloadProcess()
    {
        if (_WWW != null) {
            // WWW progress runs from 0 to 1 and can keep rising after Success, because the clip
            // streams.
            return _WWW.progress;
        }
        return 0;
    }

    public override bool IsDone()
    {
        // A Failed download also returns false, so callers tell failure from pending through State
        // or the callback.
        return State == DownloaderState.Success;
    }

    public void Kill()
    {
        Abort ();
    }

    public override void Abort()
    {
        if (_DownloadCoroutine != null) {
            AssetDownloadModule.Instance.StopCoroutine (_DownloadCoroutine);
        }

        _WWW.Dispose ();
    }
}
