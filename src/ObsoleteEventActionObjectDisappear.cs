/*
 * Hides a single object by its uid, with a 0.3 s fade of CanvasGroup alpha from 1 to 0 that
 * deactivates the object on completion. One tween field is shared by all three entry points, and
 * each kills the tween before it acts. ExecuteDirectly leaves the object inactive at alpha 0, and
 * Unexecute makes it active again at alpha 1.
 */
using UnityEngine;
using DG.Tweening;
using ZendeBex;
using VeerYeast;

[JsonTarget("ui-disappear")]
public class ObsoleteEventActionObjectDisappear : ExperienceEventAction
{
    [JsonTarget("ouid")]
    public string ObjectUid;

    /// <summary>
    /// Only the latest fade is tracked; each entry point kills it before it changes the object.
    /// </summary>
    private Tween _AplhaTween = null;

    protected override void ExecuteInternal()
    {
        if (_AplhaTween != null)
        {
            _AplhaTween.Kill();
        }

        var target = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(ObjectUid);

        if (target == null || target.ExpressedGameObject == null)
            return;

        target.ExpressedGameObject.SetActive(false);

        // 设置结束透明度
        var canvasGroup = target.ExpressedGameObject.GetAddComponent<CanvasGroup>();
        // Alpha is forced to 1 first, so the fade always runs from 1 to 0 over 0.3 s whatever the
        // previous alpha was.
        canvasGroup.alpha = 1;
        _AplhaTween = DOTween.To(() => { return canvasGroup.alpha; },
                        (float f) => { canvasGroup.alpha = f; },
                        0, 0.3f)
                            .SetEase(Ease.InOutSine)
                            .OnComplete(() => { 
                                if (target != null)
                                {
                                    target.ExpressedGameObject.SetActive(false);
                                }
                            });
    }

    protected override void ExecuteDirectlyInternal()
    {
        if (_AplhaTween != null)
        {
            _AplhaTween.Kill();
        }

        var itemObject = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(ObjectUid);
        if (itemObject == null || itemObject.ExpressedGameObject == null)
        {
            Debug.LogWarning("target object is null : " + ObjectUid);
            return;
        }

        // Direct execution ends in the fade's final state: inactive with alpha 0.
        itemObject.ExpressedGameObject.SetActive(false);
        CanvasGroup cg = itemObject.ExpressedGameObject.GetAddComponent<CanvasGroup>();
        cg.alpha = 0;
        
    }

    protected override void UnexecuteInternal()
    {
        if (_AplhaTween != null)
        {
            _AplhaTween.Kill();
        }

        var itemObject = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.GetObjectByOuid(ObjectUid);
        if (itemObject == null || itemObject.ExpressedGameObject == null)
        {
            Debug.LogWarning("target object is null : " + ObjectUid);
            return;
        }

        // Undo shows the object again at full alpha 1.
        itemObject.ExpressedGameObject.SetActive(true);
        CanvasGroup cg = itemObject.ExpressedGameObject.GetAddComponent<CanvasGroup>();
        cg.alpha = 1;
        
    }

    protected override void ExpressEventActionInternal()
    {
        
    }
}
