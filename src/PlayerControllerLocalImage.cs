/*
 * Shows a local 360 photo given by a URL, with a stereo layout and field of view the user can
 * change. PlaySourceInternal reads the photo info through CurrentContentInfo, resets the sphere,
 * fills the FOV and stereo fields from that info and starts one HTTP download;
 * ImageDownloadFinished puts the decoded texture on the sphere. The ILocalContentSetting methods
 * change the stereo type or FOV and reapply both to the sphere at once, and the save methods send
 * them to the native platform keyed by the photo's uid. As with the remote photo player, a new
 * play destroys the old texture and aborts an unfinished request first.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using VeerYeast;

public class PlayerControllerLocalImage : PlayerControllerBase, ILocalContentSetting
{
	public Vector3 ImageInitOrientation { get; private set; }

    public bool IsLoading { get; internal set; }

	private HTTPRequest 	_DownloadImageReq;
	private Texture2D 		_DownloadedImage;

    /// <summary>
    /// Converted again on every read from the base class's CurrentContentInfo, not from the
    /// argument given to PlaySourceInternal; null when no content is set.
    /// </summary>
    private LocalImageInfo _CurrentLocalImageInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }

            return ContentUtils.EntityAsLocalImageInfo(CurrentContentInfo);
        }
    }

    /// <summary>
    /// Degrees shown horizontally and vertically; filled on each play and replaced wholesale by
    /// SetFOVSetting.
    /// </summary>
    private VideoFOVSetting _CurrentFOVSetting = new VideoFOVSetting();
    
    /// <summary>
    /// Stereo layout kept in the string form that StereoTypeUtils converts and the sphere
    /// controller takes.
    /// </summary>
    private string _CurrentStereoType = string.Empty;

	public override void Init()
	{

	}

	protected override void PlaySourceInternal(ContentInfo contentInfo)
    {
        LocalImageInfo imageInfo = _CurrentLocalImageInfo;

		// Missing info or a null URL stops here; an empty URL passes and is only warned about
		// below.
		if (imageInfo == null || imageInfo.url == null)
        {
			return;
        }

        ImageInitOrientation = ParseInitOrientation(imageInfo);

        if (_DownloadedImage != null)
        {
			UnityEngine.Object.Destroy(_DownloadedImage);
			_DownloadedImage = null;
        }

        AbortImageDownload();

		var playerEnvCtrl = Singleton<PlayerEnvironmentController>.Instance;
        playerEnvCtrl.ResetShpereAsLocalImageInfo(imageInfo);

        // Zero degrees means unset: horizontal falls back to 360 and vertical to 180, so info with
        // 180 and 0 yields 180 x 180.
        _CurrentFOVSetting.Horizontal = _CurrentLocalImageInfo.horizontal_degree;
        if (_CurrentFOVSetting.Horizontal == 0)
        {
            _CurrentFOVSetting.Horizontal = 360;
        }

        _CurrentFOVSetting.Vertical = _CurrentLocalImageInfo.vertical_degree;
        if (_CurrentFOVSetting.Vertical == 0)
        {
            _CurrentFOVSetting.Vertical = 180;
        }

        // The stereo type is only stored here; SetStereoSetting and SetFOVSetting are what push it
        // to the sphere.
        _CurrentStereoType = _CurrentLocalImageInfo.stereo_type;

        // The size is only logged; the URL is used as given, with no size selection as the remote
        // photo player does.
        int maxTextureSize = SystemInfo.maxTextureSize;
        BelnoRex.Log(" SystemInfo.maxTextureSize: " + maxTextureSize);

        if (String.IsNullOrEmpty(imageInfo.url))
        {
            BelnoRex.LogWarning(" targetUrl url is null or empty...");
        }

        IsLoading = true;
        _DownloadImageReq = new HTTPRequest(imageInfo.url.ToUrl(), false, true, ImageDownloadFinished);
        _DownloadImageReq.Send();

        // Content begin is posted before buffering start, the reverse order of the remote photo
        // player.
        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnContentBeginPlay"
		);

        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnLocalImageStartBuffering"
		);
    }


	private Vector3 ParseInitOrientation(LocalImageInfo localImageInfo)
	{
		Vector3 result = Vector3.zero;

		if (String.IsNullOrEmpty(localImageInfo.orientation))
		{
			return result;
		}

		try
		{

			string[] split = localImageInfo.orientation.Split(',');
			if (split.Length == 4)
			{
				// Same format as the remote player: three radian angles then an axis order, e.g.
				// "0.5,0,0,XYZ" is lower-cased to "xyz", giving X*Y*Z with X at about -28.6°,
				// reported as about 331.4.
				string order = split[3].ToLower();

				Quaternion rotationAxis = Quaternion.identity;
				Quaternion rotationX = Quaternion.identity;
				Quaternion rotationY = Quaternion.identity;
				Quaternion rotationZ = Quaternion.identity;

                rotationX = Quaternion.AngleAxis(-float.Parse(split[0], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.right);
                rotationY = Quaternion.AngleAxis(-float.Parse(split[1], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.up);
                // roll
                rotationZ = Quaternion.AngleAxis(float.Parse(split[2], CultureInfo.InvariantCulture) * Mathf.Rad2Deg, Vector3.forward);
                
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
        // On failure only a warning is logged and no finish-buffering message is posted.
        if (req.State != HTTPRequestStates.Finished || res == null || !res.IsSuccess)
        {
            BelnoRex.LogWarning(" download 360 image failed : " + req.Uri.AbsoluteUri);

            return;
        }

        // Held so the next play can destroy it.
        _DownloadedImage = res.DataAsTexture2D;

        Singleton<PlayerEnvironmentController>.Instance.SphereSetTexture("_RGB", _DownloadedImage);
        
        MessageHubModule.Post(
			Singleton<ContentPlayerModule>.Instance,
			"ContentPlayerModule_OnLocalImageFinishBuffering"
		);
    }

    public override void OnBeforeBackToNative(bool external)
    {
        Stop();
    }

    public VideoFOVSetting GetCurrentFOVSetting()
    {
        return _CurrentFOVSetting;
    }

	public EStereoType GetCurrentStereoSetting()
    {
        return StereoTypeUtils.StringToStereoType(_CurrentStereoType);
    }

    /// <summary>
    /// Applied to the sphere straight away with the current FOV, before anything is saved.
    /// </summary>
    public void SetStereoSetting(EStereoType stereoType)
    {
        _CurrentStereoType = StereoTypeUtils.StereoTypeToString(stereoType);
        
		Singleton<PlayerEnvironmentController>.Instance.SetAsStereoType(
			_CurrentStereoType, _CurrentFOVSetting.Horizontal,
			_CurrentFOVSetting.Vertical);
    }

    /// <summary>
    /// The given object is stored by reference, so later changes the caller makes to it also change
    /// this setting, though they reach the sphere only on the next Set call.
    /// </summary>
    public void SetFOVSetting(VideoFOVSetting fovSetting)
    {
        _CurrentFOVSetting = fovSetting;
		Singleton<PlayerEnvironmentController>.Instance.SetAsStereoType(
			_CurrentStereoType, _CurrentFOVSetting.Horizontal,
			_CurrentFOVSetting.Vertical);
    }

    /// <summary>
    /// Sends the current stereo type and FOV to the native side under this photo's uid; a current
    /// photo is needed since its info is dereferenced.
    /// </summary>
    public void SaveFOVSetting()
    {
        App.PlatformServiceSDK.NativeSetLocalContentFOVSetting(ContentUtils.ToEntityTypeString(EEntityType.LocalImage), 
			this._CurrentLocalImageInfo.uid, _CurrentStereoType, _CurrentFOVSetting.Horizontal, _CurrentFOVSetting.Vertical);
    }

	/// <summary>
	/// Sends exactly the same values as SaveFOVSetting.
	/// </summary>
	public void SaveFOVStereoSettings()
    {
        App.PlatformServiceSDK.NativeSetLocalContentFOVSetting(ContentUtils.ToEntityTypeString(EEntityType.LocalImage), 
			this._CurrentLocalImageInfo.uid, _CurrentStereoType,  _CurrentFOVSetting.Horizontal, _CurrentFOVSetting.Vertical);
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
        if (_DownloadImageReq != null && _DownloadImageReq.State != HTTPRequestStates.Finished)
        {
            _DownloadImageReq.Abort();
			_DownloadImageReq.Dispose();
			_DownloadImageReq = null;
        }
    }

	/// <summary>
	/// No photo-play-end event is sent here, and the downloaded texture stays until the next play
	/// destroys it.
	/// </summary>
	public override void Stop()
    {
        AbortImageDownload();

		var playerEnvCtrl = Singleton<PlayerEnvironmentController>.Instance;
        playerEnvCtrl.ResetShpereAsNoInfo();
	}
}
