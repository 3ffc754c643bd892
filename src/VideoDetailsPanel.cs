/*
 * Fills a details panel with one video's creator, title, description, tags, duration, upload age
 * and view count, then downloads the creator's avatar over HTTP. Init may be called again for
 * another video, so it first cancels the previous avatar request and frees the previous texture.
 * OnAvatarDownloaded, the request's callback, shows the image only when the download succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VideoDetailsPanel : MonoBehaviour
{
    public Text creatorName;
    public TEXDraw videoTitle;
    public TEXDraw videoDescription;
    public TEXDraw videoTags;
    public Text videoDuration;
    public Text uploadDate;
    public Text viewCount;
    public RawImage creatorAvatar;
    private BestHTTP.HTTPRequest avatarreq;
    public VideoDetailsPanel()
    {

    }
    public void Init(VideoInfo videoInfo)
    {
        creatorName.text = videoInfo.user.profile.name;
        videoTitle.text = EmojiData.Instance.ProcessEmojiString(videoInfo.title);
        videoDescription.text = EmojiData.Instance.ProcessEmojiString(videoInfo.info);
        string tag = string.Empty;
        for (int i = 0; i < videoInfo.tags.Count; i++)
        {
            tag = tag + "#" + videoInfo.tags[i].name + " ";
        }
        // Underscores are escaped so the TEX text shows them literally rather than as TeX markup;
        // tags "a_b" and "c" become "#a\_b #c ".
        tag = tag.Replace("_", "\\_");
        videoTags.text = tag;
        // Duration is read as seconds and floored to milliseconds, so 12.3456 becomes 12345.
        videoDuration.text = FriendlyConvertUtils.MillisecondsToMSString(Mathf.FloorToInt(videoInfo.duration * 1000));
        uploadDate.text = SpecialConvertUtils.DeltaDateString(videoInfo.time_delta_created_at);
        viewCount.text = Utility.DisplayCount(videoInfo.view_count);
        // Cancels a still-pending download so an earlier video's avatar cannot arrive after this
        // one's.
        if (avatarreq != null)
        {
            if (avatarreq.State != BestHTTP.HTTPRequestStates.Finished)
            {
                avatarreq.Abort();
            }
            avatarreq.Dispose();
            avatarreq = null;
        }
        // The texture is destroyed before a new one is requested, and the image stays transparent
        // until the download completes.
        if (creatorAvatar.texture != null)
        {
            DestroyImmediate(creatorAvatar.texture);
            creatorAvatar.color = Utility.whiteTransparent;
        }
        // The small avatar is preferred; if both URLs are empty, no request is made and the image
        // stays hidden.
        if (!string.IsNullOrEmpty(videoInfo.user.profile.avatar_url_small))
        {
            avatarreq = new BestHTTP.HTTPRequest(new System.Uri(videoInfo.user.profile.avatar_url_small), OnAvatarDownloaded);
            avatarreq.Send();
        }
        else if (!string.IsNullOrEmpty(videoInfo.user.profile.avatar_url))
        {
            avatarreq = new BestHTTP.HTTPRequest(new System.Uri(videoInfo.user.profile.avatar_url), OnAvatarDownloaded);
            avatarreq.Send();
        }
    }
    private void OnAvatarDownloaded(BestHTTP.HTTPRequest req, BestHTTP.HTTPResponse res)
    {
        // Aborted, timed-out or failed requests stop here and keep the transparent placeholder.
        if (req.State != BestHTTP.HTTPRequestStates.Finished)
        {
            return;
        }
        if (res == null || res.DataAsTexture2D == null)
        {
            return;
        }

        creatorAvatar.texture = res.DataAsTexture2D;
        creatorAvatar.color = Color.white;
    }
}
