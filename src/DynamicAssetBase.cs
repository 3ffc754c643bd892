/*
 * Holds one cached asset with its key and size; reading the asset through GetAsset stamps
 * LastTouchTime with Time.realtimeSinceStartup.
 */
using UnityEngine;

public abstract class DynamicAssetBase
{
    public string Key { get; protected set; }
    protected object _Asset;
    public float LastTouchTime { get; protected set; }
    public uint AssetSize { get; protected set; }

    protected DynamicAssetBase()
    {

    }

    public object GetAsset()
    {
        RefreshTouchTime();
        return _Asset;
    }

    protected void RefreshTouchTime()
    {
        LastTouchTime = Time.realtimeSinceStartup;
    }
}
