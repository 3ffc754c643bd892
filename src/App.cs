/*
 * Persistent root behaviour that boots the app and drives its modules. Awake sets up logging, HTTP
 * and onboarding. Start then registers the module singletons and loads them in registration order.
 * It also configures the VR viewer from the native screen size and gyroscope, and asks the native
 * side to finish player init two frames later. Each Unity callback (Update, LateUpdate,
 * FixedUpdate) forwards to the modules that implement the matching interface, and quitting unloads
 * every module. Static dictionaries collect key-value debug lines that Update writes into
 * on-screen Text fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using gvr.audio;

public class App : MonoSingleton<App>
{
    public GameObject ConsoleRoot;
    public Text ConsoleText;

    public Text DebugText;

    /// <summary>
    /// Console debug lines keyed by name; AddConsoleDebug and RemoveConsoleDebug edit this
    /// dictionary.
    /// </summary>
    static Dictionary<string, string> _ConsoleDebugDic = new Dictionary<string, string>();
    /// <summary>
    /// Entity-info lines; UpdateDebugText renders this dictionary into ConsoleText each frame as
    /// "key  :  value" lines.
    /// </summary>
    static Dictionary<string, string> _ConsoleDebugDic_EntityInfo = new Dictionary<string, string> ();

    static bool _bConsoleDebugDirty = false;

    /// <summary>
    /// Instance-level debug lines; DebugText shows only the values, not the keys, one per line in
    /// dictionary enumeration order.
    /// </summary>
    public Dictionary<string, string> DebugDic = new Dictionary<string, string> ();

    /// <summary>
    /// Static, so any code can post a line without holding the App instance; the key is what
    /// RemoveConsoleDebug later takes.
    /// </summary>
    public static void AddConsoleDebug(string key, string value)
    {
        _bConsoleDebugDirty = true;
        _ConsoleDebugDic.SetAddValue (key, value);
    }

    /// <summary>
    /// Removing an absent key does nothing, since Dictionary.Remove just returns false.
    /// </summary>
    public static void RemoveConsoleDebug(string key)
    {
        _bConsoleDebugDirty = true;
        _ConsoleDebugDic.Remove (key);
    }

    public static void AddConsoleDebugEntityInfo(string key, string value)
    {
        _bConsoleDebugDirty = true;
        _ConsoleDebugDic_EntityInfo.SetAddValue (key, value);
    }

    public static void RemoveConsoleDebugEntityInfo(string key)
    {
        _bConsoleDebugDirty = true;
        _ConsoleDebugDic_EntityInfo.Remove (key);
    }

    static bool _bConsoleMode = false;
    public static bool bConsoleMode {
        get {
            return _bConsoleMode;
        }
        // Private setter: only OpenConsoleMode turns the mode on, and nothing in this class turns
        // it off.
        private set {
            _bConsoleMode = value;
            _bConsoleDebugDirty = true;
        }
    }

    /// <summary>
    /// Guarded by bConsoleMode, so only the first call shows ConsoleRoot, posts the commit id and
    /// logs; later calls do nothing.
    /// </summary>
    public void OpenConsoleMode()
    {
        if (!bConsoleMode) {
            bConsoleMode = true;
            Instance.ConsoleRoot.gameObject.SetActive (true);
            ShowCurrentGitCommitId ();
            BelnoRex.Log (" app console mode open ... have fun ...");
        }
    }

    /// <summary>
    /// Returns the whole text of the Resources text asset named "gitconfig"; if that asset is
    /// absent, the console shows "Not Found".
    /// </summary>
    static string GetCommitId()
    {
        var textAsset = Resources.Load ("gitconfig") as TextAsset;
        if (textAsset != null) {
            return textAsset.text;
        }

        return "Not Found";
    }

    public void ShowCurrentGitCommitId(){
        AddConsoleDebugEntityInfo ("current git commit id", GetCommitId ());
    }

	public static string Version
	{
		get
		{
			return Application.version;
		}
	}

    //==========================PlatformSDK相关===================================
    static IPlatformServiceInterface _PlatformServiceSDK = null;
    /// <summary>
    /// Created lazily. The first read builds an AndroidPlatformService and calls InitPlatformSDK
    /// once, and later reads return the same object. Start reaches it through InitGvrViewer, so the
    /// SDK is initialised there at the latest.
    /// </summary>
    public static IPlatformServiceInterface PlatformServiceSDK {
        get {
            if (_PlatformServiceSDK == null) {
                _PlatformServiceSDK = new AndroidPlatformService ();
                _PlatformServiceSDK.InitPlatformSDK ();
            }

            return _PlatformServiceSDK;
        }
    }

    //===========================
    void RegisterModules()
    {
        // Clearing first lets a repeated call rebuild the lists without duplicates. The
        // registration order below is also the order in which InitModule loads, the update loops
        // tick and OnApplicationQuit unloads.
        ModuleList.Clear ();
        UpdateModuleList.Clear ();
        LateUpdateModuleList.Clear ();
        FixedUpdateModuleList.Clear ();

        // simple module
        RegisterModule (Singleton<DataModule>.Instance); // 数据
        RegisterModule (Singleton<VRPlatformModule>.Instance); // VR平台
        RegisterModule (Singleton<MessageHubModule>.Instance); // 消息广播

        // more complex module
        RegisterModule (Singleton<HttpApiModule>.Instance); // HTTP请求
        RegisterModule (Singleton<LocalizationModule>.Instance); // 本地化
        RegisterModule (Singleton<RawInputModule>.Instance); // 原始输入
        RegisterModule (Singleton<SpyModule>.Instance); // 统计模块
        RegisterModule (MonoSingleton<AssetDownloadModule>.Instance); // 资源下载模块
        RegisterModule (Singleton<StaticResourceModule>.Instance); // 静态资源模块
        RegisterModule (Singleton<DynamicResourceModule>.Instance); // 动态资源模块
        RegisterModule (Singleton<UserModule>.Instance); // 用户模块
        RegisterModule (Singleton<LocalCacheModule>.Instance); // 本地缓存
        RegisterModule (Singleton<AudioModule>.Instance); // 声音播放模块
        RegisterModule (Singleton<ContentPlayerModule>.Instance); // 播放流程模块
        RegisterModule (MonoSingleton<AppExpressModule>.Instance); // 快表情
        RegisterModule (MonoSingleton<TestModule> .Instance);// Test
    }

    /// <summary>
    /// Bound to the Android back message in Start. PlayerManager and AppExpressModule are told
    /// first; the native window is shown later, at frame end, through WaitForFrameOnFrameEnd with a
    /// count of 1.
    /// </summary>
    public void BackToNativeUI()
    {
        Singleton<PlayerManager>.Instance.OnBeforeBackToNative ();
        MonoSingleton<AppExpressModule>.Instance.OnBeforeBackToNative ();

        var fx = 1;
        StartCoroutine (CoroutineUtils.WaitForFrameOnFrameEnd (fx, delegate {
            PlatformServiceSDK.NativeShowNativeWindow ();
        }));
    }

    public void ToNativeLogin()
    {
        // Opens the native login only when the native side reports no logged-in user.
        if (!PlatformServiceSDK.NativeIfLoggedIn ()) {
            PlatformServiceSDK.NativeShowLogin();
        }
    }


    /// <summary>
    /// ModuleList holds every registered module; the other three lists hold the subsets that
    /// implement the matching per-frame interface.
    /// </summary>
    List<IModule> ModuleList = new List<IModule>();
    List<IModuleUpdate> UpdateModuleList = new List<IModuleUpdate>();
    List<IModuleLateUpdate> LateUpdateModuleList = new List<IModuleLateUpdate>();
    List<IModuleFixedUpdate> FixedUpdateModuleList = new List<IModuleFixedUpdate>();

    void RegisterModule(IModule module)
    {
        ModuleList.Add(module);

        // A module that implements several interfaces lands in several lists and is ticked in each
        // phase.
        if (module is IModuleUpdate)
        {
            UpdateModuleList.Add(module as IModuleUpdate);
        }

        if (module is IModuleLateUpdate)
        {
            LateUpdateModuleList.Add(module as IModuleLateUpdate);
        }

        if (module is IModuleFixedUpdate)
        {
            FixedUpdateModuleList.Add(module as IModuleFixedUpdate);
        }
    }

    //------------------------------------------------------------- - 

    // Use this for initialization
    void Awake()
    {
        // Keeps this object, and with it the module lists and console state, alive across scene
        // loads.
        DontDestroyOnLoad(this);
        Application.targetFrameRate = 60;

        MonoSingleton<BelnoRexHelper>.Instance.InitDebug();
        BestHTTP.HTTPManager.Setup();
        OnBoardingManager.Instance.InitOnBoardingManager();
    }

    void Start()
    {
        BelnoRex.Log(" Nimbus VR app start ...");

        // Modules must be registered before InitModule walks ModuleList, or nothing loads.
        RegisterModules();
        InitModule();

        InitGvrViewer();

        OnboardingManagerNew.Instance.OnBoardingManagerInit();
        MessageHubModule.Register(this, "RawInputModule_AndroidBackClick", BackToNativeUI);

        // NativeOnPlayerInit runs at the end of the second frame after Start, once modules, viewer
        // and onboarding are set up.
        StartCoroutine (CoroutineUtils.WaitForFrameOnFrameEnd(2, PlatformServiceSDK.NativeOnPlayerInit));
    }

    void InitModule()
    {
        // size is read once, so a module registered during loading is not loaded in this pass.
        for (int i = 0, size = ModuleList.Count; i < size; ++i)
        {
            ModuleList[i].LoadModule();
        }
    }

    void InitGvrViewer()
    {
        GvrViewer.Instance.SetScreenSize (
            PlatformServiceSDK.NativeGetScreenWidth (), 
            PlatformServiceSDK.NativeGetScreenHeight ()
        );

        // Head rotation tracking is on only when the device reports a gyroscope.
        GvrViewer.Controller.Head.trackRotation = PlatformServiceSDK.NativeHasGyroscope ();

        string layerLeft = "Left";
        string layerRight = "Right";


        LayerMask eyeLayerMask = ~0;
        // GetMask("Left") gives a mask with just that layer's bit, so its complement is every
        // layer except Left. Eye 0's toggle mask and the main camera therefore hide Left-layer
        // objects, and eye 1's toggle mask hides Right-layer objects.
        eyeLayerMask = LayerMask.GetMask (layerLeft);
        GvrViewer.Controller.Eyes[0].toggleCullingMask = ~ eyeLayerMask;
        Camera.main.cullingMask = ~ eyeLayerMask;

        eyeLayerMask = ~0;
        eyeLayerMask = LayerMask.GetMask (layerRight);
        GvrViewer.Controller.Eyes[1].toggleCullingMask = ~ eyeLayerMask;
    }

    // Update is called once per frame
    void Update()
    {        
        // Per-frame order: express button, then module updates, then debug text, then events.
        UpdateCore();
        UpdateModule();
        UpdateDebugText();

        Singleton<EventManager>.Instance.EventManagerUpdate();
    }

    void UpdateCore()
    {
        ExpressButton.UpdateExpressButton ();
    }

    void UpdateModule()
    {
        for (int i = 0, size = UpdateModuleList.Count; i < size; ++i)
        {
            UpdateModuleList[i].UpdateModule();
        }
    }

    void UpdateDebugText()
    {
        if(DebugText != null)
        {
            string debug = string.Empty;
            // The whole string is rebuilt every frame; with values "a" and "b", DebugText shows
            // "a\nb\n".
            foreach(var value in DebugDic.Values) {
                debug += value + "\n";
            }
            DebugText.text = debug;
        }

        if (ConsoleText != null) {
            string debug = string.Empty;
            // Only the entity-info dictionary is rendered here; an entry ("k", "v") becomes "k  :
            // v\n".
            foreach (var kv in _ConsoleDebugDic_EntityInfo) {
                debug += kv.Key + "  :  " + kv.Value + "\n";
            }
            ConsoleText.text = debug;
        }
    }

    //---------LateUpdate()--------
    void LateUpdate()
    {
        LateUpdateModule();
    }

    void LateUpdateModule()
    {
        for (int i = 0, size = LateUpdateModuleList.Count; i < size; ++i)
        {
            LateUpdateModuleList[i].LateUpdateModule();
        }
    }

    //-----------FixedUpdate()-------
    void FixedUpdate()
    {
        FixedUpdateModule();
    }

    void FixedUpdateModule()
    {
        for (int i = 0, size = FixedUpdateModuleList.Count; i < size; ++i)
        {
            FixedUpdateModuleList[i].FixedUpdateModule();
        }
    }


    void OnApplicationPause(bool pause)
    {
        // The pause flag goes to EventManager as is; focus changes are ignored.
        Singleton<EventManager>.Instance.EventOnApplicationPause(pause);
    }

    void OnApplicationFocus(bool focus)
    {
    }

    void OnApplicationQuit()
    {
        // Modules unload in the same order they were loaded, not in reverse.
        for (int i = 0, size = ModuleList.Count; i < size; ++i)
        {
            ModuleList[i].UnloadModule();
        }
    }
}

public static class AppCoreExtension
{
    /// <summary>
    /// An as cast, so it returns null when the Text is not an ExpressText; callers must check for
    /// null.
    /// </summary>
    public static ExpressText Express(this UnityEngine.UI.Text text)
    {
        return text as ExpressText;
    }
}
