/*
 * Picks the backend server at module load and builds the user agent string. LoadServerConfig
 * prefers a server choice already persisted under "rectify_server". Without one, it uses the
 * build's export setting and then asks the geolocation endpoint, whose callback persists "china"
 * or "oversea" so later launches skip the guess. The static bStage and bOverSea flags carry the
 * result for the rest of the code.
 */
using System;
using BestHTTP;


public class HttpApiModule : VeerYeast.Singleton<HttpApiModule>, IModule
{
    /// <summary>
    /// Set by LoadServerConfig from the server key; for "china" both flags stay false.
    /// </summary>
    public static bool bStage { get; set; }
    public static bool bOverSea { get; set; }

    public void LoadModule()
    {
        LoadServerConfig();
        App.AddConsoleDebug("UserAgent", "user agent : " + AgentString);
    }

    public void UnloadModule() { }


    #region config

    /// <summary>
    /// 加载服务器配置
    /// </summary>
    private static void LoadServerConfig()
    {
        string serverConfig = null;
        bool bNeedGuessGeolocation = false;

        // A persisted choice wins; only when this value is null or empty does the export setting
        // and geolocation path run.
        string rectifyServerConfig = DataModule.GetString("config/global_config.json", "rectify_server", null);

        if (!string.IsNullOrEmpty(rectifyServerConfig))// rectified
        {
            BelnoRex.Log(" set server as rectified server : " + rectifyServerConfig);
            serverConfig = rectifyServerConfig;
        }
        else// unrectified
        {
            bNeedGuessGeolocation = true;

            string serverConfigByExport = GetExportedServerConfig();

            BelnoRex.Log(" set server config as : " + serverConfigByExport);
            serverConfig = serverConfigByExport;

            // if serverConfig is stage , rectify server config
            if (serverConfigByExport == "stage")
            {
                bNeedGuessGeolocation = false;
                DataModule.SetString("config/global_config.json", "rectify_server", "stage", true);
            }
        }

        // Example: with a persisted "oversea", bStage is false and bOverSea is true; with "china",
        // both are false.
        bStage = serverConfig == "stage";
        bOverSea = serverConfig == "oversea";

        // cache console log
        App.AddConsoleDebug("Server", "server : " + serverConfig);

        BelnoRex.Log(" load server config as stage : " + bStage +
            " , overser : " + bOverSea);

        if (bNeedGuessGeolocation)
        {
            RectifyServerByGeolocation();
        }
    }


    /// <summary>
    /// Created on the first call and reused after that, so repeated rectifications share one
    /// delegate.
    /// </summary>
    static HttpApiUtils.ObjectApiCallback _SendGuessGeolocationApiRequestCallback;

    private static void RectifyServerByGeolocation()
    {
        // The geolocation request is sent with bOverSea cleared, and the prior value is put back
        // at the end of this method.
        bool bSavedOverSea = bOverSea;

        bOverSea = false;

        ObjectApiInstance guessGeolocationApiInstance = new ObjectApiInstance();
        guessGeolocationApiInstance.ApiId = HttpApiConst.GET_GEOLOCATION.ApiId;

        if (_SendGuessGeolocationApiRequestCallback == null)
        {
            _SendGuessGeolocationApiRequestCallback =
                (SimpleHttpResult result, System.Object targetObject, int reqId) =>
            {
                if (result != SimpleHttpResult.Success)
                {
                    BelnoRex.LogWarning(" guess geolocation req failed ... ");
                    return;
                }

                ApiDataGeolocation apiDataGeolocation = targetObject as ApiDataGeolocation;

                if (apiDataGeolocation == null)
                {
                    BelnoRex.LogWarning(" guess geolocation req success but target parse to ApiDataGeolocation faield ... ");
                    return;
                }

                // The match ignores case, so "China" also counts; any other name, including
                // non-Chinese regions, selects oversea.
                if (apiDataGeolocation.name.ToLower() == "china")
                {
                    BelnoRex.Log(" rectify server as china ... ");

                    // Persisting here makes the next LoadServerConfig take the rectified branch;
                    // the flag change also applies to the current session.
                    DataModule.SetString("config/global_config.json", "rectify_server", "china", true);
                    bOverSea = false;
                }
                else
                {
                    BelnoRex.Log(" rectify server as oversea ... ");

                    DataModule.SetString("config/global_config.json", "rectify_server", "oversea", true);
                    bOverSea = true;
                }
            }
             ;
        }

        HttpApiUtils.SendObjectApiRequestAsyncParse(
            guessGeolocationApiInstance,
            _SendGuessGeolocationApiRequestCallback);

        // If the callback runs after this method returns, its assignment replaces this restored
        // value; on failure the restored value stands.
        bOverSea = bSavedOverSea;
    }

    /// <summary>
    /// 获取导出服务器的设置
    /// </summary>
    /// <returns></returns>
    private static string GetExportedServerConfig()
    {
        string serverConfig = null;

        // Stage takes precedence over oversea, and china is the default when neither export flag
        // is set.
        if (VRPlatformSelector.Instance.bExportServerStage)
        {
            serverConfig = "stage";
        }
        else if (VRPlatformSelector.Instance.bExportServerOversea)
        {
            serverConfig = "oversea";
        }
        else
        {
            serverConfig = "china";
        }

        return serverConfig;
    }

    #endregion


    #region description

    static string OS
    {
        get
        {
            // The cache starts as string.Empty, so the first read queries SystemInfo, and the
            // query repeats if it returned empty.
            if (string.IsNullOrEmpty(m_os))
            {
                m_os = UnityEngine.SystemInfo.operatingSystem;
            }
            return m_os;
        }
    }

    static string m_brand
    {
        get
        {
            // Brand comes from android.os.Build; without that class it is empty, which leaves ";
            // ;" in the agent string.
            if( m_androidOSBuild != null )
            {
                return m_androidOSBuild.GetStatic<string>( "BRAND" );
            }
            return string.Empty;
        }
    }

    static string m_model
    {
        get
        {
            // Falls back to Unity's device model when the Android build class is absent.
            if( m_androidOSBuild != null ) 
            {
                return m_androidOSBuild.GetStatic<string>( "MODEL" );
            }
            return UnityEngine.SystemInfo.deviceModel;
        }
    }

    static string m_nameAgent
    {
        get
        {
            return VRPlatformModule.NameAgent;
        }
    }

    public static string AgentString
    {
        get
        {
            // Example: OS "A", brand "B", model "C", agent name "N" and version "1.0" give
            // "Mozilla/5.0 (A; B; C) N/1.0".
            return StringUtils.GetStringBuilderFromPool().AppendFormat( "Mozilla/5.0 ({0}; {1}; {2}) {3}/{4}", OS, m_brand, m_model, m_nameAgent, UnityEngine.Application.version ).ToString();
        }
    }

    static string m_os = string.Empty;

    static UnityEngine.AndroidJavaClass m_androidOSBuild = new UnityEngine.AndroidJavaClass( "android.os.Build" );


    #endregion
}
