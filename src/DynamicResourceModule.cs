/*
 * Caches assets fetched from URLs in memory, keyed by URL and bounded by a size budget.
 * LoadUrlResourceAsync routes Sprite requests through Texture2D, answers from the dictionary on a
 * hit and otherwise downloads the texture. Each new entry goes into both the dictionary and a
 * recency list, its size is added to CurrentUsedCapacity, and entries are then evicted from the
 * front of that list until usage fits Capacity. Every read moves its entry to the end of the list,
 * so the front holds the entry least recently added or read here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using VeerYeast;

public class DynamicResourceModule : Singleton<DynamicResourceModule>, IModule
{
    public static ulong Capacity { get; private set; }
    public static ulong CurrentUsedCapacity { get; private set; }

    /// <summary>
    /// Only stores the limit; eviction waits for the next added asset, so lowering the limit can
    /// leave usage above it until then.
    /// </summary>
    public static void SetCapacity(ulong capacity)
    {
        Capacity = capacity;
    }

    /// <summary>
    /// Must hold the same entries as the list below, which orders them for eviction with the least
    /// recently used entry at index 0.
    /// </summary>
    static Dictionary<string, DynamicAssetBase> _DynamicResourceDic = new Dictionary<string, DynamicAssetBase>();
    static List<DynamicAssetBase> _DynamicResourceListOrderByTouchTime = new List<DynamicAssetBase>();

    public DynamicResourceModule()
    {

    }

    public void LoadModule()
    {
        // The product is evaluated as int, giving 536,870,912, before widening to ulong; this
        // overwrites any value set earlier through SetCapacity.
        Capacity = 256 * 1024 * 1024 * 2;
        CurrentUsedCapacity = 0;
    }

    public void UnloadModule()
    {

    }

    #region Public API
    public static void LoadUrlResourcesAsync<T>(List<string> urlList, Action<Dictionary<string, T>> callback) where T : class
    {
        Dictionary<string, T> resultAssetDic = new Dictionary<string, T>();
        // An empty list reports the empty dictionary at once, and the ForEach below then runs zero
        // times, so the callback fires only once.
        if (urlList.Count == 0)
        {
            callback(resultAssetDic);
        }
        var count = urlList.Count;
        var finishedCount = 0;
        urlList.ForEach((string url) => {
            LoadUrlResourceAsync<T>(url, (T asset) =>
            {
                finishedCount++;
                resultAssetDic.SetAddValue(url, asset);
                if (finishedCount == count)
                {
                    callback(resultAssetDic);
                }
            });
        });
    }
    public static bool IsResourceExist(string url)
    {
        return _DynamicResourceDic.ContainsKey(url);
    }
    public static void LoadUrlResourceAsync<T>(string url, int reqId, Action<T, int> callback) where T : class
    {
        LoadUrlResourceAsync<T>(url, (T resource) => {
            callback(resource, reqId);
        });
    }

    public static void LoadUrlResourceAsync<T>(string url, Action<T> callback) where T : class
    {
        if (string.IsNullOrEmpty(url))
        {
            callback(null);
            return;
        }
        // The cache holds the Texture2D, not a sprite; each successful request converts the
        // texture with ToSprite.
        if (typeof(T) == typeof(Sprite))
        {
            LoadUrlResourceAsync_Internal<Texture2D>(url, (Texture2D texture2d) =>
            {
                if (texture2d)
                {
                    callback(texture2d.ToSprite() as T);
                }
                else
                {
                    callback(null);
                }
            });
        }
        else
        {
            LoadUrlResourceAsync_Internal<T>(url, callback);
        }
    }
    static void LoadUrlResourceAsync_Internal<T>(string url, Action<T> callback) where T : class
    {
        if (_DynamicResourceDic.ContainsKey(url))
        {
            var asset = GetAssetByKey<T>(url);
            callback(asset);
        }
        else
        {
            var findMatchResType = false;
            if (typeof(T) == typeof(Texture2D))
            {
                findMatchResType = true;
                DownloadTexture2D<T>(url, callback);
            }

            if (findMatchResType == false)
            {
                BelnoRex.LogError(" LoadUrlResourceAsync unsupported type : " + typeof(T).Name);
            }
        }
    }
    #endregion

    #region Private Regoin
    static void DownloadTexture2D<T>(string url, Action<T> callback) where T : class
    {
        var downloader = new ImageAssetDownloader(url);
        downloader.StartDownload((bool success, string error) =>
        {
            // Another request for the same URL may have finished first; its cached entry is
            // returned and this download is not stored, which keeps Dictionary.Add in
            // AddDynamicResource from throwing on a duplicate key.
            if (_DynamicResourceDic.ContainsKey(url))
            {
                callback(GetAssetByKey<T>(url));
            }
            else if (success)
            {
                var asset = new DynamicTexture2D(url, downloader.DownloadedTexture);
                AddDynamicResource(url, asset);
                // Eviction inside AddDynamicResource may already have removed the new entry, for
                // example one larger than Capacity, so in that case it is returned without
                // touching the recency list.
                callback(_DynamicResourceDic.ContainsKey(url) ? GetAssetByDynamicAssetBase<T>(asset) : asset.GetAsset() as T);
            }
            else
            {
                callback(null);
            }
        });
    }
    static void AddDynamicResource(string key, DynamicAssetBase asset)
    {
        _DynamicResourceDic.Add(key, asset);
        _DynamicResourceListOrderByTouchTime.Add(asset);
        CurrentUsedCapacity += asset.AssetSize;
        DeleteAssetUntilCapacityValid();
    }
    static void DeleteAssetUntilCapacityValid()
    {
        while (CurrentUsedCapacity > Capacity)
        {
            var asset = _DynamicResourceListOrderByTouchTime[0];
            CurrentUsedCapacity -= asset.AssetSize;
            _DynamicResourceListOrderByTouchTime.RemoveAt(0);
            _DynamicResourceDic.Remove(asset.Key);
            BelnoRex.Log(" release a dynamic asset : " + asset.Key);
        }
    }
    static T GetAssetByKey<T>(string key) where T : class
    {
        return GetAssetByDynamicAssetBase<T>(_DynamicResourceDic[key]);
    }
    /// <summary>
    /// Marks the entry most recently used by a linear Remove and re-Add at the end of the list,
    /// then returns its object as T, or null if it is another type.
    /// </summary>
    static T GetAssetByDynamicAssetBase<T>(DynamicAssetBase asset) where T : class
    {
        _DynamicResourceListOrderByTouchTime.Remove(asset);
        _DynamicResourceListOrderByTouchTime.Add(asset);
        return asset.GetAsset() as T;
    }
    #endregion
}
