using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VeerYeast;
using DG.Tweening;
using UnityEngine.Events;

#if UNITY_ANDROID
using BelviLin;
#endif

public class LocalVideoVRPanel : UIVRPanel
{
   
    public float uiIdleTime = 3f;
    public float nextVideoTime = 6f;

    private float t;
    private bool trigger;

    public CanvasGroup controllerCanvas;
    public CanvasGroup actionCanvas;
    public Button buttonNextVideo;
    public Button buttonPrevVideo;
    public Button buttonReplay;

    private GameObject imageLoading;

    public SeekBarCtrlVR seekBar;
    public Text currentTitle;
    public Text currentTime;
    public Text durationTime;
    public GameObject settingPanel;

    public RectTransform settingPage;

    public RectTransform[] triggerExceptions;

    private bool playing;
    private bool hasNext;
    private bool nextCanceled;

    private LocalVideoInfo _CurrentLocalVideoInfo;

    private GvrHead head;

    private bool actionShow;
    private float lastXAxis;
    private float lastYAxis;
    private float distance = 250f;

    public override CanvasGroup MainRootCanvasGroup
    {
        get
        {
            return null;
        }
    }

    //Button click event
    private void OnGazeTrigger()
    {
        trigger = false;
        t = 0f;
        if (hasNext)
        {
            hasNext = false;
        }
    }

    //Check Trigger
    private void OnGazeStart()
    {
        if (PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.End)
        {
            hasNext = false;
            return;
        }

        trigger = false;
        t = 0f;
    }

    private void OnGazeExit()
    {
        if (PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.End)
        {
            hasNext = true;
        }
        else
        {
            trigger = true;
            t = 0f;
        }
    }

