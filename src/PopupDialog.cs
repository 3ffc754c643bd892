/*
 * Shows a one-button popup that scales and fades in with DOTween. On click it fades out, runs the
 * close and result callbacks, and destroys itself. Show must run first, since it caches the
 * CanvasGroup and the callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class PopupDialog : PopupDialogBase
{
    public Text texts;

    public Text buttonText;

    CanvasGroup cg;

    public override void Show(string text, PopupCallback callback, PopupDialogCloseCallback closeCallback, params string[] buttons)
    {
        if(cg == null)
        {
            cg = GetComponent<CanvasGroup>();
        }
        dialogCallback = callback;
        dialogCloseCallback = closeCallback;

        texts.text = text;
        // A null or empty button list falls back to "OK"; only the first label is ever used.
        if(buttons == null || buttons.Length <= 0)
        {
            buttonText.text = "OK";
        }
        else
        {
            buttonText.text = buttons[0];
        }

        cg.alpha = 0f;
        cg.blocksRaycasts = false;
        gameObject.SetActive(true);
        StartCoroutine(DoShow());
    }

    public void DialogButtonClick(int result)
    {
        StartCoroutine(DoHide(result));
    }

    IEnumerator DoShow()
    {
        cg.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        cg.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutExpo);
        yield return cg.DOFade(1f, 0.2f).WaitForCompletion();
        cg.blocksRaycasts = true;
    }

    /// <summary>
    /// Both callbacks run after the fade and deactivation, close first and result second; then the
    /// object is destroyed.
    /// </summary>
    IEnumerator DoHide(int result)
    {
        cg.blocksRaycasts = false;
        yield return cg.DOFade(0f, 0.2f).WaitForCompletion();
        gameObject.SetActive(false);
        if(dialogCloseCallback != null)
        {
            dialogCloseCallback(this);
        }
        if(dialogCallback != null)
        {
            dialogCallback(result);
        }
        Destroy(gameObject);
    }
}
