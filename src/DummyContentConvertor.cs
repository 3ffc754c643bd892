/*
 * Turns entity objects into ContentInfo records. DummyConvertToContentInfo dispatches on the exact
 * runtime type of its input to a private converter. By default it then passes the result to
 * ContentAdmin.RegisterContent and returns what that call gives back. The video and image
 * converters build a new ContentInfo around the entity. The ContentInfo converter instead
 * re-parses the record's own EntityJson and refreshes its summary fields from it, which is how
 * ContentUtils' deep deserialization finishes.
 */
using System.Collections.Generic;
using System.Linq;
public static class DummyContentConvertor
{
	/// <summary>
	/// A null list gives null; otherwise each element is converted and registered, keeping order.
	/// </summary>
	public static List<ContentInfo> DummyConvertToContentInfoList<T>(List<T> list)
	{
		if (list == null)
		{
			return null;
		}
		return list.Select((T info) => DummyContentConvertor.DummyConvertToContentInfo(info, true)).ToList<ContentInfo>();
	}

	public static ContentInfo DummyConvertToContentInfo(object info, bool bAutoRegister = true)
	{
		if (info == null)
		{
			BelnoRex.LogWarning(" dummy convert content info input is null...");
			return null;
		}
		ContentInfo contentInfo = null;
		// GetType() equality matches exact classes only, so a subclass of VideoInfo takes no
		// branch.
		if (info.GetType() == typeof(VideoInfo))
		{
			contentInfo = DummyConvertVideoInfoToContentInfo(info as VideoInfo);
		}
		else if (info.GetType() == typeof(ImageInfo))
		{
			contentInfo = DummyConvertImageInfoToContentInfo(info as ImageInfo);
		}
		else if (info.GetType() == typeof(ExperienceInfo))
		{
			contentInfo = DummyConvertExperienceInfoToContentInfo(info as ExperienceInfo);
		}
		else if (info.GetType() == typeof(ContentInfo))
		{
			contentInfo = DummyConvertContentInfoToContentInfo(info as ContentInfo);
		}
		// An input of any other type leaves contentInfo null, and with bAutoRegister that null is
		// what RegisterContent receives.
		if (bAutoRegister)
		{
			contentInfo = ContentAdmin.RegisterContent(contentInfo);
		}
		return contentInfo;
	}

	/// <summary>
	/// The new ContentInfo holds the same VideoInfo object as its Entity, so later edits through
	/// either are visible in both.
	/// </summary>
	private static ContentInfo DummyConvertVideoInfoToContentInfo(VideoInfo videoInfo)
	{
		ContentInfo contentInfo = ContentInfo.CreateInstance();
		contentInfo.EntityType = "Video";
		contentInfo.SafeId = videoInfo.safe_id;
		contentInfo.Name = videoInfo.title;
		contentInfo.Info = videoInfo.info;
		contentInfo.ThumbnailDic = videoInfo.thumbnail;
		contentInfo.bHaveILiked = videoInfo.have_i_liked;
		contentInfo.ViewCount = videoInfo.view_count;
		contentInfo.CommentCount = videoInfo.comment_count;
		contentInfo.LikeCount = videoInfo.like_count;
		contentInfo.ShareCount = videoInfo.share_count;
		contentInfo.TimeDeltaCreatedAt = videoInfo.time_delta_created_at;
		contentInfo.User = videoInfo.user;
		contentInfo.Entity = videoInfo;
		return contentInfo;
	}

