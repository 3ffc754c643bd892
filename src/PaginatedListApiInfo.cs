/*
 * Paginated variant of the list API description that adds no members and passes every argument
 * unchanged to ListApiInfo, so it differs from that class only by type.
 */
using System;
using BestHTTP;

public class PaginatedListApiInfo : ListApiInfo
{
	public PaginatedListApiInfo(string apiId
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
		) : base(apiId, api, apiMethod,
			requiredField, requiredHeader, requiredFormatCount,
			dataTargetType, dataBaseType, listJsonParser, listJsonSubParser, helperType)
	{
	}
}
