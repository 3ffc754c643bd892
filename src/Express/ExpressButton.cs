using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The button used across the UI. On each state change (normal, hover, press, disabled) it tweens
/// its scale and local position to the targets of that state and the colour of its extra graphics
/// to GraphicsColorBlock, and it reports hover begin and end. Clicks are refused while
/// IsBanningClick is set and for a short time after any ExpressButton click.
/// </summary>
public class ExpressButton : Button
{
    private enum EState
    {
        Normal,
        Hover,
        Press,
        Disable
    }

    /// <summary>
    /// Seconds after a click during which no ExpressButton takes another one.
    /// </summary>
    public const float CLICK_INTERVAL = 0.2f;

    private static float _ClickCooldown;
    private static readonly List<ExpressButton> _EnabledButtons = new List<ExpressButton>();

    public static bool IsBanningClick { get; set; }

    /// <summary>
    /// Colours of the extra graphics, per state; a field, so its members can be set in place.
    /// </summary>
    public ColorBlock GraphicsColorBlock = new ColorBlock
    {
        normalColor = Color.white,
        highlightedColor = Color.white,
        pressedColor = Color.white,
        disabledColor = Color.white,
        colorMultiplier = 1f,
        fadeDuration = 0.1f
    };

    /// <summary>
    /// Graphics besides targetGraphic that follow GraphicsColorBlock (set in the Inspector).
    /// </summary>
    public List<Graphic> TransitionGraphics = new List<Graphic>();

    public bool EnableScaleTransition;
    public Vector3 NormalScale = Vector3.one;
    public Vector3 HoverScale = Vector3.one;
    public Vector3 PressScale = Vector3.one;

    public bool EnablePositionTransition;
    public Vector3 NormalLocalPosition;
    public Vector3 HoverLocalPosition;
    public Vector3 PressLocalPosition;

    public Ease TweenEase = Ease.InOutCubic;
    public float TweenDuration = 0.2f;

    public Action OnHoverBeginAction;
    public Action OnHoverEndAction;

    private bool _bHovered;
    private bool _bPressed;
    private EState _State = EState.Normal;
    private Tween _ScaleTween;
    private Tween _PositionTween;

    /// <summary>
    /// Called by App once a frame: runs the click interval down and lets every enabled button
    /// follow a change of its interactable flag.
    /// </summary>
    public static void UpdateExpressButton()
    {
        if (_ClickCooldown > 0f)
        {
            _ClickCooldown -= Time.unscaledDeltaTime;
        }
        for (int i = 0; i < _EnabledButtons.Count; i++)
        {
            _EnabledButtons[i].RefreshState();
        }
    }

    private void OnEnable()
    {
        _EnabledButtons.AddIfNotContain(this);
    }

    private void OnDisable()
    {
        _EnabledButtons.Remove(this);
        _bHovered = false;
        _bPressed = false;
        _State = CurrentState();
        KillTweens();
        if (EnableScaleTransition)
        {
            transform.localScale = TargetScale(_State);
        }
        if (EnablePositionTransition)
        {
            transform.localPosition = TargetLocalPosition(_State);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        _bHovered = true;
        if (OnHoverBeginAction != null)
        {
            OnHoverBeginAction();
        }
        RefreshState();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        _bHovered = false;
        _bPressed = false;
        if (OnHoverEndAction != null)
        {
            OnHoverEndAction();
        }
        RefreshState();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        _bPressed = true;
        RefreshState();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        _bPressed = false;
        RefreshState();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (IsBanningClick || _ClickCooldown > 0f || !isActiveAndEnabled || !interactable)
        {
            return;
        }
        _ClickCooldown = CLICK_INTERVAL;
        base.OnPointerClick(eventData);
    }

    private EState CurrentState()
    {
        if (!interactable)
        {
            return EState.Disable;
        }
        if (_bPressed)
        {
            return EState.Press;
        }
        if (_bHovered)
        {
            return EState.Hover;
        }
        return EState.Normal;
    }

    private void RefreshState()
    {
        EState state = CurrentState();
        if (state == _State)
        {
            return;
        }
        _State = state;
        KillTweens();

        if (EnableScaleTransition)
        {
            _ScaleTween = transform.DOScale(TargetScale(state), TweenDuration).SetEase(TweenEase);
        }
        if (EnablePositionTransition)
        {
            Transform trans = transform;
            _PositionTween = DOTween.To(() => trans.localPosition, (Vector3 v) => trans.localPosition = v, TargetLocalPosition(state), TweenDuration).SetEase(TweenEase);
        }

        Color color = TargetGraphicsColor(state) * GraphicsColorBlock.colorMultiplier;
        for (int i = 0; i < TransitionGraphics.Count; i++)
        {
            if (TransitionGraphics[i] != null)
            {
                TransitionGraphics[i].DOColor(color, TweenDuration);
            }
        }
    }

    private void KillTweens()
    {
        _ScaleTween.Kill();
        _PositionTween.Kill();
        _ScaleTween = null;
        _PositionTween = null;
    }

    private Vector3 TargetScale(EState state)
    {
        if (state == EState.Hover)
        {
            return HoverScale;
        }
        if (state == EState.Press)
        {
            return PressScale;
        }
        return NormalScale;
    }

    private Vector3 TargetLocalPosition(EState state)
    {
        if (state == EState.Hover)
        {
            return HoverLocalPosition;
        }
        if (state == EState.Press)
        {
            return PressLocalPosition;
        }
        return NormalLocalPosition;
    }

    private Color TargetGraphicsColor(EState state)
    {
        switch (state)
        {
            case EState.Hover:
                return GraphicsColorBlock.highlightedColor;
            case EState.Press:
                return GraphicsColorBlock.pressedColor;
            case EState.Disable:
                return GraphicsColorBlock.disabledColor;
            default:
                return GraphicsColorBlock.normalColor;
        }
    }
}
