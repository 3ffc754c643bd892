using System.Collections.Generic;

/// <summary>
/// A video as the server sends it. Public field names are the JSON keys.
/// </summary>
public class VideoInfo
{
    public int uid;

    public string safe_id;

    public string title;

    public string info;

    /// <summary>
    /// Length in seconds.
    /// </summary>
    public float duration;

    public Dictionary<string, string> thumbnail;

    public Dictionary<string, string> thumbnail_resized;

    public bool have_i_liked;

    public int view_count;

    public int comment_count;

    public int like_count;

    public int share_count;

    /// <summary>
    /// Seconds since the video was created.
    /// </summary>
    public double time_delta_created_at;

    public UserInfo user;

    public List<VideoTagInfo> tags;

    /// <summary>
    /// One entry per resolution; a downloaded copy has a "file://" url.
    /// </summary>
    public List<VideoUrl> media;

    public bool is_stereo;

    /// <summary>
    /// "left_right", "right_left", "top_bottom" or empty.
    /// </summary>
    public string stereo_type;

    public int horizontal_degree;

    public int vertical_degree;

    public string impression_location;

    public bool allow_screenshot;
}

public class VideoUrl
{
    public string url;

    /// <summary>
    /// Display name of the resolution; "local" for a downloaded copy.
    /// </summary>
    public string name;

    /// <summary>
    /// Short display name of the resolution, for narrow buttons.
    /// </summary>
    public string name_short;

    public int resolution;

    /// <summary>
    /// File size in bytes.
    /// </summary>
    public long size;
}
