/*
 * Displays one video entry in a list. Init fills the title, a placeholder thumbnail and the
 * duration from a VideoInfo, and it prepares a thumbnail download without sending it. Show makes
 * the item visible and clickable and sends that pending request. Hide makes the item invisible,
 * aborts and clears any pending request, and reports to its delegate. A successful download
 * replaces the placeholder and fades in, and a click plays the video through the owning
 * SceneVideoList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using BestHTTP;

[RequireComponent(typeof(CanvasGroup))]
public class SceneVideoItem2D : SceneVideoItemBase
{
    public Text title;
    public RawImage thumbnail;
    public Text duration;

    public CanvasGroup canvasGroup;

    private VideoInfo info;
    private SceneVideoList videoList;

    private bool exited = false;
    private HTTPRequest thumbReq;
    private HTTPRequest creatorReq;

    private SceneVideoItemShowDelegate onShowDelegate;
    private SceneVideoItemHideDelegate onHideDelegate;

    private float time = 0.2f;
    private Color alpha0 = new Color(0.5f, 0.5f, 0.5f, 0f);

    void Awake()
    {
        // Cached because Show and Hide set alpha and raycast blocking on it; RequireComponent
        // guarantees the component exists.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
    }

    public override void Init(VideoInfo videoInfo, SceneVideoList list)
    {
        if (videoInfo != null)
        {
            info = videoInfo;

            if (title)
            {
                title.text = videoInfo.title;
            }

            if (thumbnail)
            {
                // The placeholder is a shared texture and must survive. Any other texture came
                // from an earlier download for this item, so it is destroyed here to free it.
                if (thumbnail.texture != null &&
                    thumbnail.texture != AppHierarchy.Instance.PlaceholderTexture)
                {
                    Object.DestroyImmediate(thumbnail.texture);
                }
                thumbnail.texture = AppHierarchy.Instance.PlaceholderTexture;
                // The resized thumbnail set is preferred when present, and whichever dictionary is
                // used must hold the url_normal_medium key. The request is only built here; Show
                // sends it later.
                if (videoInfo.thumbnail_resized != null)
                {
                    thumbReq = new HTTPRequest(new System.Uri(videoInfo.thumbnail_resized["url_normal_medium"]),
                        OnThumbDownloadFinished);
                }
                else
                {
                    thumbReq = new HTTPRequest(new System.Uri(videoInfo.thumbnail["url_normal_medium"]),
                        OnThumbDownloadFinished);
                }
            }

            if (duration)
            {
                // The duration is in seconds and is floored to whole milliseconds, e.g. 83.4567
                // becomes 83456.
                duration.text = FriendlyConvertUtils.MillisecondsToMSString(
                    Mathf.FloorToInt(videoInfo.duration * 1000));
            }
        }

        videoList = list;

        // When videoInfo was null, the previously stored info, or null, is passed on.
        if (onInit != null)
        {
            onInit(info);
        }
    }

    public override VideoInfo GetVideoInfo()
    {
        return info;
    }

    public List<VideoUrl> GetSenceResolutionList()
    {
        if (info != null)
        {
            return info.media;
        }

        return null;
    }

    public override float Show(SceneVideoItemShowDelegate showDelegate)
    {
        canvasGroup.blocksRaycasts = true;
        // After Hide or a successful download clears thumbReq, showing the item again does not
        // refetch until a new Init.
        if (thumbReq != null)
        {
            thumbReq.Send();
        }
        if (creatorReq != null)
        {
            creatorReq.Send();
        }

        onShowDelegate = showDelegate;
        if (onShowDelegate != null)
        {
            onShowDelegate(this);
        }
        // Visibility changes at once with no tween, and the method returns 0.
        canvasGroup.alpha = 1f;
        return 0f;
    }

    public override float Hide(SceneVideoItemHideDelegate hideDelegate)
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0f;
        onHideDelegate = hideDelegate;
        // Called directly, so request cleanup and the hide delegate both run before Hide returns.
        OnHideTweenFinished();

        return 0f;
    }

    private void OnShowTweenFinished()
    {
        canvasGroup.blocksRaycasts = true;
        if (thumbReq != null)
        {
            thumbReq.Send();
        }
        if (creatorReq != null)
        {
            creatorReq.Send();
        }

        if (onShowDelegate != null)
        {
            onShowDelegate(this);
        }
    }

    private void OnHideTweenFinished()
    {
        if (thumbReq != null)
        {
            if (thumbReq.State != HTTPRequestStates.Finished ||
                thumbReq.State != HTTPRequestStates.Aborted)
            {
                thumbReq.Abort();
                thumbReq = null;
            }
        }
        if (creatorReq != null)
        {
            if (creatorReq.State != HTTPRequestStates.Finished ||
                creatorReq.State != HTTPRequestStates.Aborted)
            {
                creatorReq.Abort();
                creatorReq = null;
            }
        }

        if (onHideDelegate != null)
        {
            onHideDelegate(this);
        }
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// A null response or any status other than 200 leaves the placeholder in place and keeps
    /// thumbReq.
    /// </summary>
    private void OnThumbDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
        if (res != null && res.StatusCode == 200)
        {
            Texture2D texture = res.DataAsTexture2D;
            thumbnail.texture = texture;
            // The new texture starts transparent, and DOTween fades it to opaque over 0.2 seconds.
            thumbnail.color = new Color(1f, 1f, 1f, 0f);
            thumbnail.DOFade(1f, 0.2f);
            res.Dispose();
            thumbReq.Dispose();
            thumbReq = null;
        }
    }

    public void PlayVideoClick()
    {
        videoList.PlayVideoFromItem(this);
        // The event carries a one-based position, so list index 0 is reported as 1.
        int index = videoList.GetVideoInfoIndex(info);
        EventMoreVideosClick EMVC = new EventMoreVideosClick(index + 1);
        App.PlatformServiceSDK.NativeVeeREvent(EMVC.event_name, FastJson.Serialize(EMVC));
    }
}
