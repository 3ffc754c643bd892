/*
 * Makes a list of scene objects visible with a 0.3 s fade-in and runs their display hooks. Execute
 * kills earlier fades, looks up each uid in the ExperienceSceneAdmin singleton, activates and
 * fades the object and stores the tween. ExecuteDirectly sets the final alpha without a fade, and
 * Unexecute runs the reverse hook and deactivates the object. In a video pano, multiple-choice
 * targets of this action may get an extra IfPauseOnShow based on the timeline's normal events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZendeBex;
using VeerYeast;
using DG.Tweening;

/// <summary>
/// 响应数据变化
/// </summary>
[JsonTarget("DisplayAction")]
public class EventActionDisplay : ExperienceEventAction
{

    [JsonTarget("target")]
    public List<string> ObjectUidList;
    /// <summary>
    /// Holds the fades from the latest ExecuteInternal. It is null after any Execute,
    /// ExecuteDirectly or Unexecute kills it, and ShowObjectsWithTweens adds to it only while it
    /// exists.
    /// </summary>
    public List<Tween> _AplhaTweenList = null;
    
    protected override void ExpressEventActionInternal()
    {
        
    }

    protected override void ExecuteInternal()
    {
        if (_AplhaTweenList != null)
        {
            foreach (var twn in _AplhaTweenList)
            {
                if (twn != null)
                {
                    twn.Kill();
                }
            }
            _AplhaTweenList = null;
        }

        // A null uid list ends the call with no tween list, so ShowObjectsWithTweens will not
        // store tweens afterwards.
        if (ObjectUidList == null)
            return;

        _AplhaTweenList = new List<Tween>();

        foreach (string uid in ObjectUidList)
        {
            var target = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);

            if (target == null || target.ExpressedGameObject == null)
                continue;

            // Both branches fade the target in; only the video-pano branch also scans the
            // timeline.
            if (!(VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.GetCurrentPanoComp() is VideoPanoComp))
            {
                var tween = DefaultShowWithTween(target);
                _AplhaTweenList.Add(tween);
            }
            else
            {
                var tween = DefaultShowWithTween(target);
                if (_AplhaTweenList != null)
                    _AplhaTweenList.Add(tween);

                var normalEventList = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline._NormalEventList;
                for (int i = 0; i < normalEventList.Count; i++)
                {
                    for (int j = 0; j < normalEventList[i].EventActionList.Count; j++)
                    {
                        // The scan looks for normal events that contain this action instance with
                        // a Condition other than the literal "T,0,="; each match calls
                        // IfPauseOnShow on a MultipleChoiceObject target a second time.
                        if (normalEventList[i].EventActionList[j] == this && normalEventList[i].Condition != "T,0,=" && target is MultipleChoiceObject)
                        {
                            (target as MultipleChoiceObject).IfPauseOnShow();
                        }
                    }
                }
            }

            // 调用targetObject的Display交互行为
            // 约束targetObject继承IDisplayAction接口
            if (target is IDisplayAction)
            {
                IDisplayAction interact = target as IDisplayAction;
                interact.DisplayExecute();
            }
        }
    }

    /// <summary>
    /// Starts every fade from alpha 0 after activating the object, so an already visible object
    /// blinks out and fades back in. Returns a 0.3 s InOutSine tween to the end alpha.
    /// </summary>
    static Tween DefaultShowWithTween(ExperienceObject target)
    {
        target.ExpressedGameObject.SetActive(true);
        //可能对象从删除状态到显示状态
        if (target is MultipleChoiceObject)
        {
            (target as MultipleChoiceObject).IfPauseOnShow();
        }
        var canvasGroup = target.ExpressedGameObject.GetAddComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        // End alpha is the object's Opacity for hotspot and audio objects (for example 0.4 fades
        // from 0 to 0.4), and 1 for everything else.
        float targetAlpha = target is HotspotObject || target is AudioObject ? target.Opacity : 1;
        return DOTween.To(() => { return canvasGroup.alpha; },
                        (float f) => { canvasGroup.alpha = f; },
                        targetAlpha, 0.3f)
                            .SetEase(Ease.InOutSine);
    }

    protected override void ExecuteDirectlyInternal()
    {
        if (_AplhaTweenList != null)
        {
            foreach (var twn in _AplhaTweenList)
            {
                if (twn != null)
                {
                    twn.Kill();
                }
            }
            _AplhaTweenList = null;
        }


        foreach (string uid in ObjectUidList)
        {
            var itemObject = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);
            if (itemObject == null || itemObject.ExpressedGameObject == null)
            {
                BelnoRex.LogWarning("target object is null : " + uid);
                continue;
            }

            // The direct path reaches the same end state as the fade: active, IfPauseOnShow for
            // multiple-choice objects, and alpha at its final value.
            itemObject.ExpressedGameObject.SetActive(true);

            if (itemObject is MultipleChoiceObject)
            {
                (itemObject as MultipleChoiceObject).IfPauseOnShow();
            }

            // 设置结束透明度
            float targetAlpha = itemObject is HotspotObject || itemObject is AudioObject ? itemObject.Opacity : 1;
            CanvasGroup cg = itemObject.ExpressedGameObject.GetAddComponent<CanvasGroup>();
            cg.alpha = targetAlpha;
            // 调用targetObject的Display交互行为
            // 约束targetObject继承IDisplayAction接口
            if (itemObject is IDisplayAction)
            {
                IDisplayAction interact = itemObject as IDisplayAction;
                interact.DisplayExecuteDirectly();
            }
        }
    }

    /// <summary>
    /// The reverse display hook runs before the object is deactivated, so it still sees an active
    /// GameObject.
    /// </summary>
    protected override void UnexecuteInternal()
    {
        if (_AplhaTweenList != null)
        {
            foreach (Tween twn in _AplhaTweenList)
            {
                if (twn != null)
                {
                    twn.Kill();
                }
            }
            _AplhaTweenList = null;
        }


        foreach (string uid in ObjectUidList)
        {
            var itemObject = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);
            if (itemObject == null || itemObject.ExpressedGameObject == null)
            {
                Debug.LogWarning("target object is null : " + uid);
                continue;
            }

            // 调用targetObject的Display逆交互行为
            // 约束targetObject继承IDisplayAction接口
            if (itemObject is IDisplayAction)
            {
                IDisplayAction interact = itemObject as IDisplayAction;
                interact.DisplayUnexecute();
            }
            itemObject.ExpressedGameObject.SetActive(false);
        }
    }

    //之后再产生的对象提出来显示
    public void ShowObjectsWithTweens()
    {
        // Fades in objects that are created after Execute ran. Exceptions are caught per uid and
        // logged as errors, so the loop goes on with the next uid.
        foreach (var uid in ObjectUidList)
        {
            try
            {
                var item_object = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);
                if (item_object == null || item_object.ExpressedGameObject == null)
                {
                    continue;
                }
                var tween = DefaultShowWithTween(item_object);
                if (_AplhaTweenList != null)
                    _AplhaTweenList.Add(tween);
            }
            catch(Exception e)
            {
                BelnoRex.LogError("Get experience object error: " + e.Message);
            }
        }
    }
}
