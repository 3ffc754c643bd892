using System.Linq;

/// <summary>
/// Picks the image to load, like VideoInfoUtils does for videos.
/// </summary>
public static class ImageInfoUtils
{
    /// <summary>
    /// The first media entry whose url is a local file, or null.
    /// </summary>
    public static ImageUrl TryGetImageUrlLocal(this ImageInfo imageInfo)
    {
        for (int i = 0; i < imageInfo.media.Count; i++)
        {
            if (imageInfo.media[i].url.Trim().StartsWith("file://"))
            {
                return imageInfo.media[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the highest resolution not above the target size, e.g. media 2048/4096/8192 with
    /// target 6000 gives 4096; with bEqual set, anything but an exact match gives null.
    /// </summary>
    public static ImageUrl GetImageUrlWithTargetSize(this ImageInfo imageInfo, int targetSize, bool bEqual)
    {
        ImageUrl[] array = (from x in imageInfo.media
        where x.resolution <= targetSize
        orderby x.resolution descending
        select x).ToArray();
        if (array.Length == 0)
        {
            BelnoRex.LogWarning(" no image resolution equal or less than : " + targetSize.ToString());
            return null;
        }
        if (bEqual && array[0].resolution != targetSize)
        {
            BelnoRex.LogWarning(" no image resolution equal to : " + targetSize.ToString());
            return null;
        }
        return array[0];
    }
}
