/*
 * Extension helpers for ContentInfo, which wraps a typed entity (video, image, experience,
 * collection or local media) behind a string EntityType. GetEntityType and ToEntityTypeString
 * convert between that string and EEntityType. The EntityAs casts return Entity as a given class.
 * Serialize writes the typed Entity into EntityJson and then serializes the whole ContentInfo.
 * ContentDeserialize and ContentListDeserialize reverse this: they rebuild Entity from EntityJson
 * and, for non-local types, pass the result through DummyContentConvertor, which registers it with
 * ContentAdmin. The refresh and replace helpers change an existing ContentInfo in place, and only
 * when SafeId matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;
public static class ContentUtils
{
	/// <summary>
	/// Keys into ContentInfo.ThumbnailDic, looked up through GetThumbnailUrl;
	/// GetThumbnailSmallAsync uses Thumbnail_Key_Normal_Small.
	/// </summary>
	public const string Thumbnail_Key_Normal = "url_normal";

	public const string Thumbnail_Key_Normal_Share_Micro = "url_normal_share_micro";

	public const string Thumbnail_Key_Normal_Share_Medium = "url_normal_share_medium";

	public const string Thumbnail_Key_Normal_Share_Medium_Watermark = "url_normal_share_medium_watermark";

	public const string Thumbnail_Key_Normal_Small = "url_normal_small";

	public const string Thumbnail_Key_Normal_Medium = "url_normal_medium";

	public const string Thumbnail_Key_VR = "url_vr";

	public const string Thumbnail_Key_VR_Medium = "url_vr_medium";

	public const string Thumbnail_Key_Content_Medium = "url_content_medium";

	public static EEntityType GetEntityType(this ContentInfo content)
	{
		// A null content maps to Unknow instead of throwing, and any string not listed below also
		// falls through to Unknow.
		if (content == null)
		{
			return EEntityType.Unknow;
		}
		switch (content.EntityType)
		{
		case "Video":
			return EEntityType.Video;
		case "LocalVideo":
			return EEntityType.LocalVideo;
		case "LocalVideoScreenshot":
			return EEntityType.LocalVideoScreenshot;
		// Images are stored under the string "Photo", not "Image"; ToEntityTypeString maps back to
		// that same string.
		case "Photo":
			return EEntityType.Image;
		case "LocalPhoto":
			return EEntityType.LocalImage;
		case "LocalPhotoOrientation":
			return EEntityType.LocalImageOrientation;
		case "Experience":
			return EEntityType.Experience;
		case "Collection":
			return EEntityType.Collection;
		default:
			return EEntityType.Unknow;
		}
	}

	public static string ToEntityTypeString(this EEntityType entityType)
	{
		switch (entityType)
		{
		case EEntityType.Video:
			return "Video";
		case EEntityType.LocalVideo:
			return "LocalVideo";
		case EEntityType.LocalVideoScreenshot:
			return "LocalVideoScreenshot";
		case EEntityType.Image:
			return "Photo";
		case EEntityType.LocalImage:
			return "LocalPhoto";
		case EEntityType.LocalImageOrientation:
			return "LocalPhotoOrientation";
		case EEntityType.Experience:
			return "Experience";
		case EEntityType.Collection:
			return "Collection";
		// Unknow becomes "Unknow", which GetEntityType's default branch turns back into Unknow, so
		// every value with a case here survives the round trip.
		default:
			return "Unknow";
		}
	}

	/// <summary>
	/// Each EntityAs cast uses as, so it yields null when Entity holds a different class instead of
	/// throwing.
	/// </summary>
	public static VideoInfo EntityAsVideoInfo(this ContentInfo content)
	{
		return content.Entity as VideoInfo;
	}

	public static LocalVideoInfo EntityAsLocalVideoInfo(this ContentInfo content)
	{
		return content.Entity as LocalVideoInfo;
	}

	public static ImageInfo EntityAsImageInfo(this ContentInfo content)
	{
		return content.Entity as ImageInfo;
	}

	public static LocalImageInfo EntityAsLocalImageInfo(this ContentInfo content)
	{
		return content.Entity as LocalImageInfo;
	}

	public static ExperienceInfo EntityAsExperienceInfo(this ContentInfo content)
	{
		return content.Entity as ExperienceInfo;
	}

	public static CollectionInfo EntityAsCollectionInfo(this ContentInfo content)
	{
		return content.Entity as CollectionInfo;
	}

	/// <summary>
	/// Tags set on the ContentInfo win. Otherwise video and image contents fall back to their
	/// entity's tags, returned as-is and so possibly null, and every other type gets a new empty
	/// list.
	/// </summary>
	public static List<VideoTagInfo> GetTagList(this ContentInfo content)
	{
		if (content.Tags != null)
		{
			return content.Tags;
		}
		if (content.GetEntityType() == EEntityType.Video)
		{
			return content.EntityAsVideoInfo().tags;
		}
		if (content.GetEntityType() == EEntityType.Image)
		{
			return content.EntityAsImageInfo().tags;
		}
		return new List<VideoTagInfo>();
	}

	public static string GetThumbnailUrl(this ContentInfo content, string key)
	{
		// A missing key gives null rather than reaching the indexer.
		if (!content.ThumbnailDic.ContainsKey(key))
		{
			return null;
		}
		return content.ThumbnailDic[key];
	}

	public static void GetThumbnailSmallAsync(this ContentInfo content, Action<Texture2D> callback, bool cache = true)
	{
		DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(content.GetThumbnailUrl(Thumbnail_Key_Normal_Small), delegate(Texture2D dynTexture)
		{
			// Caching is attempted only when a texture arrived and cache is true; the cache
			// manager is handed the content, not the texture.
			if (dynTexture != null)
			{
				if (cache)
				{
					Singleton<LocalCacheModule>.Instance.ContentThumbnailCacheManager.CacheContentThumbnailAsync(content, false);
				}
			}
			// The callback runs on success and on failure, receiving null when nothing loaded.
			callback(dynTexture);
		});
	}

	public static string Serialize(this ContentInfo content)
	{
		// EntityJson is overwritten from the typed Entity first, so the serialized ContentInfo
		// carries the entity's current state; this also changes the passed content.
		switch (content.EntityType)
		{
		case "Video":
			content.EntityJson = FastJson.Serialize(content.EntityAsVideoInfo());
			break;
		case "LocalVideo":
			content.EntityJson = FastJson.Serialize(content.EntityAsLocalVideoInfo());
			break;
		// The screenshot and orientation variants share the LocalVideoInfo and LocalImageInfo
		// classes of their base types.
		case "LocalVideoScreenshot":
			content.EntityJson = FastJson.Serialize(content.EntityAsLocalVideoInfo());
			break;
		case "Photo":
			content.EntityJson = FastJson.Serialize(content.EntityAsImageInfo());
			break;
		case "LocalPhoto":
			content.EntityJson = FastJson.Serialize(content.EntityAsLocalImageInfo());
			break;
		case "LocalPhotoOrientation":
			content.EntityJson = FastJson.Serialize(content.EntityAsLocalImageInfo());
			break;
		case "Experience":
			content.EntityJson = FastJson.Serialize(content.EntityAsExperienceInfo());
			break;
		// Collection has no case here, so it logs an error and keeps whatever EntityJson it
		// already had; the content is still serialized below.
		default:
			BelnoRex.LogError(" unsupported serialize entity type ...");
			break;
		}
		return FastJson.Serialize(content);
	}

	public static string ContentSerialize(ContentInfo content)
	{
		return content.Serialize();
	}

	public static ContentInfo ContentDeserialize(string str)
	{
		ContentInfo contentInfo = FastJson.Deserialize<ContentInfo>(str);
		// Input that does not parse logs the raw string and yields null, and no deep pass runs.
		if (contentInfo == null)
		{
			BelnoRex.LogWarning(" content deserialize failed : " + str);
			return null;
		}
		return ContentDeepDeserialize(contentInfo);
	}

	public static List<ContentInfo> ContentListDeserialize(string str)
	{
		List<ContentInfo> list = FastJson.Deserialize<List<ContentInfo>>(str);
		// A null parse yields an empty list, unlike DummyConvertToContentInfoList, which returns
		// null for null.
		if (list == null)
		{
			return new List<ContentInfo>();
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Elements are replaced in place; an element whose deep pass fails becomes null and
			// stays in the list.
			list[i] = ContentDeepDeserialize(list[i]);
		}
		return list;
	}

	/// <summary>
	/// Rebuilds Entity from EntityJson with the class matching EntityType, the reverse of
	/// Serialize. Local types stop there. All others go through DummyConvertToContentInfo, which
	/// parses EntityJson again for Video and Photo, reconciles SafeId and User, and registers the
	/// record, so the result is whatever RegisterContent returns.
	/// </summary>
	private static ContentInfo ContentDeepDeserialize(ContentInfo content)
	{
		if (content == null)
		{
			BelnoRex.LogWarning(" content deep deserialize but input is null ...");
			return null;
		}
		switch (content.EntityType)
		{
		case "Video":
			content.Entity = FastJson.Deserialize<VideoInfo>(content.EntityJson);
			break;
		case "LocalVideo":
			content.Entity = FastJson.Deserialize<LocalVideoInfo>(content.EntityJson);
			break;
		case "LocalVideoScreenshot":
			content.Entity = FastJson.Deserialize<LocalVideoInfo>(content.EntityJson);
			break;
		case "Photo":
			content.Entity = FastJson.Deserialize<ImageInfo>(content.EntityJson);
			break;
		case "LocalPhoto":
			content.Entity = FastJson.Deserialize<LocalImageInfo>(content.EntityJson);
			break;
		case "LocalPhotoOrientation":
			content.Entity = FastJson.Deserialize<LocalImageInfo>(content.EntityJson);
			break;
		case "Experience":
			content.Entity = FastJson.Deserialize<ExperienceInfo>(content.EntityJson);
			break;
		// Collection lands here and logs an error, yet DummyConvertContentInfoToContentInfo below
		// still parses its EntityJson into a CollectionInfo.
		default:
			BelnoRex.LogError(" unsupported serialize entity type ... : " + content.EntityType);
			break;
		}
		if (content.EntityType != "LocalVideo" && content.EntityType != "LocalVideoScreenshot" && content.EntityType != "LocalPhoto" && content.EntityType != "LocalPhotoOrientation")
		{
			content = DummyContentConvertor.DummyConvertToContentInfo(content, true);
		}
		if (content == null)
		{
			BelnoRex.LogWarning(" content deep deserialize failed ...");
			return null;
		}
		return content;
	}

	/// <summary>
	/// Copies each listed field when the SafeIds match; on a mismatch it only logs and leaves
	/// thisContent unchanged.
	/// </summary>
	public static void RefreshByContentInfo(this ContentInfo thisContent, ContentInfo content)
	{
		if (thisContent.SafeId != content.SafeId)
		{
			BelnoRex.LogWarning(" RefreshByContent content safe id not equal ...");
			return;
		}
		thisContent.Name = content.Name;
		thisContent.Info = content.Info;
		thisContent.ThumbnailDic = content.ThumbnailDic;
		thisContent.bHaveILiked = content.bHaveILiked;
		thisContent.ViewCount = content.ViewCount;
		thisContent.CommentCount = content.CommentCount;
		thisContent.LikeCount = content.LikeCount;
		thisContent.ShareCount = content.ShareCount;
		thisContent.TimeDeltaCreatedAt = content.TimeDeltaCreatedAt;
		thisContent.EntityType = content.EntityType;
		thisContent.User = content.User;
		thisContent.EntityJson = content.EntityJson;
		thisContent.Entity = content.Entity;
	}

	public static ContentInfo Clone(this ContentInfo thisContent)
	{
		// Fresh instance filled field by field; User and Entity are assigned by reference, so the
		// clone and the original share those objects.
		ContentInfo contentInfo = ContentInfo.CreateInstance();
		contentInfo.SafeId = thisContent.SafeId;
		contentInfo.Name = thisContent.Name;
		contentInfo.Info = thisContent.Info;
		contentInfo.ThumbnailDic = thisContent.ThumbnailDic;
		contentInfo.bHaveILiked = thisContent.bHaveILiked;
		contentInfo.ViewCount = thisContent.ViewCount;
		contentInfo.CommentCount = thisContent.CommentCount;
		contentInfo.LikeCount = thisContent.LikeCount;
		contentInfo.ShareCount = thisContent.ShareCount;
		contentInfo.TimeDeltaCreatedAt = thisContent.TimeDeltaCreatedAt;
		contentInfo.EntityType = thisContent.EntityType;
		contentInfo.User = thisContent.User;
		contentInfo.EntityJson = thisContent.EntityJson;
		contentInfo.Entity = thisContent.Entity;
		return contentInfo;
	}

	public static void ReplaceByDownloadedContentInfo(this ContentInfo thisContent, ContentInfo downloadedContent)
	{
		// The downloaded copy must have the same SafeId and the same EntityType string; either
		// mismatch logs and changes nothing.
		if (thisContent.SafeId != downloadedContent.SafeId)
		{
			BelnoRex.LogWarning(" ReplaceByDownloadedContentInfo content safe id not equal ...");
			return;
		}
		if (thisContent.EntityType != downloadedContent.EntityType)
		{
			BelnoRex.LogWarning(" ReplaceByDownloadedContentInfo entity type not equal ...");
			return;
		}
		// Only video, image and experience entities are dispatched; local types and collections
		// fall through untouched.
		if (thisContent.GetEntityType() == EEntityType.Video)
		{
			thisContent.EntityAsVideoInfo().ReplaceByDownloadedVideo(downloadedContent.EntityAsVideoInfo());
			return;
		}
		if (thisContent.GetEntityType() == EEntityType.Image)
		{
			thisContent.EntityAsImageInfo().ReplaceByDownloadedImage(downloadedContent.EntityAsImageInfo());
			return;
		}
		if (thisContent.GetEntityType() == EEntityType.Experience)
		{
			thisContent.EntityAsExperienceInfo().ReplaceByDownloadedExperience(downloadedContent.EntityAsExperienceInfo());
			return;
		}
	}

	/// <summary>
	/// For each downloaded entry, the first existing entry with the same resolution is removed and
	/// the downloaded one appended, so order shifts: existing 480, 720, 1080 with downloaded 720
	/// ends as 480, 1080, 720. Downloaded entries with no matching resolution are not added, and a
	/// null list on either side does nothing.
	/// </summary>
	private static void ReplaceByDownloadedVideo(this VideoInfo thisVideoInfo, VideoInfo downloadedVideo)
	{
		if (thisVideoInfo.media == null || downloadedVideo.media == null)
		{
			return;
		}
		for (int i = 0; i < downloadedVideo.media.Count; i++)
		{
			VideoUrl videoUrl = downloadedVideo.media[i];
			for (int j = 0; j < thisVideoInfo.media.Count; j++)
			{
				if (thisVideoInfo.media[j].resolution == videoUrl.resolution)
				{
					thisVideoInfo.media.RemoveAt(j);
					thisVideoInfo.media.Add(videoUrl);
					// Leaving right after changing the list stops the scan over shifted indexes
					// and replaces one match per downloaded entry.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same resolution-matched swap as the video version, applied to image media.
	/// </summary>
	private static void ReplaceByDownloadedImage(this ImageInfo thisImageInfo, ImageInfo downloadedImage)
	{
		if (thisImageInfo.media == null || downloadedImage.media == null)
		{
			return;
		}
		for (int i = 0; i < downloadedImage.media.Count; i++)
		{
			ImageUrl imageUrl = downloadedImage.media[i];
			for (int j = 0; j < thisImageInfo.media.Count; j++)
			{
				if (thisImageInfo.media[j].resolution == imageUrl.resolution)
				{
					thisImageInfo.media.RemoveAt(j);
					thisImageInfo.media.Add(imageUrl);
					break;
				}
			}
		}
	}

	private static void ReplaceByDownloadedExperience(this ExperienceInfo thisExperienceInfo, ExperienceInfo downloadExperience)
	{
	}
}
