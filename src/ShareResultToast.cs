/*
 * Shows a share-result toast with a success or failure icon: it fades in over 0.4 s, fades out
 * from 2 s to 2.4 s after the call, then hides its object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShareResultToast : MonoBehaviour
{
	public Sprite successSprite;

	public Sprite failSprite;

	public Image icon;

	public Text text;

	public CanvasGroup canvasGroup;

	public ShareResultToast()
	{
	}

	public void ShowResult(bool success, string txt)
	{			
		canvasGroup.alpha = 0f;
		gameObject.SetActive(true);
		if (success)
		{
			text.text = txt;
			icon.sprite = successSprite;	
		}
		else
		{							
			text.text = txt;
			icon.sprite = failSprite;
		}
		
		canvasGroup.DOFade(1f, 0.4f);

		canvasGroup.DOFade(0f, 0.4f).SetDelay(2f).SetAutoKill(false).OnComplete(OnTweenComplete);
	}

	private void OnTweenComplete()
	{
		gameObject.SetActive(false);		
	}
}
