/*
 * Shows a single 360 photo on the player sphere. PlaySourceInternal reads the content's image
 * info, resets the sphere, picks a URL and starts one HTTP download, and ImageDownloadFinished
 * later puts the decoded texture on the sphere under the "_RGB" slot. Both share _DownloadImageReq
 * and _DownloadedImage, so a new PlaySourceInternal destroys the previous texture and aborts an
 * unfinished request before starting its own. Stop aborts the download and blanks the sphere;
 * Play, Pause and Replay do nothing for a still image.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using VeerYeast;

public class PlayerControllerImage : PlayerControllerBase
{
	/// <summary>
	/// Floor for the texture size used to choose a URL, so a device reporting 2048 still selects by
	/// 4096.
	/// </summary>
	public const int SUPPORTED_MIN_IMAGE_RESOLUTION = 4096;

	// 360 Image properties
	public ImageInfo CurrentImageInfo { get; private set; }
	/// <summary>
	/// Euler angles in degrees taken from the content's orientation string, or zero when it is
	/// missing or malformed; set before the download starts.
	/// </summary>
	public Vector3 ImageInitOrientation { get; private set; }

    /// <summary>
    /// True from Send until the callback runs, whether the download succeeded or failed.
    /// </summary>
    public bool IsLoading { get; internal set; }

	// image loader related
	private HTTPRequest 	_DownloadImageReq;
	private Texture2D 		_DownloadedImage;

	public override void Init()
	{

	}

	protected override void PlaySourceInternal(ContentInfo contentInfo)
    {
		ImageInfo imageInfo = ContentUtils.EntityAsImageInfo(contentInfo);
		CurrentImageInfo = imageInfo;

		// With no media entries nothing else runs and the sphere keeps its previous state, while
		// CurrentImageInfo already points at the new info.
		if (imageInfo.media == null || imageInfo.media.Count == 0)
        {
			return;
        }

        ImageInitOrientation = ParseInitOrientation(imageInfo);

        // Only one downloaded texture is held at a time, so the last one is destroyed here before
        // the next is fetched.
        if (_DownloadedImage != null)
        {
			UnityEngine.Object.Destroy( _DownloadedImage);
			_DownloadedImage = null;
        }

        AbortImageDownload();

		var playerEnvCtrl = Singleton<PlayerEnvironmentController>.Instance;
        playerEnvCtrl.ResetShpereAsImageInfo(imageInfo);

        int maxTextureSize = SystemInfo.maxTextureSize;
        if (maxTextureSize < SUPPORTED_MIN_IMAGE_RESOLUTION)
        {
			BelnoRex.LogWarning(" SystemInfo.maxTextureSize less than supported min size : " + maxTextureSize);
			maxTextureSize = SUPPORTED_MIN_IMAGE_RESOLUTION;
        }

        // A locally available copy wins; a remote size fitting maxTextureSize is chosen only when
        // there is none.
        ImageUrl targetUrl = ImageInfoUtils.TryGetImageUrlLocal(imageInfo);

        if (targetUrl == null)
        {
			targetUrl = ImageInfoUtils.GetImageUrlWithTargetSize(imageInfo, maxTextureSize, false);
        }

        if (targetUrl == null)
        {
            BelnoRex.LogWarning(" can not get valid targetUrl...");
            return;
        }

        BelnoRex.Log(" selected image resolution: " + targetUrl.width + " x " + targetUrl.height);

        if (String.IsNullOrEmpty(targetUrl.url))
        {
            BelnoRex.LogWarning(" targetUrl url is null or empty...");
        }

        IsLoading = true;
        // ImageDownloadFinished runs when this request ends.
        _DownloadImageReq = new HTTPRequest(targetUrl.url.ToUrl(), false, true, ImageDownloadFinished);
        _DownloadImageReq.Send();

        // Listeners hear play start, then buffering start, then content begin, all before the
        // photo has arrived.
        Singleton<EventManager>.Instance.SendEventPhotoPlayStart(contentInfo, 0, true);
        
        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnImageStartBuffering"
		);

        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnContentBeginPlay"
		);
    }

    private Vector3 ParseInitOrientation(ImageInfo imageInfo)
    {
        Vector3 result = Vector3.zero;

        if (String.IsNullOrEmpty(imageInfo.orientation))
        {
            return result;
        }

        try
        {

            string[] split = imageInfo.orientation.Split(',');
            if (split.Length == 4)
            {
                string order = split[3].ToLower();

                Quaternion rotationAxis = Quaternion.identity;
                Quaternion rotationX = Quaternion.identity;
                Quaternion rotationY = Quaternion.identity;
                Quaternion rotationZ = Quaternion.identity;

                // Fields are radians, e.g. "0,1.5708,0,yxz": the X and Y angles are negated, roll
                // is not, and each is turned into degrees, so Y becomes about -90°.
                rotationX = Quaternion.AngleAxis(-float.Parse(split[0], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.right);
                rotationY = Quaternion.AngleAxis(-float.Parse(split[1], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.up);
                // roll
                rotationZ = Quaternion.AngleAxis(float.Parse(split[2], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.forward);
                
                // The first three characters of the order string set the product order from left
                // to right, so "yxz" gives Y*X*Z. Other letters add nothing, and a string shorter
                // than three characters throws, landing in the catch with a zero result.
                for (int i = 0; i < 3; ++i)
                {
                    if (order[i] == 'x')
                    {
                        rotationAxis *= rotationX;
                    }
                    else if (order[i] == 'y')
                    {
                        rotationAxis *= rotationY;
                    }
                    else if (order[i] == 'z')
                    {
                        rotationAxis *= rotationZ;
                    }
                }

                // Unity reports eulerAngles in 0..360, so the -90° Y above comes out as about (0,
                // 270, 0).
                result = rotationAxis.eulerAngles;
            }

        }
        catch(Exception e)
        {
            BelnoRex.Log(e.Message);
            BelnoRex.Log(e.StackTrace);
            return result;
        }

        return result;
    }

    private void ImageDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
        IsLoading = false;
        // An unfinished, empty or unsuccessful response is only logged, leaving the sphere as
        // PlaySourceInternal reset it.
        if (req.State != HTTPRequestStates.Finished || res == null || !res.IsSuccess)
        {
            BelnoRex.LogWarning(" download 360 image failed : " + req.Uri.AbsoluteUri);

            return;
        }

        // Kept so the next PlaySourceInternal can destroy it.
        _DownloadedImage = res.DataAsTexture2D;

		Singleton<PlayerEnvironmentController>.Instance.SphereSetTexture("_RGB", _DownloadedImage);
        
        Singleton<EventManager>.Instance.SendEventPhotoInitialLoadComplete();
        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnImageFinishBuffering"
		);
    }

    public override void OnBeforeBackToNative(bool external)
    {
        Stop();
    }

    public override void Play()
    {
		
	}


	public override void Pause()
	{
		
	}

	public override void Replay()
	{
		
	}

	/// <summary>
	/// An unfinished request is aborted, so its callback can't put its photo on the sphere later.
	/// </summary>
	private void AbortImageDownload()
    {
        // Only a request still in progress is aborted and released; a finished one stays
        // referenced until the next one replaces it.
        if (_DownloadImageReq != null && _DownloadImageReq.State != HTTPRequestStates.Finished)
        {
        	_DownloadImageReq.Abort();
			_DownloadImageReq.Dispose();
			_DownloadImageReq = null;
        }
    }

	public override void Stop()
    {
        AbortImageDownload();

		var playerEnvCtrl = Singleton<PlayerEnvironmentController>.Instance;
        playerEnvCtrl.ResetShpereAsNoInfo();

        Singleton<EventManager>.Instance.SendEventPhotoPlayEnd();
	}
}
