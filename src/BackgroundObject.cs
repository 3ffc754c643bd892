/*
 * Scene object for the background type; it uses the default behaviour and collects none of its own
 * components when deserialized.
 */
using UnityEngine;

using VeerYeast;
using RenlaVia;
using ZendeBex;

[JsonTarget(BACKGROUND_OBJECT_TYPE)]
public class BackgroundObject : ExperienceObject
{
    public const string BACKGROUND_OBJECT_TYPE = "Background";

    public BackgroundObject()
    {
    }

    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
    }
}
