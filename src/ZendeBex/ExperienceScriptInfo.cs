/*
 * Reads an experience script's id, name, two UI-hiding flags and background-music uid from a JSON
 * object, tolerating missing or mistyped fields. Its string fields can also be printed for
 * debugging.
 */
using System;
namespace ZendeBex {
[JsonTarget]
public class ExperienceScriptInfo
{
	public const string EUID_KEY = "euid";
	[JsonTarget(EUID_KEY)]
	public string           Euid;
	public const string BGM_OBJECT_UID_KEY = "bgm";
	[JsonTarget(BGM_OBJECT_UID_KEY)]
	public string           BgmObjectUid;
	public const string HIDE_SCENE_LIST_KEY = "hideScenesList";
	[JsonTarget(HIDE_SCENE_LIST_KEY)]
	public bool             bHideSceneList;
	public const string HIDE_TIMELINE_BAR_KEY = "hideTimeline";
	[JsonTarget(HIDE_TIMELINE_BAR_KEY)]
	public bool             bHideTimeline;
	public const string NAME_KEY = "name";
	[JsonTarget(NAME_KEY)]
	public string           Name;

	public ExperienceScriptInfo()
	{

	}

	public static ExperienceScriptInfo FromJson(JSONObject json)
	{
		ExperienceScriptInfo result = new ExperienceScriptInfo();

		// Each field is read in its own try block. A missing key or failed cast leaves only that
		// field at its default (null or false), and parsing goes on.
		try{ result.Euid = (string)json[EUID_KEY]; } catch (Exception e){ }
		try{ result.Name = (string)json[NAME_KEY]; } catch (Exception e){ }
		try{ result.bHideSceneList = (bool)json[HIDE_SCENE_LIST_KEY]; } catch (Exception e){ }
		try{ result.bHideTimeline = (bool)json[HIDE_TIMELINE_BAR_KEY]; } catch (Exception e){ }

		// The bgm value may be a plain uid string or an object carrying the uid under auid. Any
		// other shape, or a missing key, leaves BgmObjectUid null.
		if (json.HasField(BGM_OBJECT_UID_KEY))
		{
			if (json[BGM_OBJECT_UID_KEY].IsString)
			{
				result.BgmObjectUid = (string)json[BGM_OBJECT_UID_KEY];
			}
			else if (json[BGM_OBJECT_UID_KEY].IsObject &&
				     json[BGM_OBJECT_UID_KEY].HasField("auid") &&
				     json[BGM_OBJECT_UID_KEY]["auid"].IsString)
			{
				result.BgmObjectUid = (string)json[BGM_OBJECT_UID_KEY]["auid"];
			}
		}
		return result;
	}

	public string ToDebugString()
	{
		string result = string.Empty;

		result += "euid : " + Euid + "\n";
		result += "bgm : " + BgmObjectUid + "\n";
		result += "name : " + Name + "\n";

		return result;
	}
}
}
