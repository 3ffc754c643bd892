/*
 * Each frame, fills an arc to the camera's horizontal field of view and turns it against the
 * head's yaw, which is measured from the initial orientation while an image is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRecenterButton : MonoBehaviour
{
	public Image fovProgress;
	private Vector3 indicatorEuler;
	private GvrHead head;

	void Start()
	{
		head = Camera.main.GetComponentInParent<GvrHead>();
	}

	void Update()
	{
		Vector3 eulerAngles;
		var rotation = head.transform.localRotation;
		eulerAngles = rotation.eulerAngles;

		if (VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.Image ||
			VeerYeast.Singleton<PlayerManager>.Instance.CurrentContentEntityType == EEntityType.LocalImage )
		{
			var ctrl = VeerYeast.Singleton<PlayerManager>.Instance.CurrentCtrl;
			if (ctrl != null && ctrl is PlayerControllerImage) {
				eulerAngles -= ((PlayerControllerImage)ctrl).ImageInitOrientation;
			} else if (ctrl != null && ctrl is PlayerControllerLocalImage) {
				eulerAngles -= ((PlayerControllerLocalImage)ctrl).ImageInitOrientation;
			}
		}

		// Orientations not listed below keep a ratio of 1; Unknown uses the portrait ratio.
		var ASPECT_RATIO = 1.0f;
		if (Screen.orientation == ScreenOrientation.Landscape
			|| Screen.orientation == ScreenOrientation.LandscapeLeft
			|| Screen.orientation == ScreenOrientation.LandscapeRight)
			ASPECT_RATIO = 16.0f/9.0f;
		else if (Screen.orientation == ScreenOrientation.Portrait
			|| Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			ASPECT_RATIO = 9.0f/16.0f;
		else if (Screen.orientation == ScreenOrientation.Unknown)
			ASPECT_RATIO = 9.0f/16.0f;

        // The fill is the fraction of a full turn that is covered: at a 60 degree field of view in
        // landscape, 60 × 16/9 / 360 ≈ 0.296.
        fovProgress.fillAmount = Camera.main.fieldOfView*ASPECT_RATIO/360.0f;
        indicatorEuler = fovProgress.transform.localEulerAngles;
        // Rotates the arc by half its angle minus the yaw; with the example above and a yaw of 0,
        // that is about 53.3 degrees.
        indicatorEuler.z = fovProgress.fillAmount/2.0f*360.0f - eulerAngles.y;
        fovProgress.transform.localEulerAngles = indicatorEuler;
	}
}
