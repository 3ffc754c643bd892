/*
 * Keeps named JSON documents in a static dictionary keyed by file name, each mapped to a file
 * under Application.persistentDataPath. LoadModule creates the dictionary and loads the global
 * config. Every static method below reads that dictionary, so LoadModule must run first or they
 * throw. Typed setters create a missing document as an empty object and write the whole document
 * to disk only when save is true. Getters return a default or false when either the document or
 * the key is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using VeerYeast;

#pragma warning disable 414
public class DataModule : Singleton<DataModule> , IModule
#pragma warning restore 414
{
	public const string GLOBAL_CONFIG = "config/global_config.json";
	public const string RUNTIME_DATA = "runtime_data.json";

	/// <summary>
	/// Shared by all callers. A name loaded or set once stays cached until SetData replaces it.
	/// </summary>
	static Dictionary<string, JSONObject> _DataDic;

	public void LoadModule() 
	{
		_DataDic = new Dictionary<string, JSONObject>();

		// load global config...
		LoadPersistentData(GLOBAL_CONFIG);
	}

	public void UnloadModule() 
	{
		
	}



	#region "Data IO..."

	public static void LoadPersistentData(string name)
	{
		// A name that is already cached is not reloaded, so file changes made after the first load
		// are not picked up here.
		if(_DataDic.ContainsKey(name))
		{
			BelnoRex.LogWarning(" try to load persistent data which already loaded : " + name);
			return;
		}
		string dataPath = PathUtils.CombinePath(Application.persistentDataPath, name);
		string text;
		// A missing or unreadable file still registers an empty object, so later setters and
		// SaveData work on that name.
		if(!FileIOUtils.LoadTextFile(dataPath, out text))
		{
			BelnoRex.LogWarning(" load persistent data failed : " + name);
			_DataDic.Add(name, JSONObject.Create("{}", -2, false, false));
			return;
		}
		JSONObject jo = JSONObject.Create(text, -2, false, false);
		// On a parse failure only an error is logged; the null result is still stored under the
		// name, and GetData then returns null for it.
		if(jo == null)
		{
			BelnoRex.LogError(" parse persistent data failed : " + name);
		}
		_DataDic.Add(name, jo);
	}

	public static string GetDataString(string dataName)
	{
		string dataStr = null;
		if(_DataDic.ContainsKey(dataName))
		{
			dataStr = _DataDic[dataName].ToString(false);
		}
		return dataStr;
	}

	public static JSONObject GetData(string dataName)
	{
		JSONObject data = null;
		if(_DataDic.ContainsKey(dataName))
		{
			data = _DataDic[dataName];
		}
		return data;
	}

	/// <summary>
	/// Does nothing for a name that is not cached. Otherwise it overwrites the file with the
	/// compact serialization of the cached document.
	/// </summary>
	public static void SaveData(string dataName)
	{
		JSONObject data = null;
		if(_DataDic.ContainsKey(dataName))
		{
			data = _DataDic[dataName];
		}
		if(data != null)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, data.ToString(false));
		}
	}

	/// <summary>
	/// A null document is replaced by an empty object. An existing entry is overwritten as a whole,
	/// not merged with the new one.
	/// </summary>
	public static void SetData(string dataName, JSONObject data, bool save = false)
	{
		if(data == null)
			data = JSONObject.Create("{}", -2, false, false);

		if(_DataDic.ContainsKey(dataName))
		{
			_DataDic[dataName] = data;
		}
		else
		{
			_DataDic.Add(dataName, data);
		}

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	#endregion "Data IO..."



	#region "Data Getter & Setter... "

	public static void SetInt(string dataName, string key, int value, bool save = false)
	{
		// An empty name or key is rejected with a warning, and nothing is stored or saved.
		if(string.IsNullOrEmpty(dataName) || string.IsNullOrEmpty(key))
		{
			BelnoRex.LogWarning(" strange set data. DataName : " + dataName + "  Key : " + key + "  Value : " + value);
			return;
		}
		if(!_DataDic.ContainsKey(dataName))
		{
			_DataDic.Add(dataName, JSONObject.Create("{}", -2, false, false));
		}

		_DataDic[dataName][key] = (JSONObject)value;

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	/// <summary>
	/// Example: GetInt("runtime_data.json", "level", 1) returns 1 until that document holds a
	/// "level" key, and returns the stored number after that.
	/// </summary>
	public static int GetInt(string dataName, string key, int def)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return def;
		}
		return (int)_DataDic[dataName][key];
	}

	public static bool TryGetInt(string dataName, string key, out int value)
	{
		// value is zeroed first, so after a false return the caller sees 0 rather than its own
		// earlier value.
		value = 0;
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return false;
		}
		value = (int)_DataDic[dataName][key];
		return true;
	}


	public static void SetFloat(string dataName, string key, float value, bool save = false)
	{
		if(string.IsNullOrEmpty(dataName) || string.IsNullOrEmpty(key))
		{
			BelnoRex.LogWarning(" strange set data. DataName : " + dataName + "  Key : " + key + "  Value : " + value);
			return;
		}
		if(!_DataDic.ContainsKey(dataName))
		{
			_DataDic.Add(dataName, JSONObject.Create("{}", -2, false, false));
		}

		_DataDic[dataName][key] = (JSONObject)value;

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	public static float GetFloat(string dataName, string key, float def)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return def;
		}
		return (float)_DataDic[dataName][key];
	}

	public static bool TryGetFloat(string dataName, string key, out float value)
	{
		value = 0;
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return false;
		}
		value = (float)_DataDic[dataName][key];
		return true;
	}


	public static void SetString(string dataName, string key, string value, bool save = false)
	{
		// Unlike the other setters, this one also rejects an empty value, so an empty string can
		// never be stored through it.
		if(string.IsNullOrEmpty(dataName) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
		{
			BelnoRex.LogWarning(" strange set data. DataName : " + dataName + "  Key : " + key + "  Value : " + value);
			return;
		}

		if(!_DataDic.ContainsKey(dataName))
		{
			_DataDic.Add(dataName, JSONObject.Create("{}", -2, false, false));
		}

		_DataDic[dataName][key] = (JSONObject)value;

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	public static string GetString(string dataName, string key, string def)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return def;
		}
		return (string)_DataDic[dataName][key];
	}

	/// <summary>
	/// Because value is passed by ref, it keeps the caller's value when the document or key is
	/// missing; TryGetInt, TryGetFloat and TryGetBool reset theirs instead.
	/// </summary>
	public static bool TryGetString(string dataName, string key, ref string value)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return false;
		}
		value = (string)_DataDic[dataName][key];
		return true;
	}


	public static void SetBool(string dataName, string key, bool value, bool save = false)
	{
		if(string.IsNullOrEmpty(dataName) || string.IsNullOrEmpty(key))
		{
			BelnoRex.LogWarning(" strange set data. DataName : " + dataName + "  Key : " + key + "  Value : " + value);
			return;
		}
		if(!_DataDic.ContainsKey(dataName))
		{
			_DataDic.Add(dataName, JSONObject.Create("{}", -2, false, false));
		}

		_DataDic[dataName][key] = (JSONObject)value;

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	public static bool GetBool(string dataName, string key, bool def)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return def;
		}
		return (bool)_DataDic[dataName][key];
	}

	public static bool TryGetBool(string dataName, string key, out bool value)
	{
		value = false;
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return false;
		}
		value = (bool)_DataDic[dataName][key];
		return true;
	}


	public static void SetJson(string dataName, string key, JSONObject value, bool save = false)
	{
		if(string.IsNullOrEmpty(dataName) || string.IsNullOrEmpty(key) || value == null)
		{
			BelnoRex.LogWarning(" strange set data. DataName : " + dataName + "  Key : " + key + "  Value : " + (string)value);
			return;
		}
		if(!_DataDic.ContainsKey(dataName))
		{
			_DataDic.Add(dataName, JSONObject.Create("{}", -2, false, false));
		}

		_DataDic[dataName][key] = value;

		if(save)
		{
			string dataPath = PathUtils.CombinePath(Application.persistentDataPath, dataName);
			FileIOUtils.SaveTextFile(dataPath, _DataDic[dataName].ToString(false));
		}
	}

	/// <summary>
	/// On a miss, def is turned into a JSONObject through the type's explicit string conversion
	/// rather than being returned as plain text.
	/// </summary>
	public static JSONObject GetJson(string dataName, string key, string def)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return (JSONObject)def;
		}
		return _DataDic[dataName][key];
	}

	/// <summary>
	/// Like TryGetString, value is left untouched when the document or key is missing.
	/// </summary>
	public static bool TryGetJson(string dataName, string key, ref JSONObject value)
	{
		if(!_DataDic.ContainsKey(dataName) || !_DataDic[dataName].HasField(key))
		{
			return false;
		}
		value = _DataDic[dataName][key];
		return true;
	}

	#endregion "Data Getter & Setter... "

}
