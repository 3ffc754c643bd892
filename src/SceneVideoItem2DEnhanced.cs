/*
 * A recycled EnhancedScroller cell that shows one video's title, creator, counts, duration and a
 * high-resolution badge. It downloads the small thumbnail as soon as Init runs. Because the same
 * cell is reused for different videos, Init aborts the previous download, and the completion
 * handler ignores any response that does not belong to the current request. The owning
 * SceneVideoListEnhanced is found among the parents whenever it is still unset, and clicks play
 * the video through it.
 */
using System;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using BestHTTP;

public class SceneVideoItem2DEnhanced : EnhancedScrollerCellView
{
    public Text title;
    public Text creator;
    public Text viewCount;
    public Text likeCount;
    public Text commentCount;
    public RawImage thumbnail;
    public Text duration;

    public Image resolutionTextRoot;
    public Text resolutionText;

    private VideoInfo videoInfo;
    private SceneVideoListEnhanced videoList;

    private HTTPRequest thumbReq;

    void Awake()
    {
        if (videoList == null)
        {
            videoList = GetComponentInParent<SceneVideoListEnhanced>();
        }
    }

    public void Init(VideoInfo info)
    {
        if (info != null)
        {
            videoInfo = info;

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
                if (thumbnail.texture != null &&
                    thumbnail.texture != AppHierarchy.Instance.PlaceholderTexture)
                {
                    // Textures from earlier downloads are destroyed, but the shared placeholder is
                    // kept.
                    UnityEngine.Object.DestroyImmediate(thumbnail.texture);
                }
                thumbnail.texture = AppHierarchy.Instance.PlaceholderTexture;

                // Aborting the old request before replacing it stops a download meant for the
                // previous video from reaching this reused cell.
                if (thumbReq != null)
                {
                    thumbReq.Abort();
                }
                thumbReq = new HTTPRequest(new System.Uri(videoInfo.thumbnail["url_normal_small"]),
                    OnThumbDownloadFinished);
                thumbReq.Send();
            }

            if (duration)
            {
                // The duration is converted from seconds to whole milliseconds, e.g. 12.5 becomes
                // 12500.
                duration.text = FriendlyConvertUtils.MillisecondsToMSStringStyle2(Mathf.FloorToInt(videoInfo.duration * 1000));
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
            if (resolutionTextRoot && resolutionText)
            {
                // The badge appears when any supported resolution exceeds 2000. For example,
                // {1920, 3840} shows it, while {1280, 1920} hides it.
                if (videoInfo.SupportedResolution().Any(x => x > 2000))
                {
                    resolutionTextRoot.gameObject.SetActive(true);
                }
                else
                {
                    resolutionTextRoot.gameObject.SetActive(false);
                }
            }
        }

        if (videoList == null)
        {
            videoList = GetComponentInParent<SceneVideoListEnhanced>();
        }
    }

    private void OnThumbDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
        // A late response from a request that Init has since replaced is dropped, so it cannot
        // overwrite the current thumbnail.
        if (req != thumbReq)
        {
            return;
        }
        // On a null response or a status other than 200, the placeholder stays and thumbReq is
        // kept.
        if (res != null && res.StatusCode == 200)
        {
            Texture2D texture = res.DataAsTexture2D;
            thumbnail.texture = texture;
            thumbnail.color = Color.white;
            res.Dispose();
            if (thumbReq != null)
            {
                thumbReq.Dispose();
            }
            thumbReq = null;
        }
    }

    public void PlayVideoClick()
    {
        // Falls back to a parent lookup if Awake and Init left the list unset.
        if (videoList == null)
        {
            videoList = GetComponentInParent<SceneVideoListEnhanced>();
        }
        videoList.PlayVideoFromInfo(videoInfo);
        int index = videoList.GetVideoInfoIndex(videoInfo);
        // The reported position is the cell's dataIndex plus one.
        EventMoreVideosClick EMVC = new EventMoreVideosClick(dataIndex+1);
        App.PlatformServiceSDK.NativeVeeREvent(EMVC.event_name, FastJson.Serialize(EMVC));
    }

    void OnDestroy()
    {
        thumbnail.texture = null;
    }
}
