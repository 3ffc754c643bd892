/*
 * Drives a gaze-operated page button: the page number label appears only if the gaze stays for
 * `time` seconds, and a click sends the list to the page set by Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(GazeActionUIButton))]
[RequireComponent(typeof(TweenBtnScale))]
public class ScenePageButton : MonoBehaviour {
    public Text pageNumber;

    GazeActionUIButton ga;
    TweenBtnScale tween;
    float time;
    bool gazeexited;

    SceneVideoList videoList;
    int page;

    // Use this for initialization
    void Awake()
    {
        ga = GetComponent<GazeActionUIButton>();
        tween = GetComponent<TweenBtnScale>();
        ga.onGazeStart += OnGazeStart;
        ga.onGazeExit += OnGazeExit;
    }

    void OnGazeStart()
    {
        // Clearing the flag here and checking it after the delay means that leaving early cancels
        // the pending reveal.
        gazeexited = false;
        StartCoroutine(DoGazeStart());
    }

    IEnumerator DoGazeStart()
    {
        yield return new WaitForSeconds(time);
        if (!gazeexited)
        {
            pageNumber.gameObject.SetActive(true);
        }
    }

    void OnGazeExit()
    {
        pageNumber.gameObject.SetActive(false);
        gazeexited = true;
    }

    public void OnClick()
    {
        // Clicks before Init has supplied a list do nothing.
        if(videoList != null)
        {
            videoList.GoToPage(page);
        }
    }

    public void Init(SceneVideoList list, int pageIndex)
    {
        videoList = list;
        page = pageIndex;
        pageNumber.text = page.ToString();
    }

}
