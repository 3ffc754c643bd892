/*
 * Shows a one-button info popup whose first-button label falls back to "OK" when no labels are
 * given. Show fills the texts, hides the CanvasGroup and starts a scale-and-fade-in that unblocks
 * input only when the fade completes. A click or Dismiss fades out, deactivates, calls the close
 * callback and destroys the object; only a click passes a result.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class PopupInfoDialog : PopupDialogBase {
	public Text titleText;
	public Text contentText;
	public Text buttonText;
	CanvasGroup cg;

	public override void Show (string title, string text, PopupCallback callback, PopupDialogCloseCallback closeCallback, int defaultButton = 0, params string[] buttons) {
		// The CanvasGroup is fetched only here, so Show must run before Dismiss or
		// DialogButtonClick.
		if (cg == null) {
			cg = GetComponent<CanvasGroup> ();
		}
		dialogCallback = callback;
		dialogCloseCallback = closeCallback;
		contentText.text = text;
		titleText.text = title;
		if (buttons == null || buttons.Length <= 0) {
			buttonText.text = "OK";
		} else {
			buttonText.text = buttons [0];
		}
		// init
		cg.alpha = 0;
		// Blocking raycasts until DoShow's fade ends keeps clicks from landing mid-animation.
		cg.blocksRaycasts = false;
		gameObject.SetActive (true);

		StartCoroutine (DoShow ());
	}

	public override void Dismiss () {
		StartCoroutine (DoDismiss ());
	}

	public void DialogButtonClick(int result) {
		StartCoroutine (DoHide (result));
	}

	IEnumerator DoShow () {
		cg.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		cg.transform.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutExpo);
		yield return cg.DOFade (1f, 0.3f).WaitForCompletion ();
		cg.blocksRaycasts = true;
	}

		/// <summary>
		/// The close callback fires before the result callback.
		/// </summary>
		IEnumerator DoHide (int result) {
		cg.blocksRaycasts = false;
		yield return cg.DOFade (0f, 0.2f).WaitForCompletion ();
		gameObject.SetActive (false);
		if (dialogCloseCallback != null) {
			dialogCloseCallback.Invoke (this);
		}
		// call callback
		if (dialogCallback != null) {
			dialogCallback (result);
		}
		// destroy
		Destroy (gameObject);
	}

	IEnumerator DoDismiss () {
		cg.blocksRaycasts = false;
		yield return cg.DOFade (0f, 0.2f).WaitForCompletion ();
		gameObject.SetActive (false);
		if (dialogCloseCallback != null) {
			dialogCloseCallback.Invoke (this);
		}
		// destroy
		Destroy (gameObject);
	}
}
