// Replacement for the uGUI tween-component plug-in: the button variants TweenBtnScale, TweenBtnSize, TweenBtnOffset.

/// <summary>Scale tween placed on gaze buttons; same behaviour as TweenScale.</summary>
public class TweenBtnScale : TweenScale
{
}

/// <summary>Size tween placed on gaze buttons; same behaviour as TweenSize.</summary>
public class TweenBtnSize : TweenSize
{
}

/// <summary>Position-offset tween placed on gaze buttons; same behaviour as TweenPos.</summary>
public class TweenBtnOffset : TweenPos
{
}
