/*
 * Models an audio asset as a list of encoded variants, each with a path, a byte size and a format
 * type. ToJsonInternal writes the list under "medias", and the two lookups pick the first variant
 * whose type string matches exactly. The asset always reports itself as a large file with no
 * direct URL.
 */
using System.Collections.Generic;

public class AudioMediaInfo
{
	public string path;
	public long size;
	public string type;

	public JSONObject ToJson()
	{
		JSONObject json = JSONObject.Create("{}");
		json.AddField("path", path);
		json.AddField("size", size);
		json.AddField("type", type);
		return json;
	}
}

[JsonTarget]
public class CalneVik : VeerAssetBase
{
	public const string AUDIO_TYPE_MP3 = "mp3";
	public const string AUDIO_TYPE_OGG = "ogg";

	[JsonTarget("medias")]
	public List<AudioMediaInfo> AudioMediaList;

	public override bool IsLargeFile()
	{
		return true;
	}

	public override string GetNotLargeFileUrl()
	{
		return null;
	}

	public override void SetNotLargeFileUrl(string url)
	{
	}

	public override void Dispose()
	{
	}

	protected override void ToJsonInternal(JSONObject root)
	{
		JSONObject medias = JSONObject.Create("[]");
		// A null list still yields an empty "medias" array rather than a missing field.
		if (AudioMediaList != null)
		{
			foreach (AudioMediaInfo info in AudioMediaList)
			{
				medias.Add(info.ToJson());
			}
		}
		root.AddField("medias", medias);
	}

	public AudioMediaInfo GetMediaInfoMp3()
	{
		// Unlike ToJsonInternal, this expects AudioMediaList to be non-null; it returns null when
		// no entry has type "mp3".
		foreach (AudioMediaInfo info in AudioMediaList)
		{
			if (info.type == AUDIO_TYPE_MP3)
			{
				return info;
			}
		}
		return null;
	}

	public AudioMediaInfo GetMediaInfoOgg()
	{
		foreach (AudioMediaInfo info in AudioMediaList)
		{
			if (info.type == AUDIO_TYPE_OGG)
			{
				return info;
			}
		}
		return null;
	}
}
