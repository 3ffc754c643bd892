/*
 * Runs a root panel that holds named hook slots, each showing at most one view, and records what
 * the slots showed so the layout can be stepped back. ExecuteGoBack skips history entries that
 * match the current screen, then replays the newest remaining entry through tweened slot
 * transitions. Input is blocked by reason strings: one is added when a fade starts and the same
 * string is removed when the fade ends.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using ExpressUI;
using UnityEngine.SceneManagement;

public partial class PanelManager : ExpressPanel
{
    /// <summary>
    /// ClosePanel adds this reason and never removes it; only the end of OpenPanel's fade-in lifts
    /// it.
    /// </summary>
    public const string UNINTERACTABLE_REASON_CLOSE_PANEL = "close_panel";
    
    public const string UNINTERACTABLE_REASON_GOTO_PANEL_WITH_TWEEN = "goto_panel_with_tween_";
    /// <summary>
    /// Shared by every instance and increased on each call to GetGotoPanelUninteractableReason.
    /// </summary>
    private static int GotoPanelUninteractableReasonId = 0;
    public enum PanelState
    {
        Unknow = 0,
        Browser,
        ContentPlayer,
    }


    public PanelState CurrentPanelState { get; private set; }


    /// <summary>
    /// Returns the prefix plus the counter, then increments the counter. The first call gives
    /// goto_panel_with_tween_0 and the next gives goto_panel_with_tween_1, so each tweened
    /// transition blocks input under its own string.
    /// </summary>
    public static string GetGotoPanelUninteractableReason()
    {
        return UNINTERACTABLE_REASON_GOTO_PANEL_WITH_TWEEN + GotoPanelUninteractableReasonId++;
    }

    /// <summary>
    /// Registers the three root slots, each with its default transform holder, before subscribing
    /// to the go-home and video-begin messages.
    /// </summary>
    protected override void Init(ExpressViewInitInfo initInfo)
    {
        PanelHookDic.SetAddValue("RootMiddle", new ExpressViewHook().SetViewHookId("RootMiddle").SetDefTransHolder(ExpressLayoutConst.RootMiddleDefTrans));
        PanelHookDic.SetAddValue("RootLeft", new ExpressViewHook().SetViewHookId("RootLeft").SetDefTransHolder(ExpressLayoutConst.RootLeftDefTrans));
        PanelHookDic.SetAddValue("RootRight", new ExpressViewHook().SetViewHookId("RootRight").SetDefTransHolder(ExpressLayoutConst.RootRightDefTrans));

        MessageHubModule.Register(this, "PanelManagerMessage_GoHome", () => { HandleGoHomeMessage(); });

        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoBeginPlay", (object obj) => { HandleOnPlayVideoBeginMessage(obj); });
        RefreshPanelState();
    }

    public void StartExpress()
    {
        InternalInit(null);
        InternalLoad(null, false);
    }


    /// <summary>
    /// Unity does not call this by itself, so something must call it every frame. Panels that are
    /// cached get no ViewUpdate.
    /// </summary>
    public void PanelManagerUpdate()
    {
        foreach (var item in _MountedPanelList)
        {
            if (item is IExpressViewUpdate && item != null && !item.bCached)
            {
                (item as IExpressViewUpdate).ViewUpdate();
            }
        }
    }

    protected override void OnCache()
    {

    }

    protected override void OnLoad(ExpressViewLoadInfo loadInfo)
    {

    }

    /// <summary>
    /// Blocks input and fades the manager from alpha 1 to 0 over 0.3 s. Slot views are closed only
    /// when the fade completes, so they stay visible while it runs.
    /// </summary>
    public void ClosePanel()
    {
        AddUninteractableResaon(UNINTERACTABLE_REASON_CLOSE_PANEL);
        ExpressUIUtils.DefaultViewAlphaTween(this, 1f, 0f, 0.3f).Tween.OnComplete(() =>
        {
            foreach (var item in PanelHookDic)
            {
                if (item.Value.View != null)
                {
                    item.Value.View.InternalClose();
                }
            }
        });
    }

    public void OpenPanel()
    {
        AddUninteractableResaon(UNINTERACTABLE_REASON_CLOSE_PANEL);
        // The target is always Unknow, so isPanelChange is true only when the state was Browser or
        // ContentPlayer. Coming from Browser, every slot view is reloaded with no load info;
        // coming from Unknow, each view is only reopened.
        PanelState nextPanelState = PanelState.Unknow;

        var isPanelChange = CurrentPanelState != nextPanelState;
        CurrentPanelState = nextPanelState;
        foreach (var item in PanelHookDic)
        {
            if (item.Value.View != null)
            {
                if (isPanelChange)
                {
                    item.Value.View.InternalLoad(null, false);
                }
                else
                {
                    item.Value.View.InternalOpen();
                }
            }
        }

        ExpressUIUtils.DefaultViewAlphaTween(this, 0f, 1f, 0.3f).Tween.OnComplete(() =>
        {
            RemoveUninteractableResaon(UNINTERACTABLE_REASON_CLOSE_PANEL);
        });
    }

    public void OnMultiPanelBeginChange()
    {
        RefreshPanelState();
    }
    public void OnMultiPanelChange()
    {

    }

    private void RefreshPanelState()
    {
    }

    /// <summary>
    /// A null type returns false. With no name, the first type match wins. With a name, a type
    /// match whose ViewExpressName differs is skipped and the scan continues, so two slots of the
    /// same type can be told apart.
    /// </summary>
    public bool IsPanelHooked(Type panelType, string panelExpressName = null)
    {
        if (panelType == null)
        {
            return false;
        }
        foreach (var item in PanelHookDic)
        {
            if (panelType == item.Value.ViewType)
            {
                if (!string.IsNullOrEmpty(panelExpressName))
                {
                    if (item.Value.ViewExpressName == panelExpressName)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void CheckPushPanelHistory()
    {
    }

    /// <summary>
    /// For each slot, a snapshot with the same hook id must agree: an empty slot needs a null-panel
    /// snapshot, and a filled slot needs the same id, name and type. Slots and snapshots without a
    /// partner are ignored. An empty history returns false, which ends ExecuteGoBack's loop.
    /// </summary>
    private bool CheckPanelSameAsLastHistory()
    {
        var count = HistoryList.Count;
        if (count == 0)
        {
            return false;
        }
        var lastPanelSnapshotCollection = HistoryList[count - 1];
        foreach (var item in PanelHookDic)
        {
            var v = item.Value;
            foreach (var snapshot in lastPanelSnapshotCollection.PanelSnapshotList)
            {
                if (snapshot.HookId == v.ViewHookId)
                {
                    if (v.View == null)
                    {
                        if (!snapshot.IsNullPanel())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!snapshot.IsSameHookedView(v.ViewHookId, v.ViewExpressName, v.ViewType))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    continue;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Records empty slots too, so going back can clear a slot. Init must run first because the
    /// list starts out null.
    /// </summary>
    private void PushPanelHistory()
    {
        PanelSnapshotCollection pinPanelSnapshot = new PanelSnapshotCollection();
        pinPanelSnapshot.Init();
        foreach (var item in PanelHookDic)
        {
            pinPanelSnapshot.PanelSnapshotList.Add(new PanelSnapshot(item.Value));
        }
        HistoryList.Add(pinPanelSnapshot);
    }

    /// <summary>
    /// History must not be empty: with no entries the index is -1 and the list throws.
    /// </summary>
    private void ReplaceLastHistoryRecoverLoadInfo()
    {
        var panelSnapshotCollection = HistoryList[HistoryList.Count - 1];
        foreach (var item in PanelHookDic)
        {
            var v = item.Value;
            if (v.View != null)
            {
                foreach (var snapshot in panelSnapshotCollection.PanelSnapshotList)
                {
                    if (v.ViewHookId == snapshot.HookId)
                    {
                        snapshot.RecoverLoadInfo = v.View.GetRecoverLoadInfo();
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
    }

    public bool CanGoBack()
    {
        return HistoryList.Count > 0;
    }

    /// <summary>
    /// Trailing entries that match the current layout are dropped first. For example, history [A,
    /// B] while showing B removes B and goes back to A. If every entry matched, nothing happens.
    /// Otherwise the newest entry is popped and each recorded slot gets a tweened transition to its
    /// saved type and load info.
    /// </summary>
    public void ExecuteGoBack()
    {
        while (CheckPanelSameAsLastHistory())
        {
            HistoryList.Remove(HistoryList[HistoryList.Count - 1]);
        }
        if (!CanGoBack())
        {
            return;
        }
        var panelSnapshotCollection = HistoryList[HistoryList.Count - 1];
        HistoryList.Remove(panelSnapshotCollection);
        foreach (var snapshot in panelSnapshotCollection.PanelSnapshotList)
        {
            DefHookedGotoPanelWithTween(snapshot.HookId, snapshot.ViewType, null, snapshot.RecoverLoadInfo);
        }
        OnMultiPanelBeginChange();
    }


    /// <summary>
    /// A panel whose ExpressName equals the reason is skipped, and stable-shown panels dim to half
    /// alpha. The remove method below lifts the reason from every panel and fades stable-shown ones
    /// back to 1.
    /// </summary>
    internal void AddUninteractableReasonToAllPanel(string reason)
    {
        foreach (var item in _MountedPanelList)
        {
            if (item != null && reason != item.ExpressName)
            {
                item.AddUninteractableResaon(reason);
                if (item.bStableShow)
                {
                    item.StartAlphaTween(0.5f, true, null, null);
                }
            }
        }
    }

    internal void RemoveUninteractableReasonToAllPanel(string reason)
    {
        foreach (var item in _MountedPanelList)
        {
            if (item != null)
            {
                item.RemoveUninteractableResaon(reason);
                if (item.bStableShow)
                {
                    item.StartAlphaTween(1f, true, null, null);
                }
            }
        }
    }

    private void HandleGoHomeMessage()
    {
    }

    private void HandleCloseUIMessage()
    {
        ClosePanel();
    }

    private void HandleOnPlayVideoBeginMessage(object info)
    {
    }
}
