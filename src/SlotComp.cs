/*
 * Holds a slot's data from JSON: its number and the uids of the components placed in it. It builds
 * no objects of its own, so expressing, unexpressing and preloading do nothing.
 */
using System;
using SimpleJSON;
using LitJson;
using DG.Tweening;

using UnityEngine;

using ZendeBex;
using System.Collections.Generic;

#pragma warning disable 0649




/// <summary>
/// 槽位
/// </summary>
[JsonTarget(SLOT_COMP_TYPE)]
public class SlotComp : ExperienceComponent
{
    public const string SLOT_COMP_TYPE = "Slot";

    [JsonTarget("slotNum")]
    public int SlotNum;

    [JsonTarget("comps")]
    public List<string> SlotComps;

    #region 实现基类方法

    public override Version GetVersion()
    {
        return new Version("1.0.0");
    }

    public override GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.Any;
    }


    /// <summary>
    /// 10 is the value compared against other components' priorities; where the slot lands depends
    /// on how callers sort by it.
    /// </summary>
    public override int GetComponentPriority()
    {
        //slot 总是第一个
        return 10;
    }

    protected override void InternalComponentExpress()
    {
    }

    public override void ComponentUnexpress()
    {
    }

    #endregion


    public override void SubmitPreloadAsset()
    {

    }
}
