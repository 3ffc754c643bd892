using System.Collections.Generic;

/// <summary>
/// One piece of content (video, photo, experience, collection, local media) as the players and
/// panels see it. The server sends the entity (VideoInfo, ImageInfo, ...) under "entity"; it is
/// kept as JSON text in EntityJson and rebuilt into Entity by ContentUtils/DummyContentConvertor.
/// Entity itself is not written to JSON: ContentUtils.Serialize writes it into EntityJson first.
/// </summary>
[JsonTarget]
public class ContentInfo
{
    [JsonTarget("safe_id")]
    public string SafeId;

    /// <summary>
    /// "Video", "Photo", "Experience", "Collection", "LocalVideo", ... (ContentUtils.GetEntityType).
    /// </summary>
    [JsonTarget("entity_type")]
    public string EntityType;

    [JsonTarget("entity")]
    public string EntityJson;

    public object Entity;

    [JsonTarget("title")]
    public string Name;

    [JsonTarget("info")]
    public string Info;

    /// <summary>
    /// Thumbnail urls by size key (ContentUtils.Thumbnail_Key_*).
    /// </summary>
    [JsonTarget("thumbnail")]
    public Dictionary<string, string> ThumbnailDic = new Dictionary<string, string>();

    [JsonTarget("have_i_liked")]
    public bool bHaveILiked;

    [JsonTarget("have_i_bookmarked")]
    public bool bHaveIBookmarked;

    [JsonTarget("need_show_edit_menu")]
    public bool bNeedShowEditMenu;

    [JsonTarget("view_count")]
    public int ViewCount;

    [JsonTarget("comment_count")]
    public int CommentCount;

    [JsonTarget("like_count")]
    public int LikeCount;

    [JsonTarget("share_count")]
    public int ShareCount;

    /// <summary>
    /// Seconds since the content was created.
    /// </summary>
    [JsonTarget("time_delta_created_at")]
    public double TimeDeltaCreatedAt;

    [JsonTarget("user")]
    public UserInfo User;

    [JsonTarget("tags")]
    public List<VideoTagInfo> Tags;

    public static ContentInfo CreateInstance()
    {
        return new ContentInfo();
    }

    public override string ToString()
    {
        return EntityType + " " + SafeId + " " + Name;
    }
}
