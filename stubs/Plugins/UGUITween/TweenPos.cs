// Replacement for the uGUI tween-component plug-in: TweenPos (tweens a RectTransform's anchoredPosition).
using UnityEngine;

public class TweenPos : UITweener
{
    public Vector2 from = Vector2.zero;
    public Vector2 to = Vector2.zero;

    protected override void Apply(float factor)
    {
        ((RectTransform)transform).anchoredPosition = Vector2.Lerp(from, to, factor);
    }
}
