/*
 * Records what one hook slot showed, so history can compare it with the current slot or restore it
 * later. A collection holds one snapshot per slot.
 */
using System;
using System.Collections.Generic;
using ExpressUI;

public class PanelSnapshot
{
    public string HookId;
    public string ViewExpressName;
    public Type ViewType;
    public ExpressViewLoadInfo RecoverLoadInfo;

    /// <summary>
    /// An empty slot keeps only its id, which makes IsNullPanel true.
    /// </summary>
    public PanelSnapshot(ExpressViewHook expressViewHook)
    {
        HookId = expressViewHook.ViewHookId;
        if (expressViewHook.View != null)
        {
            ViewExpressName = expressViewHook.ViewExpressName;
            ViewType = expressViewHook.ViewType;
            RecoverLoadInfo = expressViewHook.View.GetRecoverLoadInfo();
        }
    }

    public PanelSnapshot(string hookId, string viewExpressName, Type viewType, ExpressViewLoadInfo recoverLoadInfo)
    {
        HookId = hookId;
        ViewExpressName = viewExpressName;
        ViewType = viewType;
        RecoverLoadInfo = recoverLoadInfo;
    }

    public bool IsSameHookedView(string hookId, string viewExpressName, Type viewType)
    {
        return HookId == hookId && ViewExpressName == viewExpressName && ViewType == viewType;
    }

    /// <summary>
    /// True when either the name is null or empty or the type is missing.
    /// </summary>
    public bool IsNullPanel()
    {
        return string.IsNullOrEmpty(ViewExpressName) || ViewType == null;
    }
}

public class PanelSnapshotCollection
{
    public List<PanelSnapshot> PanelSnapshotList;
    public PanelSnapshotCollection()
    {

    }
    /// <summary>
    /// Must be called before adding snapshots, because the list is null until then.
    /// </summary>
    public void Init()
    {
        PanelSnapshotList = new List<PanelSnapshot>();
    }
}
