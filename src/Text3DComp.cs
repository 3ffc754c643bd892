/*
 * Shows a single line of world-space UI text, read from the "text", "pos" and "size" JSON entries.
 * Expressing moves the owner object to the given 2D coordinate at the default canvas distance and
 * aims it at the main camera. It then adds a child Text object that uses the shared experience
 * material, so global color changes reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;

[JsonTarget("text-3d-comp")]
public class Text3DComp : ExperienceComponent
{
    [JsonTarget("text")]
    public string Text;

    [JsonTarget("pos")]
    public Vector2 Position;

    [JsonTarget("size")]
    public int Size = 0;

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
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    protected override void InternalComponentExpress()
    {
        // Empty text skips everything, including moving the owner object.
        if (string.IsNullOrEmpty(Text))
        {
            return;
        }
        OwnerObject.ExpressedGameObject.transform.position = ExperienceUtils.GetWorldPositionViaCoor2D(Position, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
        OwnerObject.ExpressedGameObject.transform.LookAt(Camera.main.transform);
        GameObject textGo = new GameObject("Text3D");
        textGo.transform.SetParent(OwnerObject.ExpressedGameObject.transform);
        RectTransform rectTrans = textGo.AddComponent<RectTransform>();
        rectTrans.localPosition = Vector3.zero;
        // LookAt points the parent's forward axis at the camera; the 180 degree turn makes the
        // text's front face the viewer.
        rectTrans.localRotation = Quaternion.Euler(0f, 180f, 0f);
        rectTrans.anchoredPosition = Vector2.zero;
        // With a zero-size rect, the overflow modes below keep the text from being wrapped or
        // clipped.
        rectTrans.sizeDelta = Vector2.zero;
        Text text = textGo.AddComponent<Text>();
        text.verticalOverflow = VerticalWrapMode.Overflow;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.text = Text;
        text.fontSize = Size;
        // Sharing one material lets ExperienceObjectGlobalColor tint every such text at once.
        text.material = ExperienceCoreAdmin.ExperienceUguiGraphicMaterial;
    }

    public override void ComponentUnexpress()
    {
    }

    public override void SubmitPreloadAsset()
    {
    }
}
