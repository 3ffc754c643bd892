/*
 * Loads a texture from a URL through the dynamic resource loader, sets State and reports the
 * result through a callback. The texture is exposed directly and also as a sprite built on first
 * access.
 */
using UnityEngine; using System;
namespace ZendeBex {
public class ImageAssetDownloader : BaseAssetDownloader {

	public string        Url;
    public Texture2D     DownloadedTexture;

	private Sprite _Sprite;
	public Sprite        Sprite
	{
		get
		{
			if (DownloadedTexture == null) return null;
			// Built once and cached. It covers the whole texture, with its pivot at the
			// bottom-left corner (Vector2.zero).
			if (_Sprite == null)
				_Sprite = Sprite.Create(DownloadedTexture, new Rect(0, 0, DownloadedTexture.width, DownloadedTexture.height), Vector2.zero);
			return _Sprite;
		}
	}

    public ImageAssetDownloader(string url)
    {
		Url = url;
    }

	public override void StartDownload(OnDownloadAssetFinished callback)
	{
        State = DownloaderState.Downloading;
		if (string.IsNullOrEmpty(Url))
		{
            State = DownloaderState.Failed;
			callback(false, "url is null or empty ...");
			return;
		}
		DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(Url, (texture) => {
			// The previous texture is dropped before checking the result, so a failed load leaves
			// DownloadedTexture null.
			DownloadedTexture = null;
			if (texture == null)
			{
                State = DownloaderState.Failed;
				callback(false, "preload failed ...");
			}
			else
			{
                State = DownloaderState.Success;
				DownloadedTexture = texture;
				callback(true, null);
			}
		});
	}

	/// <summary>
	/// No progress is tracked; the value stays 0 throughout.
	/// </summary>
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
