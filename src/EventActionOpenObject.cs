/*
 * Opens one card object in the current scene, using the mode from the optional options block, or
 * null when there is none. ExecuteDirectly does the same, and undo does nothing.
 */
using UnityEngine;
using ZendeBex;
using VeerYeast;

public class OpenCardOption
{
    public string mode;
}

/// <summary>
/// 响应数据变化
/// </summary>
[JsonTarget("OpenObjectAction")]
public class EventActionOpenObject : ExperienceEventAction
{
    [JsonTarget("target")]
    public string CardObjectUid;
    [JsonTarget("options")]
    public OpenCardOption Option;

    protected override void ExecuteInternal()
    {
        var sceneAdmin = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance;
        // A missing object, or one that is not a CardObject, ends the call without logging.
        var expObject = sceneAdmin.CurrentScene.GetObjectByOuid(CardObjectUid);
        var cardObject = expObject as CardObject;
        if (cardObject == null)
        {
            return;
        }

        // With no Option the card is opened with a null mode.
        string modeType = null;

        if (this.Option != null)
        {
            modeType = this.Option.mode;
        }
        cardObject.OpenCard(modeType);
    }

    protected override void ExecuteDirectlyInternal()
    {
        ExecuteInternal();
    }

    protected override void UnexecuteInternal()
    {
    }

    protected override void ExpressEventActionInternal()
    {
        
    }
}
