/*
 * Exercises the HTTP API helpers by hand. Each public method builds a request description (a
 * paginated list, list, object or base instance keyed by an ApiId from HttpApiConst), passes it
 * with a callback to an HttpApiUtils send method, and logs what comes back. The methods share no
 * state except Page and Per, take no arguments and can run in any order. The callbacks check
 * SimpleHttpResult before touching the payload, then cast the untyped list or object to a concrete
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using Google.ProtocolBuffers;

/// <summary>
/// http api module
/// </summary>
public class HttpApiModuleTest : GUITestBase
{

    #region fields

    /// <summary>
    /// Page and Per are read only by Test_GetFeatureByPaginatedListApi; the other paginated tests
    /// pick random values instead.
    /// </summary>
    public int Page = 1;
    public int Per = 10;

    #endregion

    #region method

    /// <summary>
    /// Serializes the whole ApiInfoDic registry to JSON so every registered API description can be
    /// inspected in one log line.
    /// </summary>
    public void Test_PaginatedListApiDicToJson()
    {

        BelnoRex.Log(FastJson.Serialize(HttpApiConst.ApiInfoDic));
    }

    public void Test_DicCopy()
    {
        Dictionary<string,string> dics = null;

        BelnoRex.Log(dics == null);

        // Dictionary's copy constructor throws ArgumentNullException on a null source, so with
        // dics null the first log prints True and the method stops here before the second log.
        Dictionary<string, string> newDics = new Dictionary<string, string>(dics);

        BelnoRex.Log(newDics == null);
    }

    public void Test_GetFeatureByPaginatedListApi()
    {
        var instance = new PaginatedListApiInstance();
        instance.ApiId = HttpApiConst.GET_PREMIUM_VIDEO_BY_PAGE.ApiId;
        // Extra named fields are added alongside the paging values; here an order of latest is
        // sent.
        instance.AddField("order", "latest");
        instance.Page = Page;
        instance.Per = Per;


        // The callback receives the result code, the parsed list as an object, the request id and
        // the pagination. A success whose list is not a List<ProcessedContentInfo> is logged apart
        // from a request failure.
        SimpleHttpReq req = HttpApiUtils.SendPaginatedListApiRequestSyncParse(instance, (result, list, reqId, pagination) =>
        {
            if (result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" SendPaginatedListApi failed ...");
                return;
            }

            var video = list as List<ProcessedContentInfo>;

            if (video == null)
            {
                BelnoRex.Log(" SendPaginatedListApi succeed but list is null ...");
                return;
            }

            BelnoRex.Log(" SendPaginatedListApi success and finished ...");
         
        });

        
    }

    public void Test_MoreVideo()
    {
        ListApiInstance instance = new ListApiInstance();
        instance.ApiId = HttpApiConst.GET_MORE_VIDEO.ApiId;
        // ApiFormatList holds the string values sent with this API id; this endpoint is given one.
        instance.ApiFormatList = new List<string>();
        instance.ApiFormatList.Add("8000");

        HttpApiUtils.SendListApiRequestAsyncParse(instance, (result, listobj, reqId)=>
        {

            BelnoRex.Log(" Test_MoreVideo result : " + result);

            if (result != SimpleHttpResult.Success)
            {

                return;
            }

            List<ProcessedContentInfo> list = listobj as List<ProcessedContentInfo>;

            BelnoRex.Log(" Test_MoreVideo list count : " + list.Count);


        });

    }

    public void Test_TestLeaderBoardApi()
    {
        PaginatedListApiInstance instance = new PaginatedListApiInstance();
        instance.ApiId = HttpApiConst.GET_LEADERBOARD_VIDEO_BY_PAGE.ApiId;
        // UnityEngine.Random.Range with ints excludes the upper bound, so Page falls in 1..20 and
        // Per in 1..5. The log below records the pair so it can be compared with the logged
        // pagination.
        instance.Page = Random.Range(1, 21);
        instance.Per = Random.Range(1, 6);

        BelnoRex.Log("page : " + instance.Page + " per : " + instance.Per);

        HttpApiUtils.SendPaginatedListApiRequestAsyncParse(instance, (result, list, reqId, pagination)=>
        {
            BelnoRex.Log(pagination.ToDebugString());
        });
    }

    public void Test_NormalPaginatedListApiInstance()
    {
        PaginatedListApiInstance instance = new PaginatedListApiInstance();
        instance.ApiId = HttpApiConst.GET_FEATURED_VIDEO_BY_PAGE.ApiId;
        // This uses the same random paging as the leaderboard test, pointed at the featured list.
        instance.Page = Random.Range(1, 21);
        instance.Per = Random.Range(1, 6);

        BelnoRex.Log("page : " + instance.Page + " per : " + instance.Per);

        HttpApiUtils.SendPaginatedListApiRequestAsyncParse(instance, (result, list, reqId, pagination) =>
        {
            BelnoRex.Log(pagination.ToDebugString());
        });
    }

    public void Test_GuessGeolocation()
    {
        ObjectApiInstance instance = new ObjectApiInstance();
        instance.ApiId = HttpApiConst.GET_GEOLOCATION.ApiId;

        // On success the parsed object is cast to ApiDataGeolocation. A null after the cast means
        // the payload did not parse into that type, and it is reported apart from a request
        // failure.
        HttpApiUtils.SendObjectApiRequestAsyncParse(instance, (result, targetObject, reqId)=>
        {
            if (result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" guess geolocation req failed ... ");
                return;
            }

            var obj = targetObject as ApiDataGeolocation;

            if (obj == null)
            {
                BelnoRex.Log(" guess geolocation req success but target parse to ApiDataGeolocation faield ... ");
                return;
            }


            // Re-serializing the typed object shows which fields the parse filled.
            BelnoRex.Log(FastJson.Serialize(obj));

        });
    }

    public void Test_RefreshToken()
    {
        BaseApiInstance instance = new BaseApiInstance();
        instance.ApiId = HttpApiConst.GET_REFRESH_TOKEN.ApiId;

        // Base requests are not parsed: the callback gets the raw response, and its body is logged
        // as text.
        HttpApiUtils.SendBaseApiRequest(instance, (result, res, reqId)=>
        {
            if (result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" refresh token req failed ... ");
                return;
            }

            BelnoRex.Log(res.DataAsText);

        });

    }

    public void Test_UserByToken()
    {
        BaseApiInstance instance = new BaseApiInstance();
        instance.ApiId = HttpApiConst.GET_USER_TOKEN.ApiId;

        HttpApiUtils.SendBaseApiRequest(instance, (result, res, reqId)=>
        {
            if (result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" refresh token req failed ... ");
                return;
            }

            BelnoRex.Log(res.DataAsText);

        });
    }

    public void Test_AutoLogin()
    {
        BaseApiInstance instance = new BaseApiInstance();
        instance.ApiId = HttpApiConst.GET_USER_TOKEN.ApiId;

        HttpApiUtils.SendBaseApiRequest(instance, (result, res, reqId) =>
        {
            if (result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" refresh token req failed ... ");
                return;
            }

            BelnoRex.Log(res.DataAsText);

        });
    }

    public void Test_GetTexture()
    {
        string url = "https://cdn.media-host.example/cubemap/d4738773b774455baeee1bf6c8e16a25_d_l1_2_2.jpg";
        // The request is built straight from a URL instead of an API id, so it does not go through
        // HttpApiUtils. On success the body is read as a Texture2D.
        SimpleHttpReq req = new SimpleHttpReq(url.ToUrl(), (result, res, redId) =>
            {
                if (result != SimpleHttpResult.Success)
                {
                    return;
                }

                Texture texture = res.DataAsTexture2D;
            }, int.MinValue);

        req.Send(false);
    }


    public void Test_GetContentInfo()
    {
        ObjectApiInstance instance = new ObjectApiInstance();
        instance.ApiId = HttpApiConst.GET_CONTENT_INFO.ApiId;
        instance.ApiFormatList = new List<string>();
        instance.ApiFormatList.Add("UQpD1iwMFuvLNcFL22gJmhZIX_k");

        // Only a failure is logged; a successful result is not inspected.
        HttpApiUtils.SendObjectApiRequestSyncParse(instance, (result, targetObject, reqId)=>
        {
            if(result != SimpleHttpResult.Success)
            {
                BelnoRex.Log(" get content info failed ...");
            }
        });

    }

    public void Test_GetCollectionInfo()
    {
        PaginatedListApiInstance instance = new PaginatedListApiInstance();
        instance.ApiId = HttpApiConst.GET_RECOMMENDED_COLLECTION.ApiId;
  
        HttpApiUtils.SendPaginatedListApiRequestSyncParse(instance, (result, list, reqId, paging)=>
        {
            // The result code is not checked here, so a null list is the only thing that ends the
            // callback early.
            if (list == null)
            {              
                return;   
            }

            List<ProcessedContentInfo> processedContentInfoList = list as List<ProcessedContentInfo>;


            // The first item's Content is read as collection info, so the list must hold at least
            // one element.
            BelnoRex.Log(ContentUtils.EntityAsCollectionInfo(processedContentInfoList[0].Content).content_count);
        });
    }

    #endregion


}
