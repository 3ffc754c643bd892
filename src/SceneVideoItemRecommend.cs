/*
 * Recommended-video tile driven by gaze. Looking at the background for 0.2 seconds reveals the
 * title and play button, and looking away hides them again. Init loads the title and a placeholder
 * and prepares a thumbnail download only when a URL is present. Show sends that download and
 * resets the overlay to hidden. Hide makes the tile invisible, aborts pending requests and reports
 * to its delegate. A click plays the video through the owning SceneVideoList and reports a click
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using BestHTTP;

public class SceneVideoItemRecommend : SceneVideoItemBase
{
    public GazeActionUIButton gazeBG;
    public Text title;
    public RawImage thumbnail;
    public Button playButton;

    private TweenBtnSize sizeTween;
    private TweenBtnOffset sizeOffset;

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
        // gazeBG must be assigned before Awake runs, because its components and gaze events are
        // accessed here.
        canvasGroup = GetComponent<CanvasGroup>();

        sizeTween = gazeBG.GetComponent<TweenBtnSize>();
        time = 0.2f;

        // The gaze handlers stay subscribed for the life of this component. The title and play
        // button start hidden until a gaze lasts long enough.
        gazeBG.onGazeStart += OnGazeStart;
        gazeBG.onGazeExit += OnGazeExit;
        if (playButton != null)
        {
            playButton.gameObject.SetActive(false);
        }
        if (title != null)
        {
            title.gameObject.SetActive(false);
        }
    }

    void OnGazeStart()
    {
        // Clearing exited lets the delayed reveal in DoGazeShow proceed unless an exit arrives
        // first.
        exited = false;
        StartCoroutine(DoGazeShow());
    }

    void OnGazeExit()
    {
        if (playButton != null)
        {
            playButton.gameObject.SetActive(false);
        }
        if (title != null)
        {
            title.gameObject.SetActive(false);
        }
        exited = true;
    }

    IEnumerator DoGazeShow()
    {
        // The overlay appears only if no gaze exit, and no Show, set exited during this 0.2-second
        // wait.
        yield return new WaitForSeconds(time);
        if (!exited)
        {
            if (playButton != null)
            {
                playButton.gameObject.SetActive(true);
            }
            if (title != null)
            {
                title.gameObject.SetActive(true);
            }
        }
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
                if (thumbnail.texture != null &&
                    thumbnail.texture != AppHierarchy.Instance.PlaceholderTexture)
                {
                    Object.DestroyImmediate(thumbnail.texture);
                }
                thumbnail.texture = AppHierarchy.Instance.PlaceholderTexture;

                // An empty or missing URL is logged and no request is created, so the placeholder
                // stays and Show has nothing to send.
                if (string.IsNullOrEmpty(videoInfo.thumbnail["url_normal_medium"]))
                {
                    UnityEngine.Debug.Log("Thumbnail URL is Empty");
                }
                else
                {
                    thumbReq = new HTTPRequest(new System.Uri(videoInfo.thumbnail["url_normal_medium"]),
                        OnThumbDownloadFinished);
                }
            }
        }

        // The list is stored even when videoInfo is null, and PlayVideoClick relies on it.
        videoList = list;
    }

    public override VideoInfo GetVideoInfo()
    {
        return info;
    }

    public override float Show(SceneVideoItemShowDelegate showDelegate)
    {
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1f;
        // Sends the request that Init prepared, if one exists and has not been cleared.
        if (thumbReq != null)
        {
            thumbReq.Send();
        }
        if (creatorReq != null)
        {
            creatorReq.Send();
        }
        if (playButton != null)
        {
            playButton.gameObject.SetActive(false);
        }
        if (title != null)
        {
            title.gameObject.SetActive(false);
        }
        // Setting exited hides the overlay and cancels the effect of any DoGazeShow still waiting,
        // so a freshly shown tile starts without the title and button.
        exited = true;

        onShowDelegate = showDelegate;
        if (onShowDelegate != null)
        {
            onShowDelegate(this);
        }
        return 0f;
    }

    public override float Hide(SceneVideoItemHideDelegate hideDelegate)
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0f;
        onHideDelegate = hideDelegate;
        // Does the same cleanup as OnHideTweenFinished, but inline: any request still held is
        // aborted and cleared before the delegate is called.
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
        return 0f;
    }

    private void OnShowTweenFinished()
    {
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

    private void OnThumbDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
        // Responses from requests that did not finish, such as aborted, timed-out or failed ones,
        // are ignored and leave the placeholder.
        if (req.State != HTTPRequestStates.Finished)
        {
            return;
        }

        if (res.StatusCode == 200)
        {
            Texture2D texture = res.DataAsTexture2D;
            thumbnail.texture = texture;
            // The color ends fully opaque white, so the downloaded image appears at once without a
            // fade.
            thumbnail.color = new Color(1f, 1f, 1f, 0f);
            thumbnail.color = Color.white;
            res.Dispose();
            thumbReq.Dispose();
            thumbReq = null;
        }
    }

    private void OnCreatorImageDownloadFinished(HTTPRequest req, HTTPResponse res)
    {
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
