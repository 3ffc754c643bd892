/*
 * Runs a gaze-driven VR overlay for local video playback with two canvas groups: a controller
 * canvas (play/pause, seek bar, next/prev, replay) and an action canvas. The player controller
 * pushes state through OnUpdate and the OnPlaying callbacks, and ChangeState reacts only to state
 * transitions by toggling buttons and the loading image. Each frame, Update counts idle time to
 * auto-hide the controller, shows the action canvas while the head pitches down, and toggles the
 * controller on a viewer trigger. Showing a canvas swings it to the head's current yaw and dims
 * both video spheres through a coroutine; hiding fades it out and restores white.
 */
using UnityEngine;
using System.Collections;
using MEDIAPLAYER_STATE = MediaPlayerCtrl.MEDIAPLAYER_STATE;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PlayerUILocalVR : PlayerUI
{

	/// <summary>
	/// Seconds the controller canvas stays up after gaze leaves a UI object before Update hides it.
	/// </summary>
	public float uiIdleTime = 3f;
	public float nextVideoTime = 6f;

	/// <summary>
	/// Shared timer: Update adds idle seconds while trigger is set, and gaze events reset it;
	/// GetAutoPlayTime and SetAutoPlayTime expose this same value.
	/// </summary>
	private float t;

	private bool trigger;//UI start auto hide timing
	[SerializeField]
	private Selectable[] childSelectables;

	public CanvasGroup controllerCanvas;
	public CanvasGroup actionCanvas;
	public PlayerPlayPauseButton buttonPlayPause;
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
	/// <summary>
	/// Screen rectangles where a viewer trigger is ignored instead of toggling the controller
	/// canvas.
	/// </summary>
	public RectTransform[] triggerExceptions;

	private bool playing = false;

	/// <summary>
	/// Set when gaze leaves an object at END or when OnPlayingEnd receives a next video; cleared by
	/// gaze start or trigger.
	/// </summary>
	private bool hasNext = false;
	private bool nextCanceled = false;

	private LocalVideoInfo currentVideoInfo = null;

	/// <summary>
	/// Radius at which ShowControllerUI places the controller canvas around the head, also handed
	/// to each SphereTransform.
	/// </summary>
	private float distance = 250f;

	private GvrHead head;

	private bool actionShow = false;

	/// <summary>
	/// Last state handled by ChangeState; Update skips auto-hide and trigger toggling while this is
	/// END.
	/// </summary>
	private MEDIAPLAYER_STATE currentState;

	void Start()
	{
		childSelectables = GetComponentsInChildren<Selectable>();
		// This can still be null here; ChangeState fetches it again before use.
		imageLoading = HUDCanvas.Instance.loadingImage;

		head = Camera.main.GetComponentInParent<GvrHead>();

	}

	/// <summary>
	/// A click on a gazed UI object stops the auto-hide countdown and clears it.
	/// </summary>
	private void OnGazeTrigger()
	{
		trigger = false;
		t = 0;
		if(hasNext)
		{
			hasNext = false;
		}
	}

	/// <summary>
	/// Outside END, looking at a UI object pauses auto-hide so the controller stays up while in
	/// use.
	/// </summary>
	private void OnGazeStart()
	{
		if(PlayerLocalUIController.instance.playerCtrl.GetCurrentState() == MEDIAPLAYER_STATE.END)
		{
			hasNext = false;
		}
		else
		{
			trigger = false;
			t = 0;
		}
	}

	/// <summary>
	/// Leaving an object restarts the auto-hide countdown from zero; at END it marks hasNext
	/// instead.
	/// </summary>
	private void OnGazeExit()
	{
		if(PlayerLocalUIController.instance.playerCtrl.GetCurrentState() == MEDIAPLAYER_STATE.END)
		{
			hasNext = true;
		}
		else
		{
			trigger = true;
			t = 0;
		}
	}

	void OnEnable()
	{
		// The 'as' cast means these subscriptions need the gaze pointer to be a PlayerReticle.
		PlayerReticle reticle = GazeInputModule.gazePointer as PlayerReticle;
		reticle.globalOnGazeStart += OnGazeStart;
		reticle.globalOnGazeExit += OnGazeExit;
		reticle.globalOnGazeTrigger += OnGazeTrigger;
		trigger = false;
		HideControllerUI();
		buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo();
		buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();
	}

	/// <summary>
	/// Unsubscribes the same three handlers and sets the spheres straight to white, because
	/// TweenSphereColor does nothing once this component is disabled.
	/// </summary>
	void OnDisable()
	{
		PlayerReticle reticle = GazeInputModule.gazePointer as PlayerReticle;
		reticle.globalOnGazeTrigger -= OnGazeTrigger;
		reticle.globalOnGazeStart -= OnGazeStart;
		reticle.globalOnGazeExit -= OnGazeExit;
		Color c = Color.white;
		if(PlayerLocalUIController.instance.leftSphereRenderer != null)
		{
			PlayerLocalUIController.instance.leftSphereRenderer.material.SetColor("_Color", c);
		}
		if(PlayerLocalUIController.instance.rightSphereRenderer != null)
		{
			PlayerLocalUIController.instance.rightSphereRenderer.material.SetColor("_Color", c);
		}
		if(imageLoading)
		{
			imageLoading.SetActive(false);
		}

		HUDCanvas.Instance.reticle.gameObject.SetActive(false);
	}

	void Update()
	{
		if(gameObject.activeInHierarchy == false)
			return;

		if(currentState != MEDIAPLAYER_STATE.END)
		{
			if(trigger)
			{
				// With uiIdleTime 3 at 60 fps, t grows by about 0.0167 per frame and passes 3
				// after about 181 frames; HideControllerUI then clears trigger, stopping the
				// count.
				if(t > uiIdleTime)
				{
					t = 0;
					HideControllerUI();
				}
				else
					t += Time.deltaTime;
			}

			// eulerAngles.x runs 0 to 360, so 40 to 60 is a downward tilt; actionShow makes show
			// and hide fire once per crossing rather than every frame.
			if(GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x > 40 && GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x < 60)
			{
				if(actionShow == false)
				{
					ShowActionUI();
					actionShow = true;
				}
			}
			else
			{
				if(actionShow == true)
				{
					HideActionUI();
					actionShow = false;
				}
			}
		}

		//if Click and no UI show
		if(GvrViewer.Instance.Triggered && currentState != MEDIAPLAYER_STATE.END && gameObject.activeInHierarchy == true)
		{
			// A trigger on a gazed UI object is left to the event system.
			if(GazeInputModule.gazePointer != null && ((PlayerReticle)GazeInputModule.gazePointer).GetCurrentGazeObject() != null)
				return;
			

			for(int i = 0; i < triggerExceptions.Length; i++)
			{
				if(RectTransformUtility.RectangleContainsScreenPoint(triggerExceptions[i], Input.mousePosition))
					return;
			}

			// Any alpha below 1, including mid-fade, counts as hidden, so the trigger shows it; it
			// is shown only if nothing is selected and the view-mode button is not held.
			if(controllerCanvas.alpha<1)
			{
				if(EventSystem.current.currentSelectedGameObject == null && !PlayerViewModeButton.viewButtonDown)
					ShowControllerUI();
			}
			else
			{
				HideControllerUI();
			}
		}
	}

	public override float GetAutoPlayTime()
	{
		return t;
	}

	public override void SetAutoPlayTime(float time)
	{
		t = time;
	}

	public override void OnUpdate(float seekBarPos, MediaPlayerCtrl.MEDIAPLAYER_STATE state ,bool VRModeEnabled, bool buffering)
	{
		// ChangeState runs first so imageLoading is fetched before it is used below.
		ChangeState(state);
		//STATE
		if(state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.PAUSED)
		{
			imageLoading.SetActive(buffering);
		}
		//duration
		int duration = PlayerLocalUIController.instance.GetCurrentDuration();
		// Duration is in milliseconds; a non-positive value means it is not known yet.
		if(duration > 0)
		{
			durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(duration);
		}
		else
		{
			durationTime.text = "--:--";
		}
		//current time

		int current =Mathf.CeilToInt(seekBar.seekBarValue * duration);

		if(duration > 0)
			currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(current);
		else
			currentTime.text = "00:00";
	}

	public override void OnPlayingBeforeBegin(object currentVideoInfo)
	{
		if(imageLoading)
		{
			// Loading image only appears while this overlay is active in the hierarchy.
			imageLoading.SetActive(true && gameObject.activeInHierarchy);
		}
		HUDCanvas.Instance.reticle.gameObject.SetActive(false);
	}

	public override void OnPlayingBegin(object currentVideoInfo)
	{
		// A null or non-LocalVideoInfo argument takes the else branch, which hides playback
		// controls and shows only the action canvas.
		this.currentVideoInfo = currentVideoInfo as LocalVideoInfo;
		nextCanceled = false;
		buttonReplay.gameObject.SetActive(false);
		if(this.currentVideoInfo != null)
		{
			// Title is the last path segment of the url, so "/videos/clip.mp4" shows "clip.mp4".
			currentTitle.text = Path.GetFileName(this.currentVideoInfo.url);
			buttonPlayPause.gameObject.SetActive(true);
			seekBar.gameObject.SetActive(true);
			buttonNextVideo.gameObject.SetActive(true);
			buttonPrevVideo.gameObject.SetActive(true);
			settingPanel.SetActive(true);
			HideControllerUI();
			HideActionUI();
		}
		else
		{
			currentTitle.text = string.Empty;
			buttonPlayPause.gameObject.SetActive(false);
			seekBar.gameObject.SetActive(false);
			buttonNextVideo.gameObject.SetActive(false);
			buttonPrevVideo.gameObject.SetActive(false);
			settingPanel.SetActive(false);
			ShowActionUI();
		}
	}

	public override void OnPlayingEnd(object nextVideoInfo)
	{
		// With a next video queued, play/pause stays visible with the play sprite; without one,
		// the title is cleared and the action canvas shown.
		if(nextVideoInfo != null)
		{
			buttonNextVideo.gameObject.SetActive(false);
			buttonPrevVideo.gameObject.SetActive(false);
			hasNext = true;
			buttonPlayPause.gameObject.SetActive(true);
			buttonPlayPause.SetPlaySprite();
			settingPanel.SetActive(false);
		}
		else
		{
			hasNext = false;
			buttonNextVideo.gameObject.SetActive(false);
			buttonPrevVideo.gameObject.SetActive(false);
			currentTitle.text = string.Empty;
			buttonPlayPause.gameObject.SetActive(false);
			ShowActionUI();
			settingPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when the state differs from currentState, so the same state reported every frame
	/// changes nothing after the first time.
	/// </summary>
	private void ChangeState(MEDIAPLAYER_STATE state)
	{

		if(imageLoading == null)
		{
			imageLoading = HUDCanvas.Instance.loadingImage;
		}

		if(state != currentState)
		{ 
			if(state == MEDIAPLAYER_STATE.NOT_READY)
			{
				buttonPlayPause.gameObject.SetActive(false);
				imageLoading.SetActive(true);
				seekBar.Disable();
				buttonNextVideo.gameObject.SetActive(false);
				buttonPrevVideo.gameObject.SetActive(false);
				settingPanel.SetActive(false);
				buttonReplay.gameObject.SetActive(false);
			}
			else if(state == MEDIAPLAYER_STATE.READY)
			{
				imageLoading.SetActive(false);
				buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.SetPlaySprite();
				buttonNextVideo.gameObject.SetActive(true);
				buttonPrevVideo.gameObject.SetActive(true);
			}
			else if(state == MEDIAPLAYER_STATE.STOPPED)
			{
				buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.SetPlaySprite();
				imageLoading.SetActive(false);
			}
			else if(state == MEDIAPLAYER_STATE.PLAYING)
			{
				buttonReplay.gameObject.SetActive(false);
				buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.SetPauseSprite();
				imageLoading.SetActive(false);
				seekBar.gameObject.SetActive(true);
				seekBar.Enable();
				buttonNextVideo.gameObject.SetActive(true);
				buttonPrevVideo.gameObject.SetActive(true);
				//이전,다음 버튼 상태 체크
				buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo();
				buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();
				settingPanel.SetActive(true);
				HideControllerUI();
			}
			else if(state == MEDIAPLAYER_STATE.PAUSED)
			{
				buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.SetPlaySprite();
			}
			else if(state == MEDIAPLAYER_STATE.ERROR)
			{
				settingPanel.SetActive(false);
				seekBar.gameObject.SetActive(false);
				buttonPlayPause.gameObject.SetActive(false);
			}
			else if(state == MEDIAPLAYER_STATE.END)
			{
				// ShowControllerUI sets trigger, so it must be cleared afterwards to keep the end
				// screen from auto-hiding.
				ShowControllerUI();
				trigger = false;
				t = 0;

				buttonNextVideo.gameObject.SetActive(true);
				buttonPrevVideo.gameObject.SetActive(true);
				seekBar.gameObject.SetActive(false);
				imageLoading.SetActive(false);
				buttonReplay.gameObject.SetActive(true);
				buttonPlayPause.gameObject.SetActive(false);
			}
			Debug.Log(state.ToString());
			// Stored last, so each transition's branch runs exactly once.
			currentState = state;
		}
	}

	public override void OnError(int errorCode)
	{

	}

	public override void OnResolutionChanged(int resolution)
	{
		
	}

	public override void OnNextCanceled()
	{
		// Reset to false by OnPlayingBegin.
		nextCanceled = true;
	}

	public override void OnNextThumbnailLoaded(Texture2D tex)
	{
	}

	public override void OnShowNativeWindow()
	{
	}

	public override void ShowUI()
	{
		ShowControllerUI();
		ShowActionUI();
	}

	public override void HideUI()
	{
		HideControllerUI();
		HideActionUI();
	}

	/// <summary>
	/// Scratch vector for canvas placement.
	/// </summary>
	Vector3 tempVector;

	void ShowControllerUI()
	{
		// Repositions only a fully hidden canvas, so a visible one stays put. Yaw 90 gives x =
		// 250, z = 0, directly to the right; y is kept.
		if(controllerCanvas.alpha == 0)
		{
			tempVector= controllerCanvas.transform.position;
			float angle = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
			tempVector.x= distance * Mathf.Sin( Mathf.Deg2Rad * angle);
			tempVector.z = distance * Mathf.Cos(Mathf.Deg2Rad * angle);
			controllerCanvas.transform.position = tempVector;
			SphereTransform st = controllerCanvas.GetComponent<SphereTransform>();
			st.distance = distance;
			st.Recalculate();
		}
		// Dims the spheres to half grey behind the controls.
		TweenSphereColor(new Color(0.5f,0.5f,0.5f,1), 0.4f);
		controllerCanvas.gameObject.SetActive(true);
		// Raycast blocking is turned on only when the fade-in finishes, through the callback.
		TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 1, EnableControlChildren);
		trigger = true;
		seekBar.enabled = true;
		HUDCanvas.Instance.reticle.gameObject.SetActive(true);
	}

	void HideControllerUI()
	{
		// Raycasts go off at once so the fading canvas cannot take input; the reticle is hidden
		// only if the action canvas is also at alpha zero.
		DisableControlChildren();
		seekBar.enabled = false;
		TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 0);
		TweenSphereColor(new Color(1,1,1,1), 0.4f);
		trigger = false;
		if(actionCanvas.alpha == 0)
		{
			HUDCanvas.Instance.reticle.gameObject.SetActive(false);
		}
	}

	void ShowActionUI()
	{
		if(actionCanvas.alpha == 0)
		{
			tempVector= actionCanvas.transform.position;
			float angle = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
			// Keeps the canvas's current horizontal radius: a position with x 3 and z 4 gives 5.
			float tempDistance = Mathf.Sqrt(tempVector.x * tempVector.x + tempVector.z * tempVector.z);
			tempVector.x = tempDistance * Mathf.Sin( Mathf.Deg2Rad * angle);
			tempVector.z = tempDistance * Mathf.Cos(Mathf.Deg2Rad * angle);
			actionCanvas.transform.position = tempVector;
			SphereTransform st = actionCanvas.GetComponent<SphereTransform>();
			st.distance = distance;
			st.Recalculate();
		}
		if(gameObject.activeInHierarchy == true)
		TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 1, EnableActionChildren);
		HUDCanvas.Instance.reticle.gameObject.SetActive(true);
	}

	void HideActionUI()
	{
        // Returns early while inactive, so hiding does nothing until re-enabled.
        if (!isActiveAndEnabled)
            return;

        DisableActionChildren();
		TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 0);
		if(controllerCanvas.alpha == 0)
		{
			HUDCanvas.Instance.reticle.gameObject.SetActive(false);
		}
	}

	void DisableControlChildren()
	{
		controllerCanvas.blocksRaycasts = false;
	}

	void EnableControlChildren()
	{
		controllerCanvas.blocksRaycasts = true;
	}

	void DisableActionChildren()
	{
		actionCanvas.blocksRaycasts = false;
	}

	void EnableActionChildren()
	{
		actionCanvas.blocksRaycasts = true;
	}

	/// <summary>
	/// Restarts the auto-hide countdown from zero with the controller shown.
	/// </summary>
	public void ShowActionButtonClick()
	{
		ShowControllerUI();
		t = 0;
		trigger = true;
	}

	public void HomeButtonClick()
	{
	}

	private void TweenSphereColor(Color to, float time)
	{
        // Coroutines cannot start on an inactive object, so the tint is left unchanged then.
        if (isActiveAndEnabled)
        {
            StopCoroutine("DoTweenSphereColor");
            StartCoroutine(DoTweenSphereColor(to, time));
        }
	}

	/// <summary>
	/// Reads the start colour from the left sphere and writes it to both. The Lerp fraction t/time
	/// reaches 1 after about time seconds (0.4 s here), giving exactly toColor and ending the loop.
	/// </summary>
	private IEnumerator DoTweenSphereColor(Color toColor, float time)
	{
		if(PlayerLocalUIController.instance != null)
		{

			Color nowColor = PlayerLocalUIController.instance.leftSphereRenderer.material.GetColor("_Color");
			float t = 0;
			while(nowColor != toColor)
			{
				nowColor = Color.Lerp(nowColor, toColor, t/time);
				t += Time.deltaTime;
				PlayerLocalUIController.instance.leftSphereRenderer.material.SetColor("_Color", nowColor);
				PlayerLocalUIController.instance.rightSphereRenderer.material.SetColor("_Color", nowColor);
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			yield return null;
		}
	}

	public void NextButtonClick()
	{
		// Next and previous availability is re-read after the request so both buttons match the
		// new position.
		PlayerLocalUIController.instance.TryPlayNextVideo(true);
		buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo();
		buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();
	}

	public void PrevButtonClick()
	{
		PlayerLocalUIController.instance.TryPlayPrevVideo(true);
		buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo();
		buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();
	}

	public void CancelNextButtonClick()
	{
		PlayerLocalUIController.instance.CancelPlayNext();
	}

	public void ReplayClick()
	{
		PlayerLocalUIController.instance.ReplayVideo();
	}

	public void RecenterClick()
	{
		// Resets the viewer's head orientation so the current direction becomes forward.
		GvrViewer.Instance.Recenter();
	}

	public void CardboardConfigClick()
	{
		Manager.NativeShowCardboardConfig();
	}
}
