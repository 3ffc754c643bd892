/*
 * Marks an experience as video-driven: expressing it switches the scene admin's timeline control
 * mode to ExperienceVideo, and it creates no GameObject. The "url" entry is kept on the component
 * but is not used by the code here.
 */
using UnityEngine;
using BelnoRexNameSpace;
using ZendeBex;
using VeerYeast;

[JsonTarget("video-360-comp")]
public class Video360Comp : ExperienceComponent
{
    [JsonTarget("url")]
    public string UrlPath = null;

    public override System.Version GetVersion()
    {
        return new System.Version(0, 0, 1);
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
        Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode = ExperienceTimeLineControlMode.ExperienceVideo;
    }

    public override void ComponentUnexpress()
    {
    }

    public override void SubmitPreloadAsset()
    {
    }
}
