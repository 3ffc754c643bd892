/*
 * Plain data holders: a watermark entry, a result with success flag, message and path, and a
 * watermark list with a selected id.
 */
using UnityEngine;

public class ScreenshotWatermark
{
    public int uid;
    public string icon_local;

    public ScreenshotWatermark() { }
}

public class ScreenshotRefreshInfo
{
    public bool success;
    public string message;
	public string path;
}

public class ScreenshotWatermarkInfo
{
	public int selected_id;
	public ScreenshotWatermark[] watermarks;
    public ScreenshotWatermarkInfo() { }
}
