/*
 * Fills a set of bound UI texts and an avatar image from one ContentInfo. Express stores the
 * content, bumps a call counter and then runs one filler per field. Each filler wraps its own
 * reads in try/catch and writes an empty value on failure, so a missing nested value blanks only
 * that field and the other fields are still filled. The avatar loads asynchronously and uses the
 * counter to drop replies that arrive after a newer Express call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentDetailView : MonoBehaviour
{
    [Header("Common")]
    [ObjectBinder("bind_content_title_text")]
    [HideInInspector] public Text TitleText;

    [ObjectBinder("bind_content_info_text")]
    [HideInInspector] public Text InfoText;
    
    [ObjectBinder("bind_content_tag_text")]
    [HideInInspector] public Text TagText;
    
    [ObjectBinder("bind_content_upload_date_text")]
    [HideInInspector] public Text UploadDateText;
    
    [ObjectBinder("bind_content_view_count_text")]
    [HideInInspector] public Text ViewCountText;
    
    [ObjectBinder("bind_creator_name_text")]
    [HideInInspector] public Text CreatorNameText;
        
    [ObjectBinder("bind_creator_avatar_image")]
    [HideInInspector] public RawImage CreatorAvatarImage;

    [Header("Video")]
    [ObjectBinder("bind_video_duration_text")]
    [HideInInspector] public Text VideoDurationText;
    
    /// <summary>
    /// Counts Express calls; the avatar callback compares its captured copy with this value to tell
    /// whether its reply is still current.
    /// </summary>
    private int _ExpressIndex = int.MinValue;
    private int _GetUserAvatarReqIndex = int.MinValue;
    
    public ContentInfo CurrentContent { get; private set; }
    
    public void Express(ContentInfo contentInfo)
    {
        _ExpressIndex++;
        CurrentContent = contentInfo;
        // A null input is only logged: the fillers still run, and each one that reads a member of
        // the null value throws inside its try and blanks its field.
        if (contentInfo == null)
        {
            BelnoRex.LogWarning(" ContentDetailView express but content info is null ...");
        }
        
        ExpressContentName(contentInfo);
        ExpressContentInfo(contentInfo);
        ExpressContentUploadDelta(contentInfo);
        ExpressContentViewCount(contentInfo);
        ExpressContentTags(contentInfo);
        
        ExpressCreatorName(contentInfo);
        ExpressCreatorAvatar(contentInfo);

        ExpressVideoDuration(contentInfo);
    }

    void ExpressContentName(ContentInfo contentInfo)
    {
        try
        {
            TitleText.text = contentInfo.Name;
        }
        catch
        {
            TitleText.text = string.Empty;
        }
    }
    
    void ExpressContentInfo(ContentInfo contentInfo)
    {
        try
        {
            InfoText.text = contentInfo.Info;
        }
        catch
        {
            InfoText.text = string.Empty;
        }
    }

    void ExpressContentUploadDelta(ContentInfo contentInfo)
    {
        try
        {
            UploadDateText.text = SpecialConvertUtils.DeltaDateString(contentInfo.TimeDeltaCreatedAt);
        }
        catch
        {
            UploadDateText.text = string.Empty;
        }
    }

    void ExpressContentViewCount(ContentInfo contentInfo)
    {
        try
        {
            ViewCountText.text = VcamUtils.DisplayCount(contentInfo.ViewCount);
        }
        catch
        {
            ViewCountText.text = string.Empty;
        }
    }

    void ExpressContentTags(ContentInfo contentInfo)
    {
        try
        {
            // Each tag becomes "#name " with a trailing space, and underscores are then escaped
            // with a backslash; tags "a_b" and "c" give "#a\_b #c ", and no tags give an empty
            // string.
            var tag = string.Empty;
            var tags = contentInfo.Tags;
            if (tags != null)
            {
                for (var idx = 0;  idx < tags.Count; idx++)
                {
                    tag += "#" + tags[idx].name + " ";
                }
            }
            tag = tag.Replace("_", "\\_");
            TagText.text = tag;
        }
        catch
        {
            TagText.text = string.Empty;
        }
    }

    void ExpressCreatorName(ContentInfo contentInfo)
    {
        try
        {
            CreatorNameText.text = contentInfo.User.profile.name;
        }
        catch
        {
            CreatorNameText.text = string.Empty;
        }
    }

    private void ExpressCreatorAvatar(ContentInfo contentInfo)
    {
        // Captures this call's counter value, so an avatar that arrives after a later Express call
        // is ignored rather than overwriting the newer creator's image.
        var reqIndex = _GetUserAvatarReqIndex = _ExpressIndex;
        try
        {
            UserInfoUtils.GetUserAvatarAsync(contentInfo.User, (s) =>
            {
                if (reqIndex != _ExpressIndex)
                {
                    return;
                }
                // A null result leaves the current texture and color as they are.
                if (s != null)
                {
                    CreatorAvatarImage.texture = s.texture;
                    CreatorAvatarImage.color = Color.white;
                }
            }, true);
        }
        catch
        {
            // Failures raised before the async call starts, such as a null content, clear the
            // texture and make the image transparent.
            CreatorAvatarImage.texture = null;
            CreatorAvatarImage.color = ColorUtils.WhiteTransparent;
        }
    }
    
    /// <summary>
    /// display video total duration
    /// </summary>
    private void ExpressVideoDuration(ContentInfo contentInfo)
    {        
        // A view without a duration text skips this field entirely.
        if (VideoDurationText == null)
        {
            return;
        }
        try
        {
            if (ContentUtils.GetEntityType(contentInfo) == EEntityType.Video)
            {
                // The duration is scaled by 1000 and floored to whole milliseconds before
                // formatting, so 2.5 becomes 2500.
                VideoDurationText.text = FriendlyConvertUtils.MillisecondsToMSString(
                    Mathf.FloorToInt(ContentUtils.EntityAsVideoInfo(contentInfo).duration * 1000));
            }
        }
        catch
        {
            VideoDurationText.text = string.Empty;
        }
    }
}
