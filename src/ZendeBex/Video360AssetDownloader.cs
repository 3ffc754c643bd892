/*
 * Rejects every download: StartDownload reports failure through the callback without changing
 * State, so IsDone reflects whatever State already holds.
 */
using UnityEngine;
namespace ZendeBex {
public class Video360AssetDownloader : BaseAssetDownloader {

	public string        Url;

	public Video360AssetDownloader(string url)
	{
		Url = url;
	}

	public override void StartDownload(OnDownloadAssetFinished callback)
	{
		callback(false, "not support ...");
	}

	public override float GetDownloadProcess()
	{
		return 0;
	}

    public override bool IsDone()
    {
        return State == DownloaderState.Success;
    }
}
}
