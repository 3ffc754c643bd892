/*
 * Forwards share and save requests to the native platform service and hands the native reply to
 * the caller's callback. Each request overwrites the single stored callback, so with two requests
 * in flight only the latest callback receives the result.
 */
using UnityEngine;
using VeerYeast;

public class ShareManager : MonoSingleton<ShareManager>
{
	public ShareCallback shareCallback;

	public ShareManager()
	{
	}

	public void ShareScreenshot(string path, string channel, int video_id, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeShareScreenshot(path, channel, video_id);
	}

	public void SaveScreenshot(string path, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeSaveScreenshot(path);
	}

	public void Save360Screenshot(int video_id, string path, string stereo_type, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeProcess360Screenshot(video_id, path, stereo_type);
	}

	public void ShareVideo(int video_id, string channel, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeShareVideo(video_id, channel);
	}

	public void ShareImage(int image_id, string channel, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeShareImage(image_id, channel);
	}

	public void ShareExperience(string safe_id, string channel, ShareCallback callback)
	{
		this.shareCallback = callback;
		App.PlatformServiceSDK.NativeShareExperience(safe_id, channel);
	}

	/// <summary>
	/// Receives the native result as JSON and parses it into success and message. Any exception
	/// while parsing, or thrown by the callback itself, is reported to the stored callback as a
	/// failure with an empty message.
	/// </summary>
	public void OnShareFinished(string result)
	{
		try
		{
			ScreenshotRefreshInfo shareFinishedData = FastJson.Deserialize<ScreenshotRefreshInfo>(result);
			if (this.shareCallback != null)
			{
				this.shareCallback(shareFinishedData.success, shareFinishedData.message);
			}
		}
		catch (System.Exception)
		{
			if (this.shareCallback != null)
			{
				this.shareCallback(false, string.Empty);
			}
		}
	}
}
