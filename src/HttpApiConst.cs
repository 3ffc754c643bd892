/*
 * Holds the fixed strings and the API table that the HTTP layer builds requests from. It defines
 * server base addresses with their region keys, header names, request field names with a few
 * accepted values, and one static readonly descriptor per endpoint. Each descriptor gives an id, a
 * relative path, an HTTP method, field names, header names and a placeholder count; list and
 * object descriptors also give result types. ApiInfoDic gathers all descriptors by reflection into
 * one lookup keyed by each descriptor's ApiId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 存储http api的常量和api信息
/// </summary>
public static class HttpApiConst
{
    #region base

    /// <summary>
    /// Each server base address is paired with a key; the three key values are the same strings
    /// that HttpApiModule persists under "rectify_server" and compares to set bStage and bOverSea.
    /// </summary>
    public const string SERVER_STAGE_URL            = "https://stgapi.vrstream.example/";
    public const string SERVER_STAGE_KEY            = "stage";

    public const string SERVER_CHINA_URL            = "https://api.vrstream.example/";
    public const string SERVER_CHINA_KEY            = "china";

    public const string SERVER_OVERSEA_URL          = "https://api.vrstream-global.example/";
    public const string SERVER_OVERSEA_KEY            = "oversea";

    public const string PAGE = "page";
    public const string PER = "per";

    /// <summary>
    /// Header name and its JSON value; POST_SEND_VEER_EVENT lists this header name in its header
    /// array.
    /// </summary>
    public const string C_HEADER_CONTENT_TYPE = "Content-Type";
    public const string C_HEADER_VALUE_CONTENT_TYPE_JSON = "application/json";

    /// <summary>
    /// Custom header names; descriptors refer to them through the header-name array they pass as
    /// their fifth constructor argument.
    /// </summary>
    public const string C_HEADER_LANGUAGE = "x-veer-lang";
    public const string C_HEADER_REGION = "x-veer-region";

    public const string C_HEADER_REGISTRATION_TOKEN = "x-veer-registration-token";
    public const string C_HEADER_SESSION_ID = "x-veer-session-id";

    #endregion


    #region diverse fields

    /// <summary>
    /// Field name for category ordering, followed by its three accepted values;
    /// GET_CATEGORY_VIDEO_BY_PAGE lists this field.
    /// </summary>
    public const string GET_CATEGORY_ORDER = "order";
    public const string GET_CATEGORY_ORDER_LATEST = "latest";
    public const string GET_CATEGORY_ORDER_HEATEST = "heatest";
    public const string GET_CATEGORY_ORDER_OVERALL = "overall";

    public const string GET_COLLECTION_CONTENT_SAFEID = "safeID";

    /// <summary>
    /// Tag search sends its query under "keyword", while video, collection and user search all
    /// share "q".
    /// </summary>
    public const string GET_SEARCH_TAG_FIELD_QUERY = "keyword";
    public const string GET_SEARCH_VIDEO_FIELD_QUERY = "q";
    public const string GET_SEARCH_COLLECTION_FIELD_QUERY = "q";
    public const string GET_SEARCH_USER_FIELD_QUERY = "q";


    /// <summary>
    /// Read-only static property rather than a const, so it returns C_HEADER_LANGUAGE when read;
    /// GET_SEARCH_HOT_WORD and POST_SEND_VEER_EVENT both use it in their header arrays.
    /// </summary>
    public static string GET_SEARCH_HOT_WORD_HEADER_LANGUAGE { get { return C_HEADER_LANGUAGE; } }

    public const string GET_USER_UPLOADED_CONTENT_FIELD_USERNAME = "username";

    public const string POST_USER_FOLLOW_FIELD_USERID = "following_user_id";

    public const string POST_LOGIN_FIELD_IDENTIFIER = "identifier";
    public const string POST_LOGIN_FIELD_PASSWORD = "password";

    public const string POST_QUICK_EMAIL_SIGNUP_FIELD_EMAIL = "email";
    public const string POST_QUICK_EMAIL_SIGNUP_FIELD_PASSWORD = "password";

    public const string POST_RESET_PASSWORD_INSTRUCTION_FIELD_EMAIl = "email";

    public const string POST_HEART_BEAT_FIELD_SESSIONID = "session_id";

    /// <summary>
    /// Aliases for two shared header names; POST_SEND_VEER_EVENT_LANGUAGE yields the same string as
    /// GET_SEARCH_HOT_WORD_HEADER_LANGUAGE, so either works in a header array.
    /// </summary>
    public static string POST_SEND_VEER_EVENT_CONTENT_TYPE { get { return C_HEADER_CONTENT_TYPE; } }
    public static string POST_SEND_VEER_EVENT_LANGUAGE { get { return C_HEADER_LANGUAGE; } }

    public const string PUT_CONTENT_LIKE_SAFE_ID = "like";

    public const string DELETE_CONTENT_LIKE_SAFE_ID = "deletelike";


    public const string GET_ASSETS_FIELD_ASSETS_IDS = "ids";

    #endregion


    #region  http apis

    /// <summary>
    /// Registry of every endpoint descriptor in this class, keyed by ApiId, built on the first read
    /// and returned from the cache after that. Lookups must use the ApiId string, not the field
    /// name: GET_USER_FULL is stored under "GET_USER", POST_LOGIN under "LOGIN", and
    /// PUT_CONTENT_LIKE under "CONENT_LIKE".
    /// </summary>
    public static Dictionary<string, BaseApiInfo> ApiInfoDic
    {
        get
        {
            // Built only once; later reads skip the reflection scan and return the same dictionary
            // instance.
            if (_ApiInfoDic == null)
            {
                _ApiInfoDic = new Dictionary<string, BaseApiInfo>();

                // GetFields() without binding flags returns public fields only, so this scan sees
                // the public const strings and the public descriptors, and never sees the private
                // cache field.
                foreach (FieldInfo fieldInfo in typeof(HttpApiConst).GetFields())
                {
                    // The subclass test also admits PaginatedListApiInfo, ListApiInfo and
                    // ObjectApiInfo fields, so every descriptor kind lands in the one dictionary.
                    if (fieldInfo.FieldType == typeof(BaseApiInfo) || fieldInfo.FieldType.IsSubclassOf(typeof(BaseApiInfo)))
                    {
                        // The fields are static, so GetValue takes a null target. The class's
                        // static initializers have already run by the time this getter executes,
                        // so each descriptor is already constructed.
                        BaseApiInfo apiInfo = fieldInfo.GetValue(null) as BaseApiInfo;
                        // Add throws on a repeated key, so two descriptors sharing an ApiId would
                        // make the first read of ApiInfoDic fail instead of one entry replacing
                        // the other.
                        _ApiInfoDic.Add(apiInfo.ApiId, apiInfo);
                    }
                }
            }

            return _ApiInfoDic;
        }
    }

    /// <summary>
    /// Lazy cache behind ApiInfoDic; it stays null until the first read.
    /// </summary>
    private static Dictionary<string, BaseApiInfo> _ApiInfoDic = null;


    /// <summary>
    /// 获取Video - featured video
    /// </summary>
    public static readonly PaginatedListApiInfo GET_FEATURED_VIDEO_BY_PAGE
        = new PaginatedListApiInfo("GET_FEATURED_VIDEO_BY_PAGE",
            "/videos/featured_by_page",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Collection - recommended collection
    /// </summary>
    public static readonly PaginatedListApiInfo GET_RECOMMENDED_COLLECTION
        = new PaginatedListApiInfo("GET_RECOMMENDED_COLLECTION",
            "/collections/recommended",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ContentInfo));


    /// <summary>
    /// 获取Index - recommended video
    /// </summary>
    public static readonly PaginatedListApiInfo GET_RECOMMENDED_VIDEO
        = new PaginatedListApiInfo("GET_RECOMMENDED_VIDEO",
            "/videos",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Index - recommended photo
    /// </summary>
    public static readonly PaginatedListApiInfo GET_RECOMMENDED_PHOTO
        = new PaginatedListApiInfo("GET_RECOMMENDED_PHOTO",
            "/photos",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ImageInfo));


    /// <summary>
    /// 获取Feed - feeds
    /// </summary>
    public static readonly PaginatedListApiInfo GET_FEEDS
        = new PaginatedListApiInfo("GET_FEEDS",
            "/feeds",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Video - More video
    /// </summary>
    public static readonly ListApiInfo GET_MORE_VIDEO
        = new ListApiInfo("GET_MORE_VIDEO",
            "/videos/{0}/more",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Photo - More Photo
    /// </summary>
    public static readonly ListApiInfo GET_MORE_PHOTO
        = new ListApiInfo("GET_MORE_PHOTO",
            "/photos/{0}/more",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ImageInfo));


    /// <summary>
    /// 获取Category - videos
    /// </summary>
    public static readonly PaginatedListApiInfo GET_CATEGORY_VIDEO_BY_PAGE
        = new PaginatedListApiInfo("GET_CATEGORY_VIDEO_BY_PAGE",
            "/categories/{0}",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_CATEGORY_ORDER }, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            new string[] { "videos" }, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Collection - All   Premium Tours
    /// 获取Collection - Carousel Premium Tours
    /// </summary>
    public static readonly PaginatedListApiInfo GET_PREMIUM_VIDEO_BY_PAGE
        = new PaginatedListApiInfo("GET_PREMIUM_VIDEO_BY_PAGE",
            "collections/M5Eq4iKSpZ3J1TIujnvOWEMgeBs/contents",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ContentInfo));


    /// <summary>
    /// 获取Leaderboard - video leaderboard info
    /// </summary>
    public static readonly PaginatedListApiInfo GET_LEADERBOARD_VIDEO_BY_PAGE
        = new PaginatedListApiInfo("GET_LEADERBOARD_VIDEO_BY_PAGE",
            "/leaderboards/videos",
            BestHTTP.HTTPMethods.Get,
            null, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            new string[] { "leader_videos" }, new string[] { "video" },
            typeof(VideoInfo));


    /// <summary>
    /// 获取Collection - Collection Content
    /// </summary>
    public static readonly PaginatedListApiInfo GET_COLLECTION_CONTENT_BY_PAGE
        = new PaginatedListApiInfo("GET_COLLECTION_CONTENT_BY_PAGE",
            "collections/{0}/contents",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ContentInfo));


    /// <summary>
    /// 获取Search - Tags hot
    /// </summary>
    public static readonly BaseApiInfo GET_TAGS_HOT
        = new BaseApiInfo("GET_TAGS_HOT",
            "tags/hot",
            BestHTTP.HTTPMethods.Get,
            null, null, 0);


    /// <summary>
    /// 获取搜索的热词
    /// </summary>
    public static readonly BaseApiInfo GET_SEARCH_HOT_WORD
        = new BaseApiInfo("GET_SEARCH_HOT_WORD",
            "/search_settings",
            BestHTTP.HTTPMethods.Get,
            null, new string[] { GET_SEARCH_HOT_WORD_HEADER_LANGUAGE }, 0);


    /// <summary>
    /// 获取Search - tags
    /// </summary>
    public static readonly PaginatedListApiInfo GET_SEARCH_TAG
        = new PaginatedListApiInfo("GET_SEARCH_TAG",
            "/tags/search",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_SEARCH_TAG_FIELD_QUERY }, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Search - videos
    /// </summary>
    public static readonly PaginatedListApiInfo GET_SEARCH_VIDEO
        = new PaginatedListApiInfo("GET_SEARCH_VIDEO",
            "/videos",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_SEARCH_VIDEO_FIELD_QUERY }, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取Search - collections
    /// </summary>
    public static readonly PaginatedListApiInfo GET_SEARCH_COLLECTION
        = new PaginatedListApiInfo("GET_SEARCH_COLLECTION",
            "/collections",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_SEARCH_COLLECTION_FIELD_QUERY }, null, 0,
            typeof(CollectionInfo),
            typeof(CollectionInfo),
            null, null,
            null);


    /// <summary>
    /// 获取Search - users
    /// </summary>
    public static readonly PaginatedListApiInfo GET_SEARCH_USER
        = new PaginatedListApiInfo("GET_SEARCH_USER",
            "/users",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_SEARCH_USER_FIELD_QUERY }, null, 0,
            typeof(UserInfo),
            typeof(UserInfo),
            null, null,
            null);


    /// <summary>
    /// 获取User - profile info full
    /// </summary>
    public static readonly ObjectApiInfo GET_USER_FULL
        = new ObjectApiInfo("GET_USER",
            "/users/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(UserInfo),
            typeof(UserInfo),
            null, null);


    /// <summary>
    /// 获取User - liked video
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_LIKED_VIDEO
        = new PaginatedListApiInfo("GET_USER_LIKED_VIDEO",
            "/videos/liked/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取User - liked photo
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_LIKED_PHOTO
        = new PaginatedListApiInfo("GET_USER_LIKED_PHOTO",
            "/photos/liked/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ImageInfo));


    /// <summary>
    /// 获取User - user uploaded video
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_UPLOADED_VIDEO
        = new PaginatedListApiInfo("GET_USER_UPLOADED_VIDEO",
            "/videos/uploaded/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(VideoInfo));


    /// <summary>
    /// 获取User - user uploaded photo
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_UPLOADED_PHOTO
        = new PaginatedListApiInfo("GET_USER_UPLOADED_PHOTO",
            "/photos/uploaded/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ImageInfo));


    /// <summary>
    /// 获取User - user uploaded content
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_UPLOADED_CONTENT
        = new PaginatedListApiInfo("GET_USER_UPLOADED_CONTENT",
            "/smart_collections/uploaded_content/contents",
            BestHTTP.HTTPMethods.Get,
            new string[] { GET_USER_UPLOADED_CONTENT_FIELD_USERNAME }, null, 0,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, null,
            typeof(ContentInfo));


    /// <summary>
    /// 获取User - profile followers
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_FOLLOWER
        = new PaginatedListApiInfo("GET_USER_FOLLOWER",
            "/users/{0}/followers",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(UserInfo),
            typeof(UserInfo),
            null, null,
            null);


    /// <summary>
    /// 获取User - profile following
    /// </summary>
    public static readonly PaginatedListApiInfo GET_USER_FOLLOWING
        = new PaginatedListApiInfo("GET_USER_FOLLOWING",
            "/users/{0}/following",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(UserInfo),
            typeof(UserInfo),
            null, null,
            null);


    /// <summary>
    /// 设置User - profile followerOff
    /// </summary>
    public static readonly BaseApiInfo POST_USER_FOLLOW 
        = new BaseApiInfo("POST_USER_FOLLOW",
            "/follows",
            BestHTTP.HTTPMethods.Post,
            new string[] { POST_USER_FOLLOW_FIELD_USERID }, null, 0);


    /// <summary>
    /// 设置User - profile followerOff
    /// </summary>
    public static readonly BaseApiInfo DEL_USER_FOLLOW 
        = new BaseApiInfo("DEL_USER_FOLLOW",
            "/follows/{0}",
            BestHTTP.HTTPMethods.Delete,
            null, null, 1);

    
    /// <summary>
    /// 获取Video - video info
    /// </summary>
    public static readonly ObjectApiInfo GET_VIDEO_INFO
        = new ObjectApiInfo("GET_VIDEO_INFO",
            "/videos/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, typeof(VideoInfo));


    /// <summary>
    /// 获取Photo - photo info
    /// </summary>
    public static readonly ObjectApiInfo GET_PHOTO_INFO
        = new ObjectApiInfo("GET_PHOTO_INFO",
            "/photos/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, typeof(ImageInfo));

    /// <summary>
    /// 获取不知道类型的content的基本信息
    /// </summary>
    public static readonly ObjectApiInfo GET_CONTENT_INFO
        = new ObjectApiInfo("GET_CONTENT_INFO",
            "/contents/{0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1,
            typeof(ProcessedContentInfo),
            typeof(ContentInfo),
            null, typeof(ContentInfo));


    /// <summary>
    /// The constructor arguments run as follows: id, path, method, field names, header names,
    /// placeholder count. In every entry here, the count equals the number of {0} slots in the
    /// path. Here the body carries both identifier and password fields.
    /// </summary>
    public static readonly BaseApiInfo POST_LOGIN
        = new BaseApiInfo("LOGIN",
            "/users/signin",
            BestHTTP.HTTPMethods.Post,
            new string[] { POST_LOGIN_FIELD_IDENTIFIER, POST_LOGIN_FIELD_PASSWORD }, null, 0);


    /// <summary>
    /// Signup sends an email field and a password field, and is registered under
    /// "QUICK_EMAIL_SIGNUP".
    /// </summary>
    public static readonly BaseApiInfo POST_QUICK_EMAIL_SIGNUP
        = new BaseApiInfo("QUICK_EMAIL_SIGNUP",
            "/quick_emails/signup",
            BestHTTP.HTTPMethods.Post,
            new string[] { POST_QUICK_EMAIL_SIGNUP_FIELD_EMAIL, POST_QUICK_EMAIL_SIGNUP_FIELD_PASSWORD }, null, 0);


    /// <summary>
    /// Takes only the email field; there are no headers and no path placeholder.
    /// </summary>
    public static readonly BaseApiInfo POST_RESET_PASSWORD_INSTRUCTION
        = new BaseApiInfo("RESET_PASSWORD_INSTRUCTION",
            "/quick_emails/reset_password_instruction",
            BestHTTP.HTTPMethods.Post,
            new string[] { POST_RESET_PASSWORD_INSTRUCTION_FIELD_EMAIl }, null, 0);


    /// <summary>
    /// Declares no fields, no headers and no placeholders, so the descriptor lists nothing to
    /// attach beyond the path.
    /// </summary>
    public static readonly BaseApiInfo POST_USER_DEVICES
        = new BaseApiInfo("POST_USER_DEVICES",
            "/user_devices",
            BestHTTP.HTTPMethods.Post,
            null, null, 0);


    /// <summary>
    /// Carries the session id in the "session_id" field.
    /// </summary>
    public static readonly BaseApiInfo POST_HEART_BEAT
        = new BaseApiInfo("POST_HEART_BEAT",
            "/collector/sessions",
            BestHTTP.HTTPMethods.Post,
            new string[] { POST_HEART_BEAT_FIELD_SESSIONID }, null, 0);


    /// <summary>
    /// Declares two headers, language and content type, and no fields. The first reaches
    /// C_HEADER_LANGUAGE through the search-hot-word alias.
    /// </summary>
    public static readonly BaseApiInfo POST_SEND_VEER_EVENT
        = new BaseApiInfo("POST_SEND_VEER_EVENT",
            "/collector/events",
            BestHTTP.HTTPMethods.Post,
            null, new string[] { GET_SEARCH_HOT_WORD_HEADER_LANGUAGE, POST_SEND_VEER_EVENT_CONTENT_TYPE }, 0);


    /// <summary>
    /// Shares its path with DELETE_CONTENT_LIKE. The two are told apart only by method (Put here)
    /// and ApiId; the single placeholder takes the content id.
    /// </summary>
    public static readonly BaseApiInfo PUT_CONTENT_LIKE
        = new BaseApiInfo("CONENT_LIKE",
            "/contents/{0}/like",
            BestHTTP.HTTPMethods.Put,
            null, null, 1);


    /// <summary>
    /// Same path as PUT_CONTENT_LIKE but with the Delete method; it is registered under
    /// "DELETE_CONENT_LIKE".
    /// </summary>
    public static readonly BaseApiInfo DELETE_CONTENT_LIKE
        = new BaseApiInfo("DELETE_CONENT_LIKE",
            "/contents/{0}/like",
            BestHTTP.HTTPMethods.Delete,
            null, null, 1);


    /// <summary>
    /// Play endpoint with one path placeholder; GET_EXPERIENCE_STREAMING below differs only by the
    /// "_play" segment and its ApiId.
    /// </summary>
    public static readonly BaseApiInfo GET_EXPERIENCE
        = new BaseApiInfo("GET_EXPERIENCE",
            "/experiences/{0}/play",
            BestHTTP.HTTPMethods.Get,
            null, null, 1);


    /// <summary>
    /// Streaming counterpart of GET_EXPERIENCE, with the same single placeholder.
    /// </summary>
    public static readonly BaseApiInfo GET_EXPERIENCE_STREAMING
        = new BaseApiInfo("GET_EXPERIENCE_STREAMING",
            "/experiences/{0}/_play",
            BestHTTP.HTTPMethods.Get,
            null, null, 1);


    /// <summary>
    /// The placeholder sits inside the query string, so the whole "ids" value is formatted into the
    /// path rather than listed as a field.
    /// </summary>
    public static readonly BaseApiInfo GET_ASSETS
        = new BaseApiInfo("GET_ASSETS",
            "/asset/assets?ids={0}",
            BestHTTP.HTTPMethods.Get,
            null, null, 1);


    /// <summary>
    /// Object descriptor with ApiDataGeolocation as both result types.
    /// HttpApiModule.RectifyServerByGeolocation sends it by ApiId and casts the parsed result to
    /// that type.
    /// </summary>
    public static readonly ObjectApiInfo GET_GEOLOCATION = 
        new ObjectApiInfo(
            "GET_GEOLOCATION", 
            "/geolocations/guess", 
            BestHTTP.HTTPMethods.Get, 
            null, null, 0, 
            typeof(ApiDataGeolocation), 
            typeof(ApiDataGeolocation), 
            null, null);


    /// <summary>
    /// Plain GET with no fields, headers or placeholders.
    /// </summary>
    public static readonly BaseApiInfo GET_REFRESH_TOKEN 
        = new BaseApiInfo("GET_REFRESH_TOKEN",
            "/users/refresh_token",
            BestHTTP.HTTPMethods.Get,
            null, null, 0);


    /// <summary>
    /// Shares "/users" with GET_SEARCH_USER, but it is a base descriptor with no result types or
    /// query field.
    /// </summary>
    public static readonly BaseApiInfo GET_USER_TOKEN =
        new BaseApiInfo(
            "GET_USER_TOKEN",
            "/users",
            BestHTTP.HTTPMethods.Get,
            null, null, 0
            );


    #endregion
}