    private void Update()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }

        ExpressAsMediaState();
        OnUpdateExpressPlayPauseLoading();

        if (currentState != MediaPlayerState.End)
        {
            //auto hide ui 3 seconds
            if (trigger)
            {
                if (t > uiIdleTime)
                {
                    t = 0f;
                    HideControllerUI();
                }
                else
                {
                    t += Time.deltaTime;
                }
            }

			if (Input.GetKeyUp(KeyCode.JoystickButton0) && EventSystem.current.currentSelectedGameObject == null)
			{
				if (controllerCanvas.alpha == 0)
				{
					t = 0f;
					ShowControllerUI();
				}
				else
				{
					HideControllerUI();
				}

			}
				

            if (GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x > 40f && GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x < 60f)
            {
                if (!actionShow)
                {
                    ShowActionUI();
                    actionShow = true;
                }
            }
            else
            {
                if (actionShow)
                {
                    HideActionUI();
                    actionShow = false;
                }
            }

            float xAxis = Input.GetAxis("Horizontal");
            if (lastXAxis == 0f && Mathf.Abs(xAxis) == 1f)
            {
                if (PlayerControllerLocalVideo.Instance != null)
                {
                    if (xAxis == 1f)
                    {
                        PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.SeekTo(PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetSeekPosition() + 10000);
                    }
                    else if (xAxis == -1f)
                    {
                        PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.SeekTo(PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetSeekPosition() - 10000);
                    }
                }

                lastXAxis = xAxis;
            }

            if (Mathf.Abs(lastXAxis) == 1f && xAxis == 0f)
            {
                lastXAxis = 0f;
            }

            float yAxis = Input.GetAxis("Vertical");
            if (lastYAxis == 0f && Mathf.Abs(yAxis) == 1f)
            {
                if (PlayerControllerLocalVideo.Instance != null)
                {
                    if (yAxis == 1f)
                    {
                        PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.SetVolume(PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetVolume() + 0.1f);
                    }
                    else if (yAxis == -1f)
                    {
                        PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.SetVolume(PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetVolume() - 0.1f);
                    }
                }
                lastYAxis = yAxis;
            }

            if (Mathf.Abs(lastYAxis) == 1f && yAxis == 0f)
            {
                lastYAxis = 0f;
            }
        }

        if (GvrViewer.Instance.Triggered && currentState != MediaPlayerState.End && this.gameObject.activeInHierarchy)
        {
            if (GazeInputModule.gazePointer != null && ((PlayerReticle) GazeInputModule.gazePointer).GetCurrentGazeObject() != null)
            {
                return;
            }

            for (int i = 0; i < triggerExceptions.Length; i++)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(triggerExceptions[i], Input.mousePosition))
                {
                    return;
                }
            }

            if (controllerCanvas.alpha < 1f)
            {
                //auto hide 时候裁掉选中状态，杜绝trigger 
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    ShowControllerUI();
                }
            }
            else
            {
                HideControllerUI();
            }
        }
    }

    private void OnUpdateExpressPlayPauseLoading()
    {		
        BtnPlay.gameObject.SetActive(false);
        BtnPause.gameObject.SetActive(false);

        if(_CurrentMediaState == MediaPlayerState.Unknow)
        {
            //nothing
        }
        else if(_CurrentMediaState == MediaPlayerState.NotReady)
        {
            //nothing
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
            int iErrorCode = PlayerManager.Instance.VideoCtrl.GetErrorCode();
            if (iErrorCode == PlayerControllerLocalVideo.ErrorCodeNotSupported)
            {
                BtnPlay.gameObject.SetActive(true);
            }
        }

    }

    private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;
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
    }

    private void ExpressAsMediaStateReady()
    {
    }

    private void ExpressAsMediaStatePlaying()
    {
    }

    private void ExpressAsMediaStatePaused()
    {
    }

    private void ExpressAsMediaStateStopped()
    {
    }

    private void ExpressAsMediaStateEnd()
    {
    }

    private void ExpressAsMediaStateError()
    {
    }

    public override void OnPlayingBeforeBegin()
    {
        _CurrentLocalVideoInfo = null;
        if (CurrentContentInfo != null)
        {
            _CurrentLocalVideoInfo = CurrentContentInfo.EntityAsLocalVideoInfo();
        }

        if (imageLoading)
        {
            imageLoading.SetActive(true && this.gameObject.activeInHierarchy);
        }
    }

    public override void OnPlayingBegin()
    {
        nextCanceled = false;
        buttonReplay.gameObject.SetActive(false);
        
        if (_CurrentLocalVideoInfo != null)
        {
            currentTitle.text = Path.GetFileName(_CurrentLocalVideoInfo.url);
            seekBar.gameObject.SetActive(true);
            settingPanel.SetActive(true);
            HideControllerUI();
            HideActionUI();
        }
        else
        {
            currentTitle.text = string.Empty;
            seekBar.gameObject.SetActive(false);
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            settingPanel.SetActive(false);
            ShowActionUI();
        }
    }

    public void OnPlayingEnd()
    {
        ContentInfo content = Singleton<ContentPlayerModule>.Instance.PlayerListManager.GetNextContent();
        if (content != null)
        {
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            hasNext = true;
            settingPanel.SetActive(false);
        }
        else
        {
            hasNext = false;
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            currentTitle.text = string.Empty;
            ShowActionUI();
            settingPanel.SetActive(false);
        }
    }

    private void ChangeState(MediaPlayerState state)
    {
        if (imageLoading == null)
        {
            imageLoading = HUDCanvas.Instance.loadingImage;
        }

        if (state != currentState)
        {
            if (state == MediaPlayerState.NotReady)
            {
                imageLoading.SetActive(true);
                seekBar.Disable();
                buttonNextVideo.gameObject.SetActive(false);
                buttonPrevVideo.gameObject.SetActive(false);
                settingPanel.SetActive(false);
                buttonReplay.gameObject.SetActive(false);
            }
            else if (state == MediaPlayerState.Ready)
            {
                imageLoading.SetActive(false);
            }
            else if (state == MediaPlayerState.Stopped)
            {
                imageLoading.SetActive(false);
            }
            else if (state == MediaPlayerState.Playing)
            {
                buttonReplay.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                seekBar.gameObject.SetActive(true);
                seekBar.Enable();
                settingPanel.SetActive(true);

                HideControllerUI();
            }
            else if (state == MediaPlayerState.Paused)
            {
            }
            else if (state == MediaPlayerState.Error)
            {
                settingPanel.SetActive(false);
                seekBar.gameObject.SetActive(false);
            }
            else if (state == MediaPlayerState.End)
            {
                ShowControllerUI();

                trigger = false;
                t = 0f;

                seekBar.gameObject.SetActive(false);
                imageLoading.SetActive(false);
            }
            currentState = state;
        }
    }

    public void OnError(int errorCode)
    {
    }

    public void OnResolutionChanged(int resolution)
    {
    }

    public void OnNextCanceled()
    {
        nextCanceled = true;
    }

    public override void OnBeforeBackToNative()
    {
    }

    public void ShowUI()
    {
        ShowControllerUI();
        ShowActionUI();
    }

    public void HideUI()
    {
        HideControllerUI();
        HideActionUI();
    }

    //Show/Hide Something

    private MediaPlayerState currentState;
    private Vector3 tempVector;

    private void ShowControllerUI()
    {
        if (controllerCanvas.alpha == 0)
        {
            tempVector = controllerCanvas.transform.position;
            float yAngle = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
            tempVector.x = distance * Mathf.Sin(Mathf.Deg2Rad * yAngle);
            tempVector.z = distance * Mathf.Cos(Mathf.Deg2Rad * yAngle);
            controllerCanvas.transform.position = tempVector;
            SphereTransform st = controllerCanvas.GetComponent<SphereTransform>();
            st.Distance = distance;
            st.Recalculate();
        }
        TweenSphereColor(new Color(0.5f, 0.5f, 0.5f, 1), 0.4f);

        controllerCanvas.gameObject.SetActive(true);

        TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 1f, EnableControlChildren);


        trigger = true;
        seekBar.enabled = true;

        HUDCanvas.Instance.SetReticleActive(true);
    }

    private void HideControllerUI()
    {
        DisableControlChildren();
        seekBar.enabled = false;

        TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 0f, null);

        TweenSphereColor(new Color(1, 1, 1, 1), 0.4f);
        trigger = false;

        //if action ui hide, destroy reticle
        if (actionCanvas.alpha == 0f)
        {
            HUDCanvas.Instance.SetReticleActive(false);
        }
    }

    private void ShowActionUI()
    {
        if (actionCanvas.alpha == 0)
        {
            tempVector = actionCanvas.transform.position;
            float yAngle = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
            float dis = Mathf.Sqrt(tempVector.x * tempVector.x + tempVector.z * tempVector.z);
            tempVector.x = dis * Mathf.Sin(Mathf.Deg2Rad * yAngle);
            tempVector.z = dis * Mathf.Cos(Mathf.Deg2Rad * yAngle);
            actionCanvas.transform.position = tempVector;
            SphereTransform st = actionCanvas.GetComponent<SphereTransform>();
            st.Distance = distance;
            st.Recalculate();
        }
        if (this.gameObject.activeInHierarchy)
        {
            TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 1f, EnableActionChildren);
        }

        HUDCanvas.Instance.SetReticleActive(true);
    }

    private void HideActionUI()
    {
        if (!this.isActiveAndEnabled)
        {
            return;
        }
        DisableActionChildren();
        TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 0f, null);

        //if control ui hide, destroy reticle
        if (controllerCanvas.alpha == 0f)
        {
            HUDCanvas.Instance.SetReticleActive(false);
        }
    }

    private void DisableControlChildren()
    {
        controllerCanvas.blocksRaycasts = false;
    }

    private void EnableControlChildren()
    {
        controllerCanvas.blocksRaycasts = true;
    }

    private void DisableActionChildren()
    {
        actionCanvas.blocksRaycasts = false;
    }

    private void EnableActionChildren()
    {
        actionCanvas.blocksRaycasts = true;
    }

    public void ShowActionButtonClick()
    {
        ShowControllerUI();
        t = 0f;
        trigger = true;
    }

    public void HomeButtonClick()
    {
    }

    private void TweenSphereColor(Color to, float time)
    {
        if (this.isActiveAndEnabled)
        {
            StopCoroutine("DoTweenSphereColor");
            StartCoroutine(DoTweenSphereColor(to, time));
        }
    }

    private IEnumerator DoTweenSphereColor(Color toColor, float time)
    {
        if (PlayerControllerLocalVideo.Instance != null)
        {
        }
        else
        {
            yield return null;
        }
    }

    public void NextButtonClick()
    {
    }

    public void PrevButtonClick()
    {
    }

    public void CancelNextButtonClick()
    {
    }

    public void ReplayClick()
    {
        PlayerControllerLocalVideo.Instance.Replay();
    }

    public void RecenterClick()
    {
        GvrViewer.Instance.Recenter();
    }

    public void CardboardConfigClick()
    {
        App.PlatformServiceSDK.NativeShowCardboardConfig();
    }

    public override void PanelUpdate()
    {
    }

    protected override void InternalInit()
    {
        imageLoading = HUDCanvas.Instance.loadingImage;

        head = Camera.main.GetComponentInParent<GvrHead>();
    }

    protected override void InternalLoad()
    {
        base.InternalLoad();
        _CurrentMediaState = MediaPlayerState.Unknow;

        if (PlayerControllerLocalVideo.Instance.MediaPlayerCtrl.GetCurrentState() != MediaPlayerState.End)
        {
            OnPlayingBeforeBegin();
            OnPlayingBegin();
        }
        else
        {
            OnPlayingEnd();
        }

        PlayerReticle reticle = (PlayerReticle) GazeInputModule.gazePointer;
        reticle.globalOnGazeStart += OnGazeStart;
        reticle.globalOnGazeExit += OnGazeExit;
        reticle.globalOnGazeTrigger += OnGazeTrigger;

        trigger = false;
        HideControllerUI();
    }

    protected override void InternalCache()
    {
        base.InternalCache();
        
        PlayerReticle reticle = (PlayerReticle) GazeInputModule.gazePointer;
        reticle.globalOnGazeTrigger -= OnGazeTrigger;
        reticle.globalOnGazeStart -= OnGazeStart;
        reticle.globalOnGazeExit -= OnGazeExit;

        if (imageLoading)
        {
            imageLoading.SetActive(false);
        }
    }

    public override void PanelLateUpdate()
    {
        MediaPlayerState state = PlayerManager.Instance.LocalVideoCtrl.MediaPlayerCtrl.GetCurrentState();
        ChangeState(state);
        bool isBufferring = PlayerManager.Instance.VideoCtrl.GetIsBuffering();

        if (state == MediaPlayerState.Playing || state == MediaPlayerState.Paused)
        {
            imageLoading.SetActive(isBufferring);
        }

        int durationTimeTotal = PlayerManager.Instance.VideoCtrl.GetDuration();
        if (durationTimeTotal > 0)
        {
            durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(durationTimeTotal);
        }
        else
        {
            durationTime.text = "--:--";
        }

        int currentMilliseconds = Mathf.CeilToInt(seekBar.seekBarValue * durationTimeTotal);
        if (durationTimeTotal > 0)
        {
            currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(currentMilliseconds);
        }
        else
        {
            currentTime.text = "00:00";
        }
    }
}
