/*
 * Represents one concrete call of an API: its id, HTTP method, field and header values, and format
 * arguments. AddField and AddHeader create their dictionary on first use and return the instance,
 * so calls can be chained. DeepCopyFrom, which subclasses override, gives each copy its own
 * collections.
 */
using System.Collections.Generic;
using BestHTTP;

public class BaseApiInstance
{
	public string ApiId;

	public HTTPMethods ApiMethod;

	public Dictionary<string, string> FieldDic;
	public Dictionary<string, string> HeaderDic;
	public List<string> ApiFormatList;

	public BaseApiInstance() {}

	public static BaseApiInstance BaseApiInstanceDeepCopy(BaseApiInstance source)
	{
		BaseApiInstance retInstance = new BaseApiInstance();
		retInstance.DeepCopyFrom(source);
		return retInstance;
	}

	/// <summary>
	/// When a source collection is null, the target keeps whatever collection it already had rather
	/// than clearing it. The static copy helpers avoid this by always copying into a fresh
	/// instance.
	/// </summary>
	public virtual void DeepCopyFrom(BaseApiInstance source)
	{
		ApiId = source.ApiId;

		ApiMethod = source.ApiMethod;

		if(source.FieldDic != null)
		{
			FieldDic = new Dictionary<string, string>(source.FieldDic);
		}

		if(source.HeaderDic != null)
		{
			HeaderDic = new Dictionary<string, string>(source.HeaderDic);
		}

		if(source.ApiFormatList != null)
		{
			ApiFormatList = new List<string>(source.ApiFormatList);
		}
	}

	public BaseApiInstance AddHeader(string key, string value)
	{
		if(HeaderDic == null)
		{
			HeaderDic = new Dictionary<string, string>();
		}
		HeaderDic.SetAddValue(key, value);
		return this;
	}

	public BaseApiInstance AddField(string key, string value)
	{
		if(FieldDic == null)
		{
			FieldDic = new Dictionary<string, string>();
		}
		FieldDic.SetAddValue(key, value);
		return this;
	}
}
