/*
 * Maps an "Image" experience object. Deserialization keeps the first ImageComp, and expression is
 * left to the base class, with a warning when no image was found.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using ZendeBex;

[JsonTarget (ImageObject.IMAGE_OBJECT_TYPE)]          //  image object
public class ImageObject : ExperienceObject
{
    // -----------------------------------------------block constant common information about image object
    /// <summary>
    /// image object 标识符 
    /// </summary> 
    public const string IMAGE_OBJECT_TYPE = "Image";

    //------------------------------------------------block instance data member
    public ImageComp ExpImageComp;
    //-----------------------------------------------block instance data methods

    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
        // The first ImageComp in the component list wins; later ones are ignored.
        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is ImageComp)
            {
                ExpImageComp = comp as ImageComp;
                break;
            }
        }
    }

    
    public override void ExpressObject()
    {
        base.ExpressObject();
        try
        {
            if (ExpImageComp == null)
            {
                // A missing image only logs; the object expressed by the base class is left as it
                // is.
                BelnoRex.LogWarning(" image object with no ImageComp ...");
                return;
            }
        }
        catch
        {
            // An exception hides the expressed object and logs its uid.
            ExpressedGameObject.SetActive(false);
            BelnoRex.LogWarning(" some error in Image express object : " + ObjectUid);
        }
    }
}
