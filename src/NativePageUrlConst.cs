/// <summary>
/// Builds the addresses of native pages for editing and commenting on videos and photos, adding
/// videos, photos or experiences to a collection, and commenting on content. Numeric ids are
/// written with ToString into a video_id or photo_id query value, and safe ids are appended to
/// safe_id or content_safe_id exactly as passed in, without encoding. Each method only concatenates
/// strings and has no other effect.
/// </summary>
public static class NativePageUrlConst
{
		public static string VideoEditPageUrl(int video_uid)
		{
			return "https://vrmedia.example/video/edit?video_id=" + video_uid.ToString();
		}

		public static string VideoCommentPageUrl(int video_uid)
		{
			return "https://vrmedia.example/comment?video_id=" + video_uid.ToString();
		}

		public static string VideoAddToCollectionPageUrl(int video_uid)
		{
			return "https://vrmedia.example/video/add_to_collection?video_id=" + video_uid.ToString();
		}

		public static string PhotoEditPageUrl(int image_uid)
		{
			return "https://vrmedia.example/photo/edit?photo_id=" + image_uid.ToString();
		}

		public static string PhotoCommentPageUrl(int image_uid)
		{
			return "https://vrmedia.example/photo_comment?photo_id=" + image_uid.ToString();
		}

		public static string PhotoAddToCollectionPageUrl(int image_uid)
		{
			return "https://vrmedia.example/photo/add_to_collection?photo_id=" + image_uid.ToString();
		}

		public static string ExperienceAddToCollectionPageUrl(string safe_id)
		{
			return "https://vrmedia.example/experience/add_to_collection?safe_id=" + safe_id;
		}

		public static string ContentCommentPageUrl(string safe_id)
		{
			return "https://vrmedia.example/content_comment?content_safe_id=" + safe_id;
		}
}
