/*
 * Maps a "Card" experience object from JSON into a link card. Slot 0 supplies an image asset, slot
 * 1 supplies text and a link button, and the remaining image and text components become an
 * in-scene hotspot with a label beneath it. Deserialization gathers these values and sends an HTTP
 * asset request; its callback resolves the image URL. It also records which components belong to
 * the card, so expression skips them. OpenCard copies the gathered values into one of four shared
 * layout views (modal or annotation, layout "Card1" or "Card2") held by AppHierarchy. Static flags
 * track the single open card across every instance, and CloseCurrentCard hides all card views and
 * resets the player's play state.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using ZendeBex;
using Veer.VR.Contentplayer.Module;


/// <summary>
///  Card --- 网址卡片，目前有两种布局(根据设计决定)
/// </summary>
[JsonTarget (CardObject.CARD_OBJECT_TYPE)]         //  card object
public class CardObject : ExperienceObject, IDisplayAction, IAddAddonAction, IDeleteAddonAction 
{
        /// <summary>
        /// Uids of components placed in slot 0 or slot 1. They feed the card views rather than the
        /// scene, so ExpressObject and UnexpressObject skip them and the hotspot and label lookups
        /// pass over them. The list is cleared and refilled on each deserialization.
        /// </summary>
        public List<string> IgnoreExpressCompIdList = new List<string>();
        //------------------------------------------------------- 
        
        // 0. 静态变量 
        // 是否已经初始化
        public static bool bInited = false;
        // 是否有已打开的卡片 
        public static bool IsAnyCardOpen = false;
        // 卡片是否已经展开
        public static bool IsAnnotationOpen = false;
        // 卡片是否已经模态
        public static bool IsModalOpen = false;
        // 当前打开的卡片对象Uid
        public static string CurrentOpenedCardObjectUid = null;
        //--------------------------------------------------------
       
        // 1. Const 常量超参 
        /// <summary>
        /// card object 标识符 
        /// </summary> 
        public const string CARD_OBJECT_TYPE = "Card";   
        
        /// <summary>
        /// Modal模式，模态展开的ui游戏对象 card layout 0: modal root；card layout 1：modal root  
        /// Annotation模式，只展开卡片的ui游戏对象 card layout 0: annotation root；card layout 1：annotation root  
        /// </summary> 
        public static GameObject CardModalRoot { get => MonoSingleton<AppHierarchy>.Instance.CardModalRoot;}
        /// <summary>
        /// Both roots are fetched from the AppHierarchy singleton on every access rather than
        /// cached. Init wires the modal root's Button to CloseCurrentCard, and CloseCurrentCard
        /// deactivates both roots.
        /// </summary>
        public static GameObject CardAnnotationRoot { get => MonoSingleton<AppHierarchy>.Instance.CardAnnotationRoot; }
        
        /// <summary>
        /// 两种卡片模式，模态与漂浮 
        /// modal/annotation 
        /// </summary> 
        public const string MODE_ANNOTATION                       = "annotation";  // annotation mode，锚定，这个为标注
        /// <summary>
        /// OpenCard compares its mode argument against these two values. Any other string still
        /// marks this card as open and closes the previous one, but activates no root or view.
        /// </summary>
        public const string MODE_MODAL                            = "modal";       // modal mode，模态，这个为弹窗
        
        /// <summary>
        /// 两种布局，视设计需求而定
        /// layout 0 / layout 1 
        /// </summary> 
        public const string CARD_LAYOUT_0                         = "Card1"; // CARD_LAYOUT_0 CARD_LAYOUT_1 ，考虑到过长不影响阅读
        /// <summary>
        /// OpenCard matches CardLayout against these two values. A card with any other layout still
        /// activates its modal or annotation root, but fills and shows no layout view.
        /// </summary>
        public const string CARD_LAYOUT_1                         = "Card2";
        /// <summary>
        /// There are four shared layout views, one per mode and layout pair. Every CardObject
        /// writes into the same instances, so the views show the data of the card opened most
        /// recently.
        /// </summary>
        public static ExperienceCardLayout0 CardLayout0Modal          { get => MonoSingleton<AppHierarchy>.Instance.CardLayout0Modal; }
        public static ExperienceCardLayout1 CardLayout1Modal          { get => MonoSingleton<AppHierarchy>.Instance.CardLayout1Modal; }
        public static ExperienceCardLayout0 CardLayout0Annotation     { get => MonoSingleton<AppHierarchy>.Instance.CardLayout0Annotation; }
        public static ExperienceCardLayout1 CardLayout1Annotation     { get => MonoSingleton<AppHierarchy>.Instance.CardLayout1Annotation; }
        
        // 特殊组件 slot component 0 ：TextureAsset ； slot component 1 ：（TextComp , ButtonComp）
        [JsonTarget("title")]
        public string CardTitle;    // 无视
        [JsonTarget("layout")]
        public string CardLayout;    // "Card1" , "Card2"  
        //-----------------------------------------------------------
        public ImageComp CardHotspotComp; //=hotspot 
        /// <summary>
        /// These are the first ImageComp and the first TextComp not claimed by a slot, chosen at
        /// the end of deserialization; either may stay null. ExpressObject binds this label below
        /// this hotspot only when both are set.
        /// </summary>
        public TextComp CardLabelComp;    //=label 

        //=========
        public string MainTextureUrl { get; private set;}
        /// <summary>
        /// These hold the card content gathered from the slots. MainTextureUrl is set later by
        /// GetRegularPhoto, once the asset request succeeds. The size, text and button fields are
        /// set synchronously during deserialization.
        /// </summary>
        public int MainTextureWidth { get; private set;}
        public int MainTextureHeight { get; private set;}
        public string MainText { get; private set; }
        public string MainButtonUrl { get; private set; }
        public string MainButtonTitle { get; private set; }
        public string MainButtonSafeId { get; private set; }
        
        /// <summary>
        /// 临时存储Card对象中ThumbnailAsset字符串。
        /// </summary>
        private List<string> _TextureAssetStr;
        
        //==========
        //----------------------------------------------------------解析json，数据的映射 

        protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
        {
            // The gathered card data is reset first, so a repeated deserialization starts from
            // empty slot values.
            IgnoreExpressCompIdList.Clear();
            //-----------------  data clearn 
            MainTextureUrl = null;
            MainTextureWidth = 0;
            MainTextureHeight = 0;
            MainText = null;
            MainButtonUrl = null;
            MainButtonTitle = null;
            _TextureAssetStr = new List<string>();
            foreach (ExperienceComponent comp in ComponentList)
            {
                if (comp is SlotComp)
                {
                    //  从组件列表中获取组件（数据结构中GetExperienceComponentById方法）
                    SlotComp slotComp = comp as SlotComp;
                    // Slot 0 holds the card image. Only its first component id is used, and that
                    // id is marked as ignored even when it does not resolve to an ImageComp.
                    if (slotComp.SlotNum == 0 && slotComp.SlotComps != null && slotComp.SlotComps.Count > 0)
                    {
                        //  当前获取卡片的图片！！！
                        string compId = slotComp.SlotComps[0];
                        IgnoreExpressCompIdList.Add(compId);
                        ImageComp image = GetExperienceComponentById(compId) as ImageComp;
                        if (image != null)
                        {
                            MainTextureWidth = image.Width;
                            MainTextureHeight = image.Height;
                            
                            // Card对象的资源请求 
                            string assetUid = image.AssetUid;
                            // Only the asset uid is kept here. The URL is resolved in
                            // GetRegularPhoto, after the HTTP request returns.
                            _TextureAssetStr.Add(assetUid);
                        }
                    }
                    else if (slotComp.SlotNum == 1 && slotComp.SlotComps != null && slotComp.SlotComps.Count > 0)
                    {
                        //  当前获取卡片的文本跟按钮！！！
                        bool hasText = false, hasButton = false;
                        // Every resolvable component in slot 1 is marked as ignored. Only the
                        // first TextComp and the first ButtonComp supply the text and button
                        // fields; the two flags skip later components of the same type.
                        foreach (string compId in slotComp.SlotComps)
                        {
                            ExperienceComponent component = GetExperienceComponentById(compId);
                            if (component != null)
                            {
                                IgnoreExpressCompIdList.Add(compId);
                                if (!hasText && component is TextComp)
                                {
                                    hasText = true;
                                    TextComp text = component as TextComp;
                                    MainText = text.Content;
                                }

                                if (!hasButton && component is ButtonComp)
                                {
                                    ButtonComp button = component as ButtonComp;
                                    if (button != null)
                                    {
                                        hasButton = true;
                                        MainButtonUrl = button.TargetUrl;
                                        MainButtonTitle = button.Content;
                                        //=target content safe id
                                        MainButtonSafeId = button.TargetContentSafeId;
                                    }
                                }
                            }
                        } 
                    }
                    
                    // This check runs once per SlotComp, after that slot has been read. Until an
                    // image uid has been gathered, no request is sent for that slot component.
                    if(_TextureAssetStr.Count == 0)continue;
                    // 多张图片的情况
                    string assetString = null;
                    //----------------------------------
                    //+++++++++++++++++++++++++++++++++++ 
                    for (int i = 0; i < _TextureAssetStr.Count; i++)
                    {    
                        // The uids are joined with commas into one request string: uids "a" and
                        // "b" give "a,b".
                        if (i == 0)
                        {
                            assetString = _TextureAssetStr[i];
                        }
                        else if (i>0)
                        { 
                            assetString += "," + _TextureAssetStr[i]; 
                        }
                    }
                    //++++++++++++++++++++++
                    try
                    {
                        // + 
                        // + emit http request
                        // ++++++++++++++
                        SimpleHttpReq req = ExperienceUtils.GetAssets(assetString,GetRegularPhotoCallback);
                    }
                    catch (Exception e)
                    {
                        // An exception while building or sending the request is only logged and
                        // deserialization carries on. MainTextureUrl then stays null.
                        BelnoRex.LogError("Get Asset failed " + e.Message + e.StackTrace);
                    }
                }
            }
            
            // build up comp list 
            foreach (ExperienceComponent comp in ComponentList)
            {
                // The first ImageComp not claimed by a slot becomes the hotspot; the break ignores
                // later candidates.
                if (comp is ImageComp && ! IgnoreExpressCompIdList.Contains(comp.ComponentUid))
                {
                    CardHotspotComp = comp as ImageComp;
                    break;
                }
            }

            foreach (ExperienceComponent comp in ComponentList)
            {
                // The label is chosen the same way: the first TextComp not claimed by a slot.
                if (comp is TextComp && ! IgnoreExpressCompIdList.Contains(comp.ComponentUid))
                {
                    CardLabelComp = comp as TextComp;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Handles the asset request result. A failed result, or a non-empty error, only logs a
        /// warning; the error is checked second, so a Success result carrying an error message
        /// still counts as a failure. On success, the returned string goes to
        /// AssetAdmin.AddAssetAdditional. GetRegularPhoto runs only if that call returns true.
        /// </summary>
        public void GetRegularPhotoCallback(SimpleHttpResult reqResult, string assetString, int reqId, string error)
        {
            if (reqResult != SimpleHttpResult.Success)
            {
                BelnoRex.LogWarning(" GetAssetsCallback not Success ...");
            }
            else if (!String.IsNullOrEmpty(error))
            {
                BelnoRex.LogWarning("error : " + error);
            }
            else
            {
                JSONObject errorJson;
                bool parseRet = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.AddAssetAdditional(assetString, out errorJson);
                if (! parseRet)
                {
                    BelnoRex.Log(" Experience asset thumbnails parse failed..."); 
                    return;
                }
                GetRegularPhoto();
            }
        }
        
        // Method of getting thumbnail photo
        public void GetRegularPhoto()
        {
            // Looks up each gathered asset uid in AssetAdmin. It keeps the URL of the last one
            // that is a VeerAssetRegularPhoto with a non-empty Url. With uids "a" then "b" both
            // resolving, the URL of "b" wins; uids that resolve to nothing or to another type
            // leave MainTextureUrl unchanged.
            for (int i = 0; i < _TextureAssetStr.Count; i++)
            {
                VeerAssetRegularPhoto thumbPhoto = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.GetAsset(_TextureAssetStr[i]) as VeerAssetRegularPhoto;
                if (thumbPhoto != null && !String.IsNullOrEmpty(thumbPhoto.Url))
                {
                    MainTextureUrl = thumbPhoto.Url;
                }
            }
        }

        
        //----------------------------------------------- 解析json，数据的映射 
        public override void ExpressObject()
        {
            //  express object  
            if (ExpressedGameObject != null) 
            {
                // Any earlier expressed object is destroyed, so repeated calls do not stack
                // copies. A fresh one is then built and placed with the default transform.
                UnityEngine.Object.Destroy(ExpressedGameObject);
                ExpressedGameObject = null;
            }
            CreateExpressedObject();
            // 设置表现层的变化量
            DefaultSetExpressedGameObjectTransform();

            // A card with no image URL, no text and no button URL is hidden, and none of its
            // components are expressed. MainTextureUrl is filled by the asynchronous asset
            // callback, so it counts here only if that callback has already run.
            if (String.IsNullOrEmpty(MainTextureUrl) && String.IsNullOrEmpty(MainText) && String.IsNullOrEmpty(MainButtonUrl))
            {
                BelnoRex.LogWarning("Experience", " card object is empty : " + ObjectUid);
                ExpressedGameObject.gameObject.SetActive(false);
                return;
            }
            
            foreach (ExperienceComponent comp in ComponentList)
            {
                // Slot components are shown by the card layout views, not in the scene, so they
                // are skipped here.
                if (IgnoreExpressCompIdList.Contains(comp.ComponentUid)) continue;
                comp.ComponentExpress();
            }
            
            //＜理清视频物体和卡片的父子关系 card label comp
            if (CardHotspotComp != null && CardLabelComp != null)
            {
                // The label is styled and bound below the hotspot image through BindRectToBottom.
                // It is then reparented to the expressed object with its world position kept, so
                // it stays where binding placed it. The hotspot is reset before binding and given
                // the experience transform afterwards.
                RawImage hotspotImage = CardHotspotComp.ImageInst;       //=在播放平面上，hotspot的高度
                ExpressText text = CardLabelComp.ExpressTextInst;               //＝label
                text.alignment = TextAnchor.UpperCenter;
                text.fontSize = 20;
                text.fontStyle = FontStyle.Bold;
                CardHotspotComp.ResetTransform();
                // optimizer - 2017 08.04
                ExperienceUtils.BindRectToBottom(hotspotImage.rectTransform, text.rectTransform, true); // text 们的高度 = hotspotImage
                text.rectTransform.SetParent(ExpressedGameObject.transform, true);
                // set widget
                CardHotspotComp.SetAsExperienceTransform();
            }

            try
            {
                // The hotspot button gets the HOTSPOTBUTTON style, no hover growth and a 1.2 press
                // scale. Any exception in this block is only logged, and the object is still
                // hidden below.
                ExpressButton button = CardHotspotComp.ImageCompRootGo.GetComponent<ExpressButton>();
                if (button)
                {   /*
                     *  注册按钮效果：普通的，按
                     */ 
                    ButtonStyle.ApplyButtonStyle(button, ButtonStyleRegister.HOTSPOTBUTTON);
                    //++++++++++++++
                    button.HoverScale = Vector3.one;
                    button.PressScale = new Vector3(1.2f, 1.2f, 1.2f);
                }  
            }
            catch
            {
                BelnoRex.LogWarning("add hover effect to card object failed ...");
            }
            // 默认不显示 => when call displayExecute() => display this object 
            ExpressedGameObject.SetActive(false);
        }

        /// <summary>
        /// Closes whichever card is currently open, not only this one, because
        /// CheckCloseCurrentCard tests the shared IsAnyCardOpen flag. It then unexpresses the
        /// non-slot components.
        /// </summary>
        public override void UnexpressObject()
        {
            CheckCloseCurrentCard();
            foreach (ExperienceComponent comp in ComponentList)
            {
                if (IgnoreExpressCompIdList.Contains(comp.ComponentUid)) continue;
                comp.ComponentUnexpress();
            }
        }

        //-------------------------------------------#  open a new card --------------------------
        /// <summary>
        /// open a experience card , in ExpressUIUtils.OpenCard
        /// Create a card object, set parent and express objects 
        /// </summary>
        /// <param name="mode"></param>
        public void OpenCard(string mode)
        {
            // The one-time static setup runs lazily on the first open from any card.
            if (!bInited)
            {
                Init();
            }
            //----------------------#duplicate 
            if (CurrentOpenedCardObjectUid == ObjectUid)
            {
                // Reopening the card already shown returns at once, so its layout view is neither
                // closed nor rebuilt.
                return; // 不需要重复打开相同的卡片对象
            }
            // Any other open card is closed first, which hides every card view and resets the
            // player's play state. At most one card is open at a time.
            CheckCloseCurrentCard();    //   update card module status 
            //----------------------------------------------------#  open this card 
            IsAnyCardOpen = true;
            CurrentOpenedCardObjectUid = ObjectUid;
            // Modal mode stores the current playing state on the player controller, then pauses
            // the experience before showing the view. CloseCurrentCard later calls ResetPlayState
            // on the same controller.
            if (mode == MODE_MODAL)
            {
                //   pause video 
                PlayerControllerExperience.Instance.ExperienceIsPlayingBeforeClickExpand = 
                    PlayerControllerExperience.Instance.GetCurrentIsPlaying();
                VeerYeast.Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.Pause();
              
                IsModalOpen = true;
                CardModalRoot.gameObject.SetActive(true);
                // All layout fields are assigned before the view is activated and ParseCard runs,
                // so ParseCard works with this card's values rather than those of the card shown
                // before.
                if (CardLayout == CARD_LAYOUT_0)
                {
                    //---------------------------------------------------------
                    //  Data resource parsing from  Json
                    CardLayout0Modal.MainImageUrl = MainTextureUrl;            
                    CardLayout0Modal.MainImageWidth = MainTextureWidth;
                    CardLayout0Modal.MainImageHeight = MainTextureHeight;
             
                    CardLayout0Modal.MainText = MainText;
                    CardLayout0Modal.MainButtonUrl = MainButtonUrl;
                                   CardLayout0Modal.MainButtonContentSafeId = MainButtonSafeId;   // main button content safe id
                    CardLayout0Modal.MainButtonTitle = MainButtonTitle;

                    //    modal
                    CardLayout0Modal.gameObject.SetActive(true);
                    CardLayout0Modal.ParseCard(); 
                }
                else if (CardLayout == CARD_LAYOUT_1)
                {
                    CardLayout1Modal.MainImageUrl = MainTextureUrl;            
                    CardLayout1Modal.MainImageWidth = MainTextureWidth;
                    CardLayout1Modal.MainImageHeight = MainTextureHeight;
                      
                    CardLayout1Modal.MainText = MainText;
                    CardLayout1Modal.MainButtonUrl = MainButtonUrl;
                                   CardLayout1Modal.MainButtonContentSafeId = MainButtonSafeId;  
                    CardLayout1Modal.MainButtonTitle = MainButtonTitle;

                    CardLayout1Modal.gameObject.SetActive(true);
                    CardLayout1Modal.ParseCard(); 

                }
            }
            else if (mode == MODE_ANNOTATION)
            {   IsAnnotationOpen = true;
                // Annotation mode does not pause playback, unlike modal mode. The card is anchored
                // beside this object instead of in the modal root.
                CardAnnotationRoot.gameObject.SetActive(true);
                if (CardLayout == CARD_LAYOUT_0)
                {
                    //---------------------------------------------------------
                    CardLayout0Annotation.MainImageUrl = MainTextureUrl;            
                    CardLayout0Annotation.MainImageWidth = MainTextureWidth;
                    CardLayout0Annotation.MainImageHeight = MainTextureHeight;
                     
                    CardLayout0Annotation.MainText = MainText;
                    CardLayout0Annotation.MainButtonUrl = MainButtonUrl;
                                  CardLayout0Annotation.MainButtonContentSafeId = MainButtonSafeId; 
                    CardLayout0Annotation.MainButtonTitle = MainButtonTitle;
                    CardLayout0Annotation.gameObject.SetActive(true);
                    // FinalCardInnerWidth and FinalCardInnerHeight are read after ParseCard has
                    // run, then passed to SetAnnotationPosition. Finally the card is turned to
                    // ExpressUIUtils.BillboardRotation.
                    CardLayout0Annotation.ParseCard();
                    //---------------------------------
                    SetAnnotationPosition(CardLayout0Annotation.gameObject, CardLayout0Annotation.FinalCardInnerWidth, CardLayout0Annotation.FinalCardInnerHeight);
                    CardLayout0Annotation.transform.rotation = ExpressUIUtils.BillboardRotation;
                }
                else if (CardLayout == CARD_LAYOUT_1)
                {
                    CardLayout1Annotation.MainImageUrl = MainTextureUrl;            
                    CardLayout1Annotation.MainImageWidth = MainTextureWidth;
                    CardLayout1Annotation.MainImageHeight = MainTextureHeight;
                      
                    CardLayout1Annotation.MainText = MainText;
                    CardLayout1Annotation.MainButtonUrl = MainButtonUrl;
                                 CardLayout1Annotation.MainButtonContentSafeId = MainButtonSafeId; 
                    CardLayout1Annotation.MainButtonTitle = MainButtonTitle;
                    CardLayout1Annotation.gameObject.SetActive(true);
                    CardLayout1Annotation.ParseCard();  
                    //---------------------------------
                    SetAnnotationPosition(CardLayout1Annotation.gameObject, CardLayout1Annotation.FinalCardInnerWidth, CardLayout1Annotation.FinalCardInnerHeight);
                    CardLayout1Annotation.transform.rotation = ExpressUIUtils.BillboardRotation;
                }
            }
        }
 

        /// <summary>
        /// Places an annotation card beside this object. The card is first parented to the
        /// expressed object, so the offset is local, then moved to the annotation root with its
        /// world position kept. For an inner width of 600 the local position is (400, 0, 300): x is
        /// half of width plus 200, and z is fixed at 300. Height only takes part in the NaN check;
        /// a NaN size leaves the card where it was.
        /// </summary>
        public void SetAnnotationPosition(GameObject card, float width, float height)
        {
            if (Single.IsNaN(width) || Single.IsNaN(height))
            {
                BelnoRex.Log("width or height is NaN ..."); 
                return; 
            }
            //--------------------- 
            card.transform.SetParent(ExpressedGameObject.transform);
            card.Rect().anchoredPosition3D = new Vector3((width + 200) / 2, 0, 300);
            card.transform.SetParent(CardAnnotationRoot.transform, true);
        }

        // 实现 #Command / pattern
        /// <summary>
        /// implement interface of IDisplayAction         
        /// </summary>
        public void DisplayExecute()
        {
              
        }

        public void DisplayExecuteDirectly()
        {
              
        }

        // 退出显示该物体
        public void DisplayUnexecute()
        {
            // The shared views close only when this card is the one open, so hiding another object
            // does not close an unrelated card.
            if (CurrentOpenedCardObjectUid == ObjectUid)
            {
                CheckCloseCurrentCard();
            }
        }

        public void AddAddonExecute()
        {
               
        }

        public void AddAddonExecuteDirectly()
        {
               
        }

        public void AddAddonUnexecute()
        {
            // Undoing an addon add closes the views under the same open-card check.
            if (CurrentOpenedCardObjectUid == ObjectUid)
            {
                CheckCloseCurrentCard();
            }
        }

        public void DeleteAddonExecute()
        {
            // Deleting the addon, directly or not, closes the views only if this card is open.
            if (CurrentOpenedCardObjectUid == ObjectUid)
            {
                CheckCloseCurrentCard();
            }
        }

        public void DeleteAddonExecuteDirectly()
        {
            if (CurrentOpenedCardObjectUid == ObjectUid)
            {
                CheckCloseCurrentCard();
            }
        }

        public void DeleteAddonUnexecute()
        {
               
        }
        //----------------------------------------------------------- static method 

        /// <summary>
        /// first init
        /// </summary>
        public static void Init()
        {
            // The guard makes the listener below get added only once. bInited is set before the
            // work runs.
            if (bInited) return;
            bInited = true;
            
            // GraphicRaycaster components are requested on both roots through GetAddComponent, but
            // only on the Editor and Default platforms.
            if (MonoSingleton<VRPlatformSelector>.Instance.Platform == EVRPlatform.Editor || 
                MonoSingleton<VRPlatformSelector>.Instance.Platform == EVRPlatform.Default)
            {
                CardModalRoot.GetAddComponent<GraphicRaycaster>();
                CardAnnotationRoot.GetAddComponent<GraphicRaycaster>();
            }
            // A click on the modal root's Button closes the open card. The CloseCurrentCard call
            // after it hides every card view and clears the flags as the starting state.
            CardModalRoot.GetComponent<Button>().onClick.AddListener(CloseCurrentCard);
            CloseCurrentCard();
            
        }

        /// <summary>
        /// Closes only when a card is flagged open, so callers such as UnexpressObject do not reset
        /// the play state when nothing is shown.
        /// </summary>
        public static void CheckCloseCurrentCard()
        {
            if (IsAnyCardOpen)
            {
                CloseCurrentCard();
            }
        }

        /// <summary>
        /// Calls ResetPlayState on the player controller, then clears every shared flag and the
        /// open uid. Both roots and all four layout views are deactivated, whichever mode was open.
        /// </summary>
        private static void CloseCurrentCard()
        {
            PlayerControllerExperience.Instance.ResetPlayState();
            //----------------
            IsAnyCardOpen = false;
            IsModalOpen = false;
            IsAnnotationOpen = false;
            CurrentOpenedCardObjectUid = null;
            //---------------------------------------
            CardModalRoot.gameObject.SetActive(false);
            CardLayout0Modal.gameObject.SetActive(false);
            CardLayout1Modal.gameObject.SetActive(false);
            CardAnnotationRoot.gameObject.SetActive(false);
            CardLayout0Annotation.gameObject.SetActive(false);
            CardLayout1Annotation.gameObject.SetActive(false);
        }

        public static void MainButtonClickAction(string safeId)
        {
        }
}
