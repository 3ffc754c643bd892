/*
 * Sends HTTP requests for API ids registered in HttpApiConst.ApiInfoDic and turns their JSON
 * replies into typed objects or lists for caller callbacks. Each sender takes a request tag, looks
 * up the registered info, adds the Authorization and User-Agent headers to the instance, and fills
 * the URL placeholders from ApiFormatList. It then copies the method, fields and headers onto a
 * SimpleHttpReq and sends it. The reply handler descends from the root "data" node through the
 * info's key lists and deserializes to DataTargetType or, when HelperType is set, to content
 * records wrapped with a deep copy of the request. Sync-parse senders do the JSON work inside the
 * reply callback, and async-parse senders chain JSONObject.AsyncCreate and
 * FastJson.AsyncDeserializeJson. The static state shared by all senders is the cached base URL and
 * the request counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valrivan;
using BestHTTP;

/// <summary>
/// Static helper with two pieces of process-wide state, the base URL cache and the request counter;
/// every public sender reads both.
/// </summary>
public static class HttpApiUtils
{
    /// <summary>
    /// Filled on the first read of _BaseUrl and reused after that, so a host change on the platform
    /// side is not picked up once a value is cached.
    /// </summary>
    private static string _baseUrl;
    private static string _BaseUrl {
        get {
            // The cache is only filled while it is null or empty, so the native host lookup
            // normally runs once per process.
            if (string.IsNullOrEmpty(_baseUrl)) {
                // A null host from the platform throws at EndsWith below, before anything is
                // cached.
                string url = App.PlatformServiceSDK.NativeGetServerHost();
                // A trailing slash is appended when missing, so the path joined in
                // GetFullUrlString is always preceded by one separator from the base.
                if (!url.EndsWith("/")) {
                    url += "/";
                }
                _baseUrl = url;
            }
            return _baseUrl;
        }
    }
    /// <summary>
    /// Joins the cached base URL with the path from PathUtils.CombinePath; placeholders such as
    /// "{0}" are left as they are for GetFullFormatedUrlString to fill.
    /// </summary>
    public static string GetFullUrlString(string api )
    {
        return _BaseUrl + PathUtils.CombinePath(api);
    }

    /// <summary>
    /// Every sender builds its request URL here from the registered Api path and the instance's
    /// ApiFormatList, for example a path holding "{0}" and "{1}" with the list ["7", "3"] becomes
    /// the base URL plus that path with 7 and 3 in their places.
    /// </summary>
    private static string GetFullFormatedUrlString(string api, List<string> formatList )
    {
        string resultUrlString = GetFullUrlString(api);

        // A null list means the API has no path placeholders, so the URL is returned as built.
        if (formatList == null) {
            return resultUrlString;
        }
        // Count() is the LINQ extension; the loop runs once per supplied value, so a value whose
        // placeholder does not occur in the path has no effect.
        int count = formatList.Count();
        for (int i = 0; i < count; ++i) {
            // Placeholders are zero-based and positional: "{0}" takes formatList[0], "{1}" takes
            // formatList[1]. Every occurrence of a placeholder is replaced, and placeholders
            // beyond the list length stay in the URL unchanged.
            resultUrlString = resultUrlString.Replace("{" + i + "}", formatList[i]);
        }
        return resultUrlString;
    }

    /// <summary>
    /// Single lookup point into the shared registry used by all Get*ApiInfo methods and senders; an
    /// id that is not registered yields null instead of throwing.
    /// </summary>
    public static BaseApiInfo GetBaseApiInfo(string apiId)
    {
        if( HttpApiConst.ApiInfoDic.ContainsKey( apiId ))
        {
            return HttpApiConst.ApiInfoDic[apiId];
        }else
        {
            return null;
        }
    }
    public static ObjectApiInfo GetObjectApiInfo(string apiId)
    {
        BaseApiInfo baseApiInfo = GetBaseApiInfo(apiId);

        // The "as" cast also yields null when the id exists but is registered as a different API
        // kind, so callers get null for both an unknown id and a mismatched kind.
        return baseApiInfo == null ? null : baseApiInfo as ObjectApiInfo;
    }
    /// <summary>
    /// Same null rule as GetObjectApiInfo: null for an unknown id and for an id registered as some
    /// other API kind.
    /// </summary>
    public static ListApiInfo GetListApiInfo(string apiId)
    {
        BaseApiInfo baseApiInfo =  GetBaseApiInfo(apiId);

        return baseApiInfo == null ? null : baseApiInfo as ListApiInfo;   
    }
    /// <summary>
    /// Paginated senders get their info here; the same null-for-unknown-or-mismatched rule applies.
    /// </summary>
    public static PaginatedListApiInfo GetPaginatedListApiInfo(string apiId)
    {
        BaseApiInfo baseApiInfo = GetBaseApiInfo(apiId);

        return baseApiInfo == null ? null : baseApiInfo as PaginatedListApiInfo;
    }

	/// <summary>
	/// Returns DataTargetType itself, the element type, while the list senders deserialize to
	/// List&lt;DataTargetType&gt; built from it.
	/// </summary>
	public static Type GetCallbackTypeOfListApi(string api)
	{
		ListApiInfo listApiInfo = GetListApiInfo(api);

		if(listApiInfo == null){
			return null;
		}

		// Returns null for an unknown id or for an id that is not a list API.
		return listApiInfo.DataTargetType;
	}

    ///////////////////////////////////////////
    public delegate void ListApiCallback (SimpleHttpResult result, object list, int reqId);
    /// <summary>
    /// targetObject is null on every failure path; on success it is either an instance of
    /// DataTargetType or a ProcessedContentInfo, depending on HelperType.
    /// </summary>
    public delegate void ObjectApiCallback (SimpleHttpResult result, object targetObject , int reqId);
    /// <summary>
    /// list is either a List&lt;DataTargetType&gt; or a List&lt;ProcessedContentInfo&gt;, depending
    /// on whether the registered info has a HelperType.
    /// </summary>
    public delegate void PaginatedListApiCallback(SimpleHttpResult result, object list, int reqId, Pagination pagination);

    ///////////////////////////////////////////
    private static int _reqId = int.MinValue;
    private static int _ReqId {
        // The counter starts at int.MinValue and post-increments, so the first request gets
        // int.MinValue, the next int.MinValue + 1, and so on; ids are unique per process until
        // about 2^32 requests have been issued.
        get { return _reqId++; }
    }

    /// <summary>
    /// Sends a request without parsing the reply; the raw response goes straight to the caller's
    /// callback. The request tag is taken before any other work so every call consumes one id.
    /// </summary>
    public static SimpleHttpReq SendBaseApiRequest(BaseApiInstance baseApiInst, SimpleHttpCallback callback)
    {
        int reqTag = _ReqId;

        // Only the registry lookup is done here; the reply is not parsed, so the callback receives
        // whatever result and response SimpleHttpReq reports.
        BaseApiInfo baseApiInfo = GetBaseApiInfo(baseApiInst.ApiId);

        // Headers are added to the instance itself, not to a copy, so the token and user agent
        // stay on the instance after the call.
        TryAddUserToken(baseApiInst);
        // Both header helpers run before the request is built, so the headers they add are in
        // HeaderDic when it is copied onto the request below.
        TryAddUserAgentAndSessionId(baseApiInst);

        // Assumes the id is registered; an unknown id leaves baseApiInfo null and throws here.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(baseApiInfo.Api, baseApiInst.ApiFormatList).ToUrl(), callback, reqTag);

        // This sender takes the method from the registered info, while the object, list and
        // paginated senders take it from the instance.
        req.SetMethodType(baseApiInfo.ApiMethod);
        // A null FieldDic sends no caller fields; fields are added in the dictionary's enumeration
        // order.
        if (baseApiInst.FieldDic != null) {
            foreach (var item in baseApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        // A null HeaderDic adds no headers to the request.
        if (baseApiInst.HeaderDic != null) {
            foreach (var item in baseApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }


        // The returned req is the same object that carries reqTag, so a caller can match it with
        // the id passed to the callback.
        req.Send();
        return req;
    }

    /// <summary>
    /// Parses the reply on the calling thread. Any failure in reading or mapping the JSON is
    /// reported to the caller as FailedForNetwork, so a parse error cannot be told apart from a
    /// network error.
    /// </summary>
    public static SimpleHttpReq SendObjectApiRequestSyncParse(ObjectApiInstance objectApiInst, ObjectApiCallback callback)
    {
        // The tag is taken first, so even a call that throws later, for example on an unknown id,
        // has used up one id.
        int reqTag = _ReqId;

        // apiInfo is captured by the reply lambda below and is read both when the URL is built and
        // again when the reply arrives.
        ObjectApiInfo apiInfo = GetObjectApiInfo( objectApiInst.ApiId);

        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                // Transport failures are passed through with their own result code; only failures
                // after a successful reply are mapped to FailedForNetwork.
                callback( result, null, id); 
                return;
            }

            // Declared outside the try so the located node stays available to the second try that
            // deserializes it.
            JSONObject objectDataJson = null;
            try {
                objectDataJson = JSONObject.Create(res.DataAsText, -2, false, false);
                // The payload is always under the top-level "data" key; ObjectJsonParser then
                // walks further keys in order, for example ["item", "detail"] reads
                // data.item.detail.
                objectDataJson = objectDataJson["data"];
                // A null ObjectJsonParser means the payload is the "data" node itself.
                if (apiInfo.ObjectJsonParser != null) {
                    for (int i = 0; i < apiInfo.ObjectJsonParser.Count(); ++i) {
                        objectDataJson = objectDataJson[apiInfo.ObjectJsonParser[i]];
                    }
                }
                
           
            } catch (Exception) {
                callback( SimpleHttpResult.FailedForNetwork , null, id);
                return;
            }
            
            //解析 Object
            object processedObject = null;
            try {
                // When HelperType is set, the result is a ProcessedContentInfo wrapping the
                // converted content together with a copy of this request. Otherwise it is a plain
                // object of DataTargetType.
                if (apiInfo.HelperType != null) {
                    ContentInfo contentInfo = null;

                    // HelperType is compared by exact Type equality, so a subclass of VideoInfo,
                    // ImageInfo or ContentInfo matches none of the branches.
                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        VideoInfo videoInfo = FastJson.Deserialize<VideoInfo>(objectDataJson);
                        // Each branch deserializes to its own record type and then converts that
                        // record to ContentInfo; the ContentInfo branch also passes through the
                        // converter.
                        contentInfo = DummyContentConvertor.DummyConvertToContentInfo(videoInfo);
                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        ImageInfo imageInfo = FastJson.Deserialize<ImageInfo>(objectDataJson);
                        contentInfo = DummyContentConvertor.DummyConvertToContentInfo(imageInfo);
                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {
                        ContentInfo rawInfo = FastJson.Deserialize<ContentInfo>(objectDataJson);
                        contentInfo = DummyContentConvertor.DummyConvertToContentInfo(rawInfo);
                    }

                    // If HelperType matches none of the three content types, contentInfo stays
                    // null and is wrapped as is.
                    processedObject = WarpContentInfoToProcessedContentInfoForObjectApi(objectApiInst, contentInfo);
               
                } else {
                    // The result of the run-time-typed Deserialize is reported as Success as it
                    // is; the async variant, by contrast, treats a null result as a failure.
                    processedObject = FastJson.Deserialize(objectDataJson, apiInfo.DataTargetType);
                }

            
            } catch (Exception) {

                callback( SimpleHttpResult.FailedForNetwork , null, id);
                return;
            }


            // Success is only reported after both parse stages complete without throwing.
            callback( SimpleHttpResult.Success, processedObject, id);
        };

        // Headers are attached after the callback is built but before the URL and fields are read,
        // so they are included in this request.
        TryAddUserToken(objectApiInst);
        // Tokens are read at send time: whoever is logged in when this runs is the user whose
        // token goes with the request.
        TryAddUserAgentAndSessionId(objectApiInst);

        // apiInfo.Api is read here, so an unknown id or one registered as another kind throws at
        // this point and no request is sent.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api ,objectApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        // Unlike SendBaseApiRequest, the HTTP method comes from the instance rather than from the
        // registered info.
        req.SetMethodType(objectApiInst.ApiMethod);
        if (objectApiInst.FieldDic != null) {
            foreach (var item in objectApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        if (objectApiInst.HeaderDic != null) {
            foreach (var item in objectApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }


        // The reply lambda runs later with the response, so nothing from the parse is available
        // when this method returns.
        req.Send();

        return req;
    }

    /// <summary>
    /// Same contract as the sync variant, but JSON creation and deserialization run through the
    /// async helpers, and the callback fires from their completion.
    /// </summary>
    public static SimpleHttpReq SendObjectApiRequestAsyncParse(ObjectApiInstance objectApiInst, ObjectApiCallback callback)
    {
        // The tag is taken before the lookup, matching the other senders.
        int reqTag = _ReqId;

        ObjectApiInfo apiInfo = GetObjectApiInfo(objectApiInst.ApiId);

        // Same outer contract as the sync variant: transport failures are forwarded unchanged, and
        // all later failures become FailedForNetwork.
        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                callback( result, null, id); 
                return;
            }

            // AsyncCreate reports a parse failure through the success flag instead of an
            // exception, so it is checked before the node is used.
            JSONObject.AsyncCreate(res.DataAsText, (success, objectDataJson) => {
                if (!success) {
                    callback( SimpleHttpResult.FailedForNetwork, null, id);
                    return;
                }

                try {
                    // The key descent itself runs synchronously inside the AsyncCreate callback,
                    // under its own try.
                    objectDataJson = objectDataJson["data"];
                    if (apiInfo.ObjectJsonParser != null) {
                        for (int i = 0; i < apiInfo.ObjectJsonParser.Count(); ++i) {
                            objectDataJson = objectDataJson[apiInfo.ObjectJsonParser[i]];
                        }
                    }
                    
                    
                } catch (Exception) {
                    callback( SimpleHttpResult.FailedForNetwork , null, id);
                    return;
                }

                // VideoInfo, ImageInfo and ContentInfo are handled here; with HelperType set to any
                // other type no branch runs and the caller's callback is never invoked.
                if (apiInfo.HelperType != null) {
                    ContentInfo contentInfo = null;

                   

                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        // Each typed branch logs the Api path on failure and reports
                        // FailedForNetwork with a null object.
                        FastJson.AsyncDeserializeJson<VideoInfo>(objectDataJson, (deserializeSuccess, videoInfo) => {
                            // A null result is treated as failure even when deserialization
                            // reports success.
                            if (!deserializeSuccess || videoInfo == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }
                            // contentInfo is the local declared above, written from inside this
                            // lambda after deserialization finishes.
                            contentInfo = DummyContentConvertor.DummyConvertToContentInfo(videoInfo);


                            // The deep copy is taken when the reply is handled, so it reflects the
                            // instance as it is then, including the headers added before sending.
                            object processedObject = WarpContentInfoToProcessedContentInfoForObjectApi(objectApiInst, contentInfo);

                            callback( SimpleHttpResult.Success, processedObject, id);
                        });
                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        FastJson.AsyncDeserializeJson<ImageInfo>(objectDataJson, (deserializeSuccess, imageInfo) => {
                            if (!deserializeSuccess || imageInfo == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }
                            contentInfo = DummyContentConvertor.DummyConvertToContentInfo(imageInfo);


                            object processedObject = WarpContentInfoToProcessedContentInfoForObjectApi(objectApiInst, contentInfo);

                            callback( SimpleHttpResult.Success, processedObject, id);
                        });
                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {
                        FastJson.AsyncDeserializeJson<ContentInfo>(objectDataJson, (deserializeSuccess, rawInfo) => {
                            if (!deserializeSuccess || rawInfo == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }
                            contentInfo = DummyContentConvertor.DummyConvertToContentInfo(rawInfo);


                            object processedObject = WarpContentInfoToProcessedContentInfoForObjectApi(objectApiInst, contentInfo);

                            callback( SimpleHttpResult.Success, processedObject, id);
                        });
                    }
                } else {

                    // Run-time-typed overload; it is used when there is no HelperType, and the
                    // plain deserialized object is passed to the caller unwrapped.
                    FastJson.AsyncDeserializeJson(objectDataJson, apiInfo.DataTargetType, (deserializeSuccess, dataObject) => {

                        if (!deserializeSuccess || dataObject == null) {
                            BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                            callback( SimpleHttpResult.FailedForNetwork, null, id);
                            return;
                        }

                        // Success is only reported when deserialization succeeded and produced a
                        // non-null object.
                        callback( SimpleHttpResult.Success, dataObject, id);
                    });
                }
            });
        };

        TryAddUserToken(objectApiInst);
        TryAddUserAgentAndSessionId(objectApiInst);

        // As in the sync variant, an unknown or mismatched id throws here through apiInfo.Api
        // before anything is sent.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api, objectApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        // Method, fields and headers are copied in the same order as in the sync variant.
        req.SetMethodType(objectApiInst.ApiMethod);
        if (objectApiInst.FieldDic != null) {
            foreach (var item in objectApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        if (objectApiInst.HeaderDic != null) {
            foreach (var item in objectApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }


        req.Send();

        return req;
    }

    /// <summary>
    /// Each wrapper stores a deep copy of the request instance so later changes to the caller's
    /// instance do not alter the recorded source.
    /// </summary>
    private static ProcessedContentInfo WarpContentInfoToProcessedContentInfoForObjectApi(ObjectApiInstance objectApiInst, ContentInfo contentInfo)
    {
        ProcessedContentInfo processedContentInfo = new ProcessedContentInfo();

        // Content may be null; this method does not check it.
        processedContentInfo.Content = contentInfo;

        // ContentSourceObjectApi records which object request produced the content, through the
        // copied instance.
        ContentSourceObjectApi contentSource = new ContentSourceObjectApi();
        contentSource.ObjectApiInstance = ObjectApiInstance.ObjectApiInstanceDeepCopy(objectApiInst);
        processedContentInfo.ContentSource = contentSource;

        return processedContentInfo;
    }

    /// <summary>
    /// List variant: the located JSON node must be an array. With ListJsonSubParser set, each
    /// element is replaced by the node reached through those keys, for example elements
    /// {"video":{...}} with ["video"] become a flat array of the inner objects.
    /// </summary>
    public static SimpleHttpReq SendListApiRequestSyncParse(ListApiInstance listApiInst, ListApiCallback callback)
    {
        // The tag is taken first, as in every sender.
        int reqTag = _ReqId;

        // A null result for an unknown or mismatched id surfaces as an exception at the URL build
        // below.
        ListApiInfo apiInfo = GetListApiInfo(listApiInst.ApiId);

        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                // Transport failures reach the caller with a null list and the original result
                // code.
                callback( result, null, id); 
                return;
            }

            JSONObject listDataJson = null;
            try {
                // Reading, descent and rebuild share one try, so a failure in any of them becomes
                // FailedForNetwork.
                listDataJson = JSONObject.Create(res.DataAsText, -2, false, false);
                // The list payload is always reached from the root "data" node; ListJsonParser
                // keys then descend from there in order.
                listDataJson = listDataJson["data"];
            

                // With a null ListJsonParser the "data" node itself must be the array.
                if (apiInfo.ListJsonParser != null) {
                    for (int i = 0; i < apiInfo.ListJsonParser.Count(); ++i) {
                        listDataJson = listDataJson[apiInfo.ListJsonParser[i]];
                    }
                }

                if (apiInfo.ListJsonSubParser != null) {
                    // The rebuilt array is filled from the inner nodes and then replaces
                    // listDataJson for deserialization.
                    JSONObject jsonCopyForRebuild = JSONObject.arr;

                    // The element count is read once before the loop; the rebuilt array keeps the
                    // original order and length.
                    for (int j = 0, k = listDataJson.Count; j < k; ++j) {
                        JSONObject childItemJson = listDataJson[j];
                        // Example: ListJsonSubParser ["a", "b"] turns an element {"a":{"b":X}}
                        // into X, applied to every element in turn.
                        for (int i = 0; i < apiInfo.ListJsonSubParser.Count(); ++i) {
                            childItemJson = childItemJson[apiInfo.ListJsonSubParser[i]];
                        }
                        jsonCopyForRebuild.Add(childItemJson);
                    }
                    listDataJson = jsonCopyForRebuild;
                }
            } catch (Exception) {
                callback( SimpleHttpResult.FailedForNetwork , null, id);
                return;
            }
           
            object listDataObject = null;
            try {
                if (apiInfo.HelperType != null) {
                    List<ContentInfo> contentInfoList = null;

                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        List<VideoInfo> videoInfoList = FastJson.Deserialize<List<VideoInfo>>(listDataJson);
                        // Converts the whole list at once; the converted list is what gets wrapped
                        // below.
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(videoInfoList);

                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        List<ImageInfo> imageInfoList = FastJson.Deserialize<List<ImageInfo>>(listDataJson);
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(imageInfoList);

                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {
                        List<ContentInfo> rawInfoList = FastJson.Deserialize<List<ContentInfo>>(listDataJson);
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(rawInfoList);
                    }

                    // If HelperType matched none of the three types, contentInfoList is still null
                    // here; the wrapper then throws on Count and the catch below reports
                    // FailedForNetwork.
                    listDataObject = WarpContentInfoToProcessedContentInfoForListApi(listApiInst, contentInfoList);

                } else {
                    // Without a helper type the reply becomes List<DataTargetType>, built by
                    // reflection because the element type is only known at run time.
                    Type listGenericType = typeof(List<>);
                    // Example: DataTargetType Foo gives List<Foo>; this call is inside the try, so
                    // a failure here is also reported as FailedForNetwork.
                    listGenericType = listGenericType.MakeGenericType(apiInfo.DataTargetType);

                    listDataObject = FastJson.Deserialize(listDataJson, listGenericType);
                }
            } catch (Exception) {

                callback( SimpleHttpResult.FailedForNetwork , null, id);
                return;
            }


            // Reached only after both tries finish without throwing.
            callback( SimpleHttpResult.Success, listDataObject, id);

        };

        TryAddUserToken(listApiInst);
        TryAddUserAgentAndSessionId(listApiInst);

        // The URL is built from the list info's Api path and the instance's format values.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api , listApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        // The HTTP method is taken from the instance, as in the other list and object senders.
        req.SetMethodType(listApiInst.ApiMethod);
        if (listApiInst.FieldDic != null) {
            foreach (var item in listApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        if (listApiInst.HeaderDic != null) {
            foreach (var item in listApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }


        req.Send();

        return req;
    }


    /// <summary>
    /// Async list variant. As with the object variant, any HelperType that matches none of the
    /// three branches leaves the callback uncalled.
    /// </summary>
    public static SimpleHttpReq SendListApiRequestAsyncParse(ListApiInstance listApiInst, ListApiCallback callback)
    {
        // The tag is taken first, as in every sender.
        int reqTag = _ReqId;

        ListApiInfo apiInfo = GetListApiInfo(listApiInst.ApiId);

        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                callback( result, null, id); 
                return;
            }

            // AsyncCreate's success flag covers JSON parsing; the descent below has its own try.
            JSONObject.AsyncCreate(res.DataAsText, (success, listDataJson) => {

                if (!success) {
                    callback( SimpleHttpResult.FailedForNetwork, null, id);
                    return;
                }
                
                try {
                    listDataJson = listDataJson["data"];
                    if (apiInfo.ListJsonParser != null) {
                        for (int i = 0; i < apiInfo.ListJsonParser.Count(); ++i) {
                            listDataJson = listDataJson[apiInfo.ListJsonParser[i]];
                        }
                    }

                    // The same element rebuild as the sync list variant, done inside the
                    // AsyncCreate callback.
                    if (apiInfo.ListJsonSubParser != null ) {
                        JSONObject jsonCopyForRebuild = JSONObject.arr;

                        for (int j = 0, k = listDataJson.Count; j < k; ++j) {
                            JSONObject childItemJson = listDataJson[j];
                            for (int i = 0; i < apiInfo.ListJsonSubParser.Count(); ++i) {
                                childItemJson = childItemJson[apiInfo.ListJsonSubParser[i]];
                            }
                            jsonCopyForRebuild.Add(childItemJson);
                        }
                        listDataJson = jsonCopyForRebuild;
                    }
                    
                } catch (Exception) {
                    callback( SimpleHttpResult.FailedForNetwork , null, id);
                    return;
                }

                if (apiInfo.HelperType != null) {
                    List<ContentInfo> contentInfoList = null;

                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        // Null or failed deserialization is logged with the Api path and reported
                        // as FailedForNetwork.
                        FastJson.AsyncDeserializeJson<List<VideoInfo>>(listDataJson, (deserializeSuccess, videoInfoList) => {
                            if (!deserializeSuccess || videoInfoList == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }

                            // The converted list is wrapped below, giving each element its own
                            // deep copy of the request.
                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(videoInfoList);

                            // The wrap runs inside the deserializer callback, so the copies
                            // reflect the instance at reply time.
                            object listDataObject = WarpContentInfoToProcessedContentInfoForListApi(listApiInst, contentInfoList);

                            callback( SimpleHttpResult.Success, listDataObject, id);
                        });
                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        FastJson.AsyncDeserializeJson<List<ImageInfo>>(listDataJson, (deserializeSuccess, imageInfoList) => {
                            if (!deserializeSuccess || imageInfoList == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }
                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(imageInfoList);

                            object listDataObject = WarpContentInfoToProcessedContentInfoForListApi(listApiInst, contentInfoList);
                            callback( SimpleHttpResult.Success, listDataObject, id);
                        });

                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {                 
                        FastJson.AsyncDeserializeJson<List<ContentInfo>>(listDataJson, (deserializeSuccess, rawContentInfoList) => {
                            if (!deserializeSuccess || rawContentInfoList == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id);
                                return;
                            }
                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(rawContentInfoList);

                            object listDataObject = WarpContentInfoToProcessedContentInfoForListApi(listApiInst, contentInfoList);
                            callback( SimpleHttpResult.Success, listDataObject, id);
                        });
                    }

                } else {

                    // Example: DataTargetType Foo gives List<Foo>, the type passed to the async
                    // deserializer below.
                    Type listGenericType = typeof(List<>);
                    listGenericType = listGenericType.MakeGenericType(apiInfo.DataTargetType);


                    // The deserialized list is passed to the caller as is, without wrapping, when
                    // it is non-null.
                    FastJson.AsyncDeserializeJson(listDataJson, listGenericType, (deserializeSuccess, listDataObject) => {

                        if (!deserializeSuccess || listDataObject == null) {
                            BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                            callback( SimpleHttpResult.FailedForNetwork, null, id);
                            return;
                        }

                        callback( SimpleHttpResult.Success, listDataObject, id);
                    });
                }
               
            });

        };

        // Header helpers run before the URL is built, as in every sender.
        TryAddUserToken(listApiInst);
        TryAddUserAgentAndSessionId(listApiInst);

        // An unknown or mismatched id throws here through apiInfo.Api.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api, listApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        req.SetMethodType(listApiInst.ApiMethod);
        if (listApiInst.FieldDic != null) {
            foreach (var item in listApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        if (listApiInst.HeaderDic != null) {
            foreach (var item in listApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }


        req.Send();

        return req;
    }

    /// <summary>
    /// Every element gets its own deep copy of the request, so N items produce N copies.
    /// </summary>
    private static List<ProcessedContentInfo> WarpContentInfoToProcessedContentInfoForListApi(ListApiInstance listApiInst, List<ContentInfo> contentInfoList)
    {
        // A new list is returned on each call; for an empty input it is empty.
        List<ProcessedContentInfo> resultList = new List<ProcessedContentInfo>();

        // Throws on a null list; the callers only pass lists from a conversion that succeeded.
        for (int i = 0, count = contentInfoList.Count; i < count; ++i) {
            ProcessedContentInfo processedContentInfo = new ProcessedContentInfo();

            // Items keep the order of the converted list.
            processedContentInfo.Content = contentInfoList[i];

            // ContentSourceListApi records the list request that produced each item through the
            // copied instance.
            ContentSourceListApi contentSource = new ContentSourceListApi();
            contentSource.ListApiInstance = ListApiInstance.ListApiInstanceDeepCopy(listApiInst);
            processedContentInfo.ContentSource = contentSource;

            resultList.Add(processedContentInfo);
        }

        return resultList;
    }

    /// <summary>
    /// Paginated variant. The "pagination" block is read from the reply root before descending into
    /// "data", and it is also stored on the instance in CallbackOutPagination.
    /// </summary>
    public static SimpleHttpReq SendPaginatedListApiRequestSyncParse(PaginatedListApiInstance paginatedListApiInst, PaginatedListApiCallback callback)
    {
        // The tag is taken first, as in every sender.
        int reqTag = _ReqId;

        // An unknown or mismatched id gives null here and throws at the URL build below.
        PaginatedListApiInfo apiInfo = GetPaginatedListApiInfo(paginatedListApiInst.ApiId);

        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                // The fourth argument, pagination, is null on this path.
                callback( result, null, id, null);
                return;
            }

            JSONObject listDataJson = null;
            Pagination pagination = null;
            try {
                listDataJson = JSONObject.Create(res.DataAsText, -2, false, false);
                // "pagination" is read from the reply root, beside "data", before listDataJson is
                // narrowed to the data node.
                JSONObject paginationJson = listDataJson["pagination"];
                // Inside the same try as the data descent, so a reply whose pagination block
                // cannot be read fails as a whole with FailedForNetwork.
                pagination = FastJson.Deserialize<Pagination>(paginationJson);
                // Stored before the data is parsed, so the instance holds this page's pagination
                // even when the data parse later fails.
                paginatedListApiInst.CallbackOutPagination = pagination;
                listDataJson = listDataJson["data"];
                

                // ListJsonParser keys descend from "data" in order; a null parser means "data" is
                // the array.
                if (apiInfo.ListJsonParser != null) {
                    for (int i = 0; i < apiInfo.ListJsonParser.Count(); ++i) {
                        listDataJson = listDataJson[apiInfo.ListJsonParser[i]];
                    }
                }

                if (apiInfo.ListJsonSubParser != null) {
                    JSONObject jsonCopyForRebuild = JSONObject.arr;

                    // Each element is replaced by the node reached through ListJsonSubParser,
                    // keeping order and length.
                    for (int j = 0, k = listDataJson.Count; j < k; ++j) {
                        JSONObject childItemJson = listDataJson[j];
                        for (int i = 0; i < apiInfo.ListJsonSubParser.Count(); ++i) {
                            childItemJson = childItemJson[apiInfo.ListJsonSubParser[i]];
                        }
                        jsonCopyForRebuild.Add(childItemJson);
                    }
                    listDataJson = jsonCopyForRebuild;
                }
                
                
            } catch (Exception) {
                callback( SimpleHttpResult.FailedForNetwork , null, id, null);
                return;
            }
            
            object listDataObject = null;
            try {
                if (apiInfo.HelperType != null) {
                    // Stays null if HelperType matches none of the three branches, and then Count
                    // below throws into the catch.
                    List<ContentInfo> contentInfoList = null;
                    
                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        List<VideoInfo> videoInfoList = FastJson.Deserialize<List<VideoInfo>>(listDataJson);
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(videoInfoList);
                        
                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        List<ImageInfo> imageInfoList = FastJson.Deserialize<List<ImageInfo>>(listDataJson);
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(imageInfoList);
                        
                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {
                        List<ContentInfo> rawInfoList = FastJson.Deserialize<List<ContentInfo>>(listDataJson);
                        contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(rawInfoList);
                    }
                    
                    // This inline loop builds the same result as
                    // WarpContentInfoToProcessedContentInfoForPaginatedListApi.
                    List<ProcessedContentInfo> resultList = new List<ProcessedContentInfo>();
                    
                    for (int i = 0, count = contentInfoList.Count; i < count; ++i) {
                        ProcessedContentInfo processedContentInfo = new ProcessedContentInfo();
                        
                        processedContentInfo.Content = contentInfoList[i];
                        
                        ContentSourcePaginatedListApi contentSource = new ContentSourcePaginatedListApi();
                        // IndexInPage is the zero-based position within this page; together with
                        // the copied Page and Per it locates the item in the full result.
                        contentSource.IndexInPage = i;
                        // Each item gets its own deep copy; a page of 20 items makes 20 copies.
                        contentSource.PaginatedListApi = PaginatedListApiInstance.PaginatedListApiInstanceDeepCopy(paginatedListApiInst);
                        processedContentInfo.ContentSource = contentSource;
                        
                        resultList.Add(processedContentInfo);
                    }
                    
                    // The wrapped list is what the caller receives, together with the parsed
                    // pagination.
                    listDataObject = resultList;
                    
                } else {
                    Type listGenericType = typeof(List<>);
                    listGenericType = listGenericType.MakeGenericType(apiInfo.DataTargetType);
                    
                    // Example: DataTargetType Foo gives a List<Foo>, returned to the caller
                    // unwrapped.
                    listDataObject = FastJson.Deserialize(listDataJson, listGenericType);
                }
            } catch (Exception) {
                
                callback( SimpleHttpResult.FailedForNetwork , null, id, null);
                return;
            }
            
            
            // Success carries both the list and the same pagination object stored on the instance.
            callback( SimpleHttpResult.Success, listDataObject, id, pagination);
        };


        TryAddUserToken(paginatedListApiInst);
        TryAddUserAgentAndSessionId(paginatedListApiInst);

        // An unknown or mismatched id throws here through apiInfo.Api, after the tag is taken.
        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api , paginatedListApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        // The sync paginated sender always uses GET, whatever method the instance holds; the async
        // one uses the instance's method.
        req.SetMethodType( HTTPMethods.Get );
        // page and per are added before the caller's fields, so a caller field with the same name
        // is added after them.
        req.AddField("page", paginatedListApiInst.Page.ToString() );
        // page and per are sent as the decimal strings of the instance's values, for example Page
        // 2 and Per 20 give "2" and "20".
        req.AddField("per", paginatedListApiInst.Per.ToString() );
        // Caller fields follow page and per in enumeration order.
        if (paginatedListApiInst.FieldDic != null) {
            foreach (var item in paginatedListApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        // A null HeaderDic adds no headers to the request.
        if (paginatedListApiInst.HeaderDic != null) {
            foreach (var item in paginatedListApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }

        req.Send();

        return req;
    }

    /// <summary>
    /// Async paginated sender: same reply layout as the sync variant, with a shortcut that returns
    /// an empty list without deserializing when the located array is empty.
    /// </summary>
    public static SimpleHttpReq SendPaginatedListApiRequestAsyncParse(PaginatedListApiInstance paginatedListApiInst, PaginatedListApiCallback callback)
    {
        // The tag is taken first, as in every sender.
        int reqTag = _ReqId;

        PaginatedListApiInfo apiInfo = GetPaginatedListApiInfo(paginatedListApiInst.ApiId);

        SimpleHttpCallback reqCallback = ( result, res, id ) => {
            //请求失败回调
            if (result != SimpleHttpResult.Success) {
                // Pagination is null on every failure path; it is only non-null together with
                // Success.
                callback( result, null, id, null); 
                return;
            }

            // JSON parsing reports failure through the success flag, checked before any node is
            // read.
            JSONObject.AsyncCreate(res.DataAsText, (success, listDataJson) => {

                if (!success) {
                    callback( SimpleHttpResult.FailedForNetwork, null, id, null);
                    return;
                }

                // Declared outside the try so the empty-page shortcuts and the success callbacks
                // below can return it.
                Pagination pagination = null;

                try {
                    //先获取pagination
                    JSONObject paginationJson = listDataJson["pagination"];
                    // Deserialized synchronously inside the try; a failure here fails the whole
                    // reply.
                    pagination = FastJson.Deserialize<Pagination>(paginationJson);
                    // Stored on the instance before the data is read, as in the sync variant, so
                    // it is set even when the data parse fails later.
                    paginatedListApiInst.CallbackOutPagination = pagination;

                    // From here listDataJson is the "data" node and then the node reached through
                    // ListJsonParser.
                    listDataJson = listDataJson["data"];
                    if (apiInfo.ListJsonParser != null) {
                        for (int i = 0; i < apiInfo.ListJsonParser.Count(); ++i) {
                            listDataJson = listDataJson[apiInfo.ListJsonParser[i]];
                        }
                    }

                    // The same element rebuild through ListJsonSubParser as the other list
                    // senders.
                    if (apiInfo.ListJsonSubParser != null) {
                        JSONObject jsonCopyForRebuild = JSONObject.arr;

                        for (int j = 0, k = listDataJson.Count; j < k; ++j) {
                            JSONObject childItemJson = listDataJson[j];
                            for (int i = 0; i < apiInfo.ListJsonSubParser.Count(); ++i) {
                                childItemJson = childItemJson[apiInfo.ListJsonSubParser[i]];
                            }
                            jsonCopyForRebuild.Add(childItemJson);
                        }
                        listDataJson = jsonCopyForRebuild;
                    }

                } catch (Exception) {
                    callback( SimpleHttpResult.FailedForNetwork , null, id, null);
                    return;
                }

                if (apiInfo.HelperType != null) {
                    List<ContentInfo> contentInfoList = null;

                    if (apiInfo.HelperType == typeof(VideoInfo)) {
                        
                        //处理空结果问题
                        if (listDataJson.Count == 0) {
                            
                            callback(SimpleHttpResult.Success, new List<ProcessedContentInfo>(), id, pagination);
                            return;
                        }
                        
                        // Only non-empty arrays reach the async deserializer.
                        FastJson.AsyncDeserializeJson<List<VideoInfo>>(listDataJson, (deserializeSuccess, videoInfoList) => {

                            if (!deserializeSuccess || videoInfoList == null) {
                                // On failure the pagination argument is null even though the
                                // pagination was parsed and stored on the instance.
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.ApiId);
                                callback( SimpleHttpResult.FailedForNetwork, null, id, null);
                                return;
                            }
                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(videoInfoList);

                            // Each item is wrapped with its page index and its own deep copy of
                            // the paginated instance.
                            object listDataObject = WarpContentInfoToProcessedContentInfoForPaginatedListApi(paginatedListApiInst, contentInfoList);

                            // The same pagination object that was stored on the instance is passed
                            // with the list.
                            callback(SimpleHttpResult.Success, listDataObject, id, pagination);
                        });
                    } else if (apiInfo.HelperType == typeof(ImageInfo)) {
                        
                        //处理空结果问题
                        if (listDataJson.Count == 0) {
                            
                            callback(SimpleHttpResult.Success, new List<ProcessedContentInfo>(), id, pagination);
                            return;
                        }

                        // A null or failed result is logged and reported as FailedForNetwork with
                        // null pagination.
                        FastJson.AsyncDeserializeJson<List<ImageInfo>>(listDataJson, (deserializeSuccess, imageInfoList) => {

                            if (!deserializeSuccess || imageInfoList == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id, null);
                                return;
                            }

                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(imageInfoList);
                            
                            // Each item is wrapped with its page index and its own copy of the
                            // request.
                            object listDataObject = WarpContentInfoToProcessedContentInfoForPaginatedListApi(paginatedListApiInst, contentInfoList);

                            callback(SimpleHttpResult.Success, listDataObject, id, pagination);
                        });

                    } else if (apiInfo.HelperType == typeof(ContentInfo)) {
                        
                        //处理空结果问题
                        if (listDataJson.Count == 0) {
                            
                            callback(SimpleHttpResult.Success, new List<ProcessedContentInfo>(), id, pagination);
                            return;
                        }
                        
                        
                        FastJson.AsyncDeserializeJson<List<ContentInfo>>(listDataJson, (deserializeSuccess, rawContentInfoList) => {
                            if (!deserializeSuccess || rawContentInfoList == null) {
                                BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                                callback( SimpleHttpResult.FailedForNetwork, null, id, null);
                                return;
                            }
                            contentInfoList = DummyContentConvertor.DummyConvertToContentInfoList(rawContentInfoList);

                            // Each item is wrapped with its page index and its own copy of the
                            // request.
                            object listDataObject = WarpContentInfoToProcessedContentInfoForPaginatedListApi(paginatedListApiInst, contentInfoList);

                            callback(SimpleHttpResult.Success, listDataObject, id, pagination);
                        });
                    }

                } else {

                    Type listGenericType = typeof(List<>);
                    // Built before the empty check, so the empty shortcut can create an instance
                    // of the exact list type.
                    listGenericType = listGenericType.MakeGenericType(apiInfo.DataTargetType);

                    //处理空结果问题
                    if (listDataJson.Count == 0) {
                        
                        // The empty case builds an empty List<DataTargetType> so the caller still
                        // gets the expected list type rather than null.
                        callback(SimpleHttpResult.Success, Activator.CreateInstance(listGenericType), id, pagination);
                        return;
                    }
                    

                    // For non-empty arrays the deserialized list is passed on unwrapped when it is
                    // non-null.
                    FastJson.AsyncDeserializeJson(listDataJson, listGenericType, (deserializeSuccess, listDataObject) => {

                        if (!deserializeSuccess || listDataObject == null) {
                            BelnoRex.LogError(" parse to target data list failed ..." + apiInfo.Api);
                            callback( SimpleHttpResult.FailedForNetwork, null, id, null);
                            return;
                        }
                        
                        callback(SimpleHttpResult.Success, listDataObject, id, pagination);
                    });
                }

            });

        };

        TryAddUserToken(paginatedListApiInst);
        TryAddUserAgentAndSessionId(paginatedListApiInst);

        SimpleHttpReq req = new SimpleHttpReq(GetFullFormatedUrlString(apiInfo.Api, paginatedListApiInst.ApiFormatList).ToUrl(), reqCallback, reqTag);

        // Unlike the sync paginated sender, the method comes from the instance.
        req.SetMethodType(paginatedListApiInst.ApiMethod);

        // page and per are added ahead of the caller fields, as in the sync variant.
        req.AddField("page", paginatedListApiInst.Page.ToString() );
        req.AddField("per", paginatedListApiInst.Per.ToString() );
        if (paginatedListApiInst.FieldDic != null) {
            foreach (var item in paginatedListApiInst.FieldDic) {
                req.AddField(item.Key, item.Value);
            }
        }
        if (paginatedListApiInst.HeaderDic != null) {
            foreach (var item in paginatedListApiInst.HeaderDic) {
                req.AddHeader(item.Key, item.Value);
            }
        }

        // The reply is handled later through reqCallback; the returned req carries reqTag.
        req.Send();

        return req;
    }

    /// <summary>
    /// Same wrapping as the list variant, but each item also records its zero-based index within
    /// the page.
    /// </summary>
    private static List<ProcessedContentInfo> WarpContentInfoToProcessedContentInfoForPaginatedListApi(PaginatedListApiInstance paginatedListApiInst, List<ContentInfo> contentInfoList)
    {
        // A new list is returned on each call; it is empty for an empty input.
        List<ProcessedContentInfo> resultList = new List<ProcessedContentInfo>();
        
        for (int i = 0, count = contentInfoList.Count; i < count; ++i) {
            ProcessedContentInfo processedContentInfo = new ProcessedContentInfo();
            
            processedContentInfo.Content = contentInfoList[i];
            
            ContentSourcePaginatedListApi contentSource = new ContentSourcePaginatedListApi();
            // Example: a page of three items gets IndexInPage 0, 1 and 2, each with its own copy
            // of the request.
            contentSource.IndexInPage = i;
            contentSource.PaginatedListApi = PaginatedListApiInstance.PaginatedListApiInstanceDeepCopy(paginatedListApiInst);
            processedContentInfo.ContentSource = contentSource;
            
            resultList.Add(processedContentInfo);
        }
        
        return resultList;
    }

    /// <summary>
    /// Returns false and logs when the id is unknown, a required field or header key is missing, or
    /// the placeholder count differs from RequiredFormatCount.
    /// </summary>
    private static bool BasicCheckApiValid(BaseApiInstance baseApiInst, BaseApiInfo baseApiInfo)
    {
        // A null info covers both an unknown id and a kind mismatch from the typed lookups; either
        // is logged with the id and gives false.
        if (baseApiInfo == null)      {
            BelnoRex.LogError(" strange Api : " + baseApiInst.ApiId);

            return false;
        }

        //检查是否有足够的field
        List<string> lostFieldList = null;
        // A null RequiredField means no fields are required, and the field check passes.
        if (baseApiInfo.RequiredField != null) {
            // Start from all required names and remove each key that is supplied; whatever is left
            // is missing. Extra supplied keys are ignored.
            lostFieldList = baseApiInfo.RequiredField.ToList();
        }
        if (baseApiInst.FieldDic != null) {
            foreach (var item in baseApiInst.FieldDic) {
                if (lostFieldList != null) {
                    // When RequiredField lists a name twice and the key is supplied once, Remove
                    // takes out only one copy, so the check still fails.
                    lostFieldList.Remove(item.Key);
                }
            }
        }

        // Example: RequiredField ["id", "name"] with FieldDic keys {"id"} leaves ["name"], which
        // is logged and gives false.
        if (lostFieldList != null && lostFieldList.Count() != 0) {
            BelnoRex.LogError(" " + baseApiInst.ApiId + " lost some required field : " + lostFieldList.ListToString(", "));

            return false;
        }

        //检查是否有足够的header
        List<string> lostHeaderList = null;
        if (baseApiInfo.RequiredHeader != null) {
            // Headers follow the same rule as fields: a null RequiredHeader means no headers are
            // required.
            lostHeaderList = baseApiInfo.RequiredHeader.ToList();
        }
        if (baseApiInst.HeaderDic != null) {
            foreach (var item in baseApiInst.HeaderDic) {
                if (lostHeaderList != null) {
                    lostHeaderList.Remove(item.Key);
                }
            }
        }

        // Runs only after the field check passed, so at most one kind of missing key is logged per
        // call.
        if (lostHeaderList != null && lostHeaderList.Count() != 0) {
            BelnoRex.LogError(" " + baseApiInst.ApiId + " lost some required header : " + lostHeaderList.ListToString(", "));

            return false;
        }
        
        //检查是否有足够的format
        bool formatEnough = false;
        // A null format list only passes when no placeholders are required; otherwise the count
        // must match exactly, so too many values also fail.
        if (baseApiInst.ApiFormatList == null) {
            // Example: RequiredFormatCount 2 with ApiFormatList ["7"] gives false, and ["7", "3"]
            // gives true.
            if (baseApiInfo.RequiredFormatCount == 0) {
                formatEnough = true;
            }
        } else if (baseApiInst.ApiFormatList.Count == baseApiInfo.RequiredFormatCount ) {
            formatEnough = true;
        }
        
        if (!formatEnough) {
            BelnoRex.LogError(" " + baseApiInst.ApiId + " required format count is strange ...");
            return false;
        }


        // Only key presence and the placeholder count are checked here; the values themselves are
        // not checked.
        return true;
    }

    /// <summary>
    /// The header is only added while a user is logged in; anonymous requests go out without
    /// Authorization.
    /// </summary>
    private static void TryAddUserToken(BaseApiInstance apiInst) {
        // Login state is checked each time a request is sent, so the token used is the one current
        // at send time.
        if( UserModule.IsLogedIn){
            // The value is "Bearer " followed by UserModule.CurrentAccessToken; this method never
            // removes a header, it only adds one.
            apiInst.AddHeader("Authorization", "Bearer " + UserModule.CurrentAccessToken );
        }
    }

    /// <summary>
    /// Runs for every sender whatever the login state, so each request carries
    /// HttpApiModule.AgentString as its User-Agent.
    /// </summary>
    private static void TryAddUserAgentAndSessionId(BaseApiInstance apiInst) {
        // Only the User-Agent header is added here, despite the method name.
        apiInst.AddHeader("User-Agent", HttpApiModule.AgentString);
    }

}
