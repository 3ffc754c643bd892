/*
 * Changes the view in a hook slot, either at once or as a timed sequence. The timed path blocks
 * input, waits a few frames, fades the previous panel out and caches it, then loads the next panel
 * at alpha 0 and fades it in before lifting the block. The hooked variants then store the result
 * in the slot, creating the slot if the id is new.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using ExpressUI;

public partial class PanelManager
{
    /// <summary>
    /// Maps slot id to hook. HistoryList runs from oldest to newest, with the newest entry last.
    /// </summary>
    public Dictionary<string, ExpressViewHook> PanelHookDic = new Dictionary<string, ExpressViewHook>();
    public List<PanelSnapshotCollection> HistoryList = new List<PanelSnapshotCollection>();

    /// <summary>
    /// Caches the slot's current view, if any, and loads the next panel. A new id gets a slot
    /// without a default transform holder; an existing slot gets the new view and has ApplyDefTrans
    /// run on it. The slot becomes empty when no mounted panel of that type is found.
    /// </summary>
    public ExpressPanel DefHookedGotoPanel(string hookId, Type nextPanelType, ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        ExpressPanel prePanel = null;
        if (PanelHookDic.ContainsKey(hookId))
        {
            prePanel = PanelHookDic[hookId].View as ExpressPanel;
        }
        var nextPanel = this.DefGotoPanel(prePanel, nextPanelType, initInfo, loadInfo);
        if (!PanelHookDic.ContainsKey(hookId))
        {
            PanelHookDic.SetAddValue(hookId, new ExpressViewHook().SetViewHookId(hookId).SetView(nextPanel));
        }
        else
        {
            PanelHookDic[hookId].SetView(nextPanel).ApplyDefTrans();
        }
        return nextPanel;
    }

    public ExpressPanel DefGotoPanel(string prePanelName, Type nextPanelType, ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        var prePanel = GetMountedPanelByName(prePanelName) as ExpressPanel;
        return this.DefGotoPanel(prePanel, nextPanelType, initInfo, loadInfo);
    }

    /// <summary>
    /// Finds the next panel by its type's short Name among mounted panels and returns null if none
    /// matches.
    /// </summary>
    public ExpressPanel DefGotoPanel(ExpressPanel prePanel, Type nextPanelType, ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        if (prePanel != null)
        {
            prePanel.OnBeginCache();
            prePanel.InternalCache();
            prePanel.OnEndCache();
        }
        ExpressPanel nextPanel = null;
        if (nextPanelType != null)
        {
            nextPanel = GetMountedPanelByTypeName(nextPanelType.Name) as ExpressPanel;
        }
        if (nextPanel != null)
        {
            nextPanel.OnBeginLoad();
            nextPanel.InternalLoad(loadInfo, false);
            nextPanel.OnEndLoad();
        }
        return nextPanel;
    }

    public ExpressPanel DefHookedGotoPanelWithTween(string hookId, Type nextPanelType
        , ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        ExpressPanel prePanel = null;
        if (PanelHookDic.ContainsKey(hookId))
        {
            prePanel = PanelHookDic[hookId].View as ExpressPanel;
        }
        var nextPanel = this.DefGotoPanelWithTween(prePanel, nextPanelType, initInfo, loadInfo);
        if (!PanelHookDic.ContainsKey(hookId))
        {
            PanelHookDic.SetAddValue(hookId, new ExpressViewHook().SetViewHookId(hookId).SetView(nextPanel));
        }
        else
        {
            PanelHookDic[hookId].SetView(nextPanel).ApplyDefTrans();
        }
        return nextPanel;
    }
    public ExpressPanel DefGotoPanelWithTween(string prePanelName, Type nextPanelType
        , ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        var prePanel = this.GetMountedPanelByName(prePanelName) as ExpressPanel;
        return this.DefGotoPanelWithTween(prePanel, nextPanelType, initInfo, loadInfo);
    }

    /// <summary>
    /// Returns null right away only when both panels are null. Otherwise it returns the next panel
    /// immediately while the switch runs later on coroutines, so hooked callers update the slot
    /// before any fade happens.
    /// </summary>
    public ExpressPanel DefGotoPanelWithTween(ExpressPanel prePanel, Type nextPanelType
        , ExpressViewInitInfo initInfo = null, ExpressViewLoadInfo loadInfo = null)
    {
        if (prePanel == null && nextPanelType == null)
        {
            return null;
        }

        string gotoPanelReason = GetGotoPanelUninteractableReason();
        
        AddUninteractableResaon(gotoPanelReason);
        // Set when a type is requested but no panel of that type is mounted. nextPanel then stays
        // null, and the only effect is a longer first wait.
        bool isNextNewBorn = false;

        ExpressPanel nextPanel = null;
        if (nextPanelType != null)
        {
            nextPanel = GetMountedPanelByType(nextPanelType) as ExpressPanel;
            if (nextPanel == null)
            {
                isNextNewBorn = true;
            }
        }
        // Load step: the panel is loaded while invisible and blocked, unused assets are unloaded,
        // and the fade-in starts five frames later. Both fade callbacks lift both blocks, but only
        // the first also calls OnEndLoad.
        Action nextPanelAction = () =>
        {
            if (nextPanel != null)
            {
                nextPanel.OnBeginLoad();
                nextPanel.InternalLoad(loadInfo, false);
                string panelBlockedReason = ExpressView.GetViewTweenUninteractableReason(nextPanel.ExpressName);
                nextPanel.AddUninteractableResaon(panelBlockedReason);
                nextPanel.Alpha = 0f;
                Resources.UnloadUnusedAssets();
                MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrame(5, () =>
                {
                    nextPanel.StartAlphaTween(1f, false, () =>
                    {
                        nextPanel.OnEndLoad();
                        nextPanel.RemoveUninteractableResaon(panelBlockedReason);
                        RemoveUninteractableResaon(gotoPanelReason);
                    },
                    () =>
                    {
                        nextPanel.RemoveUninteractableResaon(panelBlockedReason);
                        RemoveUninteractableResaon(gotoPanelReason);
                    });
                }));
            }
            else
            {
                MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrameThenSecond(5, 0.3f, () =>
                {
                    RemoveUninteractableResaon(gotoPanelReason);
                }));
            }
        };
        // Cache step: the previous panel is cached only after its fade to 0 completes, and the
        // load step then runs. With no previous panel, it waits 0.3 s instead.
        Action prePanelAction = () =>
        {
            if (prePanel != null)
            {
                prePanel.OnBeginCache();
                prePanel.AddUninteractableResaon(UNINTERACTABLE_REASON_SIMPLE);
                prePanel.StartAlphaTween(0f, false, () =>
                {
                    prePanel.InternalCache();
                    prePanel.OnEndCache();
                    nextPanelAction();
                }, null);
            }
            else
            {
                MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.3f, () =>
                {
                    nextPanelAction();
                }));

            }
        };

        // Example: the wait is 5 frames, or 10 when the requested type had no mounted panel.
        int frame = 5;
        if (isNextNewBorn)
        {
            frame = 10;
        }

        MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrame(frame, () =>
        {
            prePanelAction.Invoke();
        }));

        return nextPanel;
    }

    /// <summary>
    /// Logs the type name of each mounted panel, one per line.
    /// </summary>
    public void DebugCurrnetRegisterdPanel()
    {
        string result = string.Empty;
        foreach (var panel in _MountedPanelList)
        {
            result += panel.GetType().Name + "\n";
        }
        BelnoRex.Log(" Panel Manager mounted panel : \n" + result);
    }
}
