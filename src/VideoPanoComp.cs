/*
 * Plays a 360 video on the player's environment sphere through the shared media player.
 * InternalComponentExpress resolves the asset and picks its low-quality stream. It reshapes the
 * sphere, unloads whatever was playing, loads the new URL with autoplay, wires first-frame and
 * buffering callbacks, and hands timeline control to the video. ComponentUnexpress detaches
 * callbacks and unloads. The buffering handlers keep the experience controller's buffering flag
 * and the content-player messages in step with the player.
 */
using System;
using SimpleJSON;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;
using VeerYeast;

/// <summary>
/// 全景视频，沉浸展播中的全景视频
/// </summary>
[JsonTarget(VIDEO_PANO_COMP_TYPE)]
public class VideoPanoComp : ExperienceComponent
{
    public const string VIDEO_PANO_COMP_TYPE = "VideoPano";

    /// <summary>
    /// VeerAssetImmersiveVideo uid
    /// </summary>
    [JsonTarget("auid")]
    public string AssetUid;

    VeerAssetImmersiveVideo _Asset;

    #region 抽象方法实现
    public override Version GetVersion()
    {
        return new Version("0.0.1");
    }

    public override GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.Any;
    }

    /// <summary>
    /// Looked up through the singletons on every access, so each call reaches whichever controller
    /// the player manager holds at that moment.
    /// </summary>
    MediaPlayerCtrlBase _MediaPlayerCtrl
    {
        get
        {
            return Singleton<ContentPlayerModule>.Instance.PlayerManager.VideoCtrl.MediaPlayerCtrl;
        }
    }

    protected override void InternalComponentExpress()
    {
        // 获取资源对象
        _Asset = ZendeBex.ExperienceCoreAdmin.Instance.AssetAdmin.GetAsset(AssetUid) as VeerAssetImmersiveVideo;

        if (_Asset == null)
        {
            BelnoRex.LogWarning(" VideoPanoComp can not find target asset ...");
            return;
        }

        // 由于沉浸展播没有分辨率调整，先独断的选择 low
        ImmersiveVideoAssetInfo videoInfo = _Asset.GetPlayVideoInfo("low");

        if (videoInfo == null)
        {
            BelnoRex.LogWarning(" VideoPanoComp can not find default ImmersiveVideoAssetInfo ...");
            return;
        }

        VideoInfo info = new VideoInfo();
        // is_stereo is set to true for every asset; the asset's own stereo type and field of view
        // are passed with it.
        info.is_stereo = true;
        info.stereo_type = this._Asset.StereoType;
        info.horizontal_degree = this._Asset.HorizontalDegree;
        info.vertical_degree = this._Asset.VerticalDegree;


        // The sphere is reshaped before the URL is checked, so an empty URL returns with the
        // sphere set up for video but nothing loaded.
        PlayerEnvironmentController.Instance.ResetShpereAsVideoInfo(info, _MediaPlayerCtrl);

        string vUrl = videoInfo.path;

        if (string.IsNullOrEmpty(vUrl))
        {
            BelnoRex.LogWarning(" experience video url is null or empty ...");
            return;
        }

        // 视频链接有海外投放的时候出现过 url 中出现 %3f，会导致加载 200 视频 url，先进行一次 unescape
        vUrl = Uri.UnescapeDataString(vUrl);

        _MediaPlayerCtrl.m_bAutoPlay = true;

        // Stopping and unloading clears any video left in the shared player before the new URL is
        // loaded.
        _MediaPlayerCtrl.Stop();
        _MediaPlayerCtrl.UnLoad();

        _MediaPlayerCtrl.Load(vUrl, false);
        BelnoRex.Log("Experience", " video pano comp load url : " + vUrl);
        // Timeline begin events run on the first decoded frame rather than at load time.
        _MediaPlayerCtrl.OnVideoFirstFrameReady = Singleton<ExperienceSceneAdmin>.Instance.Timeline.ExecuteOnBeginEvents;
        _MediaPlayerCtrl.OnVideoBuffering = MediaCtrlOnVideoBuffering;
        _MediaPlayerCtrl.OnVideoBufferEnd = MediaCtrlOnVideoBufferEnd;

        Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode = ExperienceTimeLineControlMode.ExperienceVideo;
    }

    public override void ComponentUnexpress()
    {
        // Detaches the callbacks before stopping and unloading the shared player.
        _MediaPlayerCtrl.OnVideoFirstFrameReady = null;
        _MediaPlayerCtrl.OnEnd = null;
        _MediaPlayerCtrl.OnVideoBuffering = null;

        _MediaPlayerCtrl.Stop();
        _MediaPlayerCtrl.UnLoad();
    }
    #endregion

    /// <summary>
    /// true marks the start of buffering. false marks its end, and also closes a pending resolution
    /// change with its own message.
    /// </summary>
    public void MediaCtrlOnVideoBuffering(bool buffering)
    {
        if (buffering)
        {
            MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoStartBuffering");
            Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.bIsBuffering = true;
        }
        else
        {
            MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoFinishBuffering");
            if (PlayerControllerExperience.Instance.IsChangingResolution)
            {
                PlayerControllerExperience.Instance.IsChangingResolution = false;
                MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoFinishChangingResolution");
            }
            Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.bIsBuffering = false;
        }
    }

    /// <summary>
    /// Clears the buffering flag and brightens the environment if it was dimmed; an exception from
    /// that is logged as an error instead of escaping the player callback.
    /// </summary>
    public void MediaCtrlOnVideoBufferEnd()
    {
        Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.bIsBuffering = false;
        try
        {
            if (PlayerControllerExperience.Instance.bEnvitonmentDimmed)
            {
                PlayerControllerExperience.Instance.BrightEnvironment();
            }
        }
        catch (Exception e)
        {
            BelnoRex.LogError("Get previous scene error: " + e.Message + e.StackTrace);
        }
    }

    void MediaCtrlOnVideoEnd()
    {
        MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnExperienceVideoEnd");
    }

    public override void SubmitPreloadAsset()
    {

    }
}
