// Replacement for the uGUI tween-component plug-in: TweenColor (tweens a Graphic's colour).
using UnityEngine;
using UnityEngine.UI;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Apply(float factor)
    {
        GetComponent<Graphic>().color = Color.Lerp(from, to, factor);
    }
}
