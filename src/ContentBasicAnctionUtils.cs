/*
 * These static helpers apply user actions to whatever PlayerManager reports as the current
 * content, forwarding them to the native host through App.PlatformServiceSDK. Every method first
 * reads CurrentContentInfo and quits early when it is null; bookmarking and liking also require
 * the native login check before that. Videos and images are cast through ContentUtils to reach a
 * numeric uid, and a failed cast aborts the action, while experiences go by SafeId where an action
 * supports them. Bookmark and like write their flags onto the shared ContentInfo straight after
 * the native call, so anything reading bHaveIBookmarked or bHaveILiked sees the requested state.
 */
using System;
using VeerYeast;

public static class ContentBasicAnctionUtils
{
		/// <summary>
		/// Returns false when logged out or nothing is playing. Otherwise returns true and updates
		/// the local flag even if the reply cannot be parsed or reports failure.
		/// </summary>
		public static bool BookmarkContent(bool bBookmark)
		{
			// Login is checked before the content lookup, so a logged-out user gets false even
			// while content is playing.
			if (!App.PlatformServiceSDK.NativeIfLoggedIn())
			{
				return false;
			}
			ContentInfo currentContentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (currentContentInfo == null)
			{
				return false;
			}
			// The payload pairs the content's SafeId with the requested bookmark state and is sent
			// to the native task as a JSON string.
			JSONObject jobject = JSONObject.obj;
			jobject.AddField("content_safe_id", currentContentInfo.SafeId);
			jobject.AddField("bookmark", bBookmark);
			// Blocking call into the native host; its JSON reply is parsed only to log malformed
			// results.
			string text = App.PlatformServiceSDK.NativeSyncTask("bookmark_content", jobject.ToString());
			try
			{
				bool flag = (bool)JSONObject.Create(text, -2, false, false)["success"];
			}
			catch (Exception ex)
			{
				BelnoRex.LogWarning("bookmark task rst strange : " + text + " " + ex.Message + " " + ex.StackTrace);
			}
			// Reached after both the success and the warning path, which is why a malformed reply
			// still returns true.
			currentContentInfo.bHaveIBookmarked = bBookmark;
			return true;
		}

