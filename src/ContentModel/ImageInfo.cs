using System.Collections.Generic;

/// <summary>
/// A photo as the server sends it. Public field names are the JSON keys.
/// </summary>
public class ImageInfo
{
    public int uid;

    public string safe_id;

    public string title;

    public string info;

    public Dictionary<string, string> thumbnail;

    public int view_count;

    public int comment_count;

    public int like_count;

    public int share_count;

    /// <summary>
    /// Seconds since the photo was created.
    /// </summary>
    public double time_delta_created_at;

    public UserInfo user;

    public List<VideoTagInfo> tags;

    /// <summary>
    /// One entry per resolution; a downloaded copy has a "file://" url.
    /// </summary>
    public List<ImageUrl> media;

    public bool is_3d;

    public string stereo_type;

    public int horizontal_degree;

    public int vertical_degree;

    /// <summary>
    /// Initial view orientation as "x,y,z,order" (radians), or empty.
    /// </summary>
    public string orientation;
}

public class ImageUrl
{
    public string url;

    /// <summary>
    /// Width class of the image, compared with the texture size limit.
    /// </summary>
    public int resolution;

    public int width;

    public int height;

    /// <summary>
    /// File size in bytes.
    /// </summary>
    public long size;
}
