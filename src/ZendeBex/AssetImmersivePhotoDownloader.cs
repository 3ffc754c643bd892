/*
 * Downloads the texture for an immersive photo asset. It sorts the asset's photo entries by
 * resolution and loads the path of the first entry through the dynamic resource loader. It then
 * sets State and reports through the callback, so progress and completion checks can read the
 * outcome.
 */
using UnityEngine; using System; using System.Linq;
namespace ZendeBex {
public class AssetImmersivePhotoDownloader : BaseAssetDownloader
{
	public Texture2D DownloadedImmersivePhoto { get; private set; }
	private VeerAssetImmersivePhoto _Asset;

	public AssetImmersivePhotoDownloader(VeerAssetImmersivePhoto asset)
	{
		this._Asset = asset;
	}

	public override void StartDownload(OnDownloadAssetFinished callback)
	{
		if (_Asset == null)
		{
			State = DownloaderState.Failed;
			callback(false, "url is null or empty ...");
			return;
		}
		DownloadedImmersivePhoto = null;
		State = DownloaderState.Downloading;
		string defaultTexturePath = null;
		if (_Asset.PhotoInfoList != null && _Asset.PhotoInfoList.Count > 0)
		{
			// Sorting replaces the asset's own list, so later readers of PhotoInfoList also see it
			// ordered. Index 0 is then the entry with the smallest resolution value.
			_Asset.PhotoInfoList = _Asset.PhotoInfoList.OrderBy(info => info.resolution).ToList();
			defaultTexturePath = _Asset.PhotoInfoList[0].path;
		}
		else
		{
			State = DownloaderState.Failed;
			callback(false, null);
			return;
		}
		DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(defaultTexturePath, (texture2d)=>
		{
			if (texture2d == null)
			{
				State = DownloaderState.Failed;
				callback(false, null);
				return;
			}
			State = DownloaderState.Success;
			DownloadedImmersivePhoto = texture2d;
			callback(true, null);
		});
	}

	/// <summary>
	/// Progress is all or nothing: 1 once the download has finished either way, 0 before that.
	/// </summary>
	public override float GetDownloadProcess()
	{
		if (State == DownloaderState.Failed ||
			State == DownloaderState.Success)
		{
			return 1;
		}
		return 0;
	}

	public override bool IsDone()
	{
		return State == DownloaderState.Success;
	}
}
}
