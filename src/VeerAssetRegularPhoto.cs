/*
 * Models a regular photo asset with a path and a list of media entries. Unlike the immersive
 * assets, it reports itself as not large and exposes its plain URL through Url. The Url getter
 * prefers a local "file:" path, then a 1024-resolution media entry, then the first media entry,
 * and finally PathUrl. An exception in either lookup stage is logged and falls through to the next
 * stage.
 */
using System.Collections.Generic;

/// <summary>
/// Veer asset Format。
/// </summary>
public class RegularPhotoMediaInfo
{
    public int resolution;
    public string path;
    public float height;
    public float width;
    public RegularPhotoMediaInfo()
    { }

    public JSONObject ToJson()
    {
        var dic = JSONObject.Create("{}");
        dic.AddField("resolution", resolution);
        dic.AddField("path", path);
        dic.AddField("height", height);
        dic.AddField("width", width);
        return dic;
    }
}

/// <summary>
/// Veer asset Format。
/// </summary>
[JsonTarget]
public class VeerAssetRegularPhoto : VeerAssetBase
{
    [JsonTarget("path")]
    public string PathUrl;

    [JsonTarget("medias")]
    public List<RegularPhotoMediaInfo> RegularPhotoInfoList;

    public override bool IsLargeFile ()
    {
        return false;
    }

    public override string GetNotLargeFileUrl ()
    {
        return Url;
    }

    public override void SetNotLargeFileUrl (string url)
    {
        Url = url;
    }
    public string Url
    {
        get
        {
            try
            {
                //pathurl should be it for local content
                if (PathUrl.StartsWith("file:", System.StringComparison.Ordinal))
                {
                    return PathUrl;
                }
                // A null PathUrl throws at the check above, and a null media path throws inside
                // this loop; either exception is logged and ends the search for a local path
                // early.
                if (RegularPhotoInfoList != null)
                {
                    foreach (RegularPhotoMediaInfo photoMediaInfo in RegularPhotoInfoList)
                    {
                        if (photoMediaInfo.path.StartsWith("file:", System.StringComparison.Ordinal))
                        {
                            return photoMediaInfo.path;
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                BelnoRex.LogWarning(" VeerAssetRegularPhoto get url error : " + exp.Message + exp.StackTrace);
            }

            try
            {

                if (RegularPhotoInfoList != null)
                {
                    for (int i = 0; i < RegularPhotoInfoList.Count; i++)
                    {
                        // Example: media at 512, 1024 and 2048 with no "file:" path return the
                        // 1024 path. Media at 512 and 2048 return the 512 path, because it is the
                        // first entry as listed; the list is not sorted here.
                        if (RegularPhotoInfoList[i].resolution == 1024)
                        {
                            return RegularPhotoInfoList[i].path;
                        }
                    }
                    // An empty list throws on index 0; the exception is caught below and the
                    // getter returns PathUrl.
                    return RegularPhotoInfoList[0].path;
                }
            }
            catch (System.Exception exp)
            {
                BelnoRex.LogWarning(" VeerAssetRegularPhoto get url error : " + exp.Message + exp.StackTrace);
            }
            return PathUrl;
        }
        set
        {
            // Setting writes PathUrl only, so the getter returns the new value afterwards only
            // when it starts with "file:" or when no media entry supplies a path.
            PathUrl = value;
        }
    }

    public override void Dispose()
    {
    }

    protected override void ToJsonInternal(JSONObject root)
    {
        root.AddField("path", PathUrl);

        JSONObject photoMediaInfoObj = JSONObject.Create("[]");
        if (RegularPhotoInfoList != null)
        {
            foreach (var item in RegularPhotoInfoList)
            {
                photoMediaInfoObj.Add(item.ToJson());
            }
        }
        root.AddField("medias", photoMediaInfoObj);
    }
}
