/*
 * Caches content thumbnails as JPG files in a fixed folder under the app's persistent data path,
 * one file per small thumbnail URL. CacheContentThumbnailAsync fetches the image and writes it;
 * ContentThumbnailExist and GetContentThumbnail read it back. GetContentThumbnailPath maps content
 * to its file and falls back to error.jpg when no file name can be made.
 */
using System;
using System.IO;
using UnityEngine;

public class ContentThumbnailCacheManager
{
	public static Version Version = new Version(0, 0, 1);
	public static string CONTENT_THUMBNAIL_CACHE_ROOT = Application.persistentDataPath + "/temp/content_thumbnail/";

  public ContentThumbnailCacheManager()
  {
  }

	internal void Init()
	{
		BelnoRex.Log("CONTENT_THUMBNAIL_CACHE_ROOT : " + ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT);
		// The root ends with a slash, so this directory is the cache folder itself; Create makes
		// it and any parents.
		FileInfo fileInfo = new FileInfo(ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT);
		fileInfo.Directory.Create();
		BelnoRex.Log("CONTENT_THUMBNAIL_CACHE_ROOT file dir size : " + FriendlyConvertUtils.ToFriendlySizeString(VeerFileUtils.GetDirectoryLength(ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT)));
	}

	internal bool ContentThumbnailExist(ContentInfo content)
	{
		return File.Exists(this.GetContentThumbnailPath(content));
	}

	internal Texture2D GetContentThumbnail(ContentInfo content)
	{
		string contentThumbnailPath = this.GetContentThumbnailPath(content);
		if (!this.ContentThumbnailExist(content))
		{
			return null;
		}
		byte[] data = File.ReadAllBytes(contentThumbnailPath);
		// LoadImage resizes the texture to the decoded image, so 320x180 is only the starting
		// size.
		Texture2D texture2D = new Texture2D(320, 180, TextureFormat.RGB24, false);
		texture2D.LoadImage(data);
		return texture2D;
	}

	internal void CacheContentThumbnailAsync(ContentInfo content, bool replace = false)
	{
		string path = this.GetContentThumbnailPath(content);
		if (!replace && File.Exists(path))
		{
			return;
		}
		// The callback skips a null sprite and writes only if no file exists when the load
		// completes.
		DynamicResourceModule.LoadUrlResourceAsync<Sprite>(ContentUtils.GetThumbnailUrl(content, "url_normal_small"), delegate(Sprite s)
		{
			if (s == null)
			{
				return;
			}
			if (File.Exists(path))
			{
				return;
			}
			ContentDownloadUtilities.SaveTextureToJPGFile(s.texture, path);
		});
	}

	private string GetContentThumbnailPath(ContentInfo content)
	{
		if (content == null || string.IsNullOrEmpty(ContentUtils.GetThumbnailUrl(content, "url_normal_small")))
		{
			return ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT + "error.jpg";
		}
		string fileName = ContentDownloadUtilities.UrlTrimToFileName(ContentUtils.GetThumbnailUrl(content, "url_normal_small"));
		if (string.IsNullOrEmpty(fileName))
		{
			return ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT + "error.jpg";
		}
		return ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT + fileName + ".jpg";
	}
}
