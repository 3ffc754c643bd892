// Replacement for the uGUI tween-component plug-in: TweenSize (tweens a RectTransform's sizeDelta).
using UnityEngine;

public class TweenSize : UITweener
{
    public Vector2 from = Vector2.zero;
    public Vector2 to = Vector2.zero;

    protected override void Apply(float factor)
    {
        ((RectTransform)transform).sizeDelta = Vector2.Lerp(from, to, factor);
    }
}
