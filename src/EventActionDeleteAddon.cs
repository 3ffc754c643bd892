/*
 * Hides a list of scene objects by fading their CanvasGroup alpha to 0 over 0.3 s and deactivating
 * them when the fade completes. Each object's delete-addon hook runs first. Every entry point
 * kills the fades kept from the last run before it acts. ExecuteDirectly hides the objects at
 * once, and Unexecute shows them again at full alpha and runs the reverse hook.
 */
using UnityEngine;
using System.Collections.Generic;
using ZendeBex;
using VeerYeast;
using DG.Tweening;

[JsonTarget("DeleteAddonAction")]
public class EventActionDeleteAddon : ExperienceEventAction
{
    [JsonTarget("target")]
    public List<string> ObjectUidList;
    /// <summary>
    /// Killing these on each entry stops a pending OnComplete from deactivating an object that
    /// Unexecute has just restored.
    /// </summary>
    public List<Tween> _AplhaTweenList = null;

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

        if (ObjectUidList == null)
            return;

        _AplhaTweenList = new List<Tween>();

        foreach (string uid in ObjectUidList)
        {
            var target = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);

            if (target == null || target.ExpressedGameObject == null)
                continue;

            // Objects that are already inactive are skipped entirely and get neither the hook nor
            // a fade.
            if (!target.ExpressedGameObject.activeSelf)
                continue;

            // 调用targetObject的Addon交互行为
            // 约束targetObject继承IDeleteAddonAction接口
            if (target is IDeleteAddonAction)
            {
                // The hook runs before the fade starts, while the object is still visible.
                IDeleteAddonAction interact = target as IDeleteAddonAction;
                interact.DeleteAddonExecute();
            }

            var canvasGroup = target.ExpressedGameObject.GetAddComponent<CanvasGroup>();
            // The fade starts from the current alpha, not from 1, so an object at 0.5 still takes
            // the full 0.3 s to reach 0; the object is deactivated only in OnComplete.
            var tween = DOTween.To(() => { return canvasGroup.alpha; },
                        (float f) => { canvasGroup.alpha = f; },
                        0, 0.3f)
                            .OnComplete(() => 
                            {
                                target.ExpressedGameObject.SetActive(false);
                            })
                            .SetEase(Ease.InOutSine);
            _AplhaTweenList.Add(tween);
        }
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


        // Hides the objects at once: the hook runs first, then the object is deactivated, and
        // alpha is not touched.
        foreach (string uid in ObjectUidList)
        {
            var itemObject = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(uid);
            if (itemObject == null || itemObject.ExpressedGameObject == null)
            {
                BelnoRex.LogWarning("target object is null : " + uid);
                continue;
            }

            // 调用targetObject的Addon交互行为
            // 约束targetObject继承IDeleteAddonAction接口
            if (itemObject is IDeleteAddonAction)
            {
                IDeleteAddonAction interact = itemObject as IDeleteAddonAction;
                interact.DeleteAddonExecuteDirectly();
            }
            itemObject.ExpressedGameObject.SetActive(false);
        }
    }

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

            // The object is shown again at alpha 1 whatever its type, and the reverse hook then
            // runs on the now-active object.
            itemObject.ExpressedGameObject.SetActive(true);
            CanvasGroup cg = itemObject.ExpressedGameObject.GetAddComponent<CanvasGroup>();
            cg.alpha = 1;

            // 调用targetObject的Addon交互行为
            // 约束targetObject继承IDeleteAddonAction接口
            if (itemObject is IDeleteAddonAction)
            {
                IDeleteAddonAction interact = itemObject as IDeleteAddonAction;
                interact.DeleteAddonUnexecute();
            }
        }
    }

    protected override void ExpressEventActionInternal()
    {
        
    }
}
