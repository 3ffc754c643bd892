/*
 * Streams an MP3 from a URL with Unity's WWW inside a coroutine hosted on the preload manager
 * singleton. It hands back an AudioClip through the callback once enough data has arrived. Kill
 * stops the coroutine and disposes the request.
 */
using UnityEngine; using System; using System.Collections;
namespace ZendeBex {
public class MP3AssetDownloader : BaseAssetDownloader {

	public string        Url;
    public AudioClip     DownloadedClip;
	private WWW _WWW = null;
	private Coroutine _DownloadCoroutine;

	public MP3AssetDownloader(string url)
	{
		Url = url;
	}

	public override void StartDownload(OnDownloadAssetFinished callback)
	{
        State = DownloaderState.Downloading;
        DownloadedClip = null;
		if (string.IsNullOrEmpty(Url))
		{
            State = DownloaderState.Failed;
			callback(false, "url is null or empty ...");
			return;
		}

		// This plain object cannot run coroutines itself, so the preload manager hosts it, and the
		// handle is kept for Kill.
		_DownloadCoroutine = ExperiencePreloadManager.Instance.StartCoroutine(DownloadMP3(callback));
	}

	public IEnumerator DownloadMP3(OnDownloadAssetFinished callback)
	{
		_WWW = new WWW(Url);
		DownloadedClip = null;

		while (true) {
			if (!string.IsNullOrEmpty(_WWW.error)) {
				State = DownloaderState.Failed;
				callback(false, "WWW streaming download MP3 failed : " + Url + " " + _WWW.error);
				yield break;
			}
			// Polls once per frame until progress reaches 0.2, then builds a streaming clip from
			// partial data instead of waiting for the whole file. An error seen while polling
			// fails the download.
			if (_WWW.progress < 0.2f) {
				yield return null;
			} else {
				break;
			}
		}

		// The arguments ask for a 2D, streaming clip decoded as MPEG.
		DownloadedClip = _WWW.GetAudioClip (false, true,  AudioType.MPEG);
		if (DownloadedClip != null)
		{
            State = DownloaderState.Success;
			callback(true, null);
		}
		else
		{
            State = DownloaderState.Failed;
			callback(false, "WWW streaming download MP3 failed : " + Url);
		}
	}

	public override float GetDownloadProcess()
    {
		if (_WWW != null)
		{
			return _WWW.progress;
		}
		return 0;
    }

    public override bool IsDone()
    {
        return State == DownloaderState.Success;
    }

	/// <summary>
	/// Each step is skipped if its object was never created, so Kill can be called before or after
	/// StartDownload.
	/// </summary>
	public void Kill()
	{
		if (_DownloadCoroutine != null)
		{
			ExperiencePreloadManager.Instance.StopCoroutine(_DownloadCoroutine);
		}
		if (_WWW != null)
		{
			_WWW.Dispose();
		}
	}
}
}
