using DG.Tweening;
using DG.Tweening.Core.Enums;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

/// <summary>
/// A single toast that sizes its background to its text, grows in vertically, stays for a while and
/// shrinks out again. bIsFree marks it as reusable once the hide animation ends. ToastYPosition
/// lets ToastManager slide a visible toast upward with a short tween.
/// </summary>
public class SimpleToast : MonoBehaviour
{
    private const float _TWEEN_DURATION = 0.2f;
    private const float _SHOW_DUARTION = 1.6f;

    #region Property

    public Image ToastBg;
    public ExpressText ToastText;

    public float ToastYPosition
    {
        get
        {
            return _ToastYPosition;
        }
        set
        {
            // A zero value is stored without any tween; ExpressToast relies on the same reset when
            // it reuses a toast.
            if (value.EqualZero())
            {
                this._ToastYPosition = value;
                return;
            }
            // Skips near-equal values, so repeated stacking with the same offset does not restart
            // the tween.
            if (!(value - this._ToastYPosition).EqualZero())
            {
                this._ToastYPosition = value;
                // The running tween is killed first, so rapid stacking moves the toast toward the
                // latest target only.
                _ToastYPositionTween.Kill();
                _ToastYPositionTween = this.Rect().DOAnchorPosY(_ToastYPosition, _TWEEN_DURATION);
            }
        }
    }

    private Tween _ToastYPositionTween;
    private float _ToastYPosition;
    #endregion

    #region Public Method



    public bool bIsFree
    {
        get;
        set;
    }

    public ScreenOrientation bScOrientation
    {
        get;
        set;
    }
    #endregion

    #region Method

    private float _VerticalPadding = 20;
    private float _HorizontalPadding = 20;
    #endregion

    public void ExpressToast(string msg, float duration = float.MinValue)
    {
        _ToastYPositionTween.Kill();
        _ToastYPosition = 0;
        this.transform.localPosition = Vector3.zero;
        // Becoming the last sibling draws this toast above its siblings under the same parent.
        this.transform.SetAsLastSibling();
        this.gameObject.SetActive(true);

        ToastText.text = msg;
        // Padding of 20 is added on each side: text 100 by 30 gives a background of 140 by 70.
        ToastBg.rectTransform.SetSizeDelta(new Vector2(ToastText.preferredWidth + _HorizontalPadding * 2, ToastText.preferredHeight + _VerticalPadding * 2));
        bIsFree = false;
        //设置没有定义的时间
        float realDuration = duration < 0 ? _SHOW_DUARTION : duration;

        // Starts flattened on Y so the next tween grows it open over 0.4 seconds.
        this.transform.localScale = new Vector3(1, 0, 1);
        this.Rect().DOScale(Vector3.one, 0.4f).OnComplete(() =>
        {
            App.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(realDuration, () =>
            {
                this.Rect().DOScale(new Vector3(1, 0, 1), 0.4f).OnComplete(() =>
                {
                    // The toast becomes reusable only after the shrink finishes, not when the wait
                    // ends.
                    bIsFree = true;
                    return;
                });
            }));
        });
    }
}
