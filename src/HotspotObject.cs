/*
 * Maps a "Hotspot" experience object to a clickable image with an optional label below it.
 * Deserialization keeps the first TextComp as the label and the first ImageComp as the hotspot.
 * ExpressObject lets the base class express the object first. It then hides image and label when
 * the image has no ExpressButton; otherwise it binds the label under the image and applies the
 * hotspot button style.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

[JsonTarget (HotspotObject.HOTSPOT_OBJECT_TYPE)]          //  hotspot object
public class HotspotObject : ExperienceObject
{
    // -----------------------------------------------block constant common information about hotspot object
    /// <summary>
    /// hotspot object 标识符 
    /// </summary> 
    public const string HOTSPOT_OBJECT_TYPE = "Hotspot";
    
    //------------------------------------------------block instance data member
    public ExpressButton ButtonInst;
    public ImageComp HotspotImageComp;
    public TextComp LabelTextComp;

    //-----------------------------------------------block instance data methods

    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
        // Each loop keeps the first match of its type and ignores later ones.
        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is TextComp)
            {
                LabelTextComp = comp as TextComp;
                break;
            }
        }

        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is ImageComp)
            {
                HotspotImageComp = comp as ImageComp;
                break;
            }
        }
    }

    
    public override void ExpressObject()
    {
        base.ExpressObject();
        try
        {
            // Without an image, the object stays as the base class expressed it and only a warning
            // is logged.
            if (HotspotImageComp == null)
            {
                BelnoRex.LogWarning(" hotspot with no ImageComp ...");
                return;
            }

            bool hasExpressButton = true;
            if (HotspotImageComp.ImageCompRootGo == null ||
                HotspotImageComp.ImageCompRootGo.GetComponent<ExpressButton>() == null)
            {
                hasExpressButton = false;
            }

            // An image root without an ExpressButton cannot act as a hotspot. The image and its
            // label are hidden, but the expressed object itself is left active.
            if (!hasExpressButton)
            {
                HotspotImageComp.ImageCompRootGo.SetActive(false);
                if (LabelTextComp != null)
                {
                    LabelTextComp.TextGo.SetActive(false);
                }
                return;
            }


        // The label is centered, bold and size 20. It is bound below the image, then reparented to
        // the expressed object with its world position kept.
        if (LabelTextComp != null)
        {
            RawImage hotspotImage = HotspotImageComp.ImageInst;       //=在播放平面上，hotspot的高度
            ExpressText text = LabelTextComp.ExpressTextInst;               //=labell
            text.alignment = TextAnchor.UpperCenter;
            text.fontSize = 20;
            text.fontStyle = FontStyle.Bold;
            HotspotImageComp.ResetTransform();
            // optimizer - 2017 08.04
            ExperienceUtils.BindRectToBottom(hotspotImage.rectTransform, text.rectTransform, true); // text 们的高度 = hotspotImage
            text.rectTransform.SetParent(ExpressedGameObject.transform, true);
            // set widget
            HotspotImageComp.SetAsExperienceTransform();
            }

            try
            {
                ExpressButton button = HotspotImageComp.ImageCompRootGo.GetComponent<ExpressButton>();
                if (button)
                {
                    ButtonStyle.ApplyButtonStyle(button, ButtonStyleRegister.HOTSPOTBUTTON);
                    button.HoverScale = Vector3.one;
                    button.PressScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
            catch
            {
                // Styling errors are caught here, so they only log and do not hide the hotspot.
                BelnoRex.LogWarning("add hover effect to hotspot object failed ...");
            }
        }
        catch
        {
            // Any other exception in this method hides the whole expressed object and logs its
            // uid.
            ExpressedGameObject.SetActive(false);
            BelnoRex.LogWarning(" some error in Hotspot express object : " + ObjectUid);
        }
    }
}
