/*
 * Models an immersive photo asset with a list of per-resolution media entries, and serializes it
 * by writing the thumbnail, the media array, the field-of-view degrees and the stereo data after
 * the base fields. GetDefaultDownloadPhotoInfo picks one media entry for a quality level: it sorts
 * the list ascending by resolution once, looks for an exact resolution match and otherwise falls
 * back to the lowest one. The asset always reports itself as large, so it offers no single plain
 * URL.
 */
using System.Collections.Generic;
using System.Linq;

public class ImmersivePhotoAssetInfo {
    public long size;
    public int resolution;
    public string path;
    public float height;
    public float width;

    public ImmersivePhotoAssetInfo() {}

    public JSONObject ToJson () {
        var dic = JSONObject.Create("{}");
        dic.AddField("size", size);
        dic.AddField("resolution", resolution);
        dic.AddField("path", path);
        dic.AddField("height", height);
        dic.AddField("width", width);
        return dic;
    }
}

[JsonTarget]
public class VeerAssetImmersivePhoto : VeerAssetBase {
    [JsonTarget("thumbnail")]
    public string ThumbnailUrl;

    [JsonTarget("medias")]
    public List<ImmersivePhotoAssetInfo> PhotoInfoList;
    
    public override bool IsLargeFile () {
        return true;
    }

    public override string GetNotLargeFileUrl () {
        return null;
    }

    public override void SetNotLargeFileUrl (string url) {}

    [JsonTarget("horizontal_degree")]
    public int HorizontalDegree;

    [JsonTarget("vertical_degree")]
    public int VerticalDegree;

    [JsonTarget("is_3d")]
    public bool bIs3D;

    [JsonTarget("stereo_type")]
    public string StereoType;

    public override void Dispose() {
    }

    private bool _bPhotoInfoListSorted = false;

    protected override void ToJsonInternal(JSONObject root) {
        root.AddField("thumbnail", ThumbnailUrl);

        var photoInfoListJsonArray = JSONObject.Create("[]");
        if (null != PhotoInfoList) {
            foreach (var item in PhotoInfoList) {
                photoInfoListJsonArray.Add(item.ToJson());
            }
        }
        root.AddField("medias", photoInfoListJsonArray);

        root.AddField("horizontal_degree", HorizontalDegree);
        root.AddField("vertical_degree", VerticalDegree);
        root.AddField("is_3d", bIs3D);
        root.AddField("stereo_type", StereoType);
    }

    public ImmersivePhotoAssetInfo GetDefaultDownloadPhotoInfo(string level = "low") {
        if (null == PhotoInfoList || PhotoInfoList.Count == 0) {
            return null;
        }

        int targetResolution = 0;

        // The sort runs on the first call only and replaces PhotoInfoList with an ascending copy,
        // so the list order seen by other code changes after that call.
        if (!_bPhotoInfoListSorted) {
            _bPhotoInfoListSorted = true;
            PhotoInfoList = PhotoInfoList.OrderBy(x => x.resolution).ToList();
        }

        // Any level other than "low" or "high" leaves the target at 0. Example: with resolutions
        // 2048, 4096 and 8192, "low" returns the 4096 entry, "high" the 8192 entry, and "medium"
        // the 2048 entry through the fallback.
        switch (level) {
            case "low":
                targetResolution = 4096;
                break;
            case "high":
                targetResolution = 8192;
                break;
        }

        //look for target resolution
        for (int i = 0; i < PhotoInfoList.Count; i++) {
            if (PhotoInfoList[i].resolution == targetResolution) {
                return PhotoInfoList[i];
            }
        }

        return PhotoInfoList.OrderBy(x => x.resolution).ToList()[0];
    }
}
