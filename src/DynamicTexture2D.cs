/*
 * Wraps a Texture2D as a cache entry; a 2048×1024 texture counts as 8,388,608 size units.
 */
using UnityEngine;

public class DynamicTexture2D : DynamicAssetBase
{
    public DynamicTexture2D(string key, Texture2D texture2D)
    {
        Key = key;
        
        _Asset = texture2D;
        AssetSize = (uint)(texture2D.width * texture2D.height * 4);

        RefreshTouchTime();
    }
}
