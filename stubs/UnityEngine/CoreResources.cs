// Stand-in for Unity's UnityEngine.Resources (the engine is not rebuilt): loads from a Resources folder on disk.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Files under the folder that ZENDEBEX_RESOURCES_PATH chooses (default: ./Resources), named without extension:
    // png/jpg give a Texture2D (or a Sprite when asked), any other file a TextAsset.
    // Game objects come only from prefabs a program registers with RegisterPrefab.
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> _Prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> _Loaded = new Dictionary<string, Object>();

        internal static string RootPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("ZENDEBEX_RESOURCES_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "Resources") : p;
            }
        }

        // The prefab leaves the scene, as a prefab asset is not in it: it gets no messages and Find doesn't see it.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            lock (_Prefabs) _Prefabs[Normalize(path)] = prefab;
            prefab.MakeAsset();
        }

        // Destroys the registered prefabs and forgets loaded assets (PlayerLoop.Reset).
        internal static void ResetState()
        {
            lock (_Prefabs)
            {
                foreach (GameObject prefab in _Prefabs.Values)
                {
                    Object.DestroyImmediate(prefab);
                }
                _Prefabs.Clear();
            }
            lock (_Loaded) _Loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = Normalize(path);
            GameObject prefab;
            lock (_Prefabs) _Prefabs.TryGetValue(key, out prefab);
            if (prefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            }
            string file = FindFile(key);
            if (file == null) return null;
            string cacheKey = file + "|" + systemTypeInstance.FullName;
            Object cached;
            lock (_Loaded)
            {
                if (_Loaded.TryGetValue(cacheKey, out cached) && cached != null) return cached;
            }
            Object asset = LoadFile(file, systemTypeInstance);
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            lock (_Loaded) _Loaded[cacheKey] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded in this stub, unlike Unity, which frees the assets no longer
            // referenced.
            return new AsyncOperation();
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        private static string FindFile(string key)
        {
            string full = Path.Combine(RootPath, key);
            string dir = Path.GetDirectoryName(full);
            string baseName = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string[] candidates = Directory.GetFiles(dir, baseName + ".*");
            Array.Sort(candidates, StringComparer.Ordinal);
            foreach (string c in candidates)
            {
                if (c.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (Path.GetFileNameWithoutExtension(c) == baseName) return c;
            }
            return File.Exists(full) ? full : null;
        }

        private static bool IsImage(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
        }

        private static Object LoadFile(string file, Type type)
        {
            byte[] bytes = File.ReadAllBytes(file);
            if (IsImage(file))
            {
                if (!type.IsAssignableFrom(typeof(Texture2D)) && !type.IsAssignableFrom(typeof(Sprite))) return null;
                Texture2D tex = new Texture2D(2, 2);
                if (!tex.LoadImage(bytes)) return null;
                tex.name = Path.GetFileNameWithoutExtension(file);
                if (type == typeof(Sprite))
                {
                    return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                return tex;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(bytes);
        }
    }
}
