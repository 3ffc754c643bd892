/*
 * Models an immersive video asset whose media list holds per-resolution entries with size and
 * bitrate, serialized after the base fields in the same way as the photo asset. For playback, the
 * target resolution comes from the shared global config rather than from the asset:
 * GetPlayVideoInfo reads the preference that SetPreferResolution writes, sorts the list descending
 * once, and returns the highest entry not above that preference. The asset reports itself as
 * large, so it has no single plain URL.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Veer asset Format 。
/// </summary>
public class ImmersiveVideoAssetInfo
{
    public long size;
    public int resolution;
    public long bitrate;
    public string path;
    public float height;
    public float width;
    public ImmersiveVideoAssetInfo()
    { }

    public JSONObject ToJson()
    {
        var dic = JSONObject.Create("{}");
        dic.AddField("size", size);
        dic.AddField("resolution", resolution);
        dic.AddField("bitrate", bitrate);
        dic.AddField("path", path);
        dic.AddField("height", height);
        dic.AddField("width", width);
        return dic;
    }
}

/// <summary>
/// Veer asset Format 。
/// </summary>
[JsonTarget]
public class VeerAssetImmersiveVideo : VeerAssetBase
{
    [JsonTarget("thumbnail")]
    public string ThumbnailUrl;

    [JsonTarget("medias")]
    public List<ImmersiveVideoAssetInfo> VideoUrlInfoList;

    public override bool IsLargeFile()
    {
        return true;
    }

    public override string GetNotLargeFileUrl()
    {
        return null;
    }

    public override void SetNotLargeFileUrl(string url) { }

    [JsonTarget("horizontal_degree")]
    public int HorizontalDegree;

    [JsonTarget("vertical_degree")]
    public int VerticalDegree;

    [JsonTarget("is_3d")]
    public bool bIs3D;

    [JsonTarget("stereo_type")]
    public string StereoType;

    /// <summary>
    /// Writes under the same file and key that GetPlayVideoInfo reads, so the value affects the
    /// selection for every video asset, not only this one.
    /// </summary>
    public void SetPreferResolution(int targetResolution)
    {
        DataModule.SetInt("config/global_config.json", "experience_prefer_resolution", targetResolution, true);
    }

    public override void Dispose()
    {
    }

    private bool _bVideoUrlInfoListSorted = false;

    protected override void ToJsonInternal(JSONObject root)
    {
        root.AddField("thumbnail", ThumbnailUrl);

        var videoUrlJsonArray = JSONObject.Create("[]");
        if (null != VideoUrlInfoList)
        {
            foreach (var item in VideoUrlInfoList)
            {
                videoUrlJsonArray.Add(item.ToJson());
            }
        }
        root.AddField("medias", videoUrlJsonArray);

        root.AddField("horizontal_degree", HorizontalDegree);
        root.AddField("vertical_degree", VerticalDegree);
        root.AddField("is_3d", bIs3D);
        root.AddField("stereo_type", StereoType);
    }

    public ImmersiveVideoAssetInfo GetPlayVideoInfo(string level = "low")
    {
        int targetResolution = 0;

        if (null == VideoUrlInfoList || VideoUrlInfoList.Count == 0)
        {
            return null;
        }

        // The flag is set before sorting, so if the sort throws, the warning is logged once and
        // the list keeps its existing order for all later calls.
        if (!_bVideoUrlInfoListSorted)
        {
            _bVideoUrlInfoListSorted = true;
            try
            {
                VideoUrlInfoList = VideoUrlInfoList.OrderByDescending(x => x.resolution).ToList();
            }
            catch (System.Exception e)
            {
                BelnoRex.LogWarning("order video url list error: " + e.Message + e.StackTrace);
            }
        }

        // The preference comes from the shared global config, not from this asset, with
        // DEFAULT_RESOLUTION as the default.
        targetResolution = DataModule.GetInt("config/global_config.json", "experience_prefer_resolution", ZendeBex.ExperienceCoreAdmin.DEFAULT_RESOLUTION);
        //Get Max Resolution, which <= targetResolution
        for (int i = 0; i < VideoUrlInfoList.Count; i++)
        {
            // With the list sorted descending, the first match is the largest resolution not above
            // the target. Example: with entries 4096, 2048 and 1440, a preference of 2048 returns
            // the 2048 entry, and a preference of 3000 also returns 2048.
            if (VideoUrlInfoList[i].resolution <= targetResolution)
            {
                return VideoUrlInfoList[i];
            }
        }
        // Reached only when every entry is above the preference; callers then get null, the same
        // as for an empty list.
        BelnoRex.LogWarning(" asset has no video resolution less than 1080 ...");
        return null;
    }

    public ImmersiveVideoAssetInfo GetDownloadVideoInfo(string level = "low")
    {
        return null;
    }

}
