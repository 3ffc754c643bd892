/*
 * Controls a panel that slides between an open position at y 0 and a closed one at y -500 and
 * switches between a detail page and a recommendation list. Drag handlers move it with the pointer
 * and, on release, tween it open or closed over 0.2 s while firing the open, close and drag
 * actions for listeners. The tab handlers show one page, hide the other and open the panel if it
 * sits below y 0. Update disables the component once a touch has happened and a child of the panel
 * is selected, and it also times the hidden presses that open a console.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;

public class InfoPanel : MonoBehaviour{

    [Header("[UI Container]")]
    public GameObject videoDetailPanel;
    public GameObject recommendPanel;
    public EnhancedUI.EnhancedScroller.EnhancedScroller recommendScroller;
    public Toggle infoTab;
    public Toggle recommendTab;

    public bool bCanRetract { get; set; }
    public float initialDelayTime = 1f;
    
    private float _AnimTime = 0.2f;
    private Ease _AnimEase = Ease.InOutQuad;

    public UnityAction OnDragEvent;
    public UnityAction OnCloseEvent;
    public UnityAction OnOpenEvent;

    /// <summary>
    /// Returns to the recommendation page with blur on, allows dragging again and re-enables the
    /// component, which Update may have turned off.
    /// </summary>
    public void Reset(bool bAsInfoOrRecommend = false)
    {   
        bCanRetract = true;
        recommendTab.isOn = true;
        recommendPanel.SetActive(true);
        videoDetailPanel.SetActive(false);
        EnableBlur();

        _bTouched = false;
        enabled = true;

        if(OnOpenEvent != null)
        {
            OnOpenEvent();
        }
    }

    public Camera blurCamera;
    public RawImage blurImage;
    public void DisableBlur()
    {
        if (blurCamera) blurCamera.gameObject.SetActive(false);
        if (blurImage) blurImage.gameObject.SetActive(false);
    }
    public void EnableBlur()
    {
        if (blurCamera) blurCamera.gameObject.SetActive(true);
        if (blurImage) blurImage.gameObject.SetActive(true);
    }
    
    private bool _bTouched = false;
    private void Update()
    {   
        if(Input.touchCount > 0 && _bTouched == false)
        {
            _bTouched = true;
        }

        // After any touch, selecting something inside the panel turns the component off, which
        // stops Update and the console timer below until Reset enables it again.
        if(EventSystem.current.currentSelectedGameObject != null && _bTouched)
        {
            if(EventSystem.current.currentSelectedGameObject.transform.IsChildOf(transform))
            {
                enabled = false;
                return;
            }
        }

        //内部console功能
        if(_ConsoleBtnClickCount > 0)
        {
            // The press count resets 6 seconds after the first press unless it reaches ten first.
            _ConsoleBtnClickTimer += Time.deltaTime;
            if(_ConsoleBtnClickTimer > 6f)
            {
                _ConsoleBtnClickCount = 0;
                _ConsoleBtnClickTimer = 0f;
            }
        }
    }

    public void OnInfoTab(bool v)
    {
        if (!infoTab.isOn) return;
        videoDetailPanel.SetActive(true);
        recommendPanel.SetActive(false);
        
        if(_Rect.anchoredPosition.y < 0f)
        {
            _Rect.DOAnchorPosY(0f, _AnimTime).SetEase(_AnimEase);
            if (OnOpenEvent != null)
                OnOpenEvent();
        }
    }
    public void OnRecommendTab(bool v)
    {
        if (!recommendTab.isOn) return;
        videoDetailPanel.SetActive(false);
        recommendPanel.SetActive(true);
        
        // Reloads only when the list looks empty, so switching tabs keeps a list that is already
        // loaded.
        if (recommendScroller.NumberOfCells == 0 || recommendScroller.EndDataIndex == 0)
        {
            recommendScroller.ReloadData();
        }
        
        Vector2 pos = _Rect.anchoredPosition;
        if (pos.y < 0f)
        {
            _Rect.DOAnchorPosY(0f, _AnimTime).SetEase(_AnimEase);
            if (OnOpenEvent != null)
                OnOpenEvent();
        }
        if (gameObject.activeInHierarchy)
        {
            // The event is sent only while the panel is fully open and the current player
            // controller is a video one.
            if (_Rect.anchoredPosition.y == 0f && PlayerManager.Instance.CurrentCtrl is PlayerControllerVideo)
            {
                EventMoreVideosShow e = new EventMoreVideosShow();
                App.PlatformServiceSDK.NativeVeeREvent(e.event_name, e.ToJson());
            }
        }
    }
    
    public void ShowRecommend()
    {
        // Turning the toggle on covers the unselected case; when it is already on, OnRecommendTab
        // is called directly so the panel still opens.
        if (!recommendTab.isOn)
        {
            recommendTab.isOn = true;
        }
        else
        {
            OnRecommendTab(true);
        }
    }

    private RectTransform _Rect { get { return this.Rect(); } }
    public void OnDrag(BaseEventData eventData)
    {
        if (!bCanRetract) return;
        var data = eventData as PointerEventData;
        if(data != null)
        {
            if(data.dragging)
            {
                Vector2 pos = _Rect.anchoredPosition;
                // Scales the pointer delta by 1336 over the screen height, so on a 668-pixel-tall
                // screen a 10-pixel drag moves the panel 20 units; clamping at 0 stops it rising
                // above the open position.
                pos.y += (data.delta.y * (1336f / Screen.height));
                if(pos.y >= 0)
                {
                    pos.y = 0;
                }
                _Rect.anchoredPosition = pos;
            }// dragging

            if(OnDragEvent != null)
            {
                OnDragEvent();
            }
        }
    }
    public void OnEndDrag(BaseEventData eventData)
    {
        if (!bCanRetract) return;
        var data = eventData as PointerEventData;
        if(data != null)
        {
            Vector2 pos = _Rect.anchoredPosition;
            // Direction comes from the last pointer delta: a downward move closes the panel if it
            // has left y 0, while any other move snaps it back open and reruns the active tab
            // handler to refresh that page.
            if (data.delta.y < 0)
            {
                
                if (pos.y < 0)
                {
                    _Rect.DOAnchorPosY(-500f, _AnimTime).SetEase(_AnimEase);
                    if(OnCloseEvent != null)
                    {
                        OnCloseEvent();
                    }
                }
            }
            else
            {
                if(pos.y < 0)
                {
                    _Rect.DOAnchorPosY(0f, _AnimTime).SetEase(_AnimEase);
                    if(infoTab.isOn)
                    {
                        OnInfoTab(true);
                    }
                    if(recommendTab.isOn)
                    {
                        OnRecommendTab(true);
                    }
                    if (OnOpenEvent != null)
                        OnOpenEvent();
                }
            }
        }
    }

    public bool IsOpened()
    {
        // Any position above -500 counts as open, including a panel that has only been partly
        // dragged down.
        return _Rect.anchoredPosition.y > -500;
    }

    public void CloseInfoPanel(bool immediate = false)
    {
        if (!immediate)
        {
            _Rect.DOAnchorPosY(-500f, _AnimTime).SetEase(_AnimEase);
        }
        else
        {
            // An immediate close also sets x to 0.
            _Rect.anchoredPosition = new Vector2(0, -500f);
        }
        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }
    }

    //内部console功能
    private int _ConsoleBtnClickCount = 0;
    private float _ConsoleBtnClickTimer = 0f;

    /// <summary>
    /// Ten presses open console mode and reset the count.
    /// </summary>
    public void StaBtn_Console()
    {
        _ConsoleBtnClickCount ++;
        if(_ConsoleBtnClickCount == 10)
        {   
            _ConsoleBtnClickCount = 0;
            _ConsoleBtnClickTimer = 0f;
            App.Instance.OpenConsoleMode();
        }
    }
}
