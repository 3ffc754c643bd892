using UnityEngine;
using UnityEngine.UI;
using VeerYeast;


#if UNITY_ANDROID
using BelviLin;
#endif


public class  LocalVideoScreenshotPanel : UI2DPanel {


	//-------------
	[Header("Screenshot")]
    [ObjectBinder("bind_screenshot_result_panel")]
    public GameObject ScreenshotResultPanel;
	[ObjectBinder("bind_screenshot_image")]
    public RawImage ScreenshotImage;
	[ObjectBinder("bind_screenshot_flasher")]
    public Flasher ScreenshotFlasher;
	//-------------

	private string _ScreenshowSavePathTemp;

	private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;

	//----------------------
	private LocalVideoInfo _CurrentLocalVideoInfo
	{
		get
		{
			if(CurrentContentInfo== null)
			{
				return null;
			}
			return CurrentContentInfo.EntityAsLocalVideoInfo();
		}
	}

	//----------------------
	protected override void InternalInit()
	{
		base.InternalInit();

		CheckCloseMainUI(true,true);
	}

	protected override void InternalLoad()
	{
		ScreenshotResultPanel.gameObject.SetActive(false);
		_CurrentMediaState = MediaPlayerState.Unknow;

		RawInputModule.RotateToLandscapeAndLock(false);

		ExpressAuto();		

		CheckOpenMainUI(true,true);//load之后再次打开
	}


	public void ExpressAuto()
	{
		ProgressBarPart.Express();
		ExpressAsMediaState();
	}

