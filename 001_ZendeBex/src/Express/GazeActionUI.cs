using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the UI elements that act on gaze. Gaze entering the element raises OnGazeStart and
/// starts a dwell timer; after triggerTime seconds of dwell Action runs (again every triggerTime
/// with continuousGaze). Leaving raises OnGazeExit and stops the timer. A triggerTime of 0 or less
/// never runs Action.
/// </summary>
public class GazeActionUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float triggerTime = 2f;
    public bool continuousGaze;

    private bool _bGazeTiming;
    private float _GazeTimer;

    public virtual void Action()
    {
    }

    public virtual void OnGazeStart()
    {
    }

    public virtual void OnGazeExit()
    {
    }

    public virtual void OnGazeStay(Vector3 intersectionPosition)
    {
    }

    public virtual bool isEnabled()
    {
        return isActiveAndEnabled;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _bGazeTiming = true;
        _GazeTimer = 0f;
        OnGazeStart();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _bGazeTiming = false;
        _GazeTimer = 0f;
        OnGazeExit();
    }

    private void Update()
    {
        if (!_bGazeTiming || triggerTime <= 0f || !isEnabled())
        {
            return;
        }
        _GazeTimer += Time.deltaTime;
        if (_GazeTimer >= triggerTime)
        {
            _GazeTimer = 0f;
            _bGazeTiming = continuousGaze;
            Action();
        }
    }

    private void OnDisable()
    {
        _bGazeTiming = false;
        _GazeTimer = 0f;
    }
}
