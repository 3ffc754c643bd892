/*
 * Builds UI hierarchies in code. Every Bind method goes through BindEmptyObject, which creates a
 * named GameObject, optionally with extra component types, and parents it. BindEmptyRect then gets
 * or adds a RectTransform and zeroes its size. The remaining methods get or add one graphic or
 * Canvas component on that object, give it defaults and return it for further setup. The two Apply
 * methods pass a style object to ColorStyle or TextStyle and return the same component for
 * chaining.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UGUICodeBuilder
{
    public static class UGUIBuilderFunc
    {
        // Style
        public static Graphic ApplyColorStyle(this Graphic graphic, ColorStyleInfo colorStyleInfo)
        {
            ColorStyle.ApplyColorStyle(graphic, colorStyleInfo);
            return graphic;
        }

        public static ExpressText ApplyTextStyle(this ExpressText text, TextStyleInfo textStyleInfo)
        {
            TextStyle.ApplyTextStyle(text, textStyleInfo);
            return text;
        }

        // UI
        public static ExpressText BindExpressText(this GameObject parent, string name, Type[] componentTypes = null)
        {
            // Text defaults: no raycast target and overflow in both directions, so the placeholder
            // is never clipped by the zero-sized rect, with centered alignment.
            ExpressText text = UnityCoreExtension.GetAddComponent<ExpressText>(BindEmptyRect(parent, name, componentTypes).gameObject);
            text.raycastTarget = false;
            text.text = "builder_empty_express_text";
            text.horizontalOverflow = HorizontalWrapMode.Overflow;
            text.verticalOverflow = VerticalWrapMode.Overflow;
            text.alignment = TextAnchor.MiddleCenter;
            return text;
        }

        public static RawImage BindRawImage(this GameObject parent, string name, Type[] componentTypes = null)
        {
            RawImage empty = UnityCoreExtension.GetAddComponent<RawImage>(BindEmptyRect(parent, name, componentTypes).gameObject);
            empty.raycastTarget = false;
            return empty;
        }

        public static Image BindImage(this GameObject parent, string name, Type[] componentTypes = null)
        {
            Image empty = UnityCoreExtension.GetAddComponent<Image>(BindEmptyRect(parent, name, componentTypes).gameObject);
            // Images start with raycastTarget off, so they are display-only until a caller enables
            // it.
            empty.raycastTarget = false;
            return empty;
        }

        public static Empty4Raycast BindEmptyForRaycast(this GameObject parent, string name, Type[] componentTypes = null)
        {
            Empty4Raycast empty = UnityCoreExtension.GetAddComponent<Empty4Raycast>(BindEmptyRect(parent, name, componentTypes).gameObject);
            // The one builder that turns raycasting on, so its object can receive pointer events.
            empty.raycastTarget = true;
            return empty;
        }

        public static Canvas BindEmptyCanvas(this GameObject parent, string name, Type[] componentTypes = null)
        {
            return UnityCoreExtension.GetAddComponent<Canvas>(BindEmptyRect(parent, name, componentTypes).gameObject);
        }

        public static RectTransform BindEmptyRect(this GameObject parent, string name, Type[] componentTypes = null)
        {
            GameObject go = BindEmptyObject(parent, name, componentTypes);
            RectTransform rect = UnityCoreExtension.GetAddComponent<RectTransform>(go);
            // Size starts at zero, so callers must set sizeDelta or stretch anchors.
            rect.sizeDelta = Vector2.zero;
            return rect;
        }

        public static GameObject BindEmptyObject(GameObject parent, string name, Type[] componentTypes = null)
        {
            GameObject go = null;
            // componentTypes, when given, are added when the object is created; null uses the
            // plain constructor.
            if (componentTypes == null)
            {
                go = new GameObject(name);
            }
            else
            {
                go = new GameObject(name, componentTypes);
            }

            // A null parent leaves the object at the scene root.
            if (parent != null)
            {
                // The one-argument SetParent keeps the world position; ResetTransform runs after
                // it.
                go.transform.SetParent(parent.transform);
            }

            go.ResetTransform();
            return go;
        }
    }
}
