/*
 * Carries one API's settings: the base class takes the id, path, HTTP method and required fields,
 * headers and format count, and this class keeps three types and a string array.
 */
using System;
using BestHTTP;

public class ObjectApiInfo : BaseApiInfo
{
	public Type DataTargetType;
	public Type DataBaseType;
	public string[] ObjectJsonParser;
	public Type HelperType;

	/// <summary>
	/// Arguments are stored as given without null checks, so any type or the string array may be
	/// null.
	/// </summary>
	public ObjectApiInfo
		(
		string apiId
		, string api
		, HTTPMethods apiMethod

		, string[] requiredField
		, string[] requiredHeader
		, int requiredFormatCount

		, Type dataTargetType
		, Type dataBaseType
		, string[] objectJsonParser
		, Type helperType
		) 
		:
		base(apiId, api, apiMethod, requiredField, requiredHeader, requiredFormatCount)
	{

		DataBaseType = dataBaseType;
		DataTargetType = dataTargetType;
		ObjectJsonParser = objectJsonParser;

		HelperType = helperType;
	}
}
