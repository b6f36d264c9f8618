// Stand-in for Unity's UnityEngine.Resources: prefabs the host defines, and files under Engine.ResourcesFolder.
//
// Stand-in only: Resources.Define(path, build) names a prefab. build runs once, on the first Load, and its objects
// become an inactive asset (no scene, no lifecycle calls); Instantiate of it gives live copies. Other paths are
// read from Engine.ResourcesFolder: a TextAsset from "path.*" (.bytes, .txt, .json, ...), and for art (Sprite,
// Texture2D, AudioClip, ...) a blank placeholder named after the path, whether or not a file exists.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        static readonly string[] s_AudioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Built = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static void Define(string path, Func<GameObject> build)
        {
            s_Prefabs[path] = build;
            s_Built.Remove(path);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool wantsPrefab = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
            Func<GameObject> build;
            if (wantsPrefab && s_Prefabs.TryGetValue(path, out build))
            {
                GameObject prefab = Prefab(path, build);
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Unity's Resources.Load returns null for a missing path without logging anything.
                // This stub also logs a warning, but only when a GameObject or a Component type is
                // asked for.
                Debug.LogWarning("Resources.Load: nothing is defined at \"" + path + "\".");
                return null;
            }
            string key = path + "|" + type.FullName;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset)) return asset;
            asset = LoadFile(path, type);
            if (!ReferenceEquals(asset, null)) s_Loaded[key] = asset;
            return asset;
        }

        static GameObject Prefab(string path, Func<GameObject> build)
        {
            GameObject go;
            if (s_Built.TryGetValue(path, out go)) return go;
            Engine.s_AssetMode++;
            try
            {
                go = build();
            }
            finally
            {
                Engine.s_AssetMode--;
            }
            go.name = Path.GetFileName(path);
            s_Built[path] = go;
            return go;
        }

        static Object LoadFile(string path, Type type)
        {
            string file = FindFile(path);
            string ext = file == null ? null : Path.GetExtension(file).ToLowerInvariant();
            bool isText = ext != null && Array.IndexOf(s_TextExtensions, ext) >= 0;
            if (type == typeof(TextAsset) || (type == typeof(Object) && isText))
                return isText ? new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } : null;
            if (type == typeof(Object))
            {
                if (ext == null) return null;
                if (Array.IndexOf(s_ImageExtensions, ext) >= 0) type = typeof(Texture2D);
                else if (Array.IndexOf(s_AudioExtensions, ext) >= 0) type = typeof(AudioClip);
                else return null;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        // "Data/recipes" -> <ResourcesFolder>/Data/recipes.<any extension>; names match regardless of case.
        static string FindFile(string path)
        {
            string dir = Engine.ResourcesFolder;
            if (dir == null || !Directory.Exists(dir)) return null;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase))
                    return f;
            return null;
        }

        internal static void ResetCache()
        {
            s_Built.Clear();
            s_Loaded.Clear();
        }
    }
}
