/*
 * Avatar loading and in-place refresh for UserInfo. The loader checks the local avatar cache
 * first, then the profile URL, then loads asynchronously and caches on success.
 */
using System;
using UnityEngine;
using VeerYeast;
public static class UserInfoUtils
{
	public static void GetUserAvatarAsync(this UserInfo user, Action<Sprite> callback, bool cache = true)
	{
		// A cache hit calls back synchronously, before this method returns.
		Sprite userAvatar = Singleton<LocalCacheModule>.Instance.UserAvatarCacheManager.GetUserAvatar(user);
		if (userAvatar != null)
		{
			callback(userAvatar);
			return;
		}
		// With no profile or no avatar URL the callback gets null, also synchronously.
		if (user.profile == null || string.IsNullOrEmpty(user.profile.avatar_url))
		{
			callback(null);
			return;
		}
		DynamicResourceModule.LoadUrlResourceAsync<Sprite>(user.profile.avatar_url, delegate(Sprite sprite)
		{
			if (sprite != null)
			{
				// Only a non-null sprite is cached, and only when cache is true; the callback
				// fires either way.
				if (cache)
				{
					Singleton<LocalCacheModule>.Instance.UserAvatarCacheManager.CacheUserAvatarAsync(user, false);
				}
			}
			callback(sprite);
		});
	}

	public static void RefreshByUserInfo(this UserInfo thisUserInfo, UserInfo userInfo)
	{
		// A uid mismatch logs and leaves thisUserInfo unchanged. On a match every field except uid
		// is overwritten, and profile is assigned by reference.
		if (thisUserInfo.uid != userInfo.uid)
		{
			BelnoRex.LogWarning(" RefreshByUserInfo user info uid not equal ...");
			return;
		}
		thisUserInfo.userid = userInfo.userid;
		thisUserInfo.username = userInfo.username;
		thisUserInfo.profile = userInfo.profile;
		thisUserInfo.is_creator = userInfo.is_creator;
		thisUserInfo.vip_days_left = userInfo.vip_days_left;
		thisUserInfo.is_vip = userInfo.is_vip;
		thisUserInfo.following_count = userInfo.following_count;
		thisUserInfo.follower_count = userInfo.follower_count;
		thisUserInfo.have_i_followed = userInfo.have_i_followed;
		thisUserInfo.is_new_register = userInfo.is_new_register;
		thisUserInfo.video_count = userInfo.video_count;
		thisUserInfo.upload_count = userInfo.upload_count;
		thisUserInfo.video_like_count = userInfo.video_like_count;
		thisUserInfo.total_like_count = userInfo.total_like_count;
		thisUserInfo.video_active_like_count = userInfo.video_active_like_count;
	}
}
