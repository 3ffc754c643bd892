/*
 * Fetches an Ogg Vorbis URL into an AudioClip, setting State and calling the callback at most once
 * per attempt. StartDownload clears the clip, fails at once on an empty URL, and otherwise starts
 * DownloadOgg, keeping the coroutine handle for Abort. The coroutine yields on the WWW, fails on
 * error text, and then builds the clip. State is always set before the callback runs, so the
 * callback can read it.
 */
using System.Collections;
using VeerYeast;
using UnityEngine;

/// <summary>
/// Downloads an Ogg file in full on App's coroutine runner.
/// </summary>
public class OggAssetDownloader : BaseAssetDownloader {

    public string Url;
    public AudioClip DownloadedClip;

    WWW _WWW;

    Coroutine _DownloadCoroutine;

    public OggAssetDownloader(string url)
    {
        Url = url;
    }

    public override void StartDownload(OnDownloadAssetFinished callback)
    {
        State = DownloaderState.Downloading;

        //初始化
        DownloadedClip = null;

        if (string.IsNullOrEmpty (Url)) {
            State = DownloaderState.Failed;
            callback (false, "url is null or empty ...");
            return;
        }

        // Abort stops the coroutine through this same App instance, which is the one that started
        // it.
        _DownloadCoroutine = App.Instance.StartCoroutine (DownloadOgg(callback));
    }

    public IEnumerator DownloadOgg (OnDownloadAssetFinished callback)
    {
        _WWW = new WWW (Url);
        DownloadedClip = null;
        // Unlike the MP3 path, waits for the whole download before making the clip.
        yield return _WWW;
        // The error is only checked after the whole download has finished, so a failure is
        // reported once loading stops.
        if (!string.IsNullOrEmpty (_WWW.error)) {
            State = DownloaderState.Failed;
            callback (false, "WWW download Ogg error : " + _WWW.error + " " + Url);
            yield break;
        }
        // Unlike the MP3 clip, this one is built as 3D (threeD true), still streamed, and decoded
        // as Ogg Vorbis.
        DownloadedClip = _WWW.GetAudioClip (true, true, AudioType.OGGVORBIS);

        if (DownloadedClip != null) {
            State = DownloaderState.Success;
            callback (true, null);
        } else {
            State = DownloaderState.Failed;
            callback (false, "WWW streaming download Ogg failed : " + Url);
        }
    }

    public override float GetDownloadProcess()
    {
        // Before DownloadOgg has created the WWW, progress is 0.
        if (_WWW != null) {
            return _WWW.progress;
        }
        return 0;
    }

    public override bool IsDone()
    {
        // Failed also returns false here, so State or the callback tells failure apart from
        // pending.
        return State == DownloaderState.Success;
    }

    public void Kill()
    {
        Abort ();
    }

    public override void Abort()
    {
        if (_DownloadCoroutine != null) {
            App.Instance.StopCoroutine (_DownloadCoroutine);
        }

        _WWW.Dispose ();
    }
}
