/*
 * Holds a list of URLs read from the "urls" JSON entry and otherwise does nothing: it creates no
 * GameObject, accepts any owner type, and its express, unexpress and preload steps are empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ZendeBex;

[JsonTarget("test-preload-asset-comp")]
public class TestPreloadAssetComp : ExperienceComponent
{
    [JsonTarget("urls")]
    public List<string> Urls;

    public override Version GetVersion()
    {
        return new Version(0, 0, 1);
    }

    public override GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.Any;
    }

    protected override void InternalComponentExpress()
    {
        return;
    }

    public override void ComponentUnexpress()
    {
    }

    public override void SubmitPreloadAsset()
    {
    }
}
