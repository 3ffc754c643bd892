/*
 * Builds a world-canvas image for an experience object and loads its texture from an asset URL.
 * ExpressImageComp creates a root rect object under the owner and a child "real image" object that
 * carries a RawImage. It sizes the child from Style, applies the parsed rotation and scale, and
 * keeps rendering culled until the asynchronous texture load answers. SetLocation,
 * SetAsExperienceTransform and ResetTransform all need ExpressImageComp to have run first.
 */
using System;
using SimpleJSON;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendeBex;

/// <summary>
/// Component 实体类
/// </summary>
[JsonTarget("Image")]
public class ImageComp : ExperienceComponent
{
    public const string IMAGE_COMP_TYPE = "Image";

    /// <summary>
    /// 资源 UID
    /// </summary>
    [JsonTarget("auid")]
    public string AssetUid;

    /// <summary>
    /// Transform 数据（需要使用时，需要自行转换）
    /// </summary>
    [JsonTarget("style")]
    public ExperienceImageStyle Style;
    [JsonTarget("width")]
    public int Width;
    [JsonTarget("height")]
    public int Height;
    public ExperienceTransform ExperienceTransform;

    /// <summary>
    /// root gameObject
    /// 可以用来表示该图片所在的位置
    /// </summary>
    public GameObject ImageCompRootGo;

    /// <summary>
    /// real image object
    /// 如果有需要， 可以通过该 gameObject 进行调整
    /// </summary>
    public GameObject ImageGo;

    public RawImage ImageInst;

    #region Public data operation

    /// <summary>
    /// Factory for components built in code; Style is left null, so ExpressImageComp falls back to
    /// its 0.3 by 0.3 default.
    /// </summary>
    public static ImageComp CreateImageComp(string uid, ExperienceObject ownerObject, string assetUid)
    {
        ImageComp comp = new ImageComp();
        comp.ComponentUid = uid;
        comp.ComponentType = IMAGE_COMP_TYPE;
        comp.OwnerObject = ownerObject;
        comp.AssetUid = assetUid;

        return comp;
    }

    #endregion

    #region 实现子类接口

    public override Version GetVersion()
    {
        return new Version("1.0.0");
    }

    /// <summary>
    /// 承载该 ExperienceComponent 的显示实例的 GameObject
    /// </summary>
    /// <returns></returns>
    public override GameObject GetComponentExpressGo()
    {
        return this.ImageCompRootGo;
    }

    #endregion


    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.WorldCanvas;
    }

    protected override void InternalComponentExpress()
    {
        // Names the root after the uid, so uid "a1" gives "image_comp_a1". The root is parented to
        // the owner's expressed object, which must already exist.
        string goName = string.Format("image_comp_{0}", this.ComponentUid);

        RectTransform rootTrans = OwnerObject.ExpressedGameObject.Rect();

        ExpressImageComp(goName, rootTrans);
    }

    public RawImage ExpressImageComp(string imageGoName, RectTransform rootTrans)
    {
        ImageCompRootGo = ExperienceUtils.CreateEmptyRectObject(imageGoName, rootTrans);

        ImageGo = CreateRealImage(ImageCompRootGo);

        
        RectTransform imageGoRect = ImageGo.Rect();

        // A missing style becomes 0.3 by 0.3, which the 240 factor below turns into a 72 by 72
        // rect.
        if (this.Style == null)
        {
            Style = new ExperienceImageStyle();
            Style.width = 0.3f;
            Style.height = 0.3f;
        }
        // Style sizes are in units of 240 rect pixels: width 0.5 and height 0.25 give sizeDelta
        // (120, 60).
        Vector2 rectSize = new Vector2(this.Style.width, this.Style.height) * 240;

        imageGoRect.sizeDelta = rectSize;

        ExperienceTransform transform;
        // If the style's transform array does not parse, ExperienceTransform keeps its earlier
        // value, possibly null, and the child keeps the identity rotation and unit scale from
        // CreateRealImage.
        bool parseSuccess = ExperienceTransform.TryParseByFloatArray(this.Style.transform, out transform);
        if (parseSuccess)
        {
            this.ExperienceTransform = transform;
        }

        SetAsExperienceTransform();

        ImageInst = ImageGo.GetAddComponent<RawImage>();
        this.ImageInst.material = ExperienceCoreAdmin.ExperienceUguiGraphicMaterial;

        // Culling hides the RawImage while the texture request is pending.
        this.ImageInst.canvasRenderer.cull = true;

        VeerAssetIcon iconAsset = ZendeBex.ExperienceCoreAdmin.Instance.AssetAdmin.GetAsset(AssetUid) as VeerAssetIcon;
        if (iconAsset != null && !string.IsNullOrEmpty(iconAsset.Url))
        {
            DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(iconAsset.Url, (texture) =>
            {
                // The callback can arrive after teardown; Unity's null check also catches a
                // destroyed RawImage.
                if (ImageInst == null)
                {
                    return;
                }

                // Unculled before the texture check, so a failed load still shows the graphic,
                // just without a texture.
                this.ImageInst.canvasRenderer.cull = false;

                if (texture == null)
                {
                    return;
                }

                this.ImageInst.texture = texture;
            });
        }
        else
        {
            // With no asset or no URL there is nothing to wait for, so the image is shown at once.
            this.ImageInst.canvasRenderer.cull = false;
        }

        return ImageInst;
    }

    /// <summary>
    /// Applies only rotation and scale to the child; position belongs to the root, which
    /// SetLocation moves.
    /// </summary>
    public void SetAsExperienceTransform()
    {
        if (this.ExperienceTransform != null)
        {
            ImageGo.Rect().localRotation = this.ExperienceTransform.Rotation;
            ImageGo.Rect().localScale = this.ExperienceTransform.Scale;
        }
    }

    public void ResetTransform()
    {
        ImageGo.Rect().localRotation = Quaternion.identity;
        ImageGo.Rect().localScale = Vector3.one;
    }

    public override void ComponentUnexpress()
    {

    }

    public override void SubmitPreloadAsset()
    {

    }

    public GameObject CreateRealImage(GameObject parentGo)
    {
        GameObject imageGo = new GameObject("real image");

        imageGo.layer = GameObjectLayerUtils.GetLayerId(EGameObjectLayer.UI);

        imageGo.transform.SetParent(parentGo.transform);

        RectTransform contentRect = imageGo.AddComponent<RectTransform>();

        contentRect.localPosition = Vector3.zero;
        contentRect.localRotation = Quaternion.identity;
        contentRect.localScale = Vector3.one;

        contentRect.anchoredPosition = Vector2.zero;
        contentRect.sizeDelta = Vector2.zero;


        return imageGo;
    }

    /// <summary>
    /// Moves the root, then turns it: LookAt aims its forward axis at the camera, and the 180
    /// degree turn about local up reverses it, which is the side from which a UGUI graphic's front
    /// is seen. A missing main camera or root throws, and the exception is logged as a warning.
    /// </summary>
    public void SetLocation(Vector2 uv)
    {
        try
        {
            this.ImageCompRootGo.transform.localPosition = ExperienceUtils.GetWorldPositionViaCoor2DWrong(uv, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
            this.ImageCompRootGo.transform.LookAt(Camera.main.transform);
            this.ImageCompRootGo.transform.Rotate(Vector3.up, 180, Space.Self);
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("set image comp root go localposition fail: " + e.Message + e.StackTrace);
        }
    }
}
