/*
 * Renders a styled text box on a world canvas as a RawImage background plus an ExpressText, both
 * bound under the owner's expressed object. InternalComponentExpress takes every visual setting
 * from a StyledTextStyle. It maps the style's CSS-like strings for weight, style and alignment
 * onto Unity enums and sizes the text to 95 percent of the background. Style must be set before
 * expression, since it is read without a null check.
 */
using System;
using DG.Tweening;
using LitJson;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

/// <summary>
/// 样式化文字
/// </summary>
[JsonTarget(STYLED_TEXT_COMP_TYPE)]
public class StyledTextComp : ExperienceComponent
{
    public const string STYLED_TEXT_COMP_TYPE = "StyledText";
    /// <summary>
    /// 文字样式
    ///   - "value": "#FF000000"
    /// </summary>
    [JsonTarget("style")]
    public StyledTextStyle Style;

    /// <summary>
    /// 文字内容
    /// </summary>
    [JsonTarget("content")]
    public string Content;


    public RawImage ExpressTextBgInst;
    public ExpressText ExpressTextInst;

    #region 实现基类方法

    public override Version GetVersion()
    {
        return new Version("1.0.0");
    }

    public override GameObject GetComponentExpressGo()
    {
        return this.StyledTextGo;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    /// <summary>
    /// Valid only after InternalComponentExpress has assigned ExpressTextBgInst; before that the
    /// access throws.
    /// </summary>
    public GameObject StyledTextBgGo
    {
        get
        {
            return ExpressTextBgInst.gameObject;
        }
    }

    public GameObject StyledTextGo
    {
        get
        {
            return this.ExpressTextInst.gameObject;
        }
    }

    protected override void InternalComponentExpress()
    {
        RawImage textBgImg = UGUICodeBuilder.UGUIBuilderFunc.BindRawImage(this.OwnerObject.ExpressedGameObject, "styled_text_comp_" + ComponentUid);
        textBgImg.material = ExperienceCoreAdmin.ExperienceUguiGraphicMaterial;
        ExpressTextBgInst = textBgImg;

        ExpressText expressTextInst = UGUICodeBuilder.UGUIBuilderFunc.BindExpressText(this.OwnerObject.ExpressedGameObject, "styled_text_comp_" + ComponentUid);
        expressTextInst.material = ExperienceCoreAdmin.ExperienceUguiGraphicMaterial;
        ExpressTextInst = expressTextInst;

        // White is passed as the fallback text color, and transparent black as the background
        // fallback below.
        expressTextInst.color = ColorUtils.ConvertHtmlColor(this.Style.color, Color.white);
        expressTextInst.font = FontRegister.AvenirLTStd_Heavy.Font;
        expressTextInst.fontSize = this.Style.fontSize;

        // Matches are exact and case-sensitive: bold alone gives Bold, italic alone gives Italic,
        // both give BoldAndItalic, and any other pair, such as "600" with "oblique", stays Normal.
        FontStyle fontStyle = FontStyle.Normal;
        if (this.Style.fontWeight == "bold" && this.Style.fontStyle != "italic")
        {
            fontStyle = FontStyle.Bold;
        }
        else if (this.Style.fontWeight != "bold" && this.Style.fontStyle == "italic")
        {
            fontStyle = FontStyle.Italic;
        }
        else if (this.Style.fontWeight == "bold" && this.Style.fontStyle == "italic")
        {
            fontStyle = FontStyle.BoldAndItalic;
        }
        expressTextInst.fontStyle = fontStyle;

        expressTextInst.lineSpacing = 1;

        // Column 0, 1, 2 means left, center, right, and row 0, 1, 2 means top, middle, bottom;
        // unrecognised values keep the centre.
        int colum = 1;
        if (this.Style.textAlign == "left")
        {
            colum = 0;
        }
        else if (this.Style.textAlign == "right")
        {
            colum = 2;
        }

        int row = 1;

        if (this.Style.textAlignVertical == "top")
        {
            row = 0;
        }
        else if (this.Style.textAlignVertical == "bottom")
        {
            row = 2;
        }

        // TextAnchor lists its nine values row by row, so row * 3 + column picks one. Top and
        // right give 0 * 3 + 2 = 2, UpperRight, and the defaults give 4, MiddleCenter.
        TextAnchor alignment = (TextAnchor)(row * 3 + colum);
        expressTextInst.alignment = alignment;

        textBgImg.color = ColorUtils.ConvertHtmlColor(this.Style.backgroundColor, ColorUtils.BlackTransparent);
        expressTextInst.text = Content;

        // Style sizes are multiplied by 240: width 1 and height 0.5 give a 240 by 120 background.
        textBgImg.rectTransform.sizeDelta = new Vector2(this.Style.width, this.Style.height) * 240;

        expressTextInst.horizontalOverflow = HorizontalWrapMode.Wrap;
        // Wrapping with truncation keeps extra lines from drawing past the box; for the 240 by 120
        // example the text area below becomes 228 by 114.
        expressTextInst.verticalOverflow = VerticalWrapMode.Truncate;

        //根据边框宽度调整文字大小，防止看起来文字溢出了
        expressTextInst.rectTransform.sizeDelta = textBgImg.rectTransform.sizeDelta * 0.95f;
    }

    public override void ComponentUnexpress()
    {

    }

    public override void SubmitPreloadAsset()
    {

    }

    #endregion
}

/// <summary>
/// Its defaults give 14-point white normal text, centred both ways, on a fully transparent
/// background; width and height are multiples of 240 rect units.
/// </summary>
public class StyledTextStyle
{
    public float width;
    public float height;

    public int borderRadius;
    public int borderWidth;

    public string color = "#FFFFFFFF";
    public string fontFamily = "default";
    public int fontSize = 14;
    public string fontWeight = "normal";
    public string fontStyle = "normal";
    public string textDecoration = "none";

    /// <summary>
    /// 范围内水平对齐方式
    /// center left right
    /// </summary>
    public string textAlign = "center";

    /// <summary>
    /// 范围内垂直对齐方式
    /// top middle bottom
    /// </summary>
    public string textAlignVertical = "middle";

    public string backgroundColor = "#00000000";
    public string borderColor = "#FFFFFF00";
}
