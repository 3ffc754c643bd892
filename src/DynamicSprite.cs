/*
 * Wraps a Sprite as a cache entry, compressing its texture and counting four bytes per pixel.
 */
using UnityEngine;

public class DynamicSprite : DynamicAssetBase {
    public DynamicSprite(string key, Sprite sprite)
    {
        Key = key;
        
        _Asset = sprite;
        sprite.texture.Compress(true);
        AssetSize = (uint)(sprite.texture.width * sprite.texture.height * 4);

        RefreshTouchTime();
    }
}
