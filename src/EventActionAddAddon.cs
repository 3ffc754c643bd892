/*
 * Shows a list of scene objects with a short fade-in and runs their add-addon hooks. Each uid is
 * resolved through the ExperienceSceneAdmin singleton on every call. Execute kills the fades left
 * from the last run, fades each object in over 0.3 s and keeps the new tweens in _AplhaTweenList.
 * ExecuteDirectly jumps straight to the end state, and Unexecute runs the reverse hook and hides
 * the object. Any object that implements IAddAddonAction gets the hook that matches the call.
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
[JsonTarget("AddAddonAction")]
public class EventActionAddAddon : ExperienceEventAction
{

    /// <summary>
    /// Uids of the objects to show; a uid whose object or GameObject is missing at call time is
    /// skipped, not retried.
    /// </summary>
    [JsonTarget("target")]
    public List<string> ObjectUidList;
    /// <summary>
    /// Fades started by the last ExecuteInternal; every Execute, ExecuteDirectly and Unexecute
    /// kills them and sets the field to null, and ShowObjectsWithTweens records into it only while
    /// it is non-null.
    /// </summary>
    public List<Tween> _AplhaTweenList = null;
    
    protected override void ExpressEventActionInternal()
    {
        
    }

    protected override void ExecuteInternal()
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

        // Without a uid list the method returns with _AplhaTweenList still null, so later
        // ShowObjectsWithTweens calls keep no tweens.
        if (ObjectUidList == null)
            return;

        _AplhaTweenList = new List<Tween>();

        foreach (string uid in ObjectUidList)
        {
            var target = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);

            if (target == null || target.ExpressedGameObject == null)
                continue;

            if (!(VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.GetCurrentPanoComp() is VideoPanoComp))
            {
                var tween = DefaultShowWithTween(target);
                if (_AplhaTweenList != null)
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
                        // For each normal timeline event that holds this very action and whose
                        // Condition is not the literal "T,0,=", a MultipleChoiceObject target gets
                        // IfPauseOnShow again, on top of the call already made in
                        // DefaultShowWithTween.
                        if (normalEventList[i].EventActionList[j] == this && normalEventList[i].Condition != "T,0,=" && target is MultipleChoiceObject)
                        {
                            (target as MultipleChoiceObject).IfPauseOnShow();
                        }
                    }
                }
            }

            // 调用targetObject的Addon交互行为
            // 约束targetObject继承IAddAddonAction接口
            if (target is IAddAddonAction)
            {
                // The hook runs after the object is active and its fade has started.
                IAddAddonAction interact = target as IAddAddonAction;
                interact.AddAddonExecute();
            }
        }
    }

    /// <summary>
    /// Activates the target and zeroes its CanvasGroup alpha, so the fade always starts from
    /// invisible even when the object was already shown. It then returns a 0.3 s InOutSine tween
    /// toward the target alpha, and the caller keeps the tween.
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
        // Hotspot and audio objects fade to their own Opacity, so 0.6 gives a fade from 0 to 0.6;
        // every other type fades to 1.
        float targetAlpha = target is HotspotObject || target is AudioObject ? target.Opacity : 1;
        return DOTween.To(() => { return canvasGroup.alpha; },
                        (float f) => { canvasGroup.alpha = f; },
                        targetAlpha, 0.3f)
                            .SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// End state with no fade: the object is active, multiple-choice objects get IfPauseOnShow,
    /// alpha is set straight to the final value and the direct hook runs.
    /// </summary>
    protected override void ExecuteDirectlyInternal()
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

            itemObject.ExpressedGameObject.SetActive(true);

            if (itemObject is MultipleChoiceObject)
            {
                (itemObject as MultipleChoiceObject).IfPauseOnShow();
            }

            // 设置结束透明度
            float targetAlpha = itemObject is HotspotObject || itemObject is AudioObject ? itemObject.Opacity : 1;
            CanvasGroup cg = itemObject.ExpressedGameObject.GetAddComponent<CanvasGroup>();
            cg.alpha = targetAlpha;

            // 调用targetObject的Addon交互行为
            // 约束targetObject继承IAddAddonAction接口
            if (itemObject is IAddAddonAction)
            {
                IAddAddonAction interact = itemObject as IAddAddonAction;
                interact.AddAddonExecuteDirectly();
            }
        }
    }


    /// <summary>
    /// The reverse hook runs while the object is still active, and the object is deactivated after
    /// it; alpha is left as it was.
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
                BelnoRex.LogWarning("target object is null : " + uid);
                continue;
            }
            
            // 调用targetObject的Addon逆交互行为
            // 约束targetObject继承IAddAddonAction接口
            if (itemObject is IAddAddonAction)
            {
                IAddAddonAction interact = itemObject as IAddAddonAction;
                interact.AddAddonUnexecute();
            }
            itemObject.ExpressedGameObject.SetActive(false);
        }
    }

    //之后再产生的对象提出来显示
    public void ShowObjectsWithTweens()
    {
        // For objects that appear after Execute ran. Each uid is wrapped in try, so one failing
        // lookup is logged and the remaining objects are still faded in.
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
            catch (Exception e)
            {
                BelnoRex.LogWarning("Get experience object error: " + e.Message);
            }
        }
    }
}
