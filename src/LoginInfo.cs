/*
 * Plain data holder pairing an access token with the signed-in user.
 */
using UnityEngine;


public class LoginInfo
{
#region members
	public string access_token;
	public UserInfo user;
#endregion
}
