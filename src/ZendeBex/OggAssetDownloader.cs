/*
 * Downloads an Ogg Vorbis file from a URL with Unity's WWW in a coroutine hosted on the preload
 * manager singleton and returns an AudioClip through the callback. Unlike the MP3 path, it waits
 * for the whole download before building the clip.
 */
using UnityEngine; using System; using System.Collections;
namespace ZendeBex {
public class OggAssetDownloader : BaseAssetDownloader {

	public string        Url;
    public AudioClip     DownloadedClip;
	private WWW _WWW = null;
	private Coroutine _DownloadCoroutine;

	public OggAssetDownloader(string url)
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

		_DownloadCoroutine = ExperiencePreloadManager.Instance.StartCoroutine(DownloadOgg(callback));
	}

	public IEnumerator DownloadOgg(OnDownloadAssetFinished callback)
	{
		_WWW = new WWW(Url);
		DownloadedClip = null;

		// Yielding the WWW suspends the coroutine until the request completes, so the error check
		// below sees the final result.
		yield return _WWW;

		if (!string.IsNullOrEmpty(_WWW.error))
		{
			State = DownloaderState.Failed;
			callback(false, "WWW download Ogg failed : " + Url + " : " + _WWW.error);
			yield break;
		}

		// The arguments ask for a 3D, streaming clip decoded as Ogg Vorbis.
		DownloadedClip = _WWW.GetAudioClip (true, true, AudioType.OGGVORBIS);
		if (DownloadedClip != null)
		{
            State = DownloaderState.Success;
			callback(true, null);
		}
		else
		{
            State = DownloaderState.Failed;
			callback(false, "WWW streaming download Ogg failed : " + Url);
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
	/// Each step is skipped if its object was never created, so Kill can be called at any point.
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
