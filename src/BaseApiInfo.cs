/*
 * Holds the fixed description of one HTTP API: an id, the endpoint string, the HTTP method, the
 * required field and header names, and a required format count.
 */
using BestHTTP;
using VeerYeast;

public class BaseApiInfo
{
	public string ApiId;
	public string Api;
	public HTTPMethods ApiMethod;

	public string[] RequiredField;
	public string[] RequiredHeader;
	public int RequiredFormatCount;

	public BaseApiInfo(string apiId, string api, HTTPMethods apiMethod, string[] requiredField, string[] requiredHeader, int requiredFormatCount)
	{
		ApiId = apiId;
		Api = api;
		ApiMethod = apiMethod;
		RequiredField = requiredField;
		RequiredHeader = requiredHeader;
		RequiredFormatCount = requiredFormatCount;
	}
}
