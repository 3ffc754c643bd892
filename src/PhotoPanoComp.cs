/*
 * Shows a preloaded 360 photo on the player's environment sphere. SubmitPreloadAsset must run
 * first: it resolves the asset into _Asset and queues it for download. InternalComponentExpress
 * then fetches the finished downloader, reshapes the sphere from the asset's stereo and
 * field-of-view data, applies the texture and posts a finish-buffering message. ComponentUnexpress
 * clears the sphere texture.
 */
using System;
using SimpleJSON;
using LitJson;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

/// <summary>
/// Panoramic (360) photo
/// </summary>
[JsonTarget(PHOTO_PANO_COMP_TYPE)]
public class PhotoPanoComp : ExperienceComponent
{
    public const string PHOTO_PANO_COMP_TYPE = "Pano";

    /// <summary>
    /// VeerAssetImmersivePhoto uid
    /// </summary>
    [JsonTarget("auid")]
    public string AssetUid;

    private VeerAssetImmersivePhoto _Asset;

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

    protected override void InternalComponentExpress()
    {
        // 获取已经下载好的资源对象
        AssetImmersivePhotoDownloader downloader = ExperiencePreloadManager.Instance.GetPreloadUnit(_Asset) as AssetImmersivePhotoDownloader;

        // With no downloader registered for the asset, the sphere is left as it was.
        if (downloader == null)
        {
            BelnoRex.LogWarning(" can not find AssetImmersivePhotoDownloader from ExperiencePreloadManager ...");
            return;
        }

        ImageInfo info = new ImageInfo();
        info.is_3d = this._Asset.bIs3D;
        info.stereo_type = this._Asset.StereoType;
        info.horizontal_degree =this._Asset.HorizontalDegree;
        info.vertical_degree = this._Asset.VerticalDegree;

        PlayerEnvironmentController.Instance.ResetShpereAsImageInfo(info);

        PlayerEnvironmentController.Instance.SetSphereTexture(downloader.DownloadedImmersivePhoto,
            _Asset.StereoType,
            _Asset.HorizontalDegree,
            _Asset.VerticalDegree);

        // The photo reuses the video finish-buffering message name, so whatever listens for it is
        // notified once the texture is set.
        MessageHubModule.Post(this, "ContentPlayerModule_OnVideoFinishBuffering");
    }

    public override void ComponentUnexpress()
    {
        // Clearing passes a full 360 by 180 sphere and no stereo type.
        PlayerEnvironmentController.Instance.SetSphereTexture(null, string.Empty, 360, 180);
    }

    #endregion


    public override void SubmitPreloadAsset()
    {
        _Asset = ZendeBex.ExperienceCoreAdmin.Instance.AssetAdmin.GetAsset(AssetUid) as VeerAssetImmersivePhoto;
        if (_Asset == null)
        {
            return;
        }

        // An asset with no photo entries is never queued for preload.
        if (_Asset.PhotoInfoList == null || _Asset.PhotoInfoList.Count == 0)
        {
            return;
        }

        ZendeBex.ExperiencePreloadManager.Instance.AddPreloadAsset(_Asset, AssetType.Image360);
    }
}
