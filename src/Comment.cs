/*
 * Plain data holder for one comment: id, text, substitutes, relative creation time and author.
 */
using UnityEngine;
using System.Collections.Generic;


public class Comment
{
#region members
	public ulong uid;

	public string content;
	public List<CommentSubstitute> substitutes;

	public string time_ago_created_at;
	public UserInfo user;
#endregion
}
