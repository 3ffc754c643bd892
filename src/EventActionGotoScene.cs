using UnityEngine;
using System;
using System.Collections.Generic;
using ZendeBex;
using VeerYeast;

/// <summary>
/// 音景视景跳转事件
/// </summary>
[JsonTarget("GotoSceneAction")]
public class EventActionGotoScene : ExperienceEventAction
{

    [JsonTarget("target")]
    public string SceneUid;
    [JsonTarget("keepCurAngle")]
    public bool keepCurAngle;
    [JsonTarget("orientation")]
    public List<float> orientation;
    /// <summary>
    /// A null transition means the scene loads at once. Otherwise "type" chooses the effect and
    /// "duration" is read as a float number of seconds.
    /// </summary>
    [JsonTarget("transition")]
    public JSONObject transition; // null 表示没有转场 ,	 type {fade_to_black} - 决定了转场时的特效   duration - 转场升温的时间

    //视景未播放完毕跳转下一场景，待视景播放完毕后进行转场
    [JsonTarget("afterSceneEnd")]
    public bool afterSceneEnd;

    public const string TRANSITION_TYPE = "type";
    public const string TRANSITION_DURATION = "duration";
    
    /// <summary>
    /// Set when a load has been deferred until the scene ends. Once it is set, a later run loads
    /// without the fade delay. It is cleared each time the scene expresses the event again.
    /// </summary>
    public bool TranslateToSceneTrigger = false;

    protected override void ExecuteInternal()
    {
        BelnoRex.Log("Experience" , " EventActionGotoScene goto scene : " + SceneUid );
        MessageHubModule.Post(this , "ExperienceMessage_OnGotoSceneActionTrigger");
        // The first run with afterSceneEnd only posts the delay message and sets the trigger, so
        // the real load happens on a later Execute.
        if (afterSceneEnd && !TranslateToSceneTrigger)
        {
            TranslateToSceneTrigger = true;
            MessageHubModule.Post(this, "ExperienceMessage_OnGotoSceneActionDelayTransition" ,this);
            return;
        }
        if (transition == null)
        {
            VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.LoadScene(SceneUid, keepCurAngle, orientation);
        }
        else
        {
            // Only "fade_to_black" is handled. Any other type, or a missing type, loads nothing.
            if (!string.IsNullOrEmpty((string)transition[TRANSITION_TYPE]))
            {
                if ((string)transition[TRANSITION_TYPE] == "fade_to_black")
                {
                    try
                    {
                        // The environment is dimmed and the load delayed by the duration only when
                        // this action's Context is not an ExperienceScene and no deferred trigger
                        // is pending. For example, a duration of 1.5 dims the view and delays the
                        // load by 1.5 s.
                        if (!(Context is ExperienceScene) && !TranslateToSceneTrigger)
                        {
                            ProcessEffects();
                            VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.DelayLoadScene(SceneUid, keepCurAngle, orientation, (float)transition[TRANSITION_DURATION]);
                        }
                        else
                        {
                            VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.LoadScene(SceneUid, keepCurAngle, orientation);
                        }

                    }
                    catch (Exception e)
                    {
                        BelnoRex.LogWarning("Go to scene by hotspot error: " + e.Message + " " + e.StackTrace);
                    }

                }
            }
        }
    }

    public void ProcessEffects()
    {
        PlayerControllerExperience.Instance.DimEnvironment((float)transition[TRANSITION_DURATION]);
    }
    /// <summary>
    /// The direct path runs the same logic as the animated one, including any delay or transition.
    /// </summary>
    protected override void ExecuteDirectlyInternal()
    {
        ExecuteInternal();
    }
    protected override void UnexecuteInternal()
    {
        
    }
    protected override void ExpressEventActionInternal()
    {
        TranslateToSceneTrigger = false;
    }
}
