// Stand-in for Unity's Material, Shader, Renderer, MeshRenderer, MeshFilter, Graphics, GL and Rendering.GraphicsDeviceType (the engine is not rebuilt): data holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _Shaders = new Dictionary<string, Shader>();

        // Any name is found: a Shader with that name is made on first request.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                _Shaders[name] = shader;
            }
            return shader;
        }
    }

    // Named properties are kept in dictionaries and read back.
    public class Material : Object
    {
        private readonly Dictionary<string, float> _Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> _Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null) name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _Floats = new Dictionary<string, float>(source._Floats);
            _Colors = new Dictionary<string, Color>(source._Colors);
            _Textures = new Dictionary<string, Texture>(source._Textures);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) { _Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return _Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value) { _Colors[name] = value; }

        // Unset colours read as white, the usual shader default for "_Color".
        public Color GetColor(string name)
        {
            Color value;
            return _Colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetTexture(string name, Texture value) { _Textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return _Textures.TryGetValue(name, out value) ? value : null;
        }

        // Nothing is drawn and nothing reads the texture placement back, so it is not kept.
        public void SetTextureOffset(string name, Vector2 value) { }

        public void SetTextureScale(string name, Vector2 value) { }
    }

    public class Renderer : Component
    {
        private Material _SharedMaterial;
        private bool _bInstanced;

        public Material sharedMaterial
        {
            get { return _SharedMaterial; }
            set
            {
                _SharedMaterial = value;
                _bInstanced = false;
            }
        }

        // As in Unity, the first access makes a private copy of the shared material.
        public Material material
        {
            get
            {
                if (!_bInstanced && _SharedMaterial != null)
                {
                    Material copy = new Material(_SharedMaterial);
                    copy.name = _SharedMaterial.name + " (Instance)";
                    _SharedMaterial = copy;
                }
                _bInstanced = true;
                return _SharedMaterial;
            }
            set { sharedMaterial = value; _bInstanced = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
    }

    public static class Graphics
    {
        // Nothing is drawn; the destination keeps its contents.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GL
    {
        public static void InvalidateState() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2 = 8,
        OpenGLES3 = 11
    }
}
