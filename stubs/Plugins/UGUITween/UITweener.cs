// Replacement for the uGUI tween-component plug-in: the base the Tween* components share.
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays while enabled: each Update moves the factor by Time.deltaTime / duration towards 1
/// (forward) or 0 (reverse), applies it, and on arrival disables itself and fires onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinished = new UnityEvent();

    /// <summary>One-shot callback for the current play (TweenCGAlpha.Tween), cleared when it fires.</summary>
    protected UnityAction _FinishedOnce;

    private float _Factor;
    private bool _bForward = true;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Jumps back to the from value.</summary>
    public void ResetToBeginning()
    {
        _Factor = 0f;
        Apply(0f);
    }

    private void Play(bool bForward)
    {
        _bForward = bForward;
        enabled = true;
    }

    private void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        _Factor = Mathf.Clamp01(_Factor + (_bForward ? step : -step));
        Apply(_Factor);
        if (_bForward ? _Factor >= 1f : _Factor <= 0f)
        {
            enabled = false;
            onFinished.Invoke();
            UnityAction finished = _FinishedOnce;
            _FinishedOnce = null;
            if (finished != null)
            {
                finished();
            }
        }
    }

    /// <summary>Writes the value between from (0) and to (1).</summary>
    protected abstract void Apply(float factor);
}
