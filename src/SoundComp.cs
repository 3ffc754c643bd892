/*
 * Carries a sound's settings from JSON: the audio asset uid and the mute, loop, autoplay and
 * spatialize flags. Expressing, unexpressing and preloading do nothing here, and no method in this
 * class assigns AudioGo or bReadyToPlay.
 */
using System;
using SimpleJSON;
using LitJson;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using ZendeBex;
/// <summary>
/// 声音
/// </summary>
[JsonTarget(SOUND_COMP_TYPE)]
public class SoundComp : ExperienceComponent
{
    public const string SOUND_COMP_TYPE = "Sound";

    [JsonTarget("auid")]
    public string AudioAssetUid;

    [JsonTarget("muted")]
    public bool bMute;

    [JsonTarget("loop")]
    public bool bLoop;

    [JsonTarget("autoPlay")]
    public bool bAutoPlay;

    [JsonTarget("spatialize")]
    public bool bSpatialize;

    /// <summary>
    /// 用于播放音频的对象
    /// </summary>
    public GameObject AudioGo;

    /// <summary>
    /// 是否可以开始播放
    /// </summary>
    public bool bReadyToPlay;


    #region 实现子类接口
    public override Version GetVersion()
    {
        return new Version("1.0.0");
    }

    /// <summary>
    /// Returns null until something outside this class assigns AudioGo.
    /// </summary>
    public override GameObject GetComponentExpressGo()
    {
        return AudioGo;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    protected override void InternalComponentExpress()
    {
    }

    public override void ComponentUnexpress()
    {

    }

    #endregion

    public override void SubmitPreloadAsset()
    {

    }
}
