/*
 * Shows stacked toasts from a pool of SimpleToast objects. A free toast that matches the current
 * screen orientation is reused; otherwise a new one is cloned from a template. That template is
 * built in code the first time it is needed. Each new toast pushes every busy toast upward by its
 * own height plus a gap, so older messages sit above newer ones.
 */
using DG.Tweening;
using DG.Tweening.Core.Enums;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UGUICodeBuilder;
using VeerYeast;

public static class ToastManager
{
    static List<SimpleToast> _SimpleToastList = new List<SimpleToast>();
    static SimpleToast _SimpleToastTemplate = null;

    static Transform ToastRoot
    {
        get
        {
            // Only LandscapeLeft and Portrait have a root; any other orientation returns null.
            if (RawInputModule.CurrentFrameScreenOrientation == ScreenOrientation.LandscapeLeft)
            {
                return AppHierarchy.Instance.AppExpressUIToastRootLandscape;
            }
            else if (RawInputModule.CurrentFrameScreenOrientation == ScreenOrientation.Portrait)
            {
                return AppHierarchy.Instance.AppExpressUIToastRootPortrait;
            }
            return null;
        }
    }


    public static void ExpressToast(string msg, float duration = float.MinValue)
    {
        SimpleToast toast = GetFressSimpleToast();
        // Runs first so the background is sized before its height is read below.
        toast.ExpressToast(msg, duration);

        float heightOffset = toast.ToastBg.rectTransform.sizeDelta.y;
        for (int i = 0; i < _SimpleToastList.Count; i++)
        {
            if (!_SimpleToastList[i].bIsFree && _SimpleToastList[i] != toast)
            {
                // With a background 70 high, each visible older toast moves up by another 80.
                _SimpleToastList[i].ToastYPosition += heightOffset + 10;
            }
        }
    }

    private static SimpleToast GetFressSimpleToast()
    {
        for (int i = 0; i < _SimpleToastList.Count; i++)
        {
            // The orientation check keeps toasts parented under one orientation's root out of the
            // other.
            if (_SimpleToastList[i].bIsFree && _SimpleToastList[i].bScOrientation == RawInputModule.CurrentFrameScreenOrientation)
            {
                return _SimpleToastList[i];
            }
        }
        return CreateSimpleToast();
    }

    private static SimpleToast CreateSimpleToast()
    {
        // Every clone goes into the pool. The template itself is not in the list, so it is never
        // shown directly.
        SimpleToast toast = GameObject.Instantiate(SimpleToastTemplate.gameObject, ToastRoot).ResetTransform().GetAddComponent<SimpleToast>();
        toast.bScOrientation = RawInputModule.CurrentFrameScreenOrientation;

        _SimpleToastList.Add(toast);
        return toast;
    }

    private static SimpleToast SimpleToastTemplate
    {
        get
        {
            if (_SimpleToastTemplate == null)
            {
                // Built once, under the current root: an overlay canvas with sorting order 400, a
                // sliced background image and a text child.
                ToastRoot.GetAddComponent<RectTransform>();
                Canvas simpleToast_Can = ToastRoot.gameObject.BindEmptyCanvas("simple_toast");
                simpleToast_Can.renderMode = RenderMode.ScreenSpaceOverlay;
                simpleToast_Can.sortingOrder = 400;

                Image simpleToastBg_Img = simpleToast_Can.gameObject.BindImage("simple_toast_bg");
                simpleToastBg_Img.type = Image.Type.Sliced;
                simpleToastBg_Img.sprite = AppHierarchy.Instance.ToastBg;
                simpleToastBg_Img.ApplyColorStyle(ColorStyleRegister.BLACK4);

                ExpressText simpleToastText_Txt = simpleToastBg_Img.gameObject.BindExpressText("simple_toast_text");
                simpleToastText_Txt.ApplyColorStyle(ColorStyleRegister.WHITE);
                simpleToastText_Txt.ApplyTextStyle(TextStyleRegister.STYLE_BODY);

                SimpleToast toast = simpleToast_Can.GetAddComponent<SimpleToast>();
                toast.ToastBg = simpleToastBg_Img;
                toast.ToastText = simpleToastText_Txt;
                toast.bIsFree = true;
                // Left inactive so the template itself is never visible; each clone is activated
                // when ExpressToast shows it.
                toast.gameObject.SetActive(false);

                _SimpleToastTemplate = toast;
            }

            return _SimpleToastTemplate;
        }
    }
}
