/// <summary>
/// Field-only data holders: UserInfo carries account flags and counters and nests a UserProfile
/// with display details such as avatar URLs.
/// </summary>
public class UserProfile
{
	public int uid;

	public string name;

	public string info;

	public string avatar_url;

	public string avatar_url_small;

	public string background_url;

	public bool like_viewable;

	public int gender;

	public string location;

	public string homepage;

	public string geolocation;

	public string display_geolocation;

	public string category_sequence;
}
public class UserInfo
{
	/// <summary>
	/// uid is the identity RefreshByUserInfo checks, and a value of 0 or less makes the content
	/// converter treat the user as missing.
	/// </summary>
	public int uid;

	public string userid;

	public string username;

	public UserProfile profile;

	public bool is_creator;

	public int vip_days_left;

	public bool is_vip;

	public long following_count;

	public long follower_count;

	public bool have_i_followed;

	public bool is_new_register;

	public int video_count;

	public int upload_count;

	public int video_like_count;

	public int total_like_count;

	public int video_active_like_count;
}
