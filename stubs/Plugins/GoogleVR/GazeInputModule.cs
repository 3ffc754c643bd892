// Stand-in for the Google VR SDK's GazeInputModule: casts no gaze ray; a program sets the gazed object, and each frame
// the module tells the object (pointer enter/exit) and the registered gaze pointer (gaze start/stay/exit) as the real one does.
using UnityEngine;
using UnityEngine.EventSystems;

public class GazeInputModule : MonoBehaviour
{
    public static IGvrGazePointer gazePointer;

    /// <summary>The object the gaze rests on (e.g. the host's gaze command); null or inactive: nothing.</summary>
    public GameObject Target { get; set; }

    private GameObject _GazedObject;

    void Update()
    {
        GameObject target = Target != null && Target.activeInHierarchy ? Target : null;
        Camera cam = Camera.main;
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        if (target == _GazedObject)
        {
            if (target != null && gazePointer != null)
            {
                gazePointer.OnGazeStay(cam, target, target.transform.position, IsInteractive(target));
            }
            return;
        }
        if (_GazedObject != null)
        {
            ExecuteEvents.Execute<IPointerExitHandler>(_GazedObject, pointer, (h, e) => h.OnPointerExit((PointerEventData)e));
            if (gazePointer != null)
            {
                gazePointer.OnGazeExit(cam, _GazedObject);
            }
        }
        _GazedObject = target;
        if (target != null)
        {
            ExecuteEvents.Execute<IPointerEnterHandler>(target, pointer, (h, e) => h.OnPointerEnter((PointerEventData)e));
            if (gazePointer != null)
            {
                gazePointer.OnGazeStart(cam, target, target.transform.position, IsInteractive(target));
            }
        }
    }

    private static bool IsInteractive(GameObject target)
    {
        return target.GetComponent<IPointerClickHandler>() != null;
    }
}