	private static ContentInfo DummyConvertImageInfoToContentInfo(ImageInfo imageInfo)
	{
		ContentInfo contentInfo = ContentInfo.CreateInstance();
		contentInfo.EntityType = "Photo";
		contentInfo.SafeId = imageInfo.safe_id;
		contentInfo.Name = imageInfo.title;
		contentInfo.Info = imageInfo.info;
		contentInfo.ThumbnailDic = imageInfo.thumbnail;
		contentInfo.ViewCount = imageInfo.view_count;
		contentInfo.CommentCount = imageInfo.comment_count;
		contentInfo.LikeCount = imageInfo.like_count;
		contentInfo.ShareCount = imageInfo.share_count;
		contentInfo.TimeDeltaCreatedAt = imageInfo.time_delta_created_at;
		contentInfo.User = imageInfo.user;
		contentInfo.Entity = imageInfo;
		return contentInfo;
	}

	private static ContentInfo DummyConvertExperienceInfoToContentInfo(ExperienceInfo experienceInfo)
	{
		return ContentInfo.CreateInstance();
	}

	/// <summary>
	/// Changes and returns the same instance rather than building a new one.
	/// </summary>
	private static ContentInfo DummyConvertContentInfoToContentInfo(ContentInfo contentInfo)
	{
		if (contentInfo.EntityType == "Video")
		{
			VideoInfo videoInfo = FastJson.Deserialize<VideoInfo>(contentInfo.EntityJson);
			contentInfo.Entity = videoInfo;
			// An empty or null SafeId on the record is filled from the entity; otherwise the
			// record's SafeId overwrites the entity's, so the record's id wins whenever present.
			if (string.IsNullOrEmpty(contentInfo.SafeId))
			{
				contentInfo.SafeId = videoInfo.safe_id;
			}
			else
			{
				videoInfo.safe_id = contentInfo.SafeId;
			}
			contentInfo.Name = videoInfo.title;
			contentInfo.Info = videoInfo.info;
			contentInfo.ThumbnailDic = videoInfo.thumbnail;
			contentInfo.ViewCount = videoInfo.view_count;
			contentInfo.CommentCount = videoInfo.comment_count;
			contentInfo.LikeCount = videoInfo.like_count;
			contentInfo.ShareCount = videoInfo.share_count;
			contentInfo.TimeDeltaCreatedAt = videoInfo.time_delta_created_at;
			// A User that is null or has a uid of 0 or below counts as missing and is replaced by
			// the entity's user; a user with a positive uid on the record is kept.
			if (contentInfo.User == null || contentInfo.User.uid <= 0)
			{
				contentInfo.User = videoInfo.user;
			}
		}
		else if (contentInfo.EntityType == "Photo")
		{
			ImageInfo imageInfo = FastJson.Deserialize<ImageInfo>(contentInfo.EntityJson);
			contentInfo.Entity = imageInfo;
			if (string.IsNullOrEmpty(contentInfo.SafeId))
			{
				contentInfo.SafeId = imageInfo.safe_id;
			}
			else
			{
				imageInfo.safe_id = contentInfo.SafeId;
			}
			contentInfo.Name = imageInfo.title;
			contentInfo.Info = imageInfo.info;
			contentInfo.ThumbnailDic = imageInfo.thumbnail;
			contentInfo.ViewCount = imageInfo.view_count;
			contentInfo.CommentCount = imageInfo.comment_count;
			contentInfo.LikeCount = imageInfo.like_count;
			contentInfo.ShareCount = imageInfo.share_count;
			contentInfo.TimeDeltaCreatedAt = imageInfo.time_delta_created_at;
			if (contentInfo.User == null || contentInfo.User.uid <= 0)
			{
				contentInfo.User = imageInfo.user;
			}
		}
		else if (contentInfo.EntityType == "Experience")
		{
			// Experience gets a fresh, empty ExperienceInfo, and its EntityJson is not read.
			contentInfo.Entity = new ExperienceInfo();
		}
		else if (contentInfo.EntityType == "Collection")
		{
			// Collection only sets Entity, and its summary fields keep their existing values; any
			// other EntityType passes through unchanged.
			CollectionInfo collectionInfo = FastJson.Deserialize<CollectionInfo>(contentInfo.EntityJson);
			contentInfo.Entity = collectionInfo;
		}
		return contentInfo;
	}
}
