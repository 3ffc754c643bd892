/*
 * Draws a radial fill on its Image while gaze rests on an actionable target, and runs the action
 * when the fill completes. PlayerReticle starts it with OnGazeEnter and cancels it with
 * OnGazeLeave.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家视点栏特效显示.
/// </summary>
[RequireComponent(typeof(Image))]
public class PlayerReticleGaze : MonoBehaviour {
    private Image image;
    private bool triggering;
    private float elapsedTime;
    private float actionDuration;
    private GazeActionDelegate currentAction;
    private bool bContinuous;

    void Awake()
    {
        image = GetComponent<Image>();
        image.fillAmount = 0;
    }

    /// <summary>
    /// When elapsed time reaches the duration, the action runs. In continuous mode the timer
    /// restarts, so it repeats every actionDuration seconds.
    /// </summary>
    void Update()
    {
        if (triggering)
        {
            if (elapsedTime < actionDuration)
            {
                // SmoothStep eases the fill. With a 2 s duration, 0.5 s elapsed gives a ratio of
                // 0.25 and a fill of about 0.156.
                image.fillAmount = Mathf.SmoothStep(0, 1, elapsedTime / actionDuration);
                elapsedTime += Time.deltaTime;
            }
            else if(null != currentAction)
            {
                currentAction();
                if (!bContinuous)
                {
                    triggering = false;
                }
                elapsedTime = 0;
                image.fillAmount = 0;
            }
        }
    }

    public void OnGazeEnter(float actionTime, GazeActionDelegate action, bool continuous = false)
    {
        // A null action or a non-positive time is ignored, leaving any running timer as it is.
        // elapsedTime is not reset here.
        if (null != action && actionTime > 0)
        {
            currentAction = action;
            actionDuration = actionTime;
            triggering = true;
            bContinuous = continuous;
        }
    }

    public void OnGazeLeave()
    {
        triggering = false;
        currentAction = null;
        elapsedTime = 0;
        image.fillAmount = 0;
    }
}
