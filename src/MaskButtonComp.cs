using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

/// <summary>
/// Clickable masked image placed on a world-space canvas around the viewer. The actions parsed from
/// the click event run when it is pressed.
/// </summary>
[JsonTarget("mask-button-comp")]
public class MaskButtonComp : ExperienceComponent
{
    [JsonTarget("pos")]
    public Vector2 Position;

    [JsonTarget("size")]
    public Vector2 Size;

    [JsonTarget("url")]
    public string Url;

    [JsonTarget("click-event")]
    public JSONObject ClickEvent;

    public override System.Version GetVersion()
    {
        return new System.Version(0, 0, 1);
    }

    public override UnityEngine.GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    protected override void InternalComponentExpress()
    {
        // The 2D coordinate is projected onto a sphere of radius 570 around the viewer.
        OwnerObject.ExpressedGameObject.transform.position = ExperienceUtils.GetWorldPositionViaCoor2D(Position, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
        // LookAt turns the canvas's +Z toward the camera. The 180 degree child rotation below then
        // makes the UI face the viewer.
        OwnerObject.ExpressedGameObject.transform.LookAt(Camera.main.transform);
        // A world-space canvas needs its own GraphicRaycaster, or it never receives clicks.
        OwnerObject.ExpressedGameObject.AddComponent<GraphicRaycaster>();
        RectTransform rectTrans = UGUICodeBuilder.UGUIBuilderFunc.BindEmptyRect(OwnerObject.ExpressedGameObject, "mask_button_comp_" + ComponentUid);
        VeerSiteMaskImagePrefab maskButton = rectTrans.gameObject.AddComponent<VeerSiteMaskImagePrefab>();
        maskButton.ScaleRoot = rectTrans;
        maskButton.MaskedImage = UGUICodeBuilder.UGUIBuilderFunc.BindImage(rectTrans.gameObject, "masked_image");
        rectTrans.localPosition = Vector3.zero;
        rectTrans.localRotation = Quaternion.Euler(0f, 180f, 0f);
        rectTrans.anchoredPosition = Vector2.zero;
        maskButton.SetMaskSize(Size);
        Sprite siteImageSprite = null;
        if (siteImageSprite != null)
        {
            maskButton.MaskedImage.sprite = siteImageSprite;
        }
        // Each key in the click-event object is an action id, and its value is that action's JSON.
        // Actions that fail to parse are skipped.
        if (ClickEvent != null)
        {
            int count = ClickEvent.Count;
            for (int i = 0; i < count; i++)
            {
               string keyString = ClickEvent.keys[i];
                JSONObject eventJson = ClickEvent[i];
                var eventAction = ExperienceEventActionHelper.DeserializeEventAction(this, keyString, eventJson);
                if (eventAction == null)
                {
                    continue;
                }

                maskButton.ClickEvent += eventAction.Execute;
            }
        }
    }

    public override void ComponentUnexpress()
    {
    }

    public override void SubmitPreloadAsset()
    {
    }
}
