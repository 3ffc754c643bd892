/*
 * Holds the current recommended videos and photos and pushes them to registered display lists.
 * UpdatePlaylistManager runs one request at a time: after two frame ends it calls the native
 * platform service and arms a 3-second timeout. Whichever comes first, a reply handler or the
 * timeout, reports through the stored callback. _FetchId and _bArrived keep stale timers and late
 * replies from invoking that callback a second time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veer.Proto;
using Google.ProtocolBuffers;
using Veer.Protobuf.Json;
using Veer.Protobuf.Proto;
using VeerYeast;
using VeerYeast.Interface;
using UnityEngine;
using Veer.Sportsvision;
using Veer.Sportsvision.Common;
using UnityEngine.Events;
using BestHTTP;
using Veer.Sportsvision.UI.Map;

public class PlaylistManager : Singleton<PlaylistManager>
{
    public List<VideoInfo> RecommendVideoList = new List<VideoInfo>();
    public List<ImageInfo> RecommendPhotoList = new List<ImageInfo>();

    private List<IDataList<VideoInfo>> _RecommendVideoLists = new List<IDataList<VideoInfo>>();
    private List<IDataList<ImageInfo>> _RecommendPhotoLists = new List<IDataList<ImageInfo>>();

    public int _CurrentIndex = 0;
    public int _PlaylistIndex = -1;

    HTTPRequest _RecommendRequest;
    VideoInfo _CurrentRecommendVideoInfo;

    /// <summary>
    /// Callback of the pending request; while it is non-null, new requests are refused.
    /// </summary>
    private Action<bool> _UpdateCallback;
    /// <summary>
    /// Set once the pending request has been answered, by a reply or by the timeout, so the other
    /// path does not invoke the callback again.
    /// </summary>
    private bool _bArrived = false;
    private int _FetchId = 0;

    public void InitPlaylistManager()
    {
    }

    public void RegisterRecommendVideoList(IDataList<VideoInfo> list)
    {
        if (list == null)
            return;

        // Duplicates are ignored; a newly registered list is filled at once only when data has
        // already arrived.
        if (!_RecommendVideoLists.Contains(list))
        {
            this._RecommendVideoLists.Add(list);
            if (this.RecommendVideoList.Count > 0)
                list.Open(this.RecommendVideoList);
        }
    }

    public void RegisterRecommendPhotoList(IDataList<ImageInfo> list)
    {
        if (list == null)
            return;

        if (!_RecommendPhotoLists.Contains(list))
        {
            this._RecommendPhotoLists.Add(list);
            if (this.RecommendPhotoList.Count > 0)
                list.Open(this.RecommendPhotoList);
        }
    }

    void UpdateVideoDisplayLists()
    {
        // Iterates backwards so that RemoveAt on a null entry does not shift items not yet
        // visited.
        for (var i = _RecommendVideoLists.Count - 1; i >= 0; i--)
        {
            if (this._RecommendVideoLists[i] != null)
            {
                try
                {
                    // Exceptions are caught per list, so one failing display does not stop the
                    // others from updating.
                    this._RecommendVideoLists[i].Open(this.RecommendVideoList);
                }
                catch (Exception e)
                {
                    BelnoRex.Log(e.Message);
                    BelnoRex.Log(e.StackTrace);
                }

            }
            else
                this._RecommendVideoLists.RemoveAt(i);
        }
    }

    void UpdatePhotoDisplayLists()
    {
        for (var i = _RecommendPhotoLists.Count - 1; i >= 0; i--)
        {
            if (this._RecommendPhotoLists[i] != null)
            {
                this._RecommendPhotoLists[i].Open(this.RecommendPhotoList);
            }
            else
                this._RecommendPhotoLists.RemoveAt(i);
        }
    }

    public void UpdatePlaylistManager(EEntityType mediaType, int uid, Action<bool> callback)
    {
        switch (mediaType)
        {
            case EEntityType.Video:
            case EEntityType.Image:
                if (uid <= 0)
                    callback.Invoke(false);
                else
                {
                    // A second request while one is pending fails at once, and the pending
                    // callback stays in place.
                    if (this._UpdateCallback != null)
                    {
                        callback.Invoke(false);
                        return;
                    }

                    this._bArrived = false;
                    this._UpdateCallback = callback;

                    UpdateRecommendList(mediaType, uid);
                }
                break;
            default:
                callback.Invoke(false);
                break;
        }
    }

    void UpdateRecommendList(EEntityType type, int uid)
    {
        // Captured per request. For example, if request 1 finishes and request 2 starts before
        // request 1's timer fires, that timer compares fetchId 1 with _FetchId 2 and does nothing.
        int fetchId = ++this._FetchId;
        MonoSingleton<App>.Instance.StartCoroutine(
            CoroutineUtils.WaitForFrameOnFrameEnd(
                2,
                () =>
                {
                    // The timeout is armed just before the native call, so the 3 seconds cover the
                    // whole native round trip.
                    MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForSecond(
                        3f,
                        () =>
                        {
                            // Fails the request only if no reply has arrived and no newer request
                            // has replaced it.
                            if (!_bArrived && fetchId == this._FetchId)
                            {
                                if (this._UpdateCallback != null)
                                {
                                    this._UpdateCallback.Invoke(false);
                                    this._UpdateCallback = null;
                                }
                                    
                                this._bArrived = true;
                            }
                        }
                    ));

                    App.PlatformServiceSDK.NativeGetRecommendContentList((int)type, uid);
                }
            )
        );
    }


    public int GetRecommendVideoCount()
    {
        return this.RecommendVideoList.Count;
    }

    public void OnGetRecommendVideoList(string json)
    {
        BelnoRex.Log("Recommend Video List Loaded");
        // An empty reply counts as failure; the callback runs only if the timeout has not already
        // reported.
        if (string.IsNullOrEmpty(json))
        {
            if (this._UpdateCallback != null && !_bArrived)
                this._UpdateCallback.Invoke(false);
            this._bArrived = true;
            this._UpdateCallback = null;
            return;
        }

        JSONObject jsonObj = JSONObject.Create(json, -2, false, false);
        // The reply is accepted only when success is true and a videos field exists; otherwise
        // failure is reported and the current list is left unchanged.
        if (jsonObj != null && jsonObj.HasField("success") && (bool)jsonObj["success"] && jsonObj.HasField("videos"))
        {
            var _ContentList = ContentUtils.ContentListDeserialize(jsonObj["videos"].ToString());
            var videos = _ContentList.Select(content => ContentUtils.EntityAsVideoInfo(content)).ToList();

            // Refilled in place, so it stays the same object earlier passed to each display list's
            // Open.
            this.RecommendVideoList.Clear();
            this.RecommendVideoList.AddRange(videos);

            if (this._UpdateCallback != null && !_bArrived)
            {
                _UpdateCallback.Invoke(true);
            }

            this.UpdateVideoDisplayLists();
        }
        else
        {
            if (this._UpdateCallback != null && !_bArrived)
            {
                _UpdateCallback.Invoke(false);
            }
        }
        // Either outcome ends the pending request, which lets the next UpdatePlaylistManager call
        // proceed.
        this._bArrived = true;
        this._UpdateCallback = null;
    }

    public void OnGetRecommendPhotoList(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            if (this._UpdateCallback != null && !_bArrived)
                this._UpdateCallback.Invoke(false);
            this._bArrived = true;
            this._UpdateCallback = null;
            return;
        }

        JSONObject jsonObj = JSONObject.Create(json, -2, false, false);
        if (jsonObj != null && jsonObj.HasField("success") && (bool)jsonObj["success"] && jsonObj.HasField("photos"))
        {
            var _ContentList = ContentUtils.ContentListDeserialize(jsonObj["photos"].ToString());
            var photos = _ContentList.Select(content => ContentUtils.EntityAsImageInfo(content)).ToList();

            this.RecommendPhotoList.Clear();
            this.RecommendPhotoList.AddRange(photos);

            if (this._UpdateCallback != null && !_bArrived)
            {
                _UpdateCallback.Invoke(true);
            }
            this.UpdatePhotoDisplayLists();
            // Arrival is marked here only on success. On failure the flag is left as it was, but
            // clearing the callback below still stops a later timeout from invoking anything.
            _bArrived = true;
        }
        else
        {
            if (this._UpdateCallback != null && !_bArrived)
            {
                _UpdateCallback.Invoke(false);
            }
        }
        this._UpdateCallback = null;
    }

    public void CleanListsTexture()
    {
        for (int i = 0; i < _RecommendVideoLists.Count; i++)
        {
            _RecommendVideoLists[i].CleanTexture();
        }
        for(int i = 0;i < _RecommendPhotoLists.Count;i++)
        {
            _RecommendPhotoLists[i].CleanTexture();
        }
    }
}
