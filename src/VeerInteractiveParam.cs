/*
 * Holds shared definitions used across modules, with no behavior of their own: an interop struct
 * laid out sequentially with 4-byte packing to carry a surface pointer, string constants naming
 * module messages, and enums for view modes, entity and asset types, stereo layouts, VR platforms,
 * download and connection states and render layers. It also holds string constants for download
 * file names and config keys, and a parameterless gaze delegate. Other code depends only on the
 * enum values and constant strings, so changing a value, or inserting a member ahead of others in
 * an implicitly numbered enum, changes what stored or compared data means.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


    /// <summary>
    /// AVMediaCodec直接传递的上下文对象（Android）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct AVMediaCodecContext
    {
        /// <summary>
        /// 这个IntPtr是AVMediaCodec中明确要传递直接传递的对象，必须放在第一个变量位置
        /// </summary>
        public IntPtr surface;
    }

    /// <summary>
    /// 表现层模块中所有的全局消息常量，方便使用模块通信
    /// </summary>
    public static class AppExpressModuleMessage
    {
        /// <summary>
        /// Values follow the pattern AppExpressModule_ plus the member name; the other message
        /// classes here use the same pattern with their own prefix, which keeps names from
        /// colliding across classes.
        /// </summary>
        public const string OnViewModeChange = "AppExpressModule_OnViewModeChange";
        public const string OnViewModeSetAsVR = "AppExpressModule_OnViewModeSetAsVR";
        public const string OnViewModeSetAsNormal = "AppExpressModule_OnViewModeSetAsNormal";
    }

    /// <summary>
    /// 表现层模块中定义一些全局常量
    /// </summary>
    public static class AppExpressModuleConst
    {
        /// <summary>
        /// The prefixes keep the case shown: "Btn_" is capitalized, while "bind_" and "lt_" are
        /// lowercase.
        /// </summary>
        public const string Auto_Bind_Tag = "bind_";
        public const string Auto_Btn_Tag = "Btn_";
        public const string Auto_Localization_Tag = "lt_";

        /// <summary>
        /// Tween持续时间
        /// </summary>
        public const float DefViewAlphaTweenDuration = 0.3f;
    }

    /// <summary>
    /// 音乐播放对象状态
    /// </summary>
    public enum AudioObjectState
    {
        /// <summary>
        /// Unknow comes first, so it is value 0 and the default of an uninitialized field of this
        /// type; Playing is 4.
        /// </summary>
        Unknow,     //不明
        Default,    //默认
        Loading,    //正在加载中
        Pause,      //暂停中
        Playing     //正在播放中
    }

    /// <summary>
    /// 视角模式。
    /// </summary>
    public enum EViewMode
    {
        /// <summary>
        /// Here Unknow is 0, Normal 1 and VR 2. EViewType puts VR at 3 because it splits the 2D
        /// mode into Portrait and Landscape, so casting between the two enums through int
        /// mismatches VR.
        /// </summary>
        Unknow,
        /// <summary>
        /// 普通模式，2D，视频会全屏，图片会固定大小。
        /// </summary>
        Normal,
        /// <summary>
        /// VR视角模式，3D，图片和视频都放在球体内。
        /// </summary>
        VR
    }

    /// <summary>
    /// 视角类型。
    /// </summary>
    public enum EViewType
    {
        Unknow,
        /// <summary>
        /// 竖屏视角模式，2D，视频会全屏，图片会固定大小。
        /// </summary>
        Portrait,
        /// <summary>
        /// 横屏视角模式，2D，视频会全屏，图片会固定大小。
        /// </summary>
        Landscape,
        /// <summary>
        /// VR视角模式，3D，图片和视频都放在球体内。
        /// </summary>
        VR
    }

    /// <summary>
    /// 视角绑定的类型
    /// </summary>
    public enum EViewForEntityType
    {
        /// <summary>
        /// 针对视频
        /// </summary>
        Video,
        /// <summary>
        /// 针对图片
        /// </summary>
        Image,
        /// <summary>
        /// 针对体验
        /// </summary>
        Experience,
        /// <summary>
        /// 本地视频
        /// </summary>
        LocalVideo,
        /// <summary>
        /// 本地图片
        /// </summary>
        LocalImage,
        /// <summary>
        /// 本地视频截图
        /// </summary>
        VideoScreenshot,
        /// <summary>
        /// 本地图片方向调整
        /// </summary>
        ImageOrient
    }

    /// <summary>
    /// 材质混合通道
    /// </summary>
    public enum EMaterialBlendChannel
    {
        /// <summary>
        /// Unknow is set to 7, outside the 0 to 3 range of the real channels, so
        /// default(EMaterialBlendChannel) is RGB1, not Unknow.
        /// </summary>
        Unknow = 7,
        RGB1 = 0,
        RGB2 = 1,
        YUV1 = 2,
        YUV2 = 3,
    }

    /// <summary>
    /// 立体类型
    /// </summary>
    public enum EStereoType
    {
        /// <summary>
        /// The values are explicit, so reordering members does not change them. 0 means not 3D,
        /// which is also the enum's default, and the four 3D layouts are 1 to 4.
        /// </summary>
        STEREO_TYPE_NOT_3D = 0,
        STEREO_TYPE_LEFT_RIGHT = 1,  //left-right
        STEREO_TYPE_RIGHT_LEFT = 2,  //right-left
        STEREO_TYPE_TOP_BOTTOM = 3,  //top-bottom
        STEREO_TYPE_BOTTOM_TOP = 4   //bottom-top
    }

    /// <summary>
    /// 实体类型（播放资源类型）
    /// </summary>
    public enum EEntityType
    {
        /// <summary>
        /// Unknow takes 0, which shifts the rest by one against EViewForEntityType: Video is 1 here
        /// but 0 there, and Collection, the last member, is 8. The two enums also differ in their
        /// members and order, so a cast between them does not map one to the other.
        /// </summary>
        Unknow,
        /// <summary>
        /// 视频
        /// </summary>
        Video,
        /// <summary>
        /// 本地视频
        /// </summary>
        LocalVideo,
        /// <summary>
        /// 图片
        /// </summary>
        Image,
        /// <summary>
        /// 本地图片
        /// </summary>
        LocalImage,
        /// <summary>
        /// 本地视频截图
        /// </summary>
        LocalVideoScreenshot,
        /// <summary>
        /// 本地图片方向调整
        /// </summary>
        LocalImageOrientation,
        /// <summary>
        /// 体验
        /// </summary>
        Experience,
        /// <summary>
        /// 合集
        /// </summary>
        Collection
    }

    /// <summary>
    /// 实体类型常量（播放资源类型）
    /// </summary>
    public static class EntityTypeConst
    {
        /// <summary>
        /// These strings are not EEntityType names. They say Photo, LocalPhoto and
        /// LocalPhotoOrientation where the enum says Image, LocalImage and LocalImageOrientation,
        /// and they have no Unknow, so Enum.ToString or Enum.Parse does not line up for those
        /// members.
        /// </summary>
        public const string Video = "Video";
        public const string LocalVideo = "LocalVideo";
        public const string LocalVideoScreenshot = "LocalVideoScreenshot";
        public const string Photo = "Photo";
        public const string LocalPhoto = "LocalPhoto";
        public const string LocalPhotoOrientation = "LocalPhotoOrientation";
        public const string Experience = "Experience";
        public const string Collection = "Collection";
    }

    /// <summary>
    /// 播放内容管理器相关的消息常量
    /// </summary>
    public static class ContentPlayerModuleMessage
    {
        /// <summary>
        /// Every value is ContentPlayerModule_ followed by the member name, which keeps values
        /// unique within the class.
        /// </summary>
        public const string OnBeforeContentBeginPlay = "ContentPlayerModule_OnBeforeContentBeginPlay";
        public const string OnContentBeginPlay = "ContentPlayerModule_OnContentBeginPlay";
        public const string TryContentPlay = "ContentPlayerModule_TryContentPlay";
        public const string TryContentPause = "ContentPlayerModule_TryContentPause";
        public const string TryContentReplay = "ContentPlayerModule_TryContentReplay";
        public const string TryContentStop = "ContentPlayerModule_TryContentStop";
        public const string OnContentStartBuffering = "ContentPlayerModule_OnContentStartBuffering";
        public const string OnContentFinishBuffering = "ContentPlayerModule_OnContentFinishBuffering";
        public const string OnVideoBeginPlay = "ContentPlayerModule_OnVideoBeginPlay";
        public const string OnVideoResolutionChanged = "ContentPlayerModule_OnVideoResolutionChanged";
        public const string OnVideoPlay = "ContentPlayerModule_OnVideoPlay";
        public const string OnVideoPause = "ContentPlayerModule_OnVideoPause";
        public const string OnVideoStop = "ContentPlayerModule_OnVideoStop";
        public const string OnVideoReplay = "ContentPlayerModule_OnVideoReplay";
        public const string OnVideoEnd = "ContentPlayerModule_OnVideoEnd";
        public const string OnVideoStartBuffering = "ContentPlayerModule_OnVideoStartBuffering";
        public const string OnVideoFinishBuffering = "ContentPlayerModule_OnVideoFinishBuffering";
        public const string OnVideoError = "ContentPlayerModule_OnVideoError";
        public const string OnVideoStartChangingResolution = "ContentPlayerModule_OnVideoStartChangingResolution";
        public const string OnVideoFinishChangingResolution = "ContentPlayerModule_OnVideoFinishChangingResolution";
        public const string OnImageBeginPlay = "ContentPlayerModule_OnImageBeginPlay";
        public const string OnImageStartBuffering = "ContentPlayerModule_OnImageStartBuffering";
        public const string OnImageFinishBuffering = "ContentPlayerModule_OnImageFinishBuffering";
        public const string OnPhotoPanoPlayEnd = "ContentPlayerModule_OnPhotoPanoPlayEnd";
        public const string OnPhotoPanoBeginPlay = "ContentPlayerModule_OnPhotoPanoBeginPlay";
        public const string OnExperienceBeginPlay = "ContentPlayerModule_OnExperienceBeginPlay";
        public const string OnExperienceStartBuffering = "ContentPlayerModule_OnExperienceStartBuffering";
        public const string OnExperienceFinishBuffering = "ContentPlayerModule_OnExperienceFinishBuffering";
        public const string OnExperienceVideoEnd = "ContentPlayerModule_OnExperienceVideoEnd";
        public const string OnLocalVideoBeginPlay = "ContentPlayerModule_OnLocalVideoBeginPlay";
        public const string OnLocalImageBeginPlay = "ContentPlayerModule_OnLocalImageBeginPlay";
        public const string OnLocalImageStartBuffering = "ContentPlayerModule_OnLocalImageStartBuffering";
        public const string OnLocalImageFinishBuffering = "ContentPlayerModule_OnLocalImageFinishBuffering";
        public const string OnSetStatePlayNothing = "ContentPlayerModule_OnSetStatePlayNothing";
        public const string OnSetStatePlayVideo = "ContentPlayerModule_OnSetStatePlayVideo";
        public const string OnSetStatePlayImage = "ContentPlayerModule_OnSetStatePlayImage";
        public const string OnSetStatePlayInteractiveExperience = "ContentPlayerModule_OnSetStatePlayInteractiveExperience";
        public const string OnSetStatePlayLocalVideo = "ContentPlayerModule_OnSetStatePlayLocalVideo";
        public const string OnSetStatePlayLocalImage = "ContentPlayerModule_OnSetStatePlayLocalImage";
        public const string OnSetStatePlayLocalVideoScreenshot = "ContentPlayerModule_OnSetStatePlayLocalVideoScreenshot";
        public const string OnSetStatePlayLocalImageOrientation = "ContentPlayerModule_OnSetStatePlayLocalImageOrientation";
        public const string OnPlayPreContent = "ContentPlayerModule_OnPlayPreContent";
        public const string OnPlayNextContent = "ContentPlayerModule_OnPlayNextContent";
        public const string OnPlaylistUpdateFinished = "ContentPlayerModule_OnPlaylistUpdateFinished";

        public const string OnSetSphereTextureWithTransition = "ContentPlayerModule_OnSetSphereTextureWithTransition";
    }

    /// <summary>
    /// 资产类型
    /// </summary>
    public enum AssetType
    {
        /// <summary>
        /// None through Video360 are set to 0 to 4, and MP3 takes the next value, 5; a member added
        /// after MP3 would get 6.
        /// </summary>
        None = 0, //无
        Text = 1, //txt文本
        Texture = 2, //普通图片
        Image360 = 3,   //360全景图
        Video360 = 4,  //360视频
        MP3     //音频
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public enum EVRPlatform
    {
        /// <summary>
        /// Values are implicit, from 0 for Unknow up to 15 for the last member; inserting a member
        /// shifts every later value.
        /// </summary>
        Unknow,
        Editor,
        DayDream,
        GearVR,
        Oculus,
        Vive,
        MiVR,
        Nibiru,
        OculusGo,
        WindowsMR,
        Steam,
        Pico,
        ViveWave,
        DPVR,
        /// <summary>
        /// Default sits at 14, after the named devices, so it is not the enum's zero value:
        /// default(EVRPlatform) is Unknow.
        /// </summary>
        Default,
        IphoneVR
    };

    /// <summary>
    /// 下载状态
    /// </summary>
    public enum DownloaderState
    {
        /// <summary>
        /// 未开始
        /// </summary>
        NotStart,
        /// <summary>
        /// 下载中
        /// </summary>
        Downloading,
        /// <summary>
        /// 下载成功
        /// </summary>
        Success,
        /// <summary>
        /// 下载失败
        /// </summary>
        Failed
    }

    /// <summary>
    /// 游戏对象层级
    /// </summary>
    public enum EGameObjectLayer
    {
        /// <summary>
        /// The values are Unity layer indices. 0, 1, 2, 4 and 5 are Unity's built-in layers, while
        /// 8 to 10 lie in the user range and name whatever layers the project defines there. A mask
        /// for one layer is 1 shifted by its value; for example, Left gives 1 &lt;&lt; 9 = 512.
        /// </summary>
        Default = 0,   //	普通物体
        TransparentFX = 1,   //透明物体
        IgnoreRaycast = 2,   //射线检测忽略
        Water = 4,   //水面
        UI = 5,   //界面2D显示
        FrontUI = 8,   //视角不可用时显示的图层
        Left = 9,  // VR左眼3D模式时，左眼单独渲染的层级
        Right = 10  // VR右眼3D模式时，右眼单独渲染的层级						
    }
    /// <summary>
    /// 视频内容下载相关常量
    /// </summary>
    public static class ContentDownloadConst
    {
        /// <summary>
        /// 下载相关紫禁的debug tag
        /// </summary>
        public const string CONTENT_DOWNLOAD_DEBUG_TAG = "download";

        /// <summary>
        /// 内容详情文件名
        /// </summary>
        public const string CONTENT_INFO_FILE_NAME = "37ea3eb6ee3190a";

        /// <summary>
        /// 内容缩略图文件名（从url获取的下载到本地的路径）
        /// </summary>
        public const string CONTENT_THUMBNAIL_FILE_NAME = "64b24b30f3c9ec3";

        /// <summary>
        /// 用户头像文件名（从url或者其他来源获取的下载到本地的头像图片）
        /// </summary>
        public const string USER_AVATAR_FILE_NAME = "31b7d11034ef00e";

        /// <summary>
        /// 视频文件名
        /// </summary>
        public const string VIDEO_FILE_NAME = "3700b450da86b3f";

        /// <summary>
        /// 照片文件名
        /// </summary>
        public const string PHOTO_FILE_NAME = "43934abdbc1156d"; 

        /// <summary>
        /// 脚本文件名
        /// </summary>
        public const string SCRIPT_FILE_NAME = "7fcdc16a44680ee";

        /// <summary>
        /// 资源文件，包括沉浸式视频、图片、互动体验拼装好的资源、主题、音频等数据集合。
        /// </summary>
        public const string ASSET_FILE_NAME = "7f882c27803ed56";

    }

    /// <summary>
    /// Explicit values 0 to 4; Disconnected is 0 and so is the default state.
    /// </summary>
    public enum GvrConnectionState
    {
        Disconnected = 0,
        Scanning = 1,
        Connecting = 2,
        Connected = 3,
        Error = 4
    };

    /// <summary>
    /// 配置文件的key
    /// </summary>
    public static class GlobalConfigKey
    {
        /// <summary>
        /// 用户的注册时候服务器端获取的token
        /// </summary>
        public const string REGISTRATION_TOKEN = "registration_token";

        /// <summary>
        /// 导出系统要请求的服务器域名
        /// </summary>
        public const string EXPORTED_SERVER = "exported_server";

        /// <summary>
        /// 整流系统要请求的服务器域名
        /// </summary>
        public const string RECTIFY_SERVER = "rectify_server";


        /// <summary>
        /// 设备名称
        /// </summary>
        public const string NAME_AGENT = "name_agent";

        /// <summary>
        /// 语言
        /// </summary>
        public const string LANGUAGE = "language";

        /// <summary>
        /// 静音设置
        /// </summary>
        public const string CONTENT_PLAYER_SOUND_OFF = "content_player_sound_off";
        /// <summary>
        /// 播放器音量
        /// </summary>
        public const string CONTENT_PLAYER_VOLUME_VALUE = "content_player_volume";

        /// <summary>
        /// 最后一次点击登录的用户名，每次点击登录都会更新，并会记录
        /// </summary>
        public const string LAST_USER_NAME = "last_user_name";
        /// <summary>
        /// 最后一次点击登录的用户密码，每次点击登录都会更新，并会记录
        /// </summary>
        public const string LAST_USER_PASSWARD = "last_user_pw";

        /// <summary>
        /// 最后一次登录成功的userUID，只有登录成功才会纪录
        /// </summary>
        public const string LAST_SUCCESS_LOGIN_USER_UID = "last_success_login_user_uid";
        /// <summary>
        /// The key text follows the same last_success_login_user_ pattern as the uid, name and
        /// password keys around it.
        /// </summary>
        public const string LAST_SUCCESS_LOGIN_USER_TOKEN = "last_success_login_user_token";
        /// <summary>
        /// 最后一次登录成功的用户名，只有登录成功的时候才会纪录
        /// </summary>
        public const string LAST_SUCCESS_LOGIN_USER_NAME = "last_success_login_user_name";
        /// <summary>
        /// 最后一次登录成功的用户密码，只有登录成功的时候才会纪录
        /// </summary>
        public const string LAST_SUCCESS_LOGIN_USER_PASSWARD = "last_success_login_user_pw";

        /// <summary>
        /// 是否已经显示过关注按钮的说明了
        /// </summary>
        public const string HAVE_SHOW_LIKE_TIP = "have_show_like_tip";
    }

    /// <summary>
    /// Values are implicit, from Waiting 0 through Discard 6. This enum is separate from
    /// DownloaderState, and their values do not match: Downloading is 2 here but 1 there, so a cast
    /// between them changes the state.
    /// </summary>
    public enum ContentDownloaderStatus
    {
        Waiting,
        Preparing,
        Downloading,
        Finished,
        Paused,
        Error,
        Discard
    }

    /// <summary>
    /// 体验消息常量
    /// </summary>
    public static class ExperienceMessageConst
    {
        /// <summary>
        /// Every value is ExperienceMessage_ followed by the member name. The first twelve form six
        /// Begin/End pairs, covering stop, play, and scene unload, load, unexpress and express.
        /// </summary>
        public const string OnBeginStopExperience = "ExperienceMessage_OnBeginStopExperience";
        public const string OnEndStopExperience = "ExperienceMessage_OnEndStopExperience";
        public const string OnBeginPlayExperience = "ExperienceMessage_OnBeginPlayExperience";
        public const string OnEndPlayExperience = "ExperienceMessage_OnEndPlayExperience";
        public const string OnBeginUnloadScene = "ExperienceMessage_OnBeginUnloadScene";
        public const string OnEndUnloadScene = "ExperienceMessage_OnEndUnloadScene";
        public const string OnBeginLoadScene = "ExperienceMessage_OnBeginLoadScene";
        public const string OnEndLoadScene = "ExperienceMessage_OnEndLoadScene";
        public const string OnBeginUnexpressScene = "ExperienceMessage_OnBeginUnexpressScene";
        public const string OnEndUnexpressScene = "ExperienceMessage_OnEndUnexpressScene";
        public const string OnBeginExpressScene = "ExperienceMessage_OnBeginExpressScene";
        public const string OnEndExpressScene = "ExperienceMessage_OnEndExpressScene";
        public const string OnExperienceSetTimelineMode = "ExperienceMessage_OnExperienceSetTimelineMode";

        /// <summary>
        /// The pano photo pair uses LoadBegin and LoadFinished rather than the Begin/End wording of
        /// the pairs above.
        /// </summary>
        public const string OnExperiencePanoPhotoLoadBegin = "ExperienceMessage_OnExperiencePanoPhotoLoadBegin";
        public const string OnExperiencePanoPhotoLoadFinished = "ExperienceMessage_OnExperiencePanoPhotoLoadFinished";
        public const string OnExperienceSimpleInfoLoaded = "ExperienceMessage_OnExperienceSimpleInfoLoaded";

        public const string OnGotoSceneActionTrigger = "ExperienceMessage_OnGotoSceneActionTrigger";
        public const string OnMultiChoiceHotspotDisappear = "ExperienceMessage_OnMultiChoiceHotspotDisappear";
        public const string OnGotoSceneActionDelayTransition = "ExperienceMessage_OnGotoSceneActionDelayTransition";
        public const string OnShowMultiChoiceHotspotPause = "ExperienceMessage_OnShowMultiChoiceHotspotPause";
        public const string OnExperiencePause = "ExperienceMessage_OnExperiencePause";
        public const string OnExperiencePlay = "ExperienceMessage_OnExperiencePlay";
    }

    /// <summary>
    /// Gaze事件委托类型
    /// </summary>
    public delegate void GazeActionDelegate();
