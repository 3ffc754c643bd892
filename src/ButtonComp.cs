/*
 * Maps a JSON object of type "Button" onto a component with a style and content text, and reports
 * version 1.0.0, a world-canvas owner and ButtonGo as its expressed object. TargetUrl and
 * TargetContentSafeId both read the first action of the first entry in CompEventJsonArray and
 * cache what they find in private fields.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

[JsonTarget("Button")]
public class ButtonComp : ExperienceComponent
{
    public const string BUTTON_COMP_TYPE = "Button";

    #region 组件的字段值
    [JsonTarget("style")]
    public  ExperienceButtonStyle Style;
    [JsonTarget("content")]
    public string Content;
    #endregion

    #region 组件的辅助函数
    private string _TargetUrl = null;
    private string _TargetContentSafeId = null;
    #endregion

    #region 组件合成的核心部分
    public GameObject ButtonGo;
    public Button Btn;
    #endregion

    #region 组件的版本信息
    public override System.Version GetVersion()
    {
        return new System.Version(1, 0, 0);
    }

    public override GameObject GetComponentExpressGo()
    {
        return ButtonGo;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }
    #endregion

    #region 组件的获取字段数据

    public string TargetUrl
    {
        get
        {
            // The cache counts as filled only when non-empty, so a missing or empty value is
            // looked up again on each access.
            if(string.IsNullOrEmpty(_TargetUrl))
            {
                try
                {
                    // A missing event or action, or a value that will not cast to string, throws
                    // here and is swallowed, leaving the property null.
                    _TargetUrl = (string)CompEventJsonArray[0]["actions"][0]["target"];
                }
                catch
                {

                }
            }

            return _TargetUrl;
        }
    }

    public string TargetContentSafeId
    {
        get
        {
            if (string.IsNullOrEmpty(_TargetContentSafeId))
            {
                try
                {
                    _TargetContentSafeId = (string)CompEventJsonArray[0]["actions"][0]["content_safe_id"];
                }
                catch
                {

                }
            }

            return _TargetContentSafeId;
        }
    }

    #endregion

    protected override void InternalComponentExpress()
    {

    }

    public override void ComponentUnexpress()
    {
        
    }

    public override void SubmitPreloadAsset()
    {

    }
}
