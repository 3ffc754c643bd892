/*
 * Static helpers for Unity UI that load and instantiate Resources prefabs with reset local
 * transforms, create empty RectTransform nodes, and build DOTween tweens that snap a value to its
 * start and then animate it to its end. It also wires controls by naming convention. Every child
 * Button, inactive ones included, is matched by reflection to parameterless methods named "Sta"
 * plus the button name. Every child Text whose name starts with "lt_" gets its text from
 * LocalizationModule, using that name as the key.
 */
using System;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public static class ExpressUIUtils
{
    /// <summary>
    /// Returns the main camera's rotation, so an object given this rotation faces the same way as
    /// the camera; Camera.main must exist or this throws.
    /// </summary>
    public static Quaternion BillboardRotation
    {
        get { return UnityEngine.Camera.main.transform.rotation; }
    }

    /// <summary>
    /// Logs and returns null when nothing loads from the path, so callers must check for null.
    /// </summary>
    public static GameObject LoadGameObjectPrefab(string prefabPath)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        if (prefab == null)
        {
            BelnoRex.LogError(" LoadGameObjectPrefab can not load prefab from path : " + prefabPath);
            return prefab;
        }
        return prefab;
    }

    /// <summary>
    /// 创建空的UI节点
    /// </summary>
    public static GameObject CreateEmptyUIGameObject(string name, RectTransform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.GetAddComponent<RectTransform>().sizeDelta = Vector2.zero;
        return go;
    }

    /// <summary>
    /// 创建Prefab
    /// </summary>
    public static GameObject CreatePrefab(string name, string prefabPath, Transform parent)
    {
        GameObject prefab = LoadGameObjectPrefab(prefabPath);
        if (prefab == null)
        {
            return null;
        }
        GameObject go = GameObject.Instantiate<GameObject>(prefab, parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.name = name;
        return go;
    }

    /// <summary>
    /// 用于设置UIView透明度
    /// </summary>
    public static TweenWarpper DefaultViewAlphaTween(UIRootPanel view, float start, float end, float time = 0.3f)
    {
        // Setting the start value first makes the tween run from start to end, whatever alpha the
        // view had before.
        view.Alpha = start;
        return TweenWarpper.Create(DOTween.To(
            getter: () =>
            {
                return view.Alpha;
            },
            setter: (float f) =>
            {
                view.Alpha = f;
            },
            endValue: end,
            duration: time));
    }

    public static TweenWarpper DefaultViewAlphaTween(ExpressUI.ExpressView view,float start, float end, float time = 0.3f)
    {
        // Same pattern as the UIRootPanel overload, here for an ExpressView.
        view.Alpha = start;
        return TweenWarpper.Create(DOTween.To(
            getter: () =>
            {
                return view.Alpha;
            },
            setter: (float f) =>
            {
                view.Alpha = f;
            },
            endValue: end,
            duration: time));
    }

    /// <summary>
    /// 用于切换Group内GraphicColor
    /// </summary>
    public static TweenWarpper DefaultGraphicColorTween(Graphic graphic, Color start, Color end, float time = 0.3f)
    {
        graphic.color = start;
        return TweenWarpper.Create(DOTween.To(
            getter: () =>
            {
                return graphic.color;
            },
            setter: (Color c) =>
            {
                graphic.color = c;
            },
            endValue: end,
            duration: time));
    }

    public static TweenWarpper DefaultScaleTween(Transform trans, Vector3 start, Vector3 end, float time = 0.3f)
    {
        trans.localScale = start;
        return TweenWarpper.Create(DOTween.To(
            getter: () =>
            {
                return trans.localScale;
            },
            setter: (Vector3 v) =>
            {
                trans.localScale = v;
            },
            endValue: end,
            duration: time));
    }

    /// <summary>
    /// The true argument includes inactive buttons, so hidden panels are wired too.
    /// </summary>
    public static void MonoBehaviourBtnsBindFunction(MonoBehaviour sourceMonoBehaviour, bool bDeclaredOnly = true)
    {
        var btns = sourceMonoBehaviour.GetComponentsInChildren<Button>(true);
        int count = btns.Length;

        for (int i = 0; i < count; i++)
        {
            var btn = btns[i];
            StaticBtnBindFunctionByName(btn, sourceMonoBehaviour, bDeclaredOnly);
        }
    }

    public static bool StaticBtnBindFunctionByName(Button btn, object functionSource, bool bDeclaredOnly = true)
    {
        var btnName = btn.name;
        // Replace removes every "bind_" in the name, not just a leading one, before the prefix
        // test.
        btnName = btnName.Replace("bind_", string.Empty);

        //预留按钮命名的别的功能，如音效
        if (!btnName.StartsWith("Btn_"))
            return false;

        if (ButtonBindCommonFunction(btn))
        {
            return true;
        }
        //Note:静态按钮函数的名称一定要以Sta开始
        var handlerName = "Sta" + btnName;
        // Private and public instance methods are searched; DeclaredOnly then drops inherited
        // ones, so handlers in a base class are found only when bDeclaredOnly is false.
        BindingFlags findParam = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        if (bDeclaredOnly)
        {
            findParam = findParam | BindingFlags.DeclaredOnly;
        }
        // Example: "bind_Btn_Close" becomes "Btn_Close" and handlerName "StaBtn_Close";
        // StaBtn_Close goes to onClick, and StaBtn_Close_HoverBegin and StaBtn_Close_HoverEnd go
        // to the hover actions.
        var funcs = functionSource.GetType().GetMethods(findParam);
        bool ret = false;
        foreach (var func in funcs)
        {
            //查找功能函数名包含btnName,这样还要确认下函数名的其它部分
            if (!func.Name.StartsWith(handlerName))
                continue;

            // A method like "StaBtn_CloseAll" passes the prefix filter but matches none of the
            // three exact names, so it is skipped.
            if (func.Name == handlerName)
            {
                btn.onClick.AddListener(() =>
                {
                    // Invoke passes no arguments, so handlers must take no parameters or the call
                    // throws when the button is clicked.
                    func.Invoke(functionSource, null);
                });
                ret = true;
            }
            else if (func.Name == handlerName + "_HoverBegin")
            {
                (btn as ExpressButton).OnHoverBeginAction = () =>
                {
                    func.Invoke(functionSource, null);
                };
                ret = true;
            }
            else if (func.Name == handlerName + "_HoverEnd")
            {
                (btn as ExpressButton).OnHoverEndAction = () =>
                {
                    func.Invoke(functionSource, null);
                };
                ret = true;
            }
        }
        // True if at least one handler was bound.
        return ret;
    }

    static bool ButtonBindCommonFunction(Button InBtn)
    {
        return false;
    }
    
    public static void MonoBehaviourTextLocalization(MonoBehaviour sourceMonoBehaviour)
    {
        var txts = sourceMonoBehaviour.GetComponentsInChildren<Text>(true);
        int count = txts.Length;

        for (int i = 0; i < count; i++)
        {
            var txt = txts[i];
            var txtName = txt.name;
            // As with buttons, the "bind_" text is stripped before the prefix test; the stripped
            // name is the lookup key.
            txtName = txtName.Replace("bind_", string.Empty);
            if (!txtName.StartsWith("lt_"))
                continue;

            string argKey = txtName;
            // The key is also passed as the second argument, alongside the lookup key.
            string result = LocalizationModule.GetLocalizedString(argKey, argKey);
            // Turns the two-character sequence backslash-n from the localized string into a real
            // line break.
            txt.text = result.Replace("\\n", "\n");
        }
    }
}
