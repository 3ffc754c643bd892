// Replacement for the uGUI tween-component plug-in: TweenCGAlpha (tweens a CanvasGroup's alpha).
using UnityEngine;
using UnityEngine.Events;

public class TweenCGAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    private CanvasGroup _CanvasGroup;

    /// <summary>
    /// Fades the CanvasGroup on go from its current alpha to alpha over duration seconds, adding the
    /// component when missing; finished runs once when this fade ends.
    /// </summary>
    public static void Tween(GameObject go, float duration, float alpha, UnityAction finished = null)
    {
        TweenCGAlpha tween = go.GetComponent<TweenCGAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenCGAlpha>();
        }
        tween.from = tween.Group.alpha;
        tween.to = alpha;
        tween.duration = duration;
        tween._FinishedOnce = finished;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    private CanvasGroup Group
    {
        get
        {
            if (_CanvasGroup == null)
            {
                _CanvasGroup = GetComponent<CanvasGroup>();
            }
            return _CanvasGroup;
        }
    }

    protected override void Apply(float factor)
    {
        Group.alpha = Mathf.Lerp(from, to, factor);
    }
}
