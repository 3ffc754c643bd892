/*
 * Queries over a VideoInfo's list of VideoUrl entries: they list resolutions and sizes, find an
 * entry's index, and pick an entry by resolution or by a local file URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
public static class VideoInfoUtils
{
	/// <summary>
	/// A null videoInfo or media gives null, not an empty list; the order follows media.
	/// </summary>
	public static List<int> SupportedResolution(this VideoInfo videoInfo)
	{
		if (videoInfo == null || videoInfo.media == null)
		{
			return null;
		}
		return videoInfo.media.Select((VideoUrl x) => x.resolution).ToList<int>();
	}

	public static int GetResolutionIndexByVideoUrl(this VideoInfo videoInfo, VideoUrl videoUrl)
	{
		for (int i = 0; i < videoInfo.media.Count; i++)
		{
			// Matches by reference identity, not by equal fields, and gives -1 if absent.
			if ((object)videoUrl == (object)videoInfo.media[i])
			{
				return i;
			}
		}
		return -1;
	}

	public static Dictionary<int, long> SupportedResolutionAndCapacity(this VideoInfo videoInfo)
	{
		if (videoInfo == null || videoInfo.media == null)
		{
			return null;
		}
		Dictionary<int, long> dictionary = new Dictionary<int, long>();
		foreach (VideoUrl videoUrl in videoInfo.media)
		{
			dictionary.SetAddValue(videoUrl.resolution, videoUrl.size);
		}
		return dictionary;
	}

	/// <summary>
	/// Picks the highest resolution not above the target. Media 480, 720, 1080 with target 900
	/// gives 720, and with bEqual true gives null since 720 is not 900; target 360 gives null.
	/// </summary>
	public static VideoUrl GetVideoUrlWithTargetResolution(this VideoInfo videoInfo, int targetResolution, bool bEqual)
	{
		VideoUrl[] array = (from x in videoInfo.media
		where x.resolution <= targetResolution
		select x).ToArray<VideoUrl>();
		if (array.Length == 0)
		{
			BelnoRex.LogWarning(" no resolution equal or less than : " + targetResolution.ToString());
			return null;
		}
		array = (from x in array
		orderby x.resolution descending
		select x).ToArray<VideoUrl>();
		if (bEqual && array[0].resolution != targetResolution)
		{
			BelnoRex.LogWarning(" no resolution equal to : " + targetResolution.ToString());
			return null;
		}
		return array[0];
	}

	public static VideoUrl TryGetVideoUrlLocal(this VideoInfo videoInfo)
	{
		for (int i = 0; i < videoInfo.media.Count; i++)
		{
			// Case-sensitive prefix check after trimming whitespace; the first match wins.
			if (videoInfo.media[i].url.Trim().StartsWith("file://"))
			{
				return videoInfo.media[i];
			}
		}
		return null;
	}
}
