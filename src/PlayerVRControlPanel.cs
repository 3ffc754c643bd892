/*
 * Expands and fades in the background while it is gazed at and reverses those tweens when the gaze
 * leaves. It also slides the settings page back if its y position is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerVRControlPanel : MonoBehaviour
{

	public GameObject BG;
	public RectTransform page;

	void Awake()
	{	
		var b = BG.GetComponent<GazeActionUIButton>();
		b.onGazeStart += BGOnGazeEnter;
		b.onGazeExit += BGOnGazeExit;
	}

	public void BGOnGazeEnter()
	{
		BG.GetComponent<TweenCGAlpha>().PlayForward();
		BG.GetComponent<TweenSize>().PlayForward();
	}

	public void BGOnGazeExit()
	{
		BG.GetComponent<TweenCGAlpha>().PlayReverse();
		BG.GetComponent<TweenSize>().PlayReverse();
		OnSettingPanelPointerExit();
	}

	public void OnSettingPanelPointerExit()
	{
		if (page.anchoredPosition.y > 0)
		{
			page.GetComponent<TweenPos>().PlayReverse();
		}
	}
}