	private void ExpressAsMediaState()
	{
		MediaPlayerState state = PlayerManager.Instance.LocalVideoCtrl.MediaPlayerCtrl.GetCurrentState();
		if(state== _CurrentMediaState)
		{
			return;
		}
		BelnoRex.Log("ExpressAsMediaState change from "+_CurrentMediaState +" to "+ state);
		_CurrentMediaState = state;
		if(state == MediaPlayerState.NotReady)
		{
			ExpressAsMediaStateNotReady();
		}
		else if(state == MediaPlayerState.Ready)
		{
			ExpressAsMediaStateReady();
		}
		else if(state == MediaPlayerState.Stopped)
		{
			ExpressAsMediaStateStopped();
		}
		else if(state == MediaPlayerState.Playing)
		{
			ExpressAsMediaStatePlaying();
		}
		else if(state == MediaPlayerState.Paused)
		{
			ExpressAsMediaStatePaused();
		}
		else if(state == MediaPlayerState.Error)
		{
			ExpressAsMediaStateError();
		}
		else if(state == MediaPlayerState.End)
		{
			ExpressAsMediaStateEnd();
		}
	}
	private void ExpressAsMediaStateNotReady()
	{
		ContentProgressBar.gameObject.SetActive(false);
		BtnReplay.gameObject.SetActive(false);
		BtnRecenter.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStateReady()
	{
		ContentProgressBar.gameObject.SetActive(false);
		BtnReplay.gameObject.SetActive(false);
		BtnRecenter.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStatePlaying()
	{
		ContentProgressBar.gameObject.SetActive(true);
		BtnReplay.gameObject.SetActive(false);
		BtnRecenter.gameObject.SetActive(true);
	}

	private void ExpressAsMediaStatePaused()
	{
		ContentProgressBar.gameObject.SetActive(true);
		BtnReplay.gameObject.SetActive(false);
		BtnRecenter.gameObject.SetActive(true);
	}

	private void ExpressAsMediaStateStopped()
	{
		ContentProgressBar.gameObject.SetActive(false);
		BtnReplay.gameObject.SetActive(true);
		BtnRecenter.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStateEnd()
	{
		CheckOpenMainUI(false,false);

		ContentProgressBar.gameObject.SetActive(false);
		BtnReplay.gameObject.SetActive(true);
		BtnRecenter.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStateError()
	{
		CheckOpenMainUI(true,true);//error时，状态base已经改了 强制打开 


		ContentProgressBar.gameObject.SetActive(false);
		BtnReplay.gameObject.SetActive(true);
		BtnRecenter.gameObject.SetActive(false);
	}
	//----------------------
	protected override void InternalCache()
	{
		RawInputModule.AllowAutoRotation();
	}
	//----------------
	public override void PanelUpdate()
	{
		base.PanelUpdate();
		ExpressAsMediaState();
		ProgressBarPart.UpdateProgressBar();

		OnUpdateExpressPlayPauseLoading();
	}

	protected override bool IsDragRotationBiasEnabled()
	{
		if(!base.IsDragRotationBiasEnabled())
		{
			return false;
		}
		
		if(_CurrentMediaState== MediaPlayerState.End)
		{
			return false;
		}
		return true;
	}
	

	protected override void OnEndPressingRegardAsClickNothing()
	{
		base.OnEndPressingRegardAsClickNothing();
	}

	private void OnUpdateExpressPlayPauseLoading()
	{		
		BtnPlay.gameObject.SetActive(false);
		BtnPause.gameObject.SetActive(false);
		LoadingIcon.SetActive(false);

		if(_CurrentMediaState == MediaPlayerState.Unknow)
		{
			//nothing
		}
		else if(_CurrentMediaState == MediaPlayerState.NotReady)
		{
			LoadingIcon.SetActive(true);
		}
		else if(_CurrentMediaState == MediaPlayerState.Ready)
		{
			BtnPlay.gameObject.SetActive(true);
		}
		else if(_CurrentMediaState == MediaPlayerState.End)
		{
			//nothing			
		}
		else if(_CurrentMediaState == MediaPlayerState.Playing)
		{
			BtnPause.gameObject.SetActive(true);	
		}
		else if(_CurrentMediaState == MediaPlayerState.Paused)
		{
			BtnPlay.gameObject.SetActive(true);
		}
		else if(_CurrentMediaState == MediaPlayerState.Stopped)
		{
			//nothing		
		}
		else if(_CurrentMediaState == MediaPlayerState.Error)
		{
			//nothing
		}

	}
	//------------
	public override void PanelLateUpdate()
	{
		
	}

	protected override bool ClickNothingCloseMainUIBlocker()
	{
		return false;
	}


	public override bool CanOpenMainUI()
	{
		//screenshot暂时不点击空白处弹出 所以屏蔽掉main的按钮隐藏了
		return true;
	}

	public override bool CanCloseMainUI()
	{
		if( _CurrentMediaState == MediaPlayerState.End)
		{
			return false;
		}
		if( _CurrentMediaState == MediaPlayerState.Error)
		{
			return false;
		}
		return true;
	}

	//--- for current mediaplayer
	public override void OnPlayingBeforeBegin()
	{
	}


	public override void OnPlayingBegin()
	{
		ExpressAuto();
	}

	public override void OnBeforeBackToNative()
	{
	}



	//-----------------------
	public void StaBtn_SetThumbnail()
	{
		PlayerControllerLocalVideo.Instance.Pause();

		_ScreenshowSavePathTemp = ScreenshotUtils.ExecuteScreenshotSave(1920, 1080, "ulscreenshot.jpg");

		var screenshowTex = new Texture2D(1920, 1080, TextureFormat.ARGB32, false);
		byte[] bytes = System.IO.File.ReadAllBytes(_ScreenshowSavePathTemp);
		screenshowTex.LoadImage(bytes);

		if (ScreenshotImage.texture != null)
		{
			Destroy(ScreenshotImage.texture);
			ScreenshotImage.texture = null;
		}
		
		ScreenshotImage.texture = screenshowTex;

		ScreenshotResultPanel.SetActive(true);
		
		if (ScreenshotFlasher)
		{
			ScreenshotFlasher.DoFlash(Color.white, 0.6f);
		}
		
		if (string.IsNullOrEmpty(_ScreenshowSavePathTemp))
		{
			BelnoRex.LogWarning(" screenshot failed ...");
		}
	}


	public void StaBtn_ScreenshotConfirm()
	{
		ScreenshotResultPanel.SetActive(false);

		Destroy(ScreenshotImage.texture);
		ScreenshotImage.texture = null;

		App.PlatformServiceSDK.NativeSetUploadScreenshot(_ScreenshowSavePathTemp);

		VeerYeast.MonoSingleton<App>.Instance.BackToNativeUI();
	}

	public void StaBtn_ScreenshotCancel()
	{
		ScreenshotResultPanel.SetActive(false);

		Destroy(ScreenshotImage.texture);
		ScreenshotImage.texture = null;

		PlayerControllerLocalVideo.Instance.Play();
	}
}
