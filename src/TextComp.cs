/*
 * Shows a plain text line on a world canvas. InternalComponentExpress makes an empty rect object
 * under the owner's expressed object and gives it an ExpressText with shared defaults from
 * CreateDefaultExperienceExpressTextInst. It then applies the style's color and the content.
 * SetLocation later places the object in front of the main camera.
 */
using System;
using SimpleJSON;
using LitJson;
using DG.Tweening;

using UnityEngine;
using ZendeBex;

#pragma warning disable 0649

/// <summary>
/// Style data deserialized for TextComp; colors are html strings such as "#FF0000".
/// </summary>
public class ExperienceTextStyle
{
    public string fontWeight;
    public string color;
    public string textAlign;
    public string textAlignVertical;
}
/// <summary>
/// 文字
/// </summary>
[JsonTarget(TEXT_COMP_TYPE)]
public class TextComp : ExperienceComponent
{
    public const string TEXT_COMP_TYPE = "Text";

    /// <summary>
    /// 文字样式
    ///
    ///   - "value": "#FF000000"
    /// </summary>
    [JsonTarget("style")]
    public ExperienceTextStyle Style;

    /// <summary>
    /// 文字内容
    /// </summary>
    [JsonTarget("content")]
    public string Content;

    public GameObject TextGo;
    public ExpressText ExpressTextInst;

    #region 实现基类方法

    public override Version GetVersion()
    {
        return new Version("1.0.0");
    }

    public override GameObject GetComponentExpressGo()
    {
        return this.TextGo;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    protected override void InternalComponentExpress()
    {
        this.TextGo = ExperienceUtils.CreateEmptyRectObject("text_comp_" + this.ComponentUid, this.OwnerObject.ExpressedGameObject.Rect());
        this.ExpressTextInst = CreateDefaultExperienceExpressTextInst(this.TextGo);

        Color parseColor = Color.white;
        // TryParseHtmlString accepts forms such as "#RGB", "#RRGGBB", "#RRGGBBAA" or a color name;
        // anything else leaves the text white.
        bool parseSuccess = ColorUtility.TryParseHtmlString(this.Style.color, out parseColor);
        if (parseSuccess)
        {
            this.ExpressTextInst.color = parseColor;
        }
        else
        {
            this.ExpressTextInst.color = Color.white;
        }
        this.ExpressTextInst.text = Content;
    }

    /// <summary>
    /// Reuses an ExpressText already on go or adds one, then sets the shared material, overflow in
    /// both directions, and centred white text. The small-title text style is applied last, so its
    /// values win wherever it sets the same properties.
    /// </summary>
    public static ExpressText CreateDefaultExperienceExpressTextInst(GameObject go)
    {
        var exTextInst = go.GetAddComponent<ExpressText>();
        exTextInst.material = ExperienceCoreAdmin.ExperienceUguiGraphicMaterial;
        exTextInst.horizontalOverflow = HorizontalWrapMode.Overflow;
        exTextInst.verticalOverflow = VerticalWrapMode.Overflow;
        exTextInst.alignment = UnityEngine.TextAnchor.MiddleCenter;
        exTextInst.color = Color.white;

        TextStyle.ApplyTextStyle(exTextInst, TextStyleRegister.STYLE_TITLE_SMALL);

        return exTextInst;
    }

    public override void ComponentUnexpress()
    {

    }

    public override void SubmitPreloadAsset()
    {

    }

    public void SetLocation(Vector2 uv)
    {
        try
        {
            // Same placement as ImageComp.SetLocation: LookAt aims forward at the camera, and the
            // 180 degree turn about local up faces the readable side toward it. Failures such as a
            // missing main camera are logged as warnings.
            this.TextGo.transform.localPosition = ExperienceUtils.GetWorldPositionViaCoor2DWrong(uv, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
            this.TextGo.transform.LookAt(Camera.main.transform);
            this.TextGo.transform.Rotate(Vector3.up, 180, Space.Self);
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("set image comp root go localposition fail: " + e.Message + e.StackTrace);
        }
    }

    #endregion
}
