/*
 * Maps a "Choice" experience object to a set of option buttons shown for a time window.
 * Deserialization collects every TextComp as a label and every ImageComp as an option image.
 * ExpressObject pairs these by index with OptionList and OptionLocationList, places and styles
 * each option, then derives startTime and endTime from displayTime. IfPauseOnShow fires once per
 * Reset: it either pauses playback or sets a countdown from the display window, then posts a
 * message. Clicking an option whose button was added here notifies the player controller that the
 * choice has disappeared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using ZendeBex;

[JsonTarget (MultipleChoiceObject.MultiChoice_OBJECT_TYPE)]          //  multiple choice object
public class MultipleChoiceObject : ExperienceObject
{
    // -----------------------------------------------block constant common information about multiple choice object
    /// <summary>
    /// multiple choice object 标识符 
    /// </summary> 
    public const string MultiChoice_OBJECT_TYPE = "Choice";
    
    // ------------------------------------------   object common info 
    [JsonTarget("pause")]
    public bool Pause;   // 表示出现时暂停影片播放

    [JsonTarget("countDown")]
    public int CountdownTime;
    [JsonTarget("showCountDown")]
    public bool ShowCountdown;
    [JsonTarget("option")]
    public List<string> OptionList;
    [JsonTarget("option_location")]
    public List<Vector2> OptionLocationList;  // [ [x,y]... ]按钮的相对位置信息
        
    //-------------------------------------------   脚本自己添加字段
    [JsonTarget("displayTime")]           // 选项出现时长
    public JSONObject ObjDisplayTime;      //  {"end":4000,"start":0},
    
    /// <summary>
    /// The display window in milliseconds. Both values stay -1 until ExpressObject reads
    /// displayTime.
    /// </summary>
    public int startTime = -1;
    public int endTime = -1; 
    public const string DISPLAYTIME_START = "start";
    public const string DISPLAYTIME_END = "end";
    //--------------------表现数据
    public List<ImageComp> ImageCompList = new List<ImageComp>();
    public List<TextComp> LabelTextCompList = new List<TextComp>();

    /// <summary>
    /// IfPauseOnShow sets this, so it fires only once; Reset clears it.
    /// </summary>
    public bool OnceTrigger;  //一次 paused trigger .当选项首次出现时触发。
   
    //-----------------------------------------------block instance data methods

    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
        // The lists are not cleared here. Contains stops a repeated deserialization from adding
        // the same component twice. List order follows ComponentList, and that order decides which
        // image and label pair with each entry of OptionList.
        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is TextComp)
            {
                if (!LabelTextCompList.Contains((TextComp)comp))
                {
                    LabelTextCompList.Add((TextComp)comp);
                }
            }
        }

        foreach (ExperienceComponent comp in ComponentList)
        {
            if (comp is ImageComp)
            {
                if (!ImageCompList.Contains((ImageComp)comp))
                {
                    ImageCompList.Add((ImageComp)comp);
                }
               
            }
        }
        
    }

    
    public override void ExpressObject()
    {
        // After base expression, the root is moved to the world origin with identity local
        // rotation before any option is placed.
        base.ExpressObject();
        //--- 复杂数据结构父子节点相对布局问题， 
        ExpressedGameObject.transform.position = Vector3.zero;
        ExpressedGameObject.transform.localRotation = Quaternion.identity;

        try
        { 
            // Option i uses ImageCompList[i], LabelTextCompList[i] and OptionLocationList[i]. An
            // empty image list or a null entry returns from the whole method. That leaves later
            // options unplaced and skips the displayTime step, so startTime and endTime keep their
            // previous values.
            for (int i = 0; i < OptionList.Count; i++)
            {
                if(ImageCompList.Count == 0 || ImageCompList[i] == null)
                    {
                        BelnoRex.LogWarning(" multi choice hotspot with no ImageComp ...");
                        return;
                    }
                //---- [setp 0 ] 布局为 center center(0,0) left bottom 对应(0,0)
                ImageCompList[i].SetLocation(OptionLocationList[i]);

                bool hasExpressButton = true;
                if (ImageCompList[i].ImageCompRootGo == null ||
                    ImageCompList[i].ImageCompRootGo.GetComponent<ExpressButton>() == null)
                {
                    hasExpressButton = false;
                }

                // An option without an ExpressButton gets a GraphicRaycaster and a button added.
                // hasExpressButton stays false, so OnClick is attached only to these added
                // buttons.
                if (!hasExpressButton)
                {
                    ExperienceUtils.AddGraphicRaycaster(ImageCompList[i].ImageCompRootGo);
                    ExperienceUtils.AddExpressButton(ImageCompList[i].ImageCompRootGo, true);
                }

                //  > each option setting 
                if (LabelTextCompList.Count != 0 && LabelTextCompList[i] != null)
                {
                    //  > each option label 
                    LabelTextCompList[i].SetLocation(OptionLocationList[i]);
                    // The label is first placed at the option's location. It is then bound below
                    // the option image and reparented, as hotspot labels are.
                    RawImage optionImage = ImageCompList[i].ImageInst;       //=在播放平面上，hotspot的高度
                    ExpressText text = LabelTextCompList[i].ExpressTextInst;         //=label
                    text.alignment = TextAnchor.UpperCenter;
                    text.fontSize = 20;
                    text.fontStyle = FontStyle.Bold;
                    ImageCompList[i].ResetTransform();
                    // optimizer - 2017 08.04
                    ExperienceUtils.BindRectToBottom(optionImage.rectTransform, text.rectTransform, true); // text 们的高度 = optionImage
                    text.rectTransform.SetParent(ExpressedGameObject.transform, true);
                    // set widget
                    ImageCompList[i].SetAsExperienceTransform();
                }
                
                try
                {
                    ExpressButton button = ImageCompList[i].ImageCompRootGo.GetComponent<ExpressButton>();
                    if (button)
                    {
                        // Options use the MULTICHOICEBUTTON style, no hover growth and a 1.2 press
                        // scale.
                        ButtonStyle.ApplyButtonStyle(button, ButtonStyleRegister.MULTICHOICEBUTTON); 
                        //++++++++++++++
                        button.HoverScale = Vector3.one;
                        button.PressScale = new Vector3(1.2f, 1.2f, 1.2f);

                        if (!hasExpressButton)
                        {
                            button.onClick.AddListener(OnClick);
                        }

                    }  
                }
                catch
                {
                    BelnoRex.LogWarning("add hover effect to multi choice hotspot object failed ...");
                }
            } 
        }
        catch
        {
            // An exception during option setup hides the whole choice and logs its uid. The
            // displayTime step below still runs.
            ExpressedGameObject.SetActive(false);
            BelnoRex.LogWarning(" some error in Hotspot express object : " + ObjectUid);
        }

        //--------------#setp: displayTime  start & end
        if (ObjDisplayTime != null)  // "displayTime":{"end":4000,"start":0}
        {
             
                    // For {"end":4000,"start":0} this gives startTime 0 and endTime 4000.
                    startTime = (int) ObjDisplayTime[DISPLAYTIME_START];   
                    endTime = (int) ObjDisplayTime[DISPLAYTIME_END];
        }
        else
        {   // "displayTime" : null , It means to show it throughout the whole video .
            // With no displayTime, the choice spans the whole timeline duration. If reading the
            // duration throws, startTime is already 0 and endTime keeps its previous value.
            try
                {
                     startTime = 0;
                    endTime = (int) Singleton<ExperienceSceneAdmin>.Instance.Timeline.DurationTimeInMs;
                }
            catch (Exception e)
                {
                    BelnoRex.LogWarning("get scene duration error: " + e.Message + e.StackTrace);
                } 
        }
    } 

    // #trigger pause when choice show ，在experience admin中触发
        
    public void IfPauseOnShow()
    {
        // The body runs only while SpecialUtils.Counting is false and the trigger has not yet
        // fired. Both branches set OnceTrigger and post the same message, with this object as the
        // payload.
        if (!SpecialUtils.Counting && !OnceTrigger) //#SpecialUtils.Counting is a static flag
        {
            if (Pause)
            {   //+++++# update the trigger 
                OnceTrigger = true;
                //+++++++++#试图在controller处分发消息」
                PlayerControllerExperience.Instance.Pause();
                MessageHubModule.Post(this, "ExperienceMessage_OnShowMultiChoiceHotspotPause", this);
            }
            else
            {
                OnceTrigger = true;
                // The countdown is the display window in whole seconds, by integer division: start
                // 0 and end 4500 give 4.
                CountdownTime = (endTime - startTime) / 1000;
                MessageHubModule.Post(this, "ExperienceMessage_OnShowMultiChoiceHotspotPause", this);
            }
        } 
    }
    public void HideAllOptions()
    {
        // Hides the whole expressed choice, so every option disappears at once.
        ExpressedGameObject.SetActive(false); 
    }

    public void Reset()
    {
        this.OnceTrigger = false;
    }

    /// <summary>
    /// option click: notify the player controller that the choice hotspot disappears
    /// </summary>
    public void OnClick()
    {
        PlayerControllerExperience.Instance.OnMultiChoiceHotspotDisappear();
    }
}
