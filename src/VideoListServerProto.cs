/// <summary>
/// Plain public-field records for a video user, the user's profile and a tag, with no behavior of
/// their own.
/// </summary>
public class VideoUserProfile
{
    public string name;

    public string info;

    public string avatar_url;

    public string avatar_url_small;

    public bool like_viewable;
}

public class VideoUserInfo
{
    public int uid;

    public string userid;

    public string username;

    public bool is_creator;

    public bool is_vip;

    public int vip_days_left;

    /// <summary>
    /// Reference field, so it stays null until something assigns a profile.
    /// </summary>
    public VideoUserProfile profile;
}

public class VideoTagInfo
{
    public string name;
}
