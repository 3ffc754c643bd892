/*
 * Defines four experience components that each build their result directly in
 * InternalComponentExpress: a 2D background sprite loaded from Resources, background music
 * downloaded from a URL, a canvas button, and a button placed in world space in front of the
 * camera. Both buttons read click events from a JSON object and turn each entry into a listener
 * through ExperienceEventActionHelper. None of the four does anything on unexpress or preload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.UI.Extensions;
using LitJson;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ZendeBex;
using VeerYeast;

#pragma warning disable 0649

[JsonTarget("bg-2d-comp")]
public class Background2DComp : ExperienceComponent
{
    [JsonTarget("local-path")]
    public string BgLocalPath;


    [JsonTarget("url")]
    public string BgUrlPath;


    public override Version GetVersion()
    {
        return new Version("0.0.1");
    }

    public override GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.Any;
    }

    protected override void InternalComponentExpress()
    {
        if (string.IsNullOrEmpty(BgLocalPath))
        {
            return;
        }

        // Resources.Load takes a path relative to a Resources folder, without file extension, and
        // returns null when no sprite is there, which is logged.
        Sprite bgSprite = Resources.Load<Sprite>(BgLocalPath);
        if (bgSprite == null)
        {
            BelnoRex.Log("load sprite failed : " + BgLocalPath);
        }
    }

    public override void ComponentUnexpress()
    {

    }

    #region
    public override void SubmitPreloadAsset()
    {
        
    }
    #endregion
}

[JsonTarget("bgm-comp")]
public class BgmComp : ExperienceComponent
{
    [JsonTarget("local-path")]
    public string BgmLocalPath;

    [JsonTarget("url")]
    public string BgmUrl;

    public override Version GetVersion()
    {
        return new Version("0.0.1");
    }

    public override GameObject GetComponentExpressGo()
    {
        return null;
    }

    public override ExpressCompOwnerObjectType GetOwnerObjectType()
    {
        return ExpressCompOwnerObjectType.Any;
    }

    protected override void InternalComponentExpress()
    {
        if (!string.IsNullOrEmpty(BgmUrl))
        {
            MP3AssetDownloader mp3 = new MP3AssetDownloader(BgmUrl);
            // The download finishes later; on failure the error is logged and nothing plays.
            mp3.StartDownload((bool success, string error) => 
            {
                if (success == false)
                {
                    Debug.Log(error);
                    return;
                }

                // Gets or adds one AudioSource on the app hierarchy singleton, so every BgmComp
                // shares it and a later download replaces an earlier clip; volume is fixed at 0.2.
                AudioSource musicSource = MonoSingleton<AppHierarchy>.Instance.GetAddComponent<AudioSource>();
                musicSource.clip = mp3.DownloadedClip;
                musicSource.volume = 0.2f;
                musicSource.Play();
            });
        }
    }

    public override void ComponentUnexpress()
    {

    }
    #region
    public override void SubmitPreloadAsset()
    {

    }
    #endregion
}

[JsonTarget("button-2d-comp")]
public class Button2DComp : ExperienceComponent
{
    [JsonTarget("pos")]
    public Vector2 Position;

    [JsonTarget("size")]
    public Vector2 Size;

    [JsonTarget("text")]
    public string Text;

    [JsonTarget("click-event")]
    public JSONObject ClickEvent;

    public override Version GetVersion()
    {
        return new Version("0.0.1");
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
        // raycastTarget lets the image receive pointer hits so the Button on the same object can
        // be clicked; the label is a child named "text" that GetComponentInChildren finds below.
        Image selfButtonImage = UGUICodeBuilder.UGUIBuilderFunc.BindImage(OwnerObject.ExpressedGameObject, "button_2d_comp_" + ComponentUid);
        selfButtonImage.raycastTarget = true;
        Button selfButton = ExperienceUtils.AddExpressButton(selfButtonImage.gameObject, true);
        UGUICodeBuilder.UGUIBuilderFunc.BindExpressText(selfButtonImage.gameObject, "text");

        RectTransform rect = selfButton.GetComponent<RectTransform>();
        // Position and Size come straight from JSON: pos (100, -50) and size (200, 60) give a 200
        // by 60 button offset 100 right and 50 down from its anchors.
        rect.anchoredPosition = Position;
        rect.sizeDelta = Size;

        Text text = selfButton.GetComponentInChildren<Text>();
        text.text = Text;

        if (ClickEvent != null)
        {
            // Each key names an action type and its value holds that action's data. Entries are
            // read by index, and actions that fail to deserialize are skipped. The rest are added
            // as click listeners in key order, so two valid entries give two listeners called in
            // that order on each click.
            int eventCount = ClickEvent.Count;
            for (int i = 0; i < eventCount; i++)
            {
                string actionKey = ClickEvent.keys[i];
                JSONObject actionData = ClickEvent[i];

                ExperienceEventAction action = ExperienceEventActionHelper.DeserializeEventAction(this, actionKey, actionData);
                if (action == null)
                {
                    continue;
                }

                selfButton.onClick.AddListener(action.Execute);
            }
        }
    }


    public override void ComponentUnexpress()
    {

    }

    #region
    public override void SubmitPreloadAsset()
    {
        
    }
    #endregion
}

[JsonTarget("button-3d-comp")]
public class Button3DComp : ExperienceComponent
{
    [JsonTarget("local-path")]
    public string LocalPath;

    [JsonTarget("url")]
    public string UrlPath;

    [JsonTarget("pos")]
    public Vector2 Position;

    [JsonTarget("size")]
    public Vector2 Size;

    [JsonTarget("text")]
    public string Text;

    [JsonTarget("click-event")]
    public JSONObject ClickEvent;

    public override Version GetVersion()
    {
        return new Version("0.0.1");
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
        // Here Position places the whole owner object in the world, mapped from the 2D coordinate
        // at the default canvas distance. LookAt then aims its forward axis at the camera, and the
        // button's own rect stays at zero offset.
        OwnerObject.ExpressedGameObject.transform.position = ExperienceUtils.GetWorldPositionViaCoor2D(Position, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
        OwnerObject.ExpressedGameObject.transform.LookAt(Camera.main.transform);

        // The raycaster lets this world canvas receive pointer clicks on its graphics.
        OwnerObject.ExpressedGameObject.AddComponent<GraphicRaycaster>();
        CanvasScaler cs = OwnerObject.ExpressedGameObject.AddComponent<CanvasScaler>();

        Image selfButtonImage = UGUICodeBuilder.UGUIBuilderFunc.BindImage(OwnerObject.ExpressedGameObject, "button_3d_comp_" + ComponentUid);
        selfButtonImage.raycastTarget = true;
        Button selfButton = ExperienceUtils.AddExpressButton(selfButtonImage.gameObject, true);
        UGUICodeBuilder.UGUIBuilderFunc.BindExpressText(selfButtonImage.gameObject, "text");

        Sprite bgSprite = null;
        int sourceId = 0;
        if (!string.IsNullOrEmpty(LocalPath))
        {
            sourceId = 0;
            if (int.TryParse(LocalPath, out sourceId))
            {
                bgSprite = null;
            }
        }

        if (bgSprite != null)
        {
            selfButton.image.sprite = bgSprite;
        }

        RectTransform rect = selfButton.GetComponent<RectTransform>();
        rect.localPosition = Vector3.zero;
        // The 180 degree turn about Y faces the button's front to the camera after the owner's
        // LookAt pointed forward at it.
        rect.localRotation = Quaternion.Euler(0, 180, 0);
        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = Size;

        Text textInst = selfButton.GetComponentInChildren<Text>();

        // Font size is fixed at 28, and a null Text is shown as an empty label.
        textInst.fontSize = 28;

        textInst.text = Text == null ? string.Empty : Text;

        // Click events are wired exactly as in Button2DComp.
        if (ClickEvent != null)
        {
            int eventCount = ClickEvent.Count;
            for (int i = 0; i < eventCount; i++)
            {
                string actionKey = ClickEvent.keys[i];
                JSONObject actionData = ClickEvent[i];

                ExperienceEventAction action = ExperienceEventActionHelper.DeserializeEventAction(this, actionKey, actionData);
                if (action == null)
                {
                    continue;
                }

                selfButton.onClick.AddListener(action.Execute);
            }
        }
    }

    public override void ComponentUnexpress()
    {

    }

    #region
    public override void SubmitPreloadAsset()
    {
        
    }
    #endregion
}
