using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the UI elements that act on gaze. Gaze entering the element raises OnGazeStart, leaving
/// it raises OnGazeExit. The dwell is the reticle's (PlayerReticle): after triggerTime seconds it
/// runs Action (again every triggerTime with continuousGaze); a triggerTime of 0 or less never does.
/// </summary>
public class GazeActionUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float triggerTime = 2f;
    public bool continuousGaze;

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
        OnGazeStart();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnGazeExit();
    }
}