		/// <summary>
		/// Videos and photos are liked by numeric uid, experiences by SafeId. The local flag is set
		/// right after the native call, without waiting for a result.
		/// </summary>
		public static bool LikeContent(bool bLike)
		{
			if (!App.PlatformServiceSDK.NativeIfLoggedIn())
			{
				return false;
			}
			ContentInfo currentContentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (currentContentInfo == null)
			{
				return false;
			}
			// The entity type comes from PlayerManager separately from the ContentInfo; if the
			// cast for that type yields null, the method returns false before any native call and
			// the flag is not touched.
			if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video)
			{
				VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(currentContentInfo);
				if (videoInfo == null)
				{
					return false;
				}
				App.PlatformServiceSDK.NativeLikeVideo(videoInfo.uid, bLike);
				currentContentInfo.bHaveILiked = bLike;
				return true;
			}
			else
			{
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image)
				{
					ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(currentContentInfo);
					if (imageInfo == null)
					{
						return false;
					}
					App.PlatformServiceSDK.NativeLikePhoto(imageInfo.uid, bLike);
					currentContentInfo.bHaveILiked = bLike;
					return true;
				}
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Experience)
				{
					App.PlatformServiceSDK.NativeLikeContent(currentContentInfo.SafeId, bLike);
					currentContentInfo.bHaveILiked = bLike;
					return true;
				}
				// Any entity type other than Video, Image or Experience leaves bHaveILiked
				// unchanged and returns false.
				return false;
			}
		}

		/// <summary>
		/// Opens the native edit page for the current video or photo by its uid; nothing is
		/// returned, so callers cannot tell whether a page was shown.
		/// </summary>
		public static void EditMyContent()
		{
			ContentInfo currentContentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (currentContentInfo == null)
			{
				return;
			}
			// Experience content has no edit page, so nothing happens for it.
			if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video)
			{
				VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(currentContentInfo);
				if (videoInfo == null)
				{
					return;
				}
				App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.VideoEditPageUrl(videoInfo.uid));
				return;
			}
			else
			{
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image)
				{
					ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(currentContentInfo);
					if (imageInfo == null)
					{
						return;
					}
					App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.PhotoEditPageUrl(imageInfo.uid));
				}
				// The image branch does not return, so this check still runs afterwards; it only
				// returns, and control ends at the final return either way.
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Experience)
				{
					return;
				}
				return;
			}
		}

		public static void RemoveMyContent()
		{
			// The ContentInfo is captured now for the dialog callback, but the entity type is read
			// again when the user answers, so the branch taken follows the type current at that
			// moment.
			ContentInfo contentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (contentInfo == null)
			{
				return;
			}
			// Deletion runs only after confirmation (result 0). The view returns to the native UI
			// before the remove call, and experiences cannot be removed here.
			MonoSingleton<PopupDialogManager>.Instance.ShowYesNoDialog(LocalizationModule.GetLocalizedString("lt_delete_title"), LocalizationModule.GetLocalizedString("lt_delete_desc"), LocalizationModule.GetLocalizedString("lt_common_ok"), LocalizationModule.GetLocalizedString("lt_common_cancel"), 1, delegate(int result)
			{
				// Any other dialog result leaves the content untouched and makes no native call.
				if (result == 0)
				{
					if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video)
					{
						VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(contentInfo);
						if (videoInfo == null)
						{
							return;
						}
						MonoSingleton<App>.Instance.BackToNativeUI();
						App.PlatformServiceSDK.NativeRemoveVideo(videoInfo.uid);
						return;
					}
					else if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image)
					{
						ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(contentInfo);
						if (imageInfo == null)
						{
							return;
						}
						MonoSingleton<App>.Instance.BackToNativeUI();
						App.PlatformServiceSDK.NativeRemovePhoto(imageInfo.uid);
					}
					else if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Experience)
					{
						return;
					}
				}
			});
		}

		/// <summary>
		/// Video and photo comment pages take the numeric uid; experiences use the content page
		/// keyed by SafeId.
		/// </summary>
		public static void CommentContent()
		{
			ContentInfo currentContentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (currentContentInfo == null)
			{
				return;
			}
			if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video)
			{
				VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(currentContentInfo);
				if (videoInfo == null)
				{
					return;
				}
				App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.VideoCommentPageUrl(videoInfo.uid));
				return;
			}
			else
			{
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image)
				{
					ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(currentContentInfo);
					if (imageInfo == null)
					{
						return;
					}
					App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.PhotoCommentPageUrl(imageInfo.uid));
				}
				// Image and Experience are tested with separate ifs; since the entity type is a
				// single value, at most one comment page opens per call.
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Experience)
				{
					App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.ContentCommentPageUrl(currentContentInfo.SafeId));
				}
				return;
			}
		}

		/// <summary>
		/// Each entity type opens its own add-to-collection page; any other type does nothing.
		/// </summary>
		public static void AddToCollection()
		{
			ContentInfo currentContentInfo = Singleton<PlayerManager>.Instance.CurrentContentInfo;
			if (currentContentInfo == null)
			{
				return;
			}
			// A video whose cast yields null returns here before any page is requested, just as
			// the photo branch does.
			if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Video)
			{
				VideoInfo videoInfo = ContentUtils.EntityAsVideoInfo(currentContentInfo);
				if (videoInfo == null)
				{
					return;
				}
				App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.VideoAddToCollectionPageUrl(videoInfo.uid));
				return;
			}
			else
			{
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image)
				{
					ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(currentContentInfo);
					if (imageInfo == null)
					{
						return;
					}
					App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.PhotoAddToCollectionPageUrl(imageInfo.uid));
				}
				if (Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Experience)
				{
					// Experiences have no uid here, so their collection page is keyed by SafeId
					// instead.
					App.PlatformServiceSDK.NativeShowNativePage(NativePageUrlConst.ExperienceAddToCollectionPageUrl(currentContentInfo.SafeId));
				}
				return;
			}
		}
}
