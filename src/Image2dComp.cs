/*
 * Describes a 2D image on a screen-space canvas, filled from the "image-2d-comp" JSON entry with a
 * local path, a URL, an anchored position and a size. When expressed, it requires the local path
 * to be a non-empty integer string, then adds an Image to the owner's expressed object and applies
 * the position and size to its RectTransform. It creates no GameObject of its own and asks for a
 * Canvas owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelnoRexNameSpace;
using ZendeBex;

[JsonTarget("image-2d-comp")]
public class Image2DComp : ExperienceComponent
{
    [JsonTarget("local-path")]
    public string ImageLocalPath;

    [JsonTarget("url")]
    public string ImageUrlPath;

    [JsonTarget("pos")]
    public Vector2 Position;

    [JsonTarget("size")]
    public Vector2 Size;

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
        return ExpressCompOwnerObjectType.Canvas;
    }

    protected override void InternalComponentExpress()
    {
        // Nothing is drawn when no local path was given; the URL field is not consulted here.
        if (string.IsNullOrEmpty(ImageLocalPath))
        {
            return;
        }
        int resInt;
        // The local path must parse as an int: "12" passes, while "a.png" or "1.5" stops
        // expressing.
        if (!int.TryParse(ImageLocalPath, out resInt))
        {
            return;
        }
        Sprite imageSprite = null;
        if (imageSprite == null)
        {
            BelnoRex.Log("load sprite failed ...");
            return;
        }
        // The owner object is expected to carry a RectTransform, since this component reports
        // Canvas as its owner type.
        RectTransform trans = OwnerObject.ExpressedGameObject.GetComponent<RectTransform>();
        Image image = OwnerObject.ExpressedGameObject.AddComponent<Image>();
        image.sprite = imageSprite;
        // sizeDelta equals the on-screen size only when the RectTransform's anchors coincide; with
        // stretched anchors it is added to the anchored span.
        trans.anchoredPosition = Position;
        trans.sizeDelta = Size;
    }

    public override void ComponentUnexpress()
    {
    }

    public override void SubmitPreloadAsset()
    {
    }
}
