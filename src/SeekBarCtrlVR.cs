/*
 * A VR seek bar for the current video. It is driven by gaze and by pointer events. Update copies
 * the player's position into seekSlider every frame, except while a drag is under way. While the
 * gaze stays on the bar, previewSlider and previewTime follow the gaze point. Once the gaze has
 * held still long enough, the preview handle becomes clickable. A click copies the preview into
 * seekSlider and commits it through OnEndDrag, which seeks the player and sends scrub events.
 * Pointer exit hides the preview and resets it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SeekBarCtrlVR : GazeActionUI, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
	/// <summary>
	/// This is fetched again from PlayerManager before each use, so it always refers to the current
	/// player.
	/// </summary>
	private MediaPlayerCtrlBase m_srcVideo;

	public float m_fDragTime = 0.2f;

	/// <summary>
	/// This is set on pointer enter and cleared on exit. OnEndDrag seeks only when it is true, so a
	/// drag that ends after the pointer has left does not seek.
	/// </summary>
	private bool m_bActiveDrag = true;

	/// <summary>
	/// This is false during a drag, so Update does not overwrite the value the user is dragging
	/// with the player's position.
	/// </summary>
	private bool m_bUpdate = true;

	public Slider seekSlider;

	public float seekBarValue
	{
		get
		{
			return this.seekSlider.value;
		}
	}

	public Slider previewSlider;

	public Text previewTime;

	private float m_fDeltaTime;

	private float m_fLastValue;

	private float m_fLastSetValue;

	private RectTransform rect;

	private Image previewSliderHandle;

	/// <summary>
	/// The number of seconds the gaze must dwell before the preview handle accepts clicks.
	/// </summary>
	private float gazeConfirmDelay = 1f;

	private Image image;

	private float dwellTime;

	/// <summary>
	/// The seek value captured on pointer enter. It is reported as the origin of the seek to the
	/// platform service.
	/// </summary>
	private float seekfrom;

	private void Awake()
	{
		this.image = base.GetComponent<Image>();
		this.rect = base.GetComponent<RectTransform>();
		this.previewSliderHandle = this.previewSlider.handleRect.GetComponent<Image>();
	}

	private void Start()
	{
		this.previewSlider.value = 0f;
		base.triggerTime = 0f;
	}

	private void Update()
	{
		if (!this.m_bUpdate)
		{
			return;
		}
		this.m_srcVideo = VeerYeast.Singleton<PlayerManager>.Instance.GetCurrentMediaPlayerCtrl();
		if (this.m_srcVideo != null && this.seekSlider != null)
		{
			this.seekSlider.value = this.m_srcVideo.GetSeekBarValue();
		}
	}

	public void Disable()
	{
		this.image.raycastTarget = false;
	}

	public void Enable()
	{
		this.image.raycastTarget = true;
	}

	public override bool isEnabled()
	{
		return this.seekSlider.interactable;
	}

	public override void OnGazeStay(Vector3 intersectionPos)
	{
		base.OnGazeStay(intersectionPos);
		Vector3 localGazePos = base.transform.InverseTransformPoint(intersectionPos);
		// Normalized position along the bar: rect.x is the left edge in local space. With rect.x =
		// -100, width 200 and local x = 0, gazeFraction is 0.5.
		float gazeFraction = (localGazePos.x - this.rect.rect.x) / this.rect.rect.width;
		// The tolerance is 2% of the bar width. A move from 0.50 to 0.51 keeps accumulating dwell
		// time, but a move to 0.53 resets it.
		if (Mathf.Abs(this.previewSlider.value - gazeFraction) < 0.02f)
		{
			this.dwellTime += Time.deltaTime;
		}
		else
		{
			this.dwellTime = 0f;
			this.previewSliderHandle.raycastTarget = false;
		}
		this.previewSlider.value = gazeFraction;
		this.m_srcVideo = VeerYeast.Singleton<PlayerManager>.Instance.GetCurrentMediaPlayerCtrl();
		// Duration is in milliseconds, so 0.5 of 120000 gives 60000, shown as "01:00".
		this.previewTime.text = FriendlyConvertUtils.MillisecondsToMSString(Mathf.RoundToInt(gazeFraction * (float)this.m_srcVideo.GetDuration()));
		if (this.dwellTime > this.gazeConfirmDelay)
		{
			this.previewSliderHandle.raycastTarget = true;
		}
		else
		{
			this.previewSliderHandle.raycastTarget = false;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		this.previewTime.color = Color.white;
		this.previewSliderHandle.color = Color.white;
		this.m_bActiveDrag = true;
		this.seekfrom = this.seekSlider.value;
		this.dwellTime = 0f;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		this.m_bActiveDrag = false;
		this.dwellTime = 0f;
		this.previewSliderHandle.color = new Color(1f, 1f, 1f, 0f);
		this.previewTime.color = new Color(1f, 1f, 1f, 0f);
		// The preview snaps back to the actual playback position.
		this.previewSlider.value = this.seekSlider.value;
		this.previewSliderHandle.raycastTarget = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		this.PreviewSliderHandleAction();
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		this.m_bUpdate = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.m_bUpdate = true;
		// The drag ended outside the bar, so the value is only recorded. Update resumes and
		// restores the player's position.
		if (!this.m_bActiveDrag)
		{
			this.m_fLastValue = this.seekSlider.value;
			return;
		}
		this.m_srcVideo = VeerYeast.Singleton<PlayerManager>.Instance.GetCurrentMediaPlayerCtrl();
		this.m_srcVideo.SetSeekBarValue(this.seekSlider.value);
		this.m_fLastSetValue = this.seekSlider.value;
		this.m_bActiveDrag = false;
		// The duration is in milliseconds, so the scrub end is sent in seconds. For example,
		// 120000 × 0.25 / 1000 gives 30.
		VeerYeast.Singleton<EventManager>.Instance.SendEventVideoScrubEnd((float)this.m_srcVideo.GetDuration() * this.seekSlider.value / 1000f);
	}

	private void OnDisable()
	{
		this.m_bUpdate = true;
		this.previewSlider.value = 0f;
	}

	public void PreviewSliderHandleAction()
	{
		this.previewSliderHandle.raycastTarget = false;
		// Nothing is committed when the preview already matches the current position.
		if (this.previewSlider.value != this.seekSlider.value)
		{
			VeerYeast.Singleton<EventManager>.Instance.SendEventVideoScrubStart();
			// This must be set before OnEndDrag, or that call would return without seeking.
			this.m_bActiveDrag = true;
			this.seekSlider.value = this.previewSlider.value;
			this.OnEndDrag(null);
			App.PlatformServiceSDK.NativeOnSeekingDrag(this.seekfrom, this.seekSlider.value);
		}
		this.dwellTime = 0f;
	}
}
