/*
 * Acts as the gaze pointer: it registers with GazeInputModule, and places and scales its HUD
 * canvas at the hit distance so the reticle keeps the same apparent size. It plays scale and color
 * tweens as gaze enters or leaves a target. A target with an enabled GazeActionUI starts a fill
 * timer on the child PlayerReticleGaze, which runs the action. Global callbacks let other code
 * hook each gaze phase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VeerYeast;

/// <summary>
/// 播放器视点控制.  
/// </summary>
[RequireComponent(typeof(TweenScale))]
[RequireComponent(typeof(TweenColor))]
public class PlayerReticle : MonoBehaviour, IGvrGazePointer {
    private TweenScale twScale;
    private TweenColor twColor;
    /// internal members
    // Render position of the reticle to reflect its distance.
    private Canvas hudCanvas;
    // Dimensions of the cursor are based on the user's field of view.
    const float kReticleMinInnerAngle = 0.0f;
    const float kReticleMinOuterAngle = 0.0f;
    const float kReticleGrowthAngle = 0.0f;
    // Minimum and maximum the reticle will scale itself based on distance.
    const float kReticleDistanceMin = 0.45f;
    const float kReticleDistanceMax = 1500.0f;

    public PlayerReticleGaze gaze;
    public UnityAction globalOnGazeStart;
    public UnityAction globalOnGazeExit;
    public UnityAction globalOnGazeStay;
    public UnityAction globalOnGazeTrigger;
    private GameObject gazeObject;
    private GazeActionUI currentGazeAction;
    private float reticleDistanceInMeters = 10.0f;
    public float baseScale = 0.002f;

    /// <summary>
    /// The tweens start disabled so they run only when gaze events play them. Update and
    /// SetGazeTarget both rely on the parent Canvas and its worldCamera.
    /// </summary>
    void Awake()
    {
        twScale = GetComponent<TweenScale>();
        twColor = GetComponent<TweenColor>();
        twScale.enabled = false;
        twColor.enabled = false;
        gaze = GetComponentInChildren<PlayerReticleGaze>();
        hudCanvas = GetComponentInParent<Canvas>();
        GazeInputModule.gazePointer = this;
    }
    void Start()
    {
        // Needed to make OnGaze** called.
        GazeInputModule.gazePointer = this;
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    void Update()
    {
        // Update the reticle position.
        hudCanvas.transform.localPosition = new Vector3(
            0.0f, 0.0f, reticleDistanceInMeters);

        // Update the reticle size based on its distance.
        float reticleDiameter = 2 * Mathf.Tan(Mathf.Deg2Rad * hudCanvas.worldCamera.fieldOfView / 2);
        // The view width at distance d is 2·tan(fov/2)·d. Example: a 60° fov gives about 1.155; at
        // 10 m with baseScale 0.002 that gives a scale of about 0.0231.
        reticleDiameter = reticleDiameter * reticleDistanceInMeters * baseScale;
        hudCanvas.transform.localScale = new Vector3(
            reticleDiameter,
            reticleDiameter,
            reticleDiameter);
    }

    public void OnGazeEnabled() {
    }

    public void OnGazeDisabled() {
    }

    public GameObject GetCurrentGazeObject()
    {
        return gazeObject;
    }

    public void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive) {
        twScale.PlayForward();
        twColor.PlayForward();
        // Only an enabled GazeActionUI starts the fill. The object is kept for
        // GetCurrentGazeObject and OnGazeTriggerStart.
        currentGazeAction = targetObject.GetComponent<GazeActionUI>();
        if (currentGazeAction != null && currentGazeAction.isEnabled())
        {
            gaze.OnGazeEnter(currentGazeAction.triggerTime, currentGazeAction.Action, currentGazeAction.continuousGaze);
        }
        gazeObject = targetObject;
        SetGazeTarget(intersectionPosition);
        if (globalOnGazeStart != null)
        {
            globalOnGazeStart();
        }
    }

    public void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive) {
        SetGazeTarget(intersectionPosition);
        if (currentGazeAction != null && currentGazeAction.isEnabled())
        {
            currentGazeAction.OnGazeStay(intersectionPosition);
        }
        if (globalOnGazeStay != null)
        {
            globalOnGazeStay();
        }
    }

    public void OnGazeExit(Camera camera, GameObject targetObject) {
        twScale.PlayReverse();
        twColor.PlayReverse();
        // With no hit, the reticle moves to the far limit.
        reticleDistanceInMeters = kReticleDistanceMax;
        gazeObject = null;
        gaze.OnGazeLeave();
        if (globalOnGazeExit != null)
        {
            globalOnGazeExit();
        }
    }

    public void OnGazeTriggerStart(Camera camera) {
        if (gazeObject != null)
        {
            // A trigger on a gaze-action object cancels the pending fill, so the timed action
            // doesn't also run.
            if (null != gazeObject.GetComponent<GazeActionUI>())
            {
                gaze.OnGazeLeave();
            }
        }
        if (globalOnGazeTrigger != null)
        {
            globalOnGazeTrigger();
        }
    }

    public void OnGazeTriggerEnd(Camera camera) {
    }

    public void GetPointerRadius(out float innerRadius, out float outerRadius) {
        float startAngle = kReticleMinInnerAngle;
        float endAngle = kReticleMinOuterAngle + kReticleGrowthAngle;

        // All three angle constants are zero, so both radii come out as 0.
        innerRadius = 2.0f * Mathf.Tan(startAngle);
        outerRadius = 2.0f * Mathf.Tan(endAngle);
    }

    // private ///////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 设置Ray的碰撞点.
    /// </summary>
    /// <param name="target"></param>
    private void SetGazeTarget(Vector3 target)
    {
        Vector3 intersectionPosition =
            hudCanvas.worldCamera.transform.InverseTransformPoint(target);
        // The camera-space z is the forward distance. It is clamped to 0.45 through 1500, so a hit
        // 0.2 m ahead is treated as 0.45.
        reticleDistanceInMeters =
            Mathf.Clamp(intersectionPosition.z, kReticleDistanceMin, kReticleDistanceMax);
    }
}
