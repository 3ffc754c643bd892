/*
 * Animates a button's scale and graphic colors with DOTween on pointer down, up, enter and exit,
 * with each effect switched on in the inspector. Every handler kills the tweens still running and
 * starts new ones toward the new state's target, so a later event always overrides an unfinished
 * transition. Enter and exit track hover, and pointer up uses it to choose between the hover look
 * and the normal look. The targets default to the Button's target graphic.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 按钮 变换器
/// 说明：
/// 
/// 按钮版按钮 颜色变化器
/// 
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonTweener : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Enable scale tween")]
    [SerializeField]
    private bool scaleTween = false;

    [SerializeField]
    [ConditionalHide("scaleTween", true)]
    private Vector3 normalScale = Vector3.one;

    [SerializeField]
    [ConditionalHide("scaleTween", true)]
    private Vector3 pressScale = Vector3.one;

    [SerializeField]
    [ConditionalHide("scaleTween", true)]
    private Vector3 hoverScale = Vector3.one;

    /// <summary>
    /// When left empty, Start uses the transform of the Button's targetGraphic.
    /// </summary>
    [SerializeField]
    [ConditionalHide("scaleTween", true)]
    [Tooltip("color tween targets , get button targetGraphic's transform when attribute is null")]
    private Transform scaleTarget;

    [Header("Enable color tween")]
    [SerializeField]
    private bool colorTween = false;

    /// <summary>
    /// A single duration shared by color and scale tweens; it is not hidden with either toggle.
    /// </summary>
    [SerializeField]
    float duration = 0;

    [SerializeField]
    [ConditionalHide("colorTween", true)]
    private Color normalColor = Color.white;

    [SerializeField]
    [ConditionalHide("colorTween", true)]
    private Color pressColor = Color.white;

    [SerializeField]
    [ConditionalHide("colorTween", true)]
    private Color hoverColor = Color.white;

    [SerializeField]
    [ConditionalHide("colorTween", true)]
    [Tooltip("color tween targets , get button targetGraphic when count is 0")]
    private List<Graphic> colorTargetGraphics = new List<Graphic>();

    /// <summary>
    /// One tween per target graphic, rebuilt on every event and kept so the next event can kill
    /// them.
    /// </summary>
    private List<Tweener> colorTweeners = new List<Tweener>();

    private Tweener scaleTweener;

    /// <summary>
    /// Set by enter and cleared by exit; pointer up reads it to pick hover or normal targets.
    /// </summary>
    private bool hovered = false;

    /// <summary>
    /// A pointer event can arrive before Unity has called Start, so each handler calls Start itself
    /// while this is false.
    /// </summary>
    private bool started = false;

    // Use this for initializatio

    void Start()
    {
        started = true;

        if (null == scaleTarget)
        {
            // Needs the Button to have a targetGraphic; without one this line throws.
            scaleTarget = GetComponent<Button>().targetGraphic.transform;
        }

        if (colorTargetGraphics.Count == 0)
        {
            colorTargetGraphics.Add(GetComponent<Button>().targetGraphic);
        }
    }

    #region Listener

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (this.enabled)
        {
            if (! started)
            {
                Start();
            }

            if (colorTween)
            {
                // Killing leaves each graphic at its partly animated color, and DOColor starts
                // from that current value, so the change stays smooth.
                if (colorTweeners.Count != 0)
                {
                    for (int i = 0; i < colorTweeners.Count; i++)
                    {
                        colorTweeners[i].Kill();
                    }
                }

                colorTweeners.Clear();

                for (int i = 0; i < colorTargetGraphics.Count; i++)
                {
                    colorTweeners.Add(colorTargetGraphics[i].DOColor(pressColor, duration));
                }
            }
     


            if (scaleTween)
            {
                if (scaleTweener != null)
                {
                    scaleTweener.Kill();
                }

                // Only the scale tween is replaced here; color tweens are handled separately
                // above.
                scaleTweener = scaleTarget.DOScale(pressScale, duration);
            }
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (this.enabled)
        {
            if (!started)
            {
                Start();
            }
            if (colorTween)
            {
                if (colorTweeners.Count != 0)
                {
                    for (int i = 0; i < colorTweeners.Count; i++)
                    {
                        colorTweeners[i].Kill();
                    }
                }

                colorTweeners.Clear();

                for (int i = 0; i < colorTargetGraphics.Count; i++)
                {
                    // For example, releasing while still over the button tweens to hoverColor, but
                    // if exit fired first during the press, it tweens to normalColor.
                    colorTweeners.Add(colorTargetGraphics[i].DOColor(!hovered ? normalColor : hoverColor, duration));
                }
            }


            if (scaleTween)
            {
                if (scaleTweener != null)
                {
                    scaleTweener.Kill();
                }

                // Uses the same hover rule as the color tween above.
                scaleTweener = scaleTarget.DOScale(!hovered ? normalScale : hoverScale , duration);
            }
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        // Hover is recorded before the enabled check, so it is tracked even when no tween runs.
        hovered = true;

        if (this.enabled)
        {
            if (!started)
            {
                Start();
            }

            
            if (colorTween)
            {
                if (colorTweeners.Count != 0)
                {
                    for (int i = 0; i < colorTweeners.Count; i++)
                    {
                        colorTweeners[i].Kill();
                    }
                }

                colorTweeners.Clear();

                for (int i = 0; i < colorTargetGraphics.Count; i++)
                {
                    colorTweeners.Add(colorTargetGraphics[i].DOColor(hoverColor, duration));
                }
            }


            if (scaleTween)
            {
                if (scaleTweener != null)
                {
                    scaleTweener.Kill();
                }

                scaleTweener = scaleTarget.DOScale(hoverScale, duration);
            }
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        // Cleared before the enabled check, so a later pointer up returns to the normal look.
        hovered = false;

        if (this.enabled)
        {
            if (!started)
            {
                Start();
            }
           
            if (colorTween)
            {
                if (colorTweeners.Count != 0)
                {
                    for (int i = 0; i < colorTweeners.Count; i++)
                    {
                        colorTweeners[i].Kill();
                    }
                }

                colorTweeners.Clear();

                for (int i = 0; i < colorTargetGraphics.Count; i++)
                {
                    colorTweeners.Add(colorTargetGraphics[i].DOColor(normalColor, duration));
                }
            }
     


            if (scaleTween)
            {
                if (scaleTweener != null)
                {
                    scaleTweener.Kill();
                }

                scaleTweener = scaleTarget.DOScale(normalScale, duration);
            }
            
        }
    }

    #endregion
}
