/*
 * Extends the API description for endpoints that return lists. It adds a target data type, a base
 * data type, two arrays of JSON parser strings and a helper type, all stored exactly as given.
 */
using System;
using BestHTTP;

public class ListApiInfo : BaseApiInfo
{
	public Type DataTargetType;
	public Type DataBaseType;
	public string[] ListJsonParser;
	public string[] ListJsonSubParser;

	public Type HelperType;

	public ListApiInfo
		(
		string apiId
		, string api
		, HTTPMethods apiMethod

		, string[] requiredField
		, string[] requiredHeader
		, int requiredFormatCount

		, Type dataTargetType
		, Type dataBaseType
		, string[] listJsonParser
		, string[] listJsonSubParser
		, Type helperType
		) 
		:
		base(apiId, api, apiMethod, requiredField, requiredHeader, requiredFormatCount)
	{

		DataBaseType = dataBaseType;
		DataTargetType = dataTargetType;
		ListJsonParser = listJsonParser;
		ListJsonSubParser = listJsonSubParser;

		HelperType = helperType;
	}
}
