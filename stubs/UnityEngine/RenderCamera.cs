// Stand-in for Unity's Camera, Canvas and CanvasGroup (the engine is not rebuilt): plain data holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        private float _Aspect = -1f;

        // Width over height of the render target (the screen when there is no target texture), unless set.
        public float aspect
        {
            get
            {
                if (_Aspect > 0f) return _Aspect;
                if (targetTexture != null) return targetTexture.height > 0 ? (float)targetTexture.width / targetTexture.height : 1f;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set { _Aspect = value; }
        }

        // The first enabled camera tagged "MainCamera", else the first enabled camera (no scene sets tags here).
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera cam in cameras)
                {
                    if (cam.CompareTag("MainCamera")) return cam;
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.isActiveAndEnabled) list.Add(cam);
                }
                return list.ToArray();
            }
        }

        // Draws nothing.
        public void Render() { }

        // Copies the other camera's settings, and its transform and layer, as Unity does.
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            targetTexture = other.targetTexture;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            _Aspect = other._Aspect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
