/*
 * Abstract base for asset records: it holds the type, id, name and description shared by every
 * asset, each read through a JsonTarget name equal to its key constant, and declares the
 * large-file, URL and disposal contract that subclasses fill in.
 */
using System;

/// <summary>
/// Veer asset Format。
/// </summary>
public abstract class VeerAssetBase : IDisposable
{
    public const string AssetTypeKey = "type";
    [JsonTarget("type")]
    public string AssetType;

    public const string AssetIdKey = "id";
    [JsonTarget("id")]
    public string AssetId;

    public const string NameKey = "name";
    [JsonTarget("name")]
    public string Name;

    public const string DescriptionKey = "description";
    [JsonTarget("description")]
    public string Desc;

    public abstract void Dispose();

    public abstract bool IsLargeFile();

    public abstract string GetNotLargeFileUrl();

    public abstract void SetNotLargeFileUrl(string url);

    /// <summary>
    /// 序列化。
    /// </summary>
    public JSONObject ToJson()
    {
        var dic = JSONObject.Create("{}");
        dic.AddField(AssetTypeKey, AssetType);
        dic.AddField(AssetIdKey, AssetId);
        dic.AddField(NameKey, Name);
        dic.AddField(DescriptionKey, Desc);
        // The common fields go in first; ToJsonInternal then adds the subclass fields to this same
        // object before it is returned.
        ToJsonInternal(dic);
        return dic;
    }

    protected abstract void ToJsonInternal(JSONObject root);
}
