/*
 * Shows a two-button confirmation dialog that scales and fades in, then fades out and destroys
 * itself when a button is pressed or it is dismissed. Show fills the texts and callbacks and
 * starts DoShow. DialogButtonClick passes the pressed index to the result callback before the
 * close callback runs, while Dismiss only fires the close callback.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class PopupYesNoDialog : PopupDialogBase
{
    public Text titleText;
    public Text contentText;
    public Text buttonText1;
    public Text buttonText2;
    public Color defaultButtonColor = Color.black;
    public Color otherButtonColor = Color.black;

    private CanvasGroup cg;

    public override void Show(string title, string text, PopupCallback callback, 
        PopupDialogCloseCallback closeCallback, int defaultButton, params string[] buttons)
    {
        if (cg == null) {
            cg = GetComponent<CanvasGroup>();
        }
        
        dialogCallback = callback;
        dialogCloseCallback = closeCallback;
        contentText.text = text;
        titleText.text = title;

        // Fewer than two labels fall back to OK and Cancel; labels after the second are ignored.
        if (buttons == null || buttons.Length < 2)
        {
            buttonText1.text = "OK";
            buttonText2.text = "Cancel";
        } else
        {
            buttonText1.text = buttons[0];
            buttonText2.text = buttons[1];
        }

        // Input stays blocked until the fade-in finishes, so clicks during the animation do
        // nothing.
        cg.alpha = 0;
        cg.blocksRaycasts = false;
        buttonText1.color = otherButtonColor;
        buttonText2.color = otherButtonColor;

        // Any other value leaves both buttons in otherButtonColor.
        if (defaultButton == (int)PopupDialogDefaultButton.BUTTON1)
            buttonText1.color = defaultButtonColor;
        else if (defaultButton == (int)PopupDialogDefaultButton.BUTTON2)
            buttonText2.color = defaultButtonColor;

        // The object has to be active before StartCoroutine, because Unity cannot start a
        // coroutine on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(DoShow());
    }

    public override void Dismiss()
    {
        StartCoroutine(DoDismiss());
    }

    public void DialogButtonClick(int result)
    {
        StartCoroutine(DoHide(result));
    }

    private IEnumerator DoShow()
    {
        cg.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        cg.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
        yield return cg.DOFade(1, 0.3f).WaitForCompletion();

        cg.blocksRaycasts = true;
    }

    private IEnumerator DoHide(int result)
    {
        // Blocking input first stops a second click from starting another hide while the fade
        // runs.
        cg.blocksRaycasts = false;
        yield return cg.DOFade(0, 0.2f).WaitForCompletion();
        gameObject.SetActive(false);

        if (dialogCallback != null)
            dialogCallback(result);
        if (dialogCloseCallback != null)
            dialogCloseCallback(this);

        Destroy(gameObject);
    }

    private IEnumerator DoDismiss()
    {
        cg.blocksRaycasts = false;
        yield return cg.DOFade(0, 0.2f).WaitForCompletion();
        gameObject.SetActive(false);

        if (dialogCloseCallback != null)
            dialogCloseCallback(this);

        Destroy(gameObject);
    }
}
