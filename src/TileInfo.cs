/*
 * Plain data holder for tile source settings: max level, domain, basename and type.
 */
using UnityEngine;


public class TileInfo
{
#region members
	public int max_level;
	public string cdn_domain;
	public string basename;
	public string type;
#endregion
}
