/*
 * Portrait list entry for one video. Init fills the title, creator name, view, like and comment
 * counts, duration and a placeholder thumbnail from a VideoInfo, and it prepares a thumbnail
 * download without sending it. Show makes the item visible and clickable, sends the pending
 * request and reports to its delegate. Hide makes the item invisible, aborts and clears any
 * pending request, and reports to its delegate. A successful download fades the image in, and a
 * click asks the owning SceneVideoList to play this item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using BestHTTP;

[RequireComponent(typeof(CanvasGroup))]
public class SceneVideoItem2DPortrait : SceneVideoItemBase
{
    public Text title;
    public Text creator;
    public Text viewCount;
    public Text likeCount;
    public Text commentCount;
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
        // Show and Hide drive alpha and raycast blocking through this component, which
        // RequireComponent guarantees.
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
            if (creator)
            {
                // An item without a user shows an empty creator name.
                creator.text = videoInfo.user == null ? string.Empty : videoInfo.user.profile.name;
            }
            if (thumbnail)
            {
                // The shared placeholder must not be destroyed. Only a texture left by an earlier
                // download for this item is freed before the placeholder goes back in.
                if (thumbnail.texture != null &&
                    thumbnail.texture != AppHierarchy.Instance.PlaceholderTexture)
                {
                    Object.DestroyImmediate(thumbnail.texture);
                }
                thumbnail.texture = AppHierarchy.Instance.PlaceholderTexture;
                // The resized thumbnail set is preferred when present, and the chosen dictionary
                // must hold url_normal_medium. The request waits for Show to be sent.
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
                // Seconds are floored to whole milliseconds before formatting, e.g. 83.4567
                // becomes 83456.
                duration.text = FriendlyConvertUtils.MillisecondsToMSString(
                    Mathf.FloorToInt(videoInfo.duration * 1000));
            }
            if (viewCount)
            {
                viewCount.text = VcamUtils.DisplayCount(videoInfo.view_count);
            }
            if (likeCount)
            {
                likeCount.text = VcamUtils.DisplayCount(videoInfo.like_count);
            }
            if (commentCount)
            {
                commentCount.text = VcamUtils.DisplayCount(videoInfo.comment_count);
            }
        }

        videoList = list;

        // When videoInfo was null, the previously stored info, or null, is handed to the callback.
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
        // Returns null until Init has received a non-null VideoInfo.
        if (info != null)
        {
            return info.media;
        }

        return null;
    }

    public override float Show(SceneVideoItemShowDelegate showDelegate)
    {
        canvasGroup.blocksRaycasts = true;
        // Sends only a request that Init built and that Hide or a finished download has not yet
        // cleared.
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
        // Alpha and raycast blocking change at once with no tween, so the item is fully visible
        // when the method returns 0.
        canvasGroup.alpha = 1f;
        return 0f;
    }

    public override float Hide(SceneVideoItemHideDelegate hideDelegate)
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0f;
        onHideDelegate = hideDelegate;
        // Cleanup runs synchronously, so both requests are gone and the hide delegate has run
        // before Hide returns.
        OnHideTweenFinished();

        return 0f;
    }

    /// <summary>
    /// Repeats Show's request sending and delegate call, but leaves alpha as it is.
    /// </summary>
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

    private void OnThumbDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
        // A null response or a status other than 200 leaves the placeholder and keeps thumbReq, so
        // a later Show sends it again.
        if (res != null && res.StatusCode == 200)
        {
            Texture2D texture = res.DataAsTexture2D;
            thumbnail.texture = texture;
            // The texture starts transparent, and DOTween fades it to opaque over 0.2 seconds.
            thumbnail.color = new Color(1f, 1f, 1f, 0f);
            thumbnail.DOFade(1f, 0.2f);
            res.Dispose();
            thumbReq.Dispose();
            thumbReq = null;
        }
    }

    public void PlayVideoClick()
    {
        // Unlike the other item types, no click event is reported here.
        videoList.PlayVideoFromItem(this);
    }

    void OnApplicationFocus(bool focus)
    {
    }
}
