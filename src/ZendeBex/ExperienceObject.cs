/*
 * Base for one object in an experience scene, read from JSON together with a list of components.
 * DeserilizeMyComponent builds the components; ExpressObject then creates a Unity GameObject of
 * the resolved kind, sets its default transform, expresses every component on it, and leaves it
 * inactive. The kind comes first from the JSON type string, then from the first component asking
 * for a specific owner type, and otherwise defaults to a plain GameObject. Subclasses add their
 * own deserialization step and can replace creation or type resolution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelnoRexNameSpace;
using VeerYeast;

namespace ZendeBex
{
    public abstract class ExperienceObject
    {
        public const string OBJECT_UID_KEY = "ouid";
        [JsonTarget(OBJECT_UID_KEY)]
        public string ObjectUid;

        public const string OBJECT_TYPE_KEY = "type";
        [JsonTarget(OBJECT_TYPE_KEY)]
        public string ObjectType;

        public const string OBJECT_UV_LOCATION_KEY = "location";
        /// <summary>
        /// A 2D coordinate used to place WorldCanvas objects; Location is used for GameObject
        /// objects instead.
        /// </summary>
        [JsonTarget(OBJECT_UV_LOCATION_KEY)]
        public Vector2 UvLocation;

        public const string OBJECT_LOCATION_KEY = "location-world";
        [JsonTarget(OBJECT_LOCATION_KEY)]
        public Vector3 Location;

        public const string SHOW_LABEL_KEY = "showLabel";
        [JsonTarget(SHOW_LABEL_KEY)]
        public bool bShowLabel = false;

        public const string OBJECT_OPACITY = "opacity";
        /// <summary>
        /// -1 marks an opacity absent from the JSON; ExpressObject replaces it with 1, fully
        /// opaque.
        /// </summary>
        [JsonTarget(OBJECT_OPACITY)]
        public float Opacity = -1f;

        public const string AUDIO_CANNOT_BE_PAUSED = "canNotBePaused";
        [JsonTarget(AUDIO_CANNOT_BE_PAUSED)]
        public bool CanNotBePaused = false;

        public ExperienceScene OwnerScene;

        /// <summary>
        /// Resolved by CreateExpressedObject and read by DefaultSetExpressedGameObjectTransform, so
        /// it only has meaning after creation.
        /// </summary>
        public ExpressCompOwnerObjectType ObjType { get; protected set; }

        public GameObject ExpressedGameObject { get; protected set; }

        public List<ExperienceComponent> ComponentList;

        public void DeserilizeMyComponent(JSONObject inComponentsJson)
        {
            // The list is replaced on each call, dropping earlier components, and is non-null even
            // when the JSON is null.
            ComponentList = new List<ExperienceComponent>();
            if (inComponentsJson == null)
            {
                // Returning here also skips DeserilizeMyComponentInternal.
                BelnoRex.LogError("Experience", "scene deserilize components' json is null or not array ...");
                return;
            }
            var compCount = inComponentsJson.Count;
            for (int i = 0; i < compCount; i++)
            {
                // Each entry's "type" field is the component id looked up in
                // ExperienceComponentIds.
                var compType = (string)inComponentsJson[i][OBJECT_TYPE_KEY];
                var compJson = inComponentsJson[i];
                var desComp =
                    ExperienceComponentHelper.DeserializeComp(compType,
                        inComponentsJson[i]);
                // Unknown ids and JSON that fails to deserialize come back as null and are
                // skipped.
                if (desComp == null)
                {
                    continue;
                }
                else
                {
                    desComp.OwnerObject = this;
                    ComponentList.Add(desComp);
                }
            }
            // The subclass step runs after the list is built, so it sees every component that
            // deserialized.
            DeserilizeMyComponentInternal(inComponentsJson);
        }

        public virtual void ExpressObject()
        {
            // Opacity still at the -1 default becomes 1; JSON without "opacity" expresses at 1,
            // while 0.5 stays 0.5.
            if (UnityCoreExtension.FloatEqual(Opacity, -1f, UnityCoreExtension.FLOAT_EPSILON))
            {
                Opacity = 1f;
            }
            if (ExpressedGameObject != null)
            {
                // Expressing again first destroys the previous GameObject; Unity destroys it at
                // the end of the frame, but the reference is cleared at once.
                GameObject.Destroy(ExpressedGameObject);
                ExpressedGameObject = null;
            }
            try
            {
                // Errors during creation are logged and not rethrown.
                CreateExpressedObject();
            }
            catch (Exception e)
            {
                BelnoRex.LogError("Create Expressed Object failed " + e.Message);
            }
            // The default transform is applied before components express, so components that set
            // position or rotation, such as Text3DComp, override it.
            DefaultSetExpressedGameObjectTransform();
            foreach (var expComponent in ComponentList)
            {
                expComponent.ComponentExpress();
            }
            // Components run while the object is active; the object is then left inactive.
            ExpressedGameObject.SetActive(false);
        }

        public virtual void UpdateObject()
        {
        }

        public virtual void UnexpressObject()
        {
            // Only the components are unexpressed; the GameObject is kept.
            foreach (var expComponent in ComponentList)
            {
                expComponent.ComponentUnexpress();
            }
        }

        protected virtual void CreateExpressedObject()
        {
            // GetObjectType reads ComponentList, so DeserilizeMyComponent must have run first.
            ObjType = GetObjectType();
            GameObject expObjGo = null;
            switch (ObjType)
            {
                case ExpressCompOwnerObjectType.Any:
                case ExpressCompOwnerObjectType.GameObject:
                    // Any and GameObject produce a plain object under the experience object root,
                    // named after the object uid.
                    expObjGo = new GameObject("Express_" + ObjectUid);
                    expObjGo.transform.SetParent(MonoSingleton<AppHierarchy>.Instance.ExperienceObjectRoot.transform);

                    break;
                case ExpressCompOwnerObjectType.WorldCanvas:
                    expObjGo = ExperienceUtils.CreateEmptyRectObject("Express_" + ObjectUid,
                        MonoSingleton<AppHierarchy>.Instance.ExperienceWorldCanvasRoot);
                    // Each WorldCanvas object gets its own world-space Canvas that uses the main
                    // camera for UI events.
                    var expObjCanvas = expObjGo.AddComponent<Canvas>();
                    expObjCanvas.renderMode = RenderMode.WorldSpace;
                    expObjCanvas.worldCamera = Camera.main;
                    break;
            }
            ExpressedGameObject = expObjGo;
        }

        protected void DefaultSetExpressedGameObjectTransform()
        {
            switch (ObjType)
            {
                case ExpressCompOwnerObjectType.Any:
                    break;
                case ExpressCompOwnerObjectType.GameObject:
                    ExpressedGameObject.transform.localPosition = Location;
                    ExpressedGameObject.transform.localRotation = Quaternion.identity;
                    break;
                case ExpressCompOwnerObjectType.Canvas:
                    break;
                case ExpressCompOwnerObjectType.WorldCanvas:
                    // The object is placed from its UV location at the default canvas distance and
                    // then turned: LookAt aims its forward axis at the camera, and the 180 degree
                    // turn about local up shows the UI front to the viewer.
                    ExpressedGameObject.transform.localPosition = ExperienceUtils.GetWorldPositionViaCoor2DWrong(UvLocation, ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
                    ExpressedGameObject.transform.LookAt(Camera.main.transform);
                    ExpressedGameObject.transform.Rotate(Vector3.up, 180f, Space.Self);
                    break;
            }
        }

        protected virtual ExpressCompOwnerObjectType GetObjectType()
        {
            // A non-empty web type decides alone; "Image" gives WorldCanvas even if a component
            // asks for Canvas.
            if (!String.IsNullOrEmpty(ObjectType))
            {
                return GetObjectTypeForWeb();
            }

            // Otherwise the first component in list order with a specific type decides:
            // Video360Comp (Any) followed by Text3DComp (WorldCanvas) gives WorldCanvas, and all
            // Any gives GameObject.
            foreach (var component in ComponentList)
            {
                if (component.GetOwnerObjectType() != ExpressCompOwnerObjectType.Any)
                {
                    return component.GetOwnerObjectType();
                }
            }
            return ExpressCompOwnerObjectType.GameObject;
        }

        private ExpressCompOwnerObjectType GetObjectTypeForWeb()
        {
            // Matching is exact and case sensitive; "Background" and any unlisted name both give
            // Any.
            switch (ObjectType)
            {
                case "Hotspot":
                case "Card":
                case "Audio":
                case "Image":
                case "Choice":
                case "Text":
                    return ExpressCompOwnerObjectType.WorldCanvas;
                case "Background":
                    return ExpressCompOwnerObjectType.Any;
                default:
                    break;
            }

            return ExpressCompOwnerObjectType.Any;
        }

        protected abstract void DeserilizeMyComponentInternal(JSONObject inComponentsJson);

        public virtual void SubmitPreloadAsset()
        {
            foreach (var expComponent in ComponentList)
            {
                expComponent.SubmitPreloadAsset();
            }
        }

        public ExperienceComponent GetExperienceComponentById(string compUid)
        {
            // Linear search that returns the first component with the given uid, or null when none
            // matches.
            var compCount = ComponentList.Count;
            for (int i = 0; i < compCount; i++)
            {
                if (ComponentList[i].ComponentUid == compUid)
                {
                    return ComponentList[i];
                }
            }
            return null;
        }
    }
}
