using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using ZendeBex;

[JsonTarget (TextObject.TEXT_OBJECT_TYPE)]          //  text object
public class TextObject : ExperienceObject
{
    // -----------------------------------------------block constant common information about text object
    /// <summary>
    /// text object 标识符 
    /// </summary> 
    public const string TEXT_OBJECT_TYPE = "Text";

    //------------------------------------------------block instance data member
    public StyledTextComp StyledTextComp;
    //-----------------------------------------------block instance data methods

    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
        // Only the first StyledTextComp is kept; later ones are ignored.
        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is StyledTextComp)
            {
                StyledTextComp = comp as StyledTextComp;
                break;
            }
        }
    }

    
    public override void ExpressObject()
    {
        base.ExpressObject();
        try
        {
            if (StyledTextComp == null)
            {
                // A missing styled text only logs; the object expressed by the base class is left
                // as it is.
                BelnoRex.LogWarning(" text object with no StyledTextComp ...");
                return;
            }
        }
        catch
        {
            // An exception hides the expressed object and logs its uid.
            ExpressedGameObject.SetActive(false);
            BelnoRex.LogWarning(" some error in Text express object : " + ObjectUid);
        }
    }
}
