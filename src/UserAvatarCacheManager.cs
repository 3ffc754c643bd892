/*
 * Caches user avatars as PNG files in a fixed folder under the app's persistent data path, named
 * from each avatar URL. CacheUserAvatarAsync fetches and writes the image; UserAvatarExist and
 * GetUserAvatar read it back as a sprite. GetUserAvatarPath maps a user to its file and falls back
 * to error.png when the user, profile or URL gives no name.
 */
using System;
using System.IO;
using UnityEngine;

public class UserAvatarCacheManager
{
	public static Version Version = new Version(0, 0, 1);
	public static string USER_AVATAR_CACHE_ROOT = Application.persistentDataPath + "/temp/user_avatar/";

  public UserAvatarCacheManager()
  {
  }

	internal void Init()
	{
		BelnoRex.Log("USER_AVATAR_CACHE_ROOT : " + UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT);
		FileInfo fileInfo = new FileInfo(UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT);
		// The root ends with a slash, so this creates the cache folder itself and any parents.
		fileInfo.Directory.Create();
		BelnoRex.Log("USER_AVATAR_CACHE_ROOT file dir size : " + FriendlyConvertUtils.ToFriendlySizeString(VeerFileUtils.GetDirectoryLength(UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT)));
	}

	internal bool UserAvatarExist(UserInfo user)
	{
		return File.Exists(this.GetUserAvatarPath(user));
	}

	internal Sprite GetUserAvatar(UserInfo user)
	{
		string userAvatarPath = this.GetUserAvatarPath(user);
		if (!this.UserAvatarExist(user))
		{
			return null;
		}
		FileStream fileStream = new FileStream(userAvatarPath, FileMode.Open, FileAccess.Read);
		byte[] array = new byte[fileStream.Length];
		fileStream.Read(array, 0, array.Length);
		fileStream.Close();
		// LoadImage resizes the texture to the decoded image, so 128x128 is only the starting
		// size.
		Texture2D texture2D = new Texture2D(128, 128);
		texture2D.LoadImage(array);
		return texture2D.ToSprite();
	}

	internal void CacheUserAvatarAsync(UserInfo user, bool replace = false)
	{
		string path = this.GetUserAvatarPath(user);
		if (!replace && File.Exists(path))
		{
			return;
		}
		// The callback skips a null sprite and a file that already exists.
		DynamicResourceModule.LoadUrlResourceAsync<Sprite>(user.profile.avatar_url, delegate(Sprite s)
		{
			if (s == null)
			{
				return;
			}
			if (File.Exists(path))
			{
				return;
			}
			ContentDownloadUtilities.SaveTextureToPNGFile(s.texture, path);
		});
	}

	private string GetUserAvatarPath(UserInfo user)
	{
		if (user == null || user.profile == null || string.IsNullOrEmpty(user.profile.avatar_url))
		{
			return UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT + "error.png";
		}
		string fileName = ContentDownloadUtilities.UrlTrimToFileName(user.profile.avatar_url);
		if (string.IsNullOrEmpty(fileName))
		{
			return UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT + "error.png";
		}
		return UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT + fileName + ".png";
	}
}
