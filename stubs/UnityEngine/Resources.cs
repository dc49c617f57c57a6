// Stand-in for the Unity engine (UnityEngine): Resources (text files from the Resources folder; engine art as
// blank placeholders or what the host registered) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // The asset type an untyped load answers with, by the folder the path starts with; prefabs otherwise.
        static readonly string[][] folders =
        {
            new[] { "Audio/", "AudioClip" }, new[] { "Fonts/", "Font" }, new[] { "interface/Materials/", "Material" },
            new[] { "interface/", "Texture2D" }, new[] { "GARLICs", "RuntimeAnimatorController" }, new[] { "Materials/textures/", "Texture2D" }, new[] { "Materials/", "Material" },
        };
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (Host.resources.TryGetValue(path, out o)) return AsType(o, type);
            string text = ReadText(path);
            if (text != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                return new TextAsset { name = Path.GetFileName(path), text = text };
            if (type == null)
            {
                type = typeof(GameObject);
                foreach (string[] f in folders)
                    if (path.StartsWith(f[0], StringComparison.OrdinalIgnoreCase)) { type = Type.GetType("UnityEngine." + f[1]); break; }
            }
            // A path with no file and nothing registered still gives a blank placeholder, cached
            // by type and path, unlike Unity, where Load returns null for an asset that does not
            // exist.
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out o) && o) return o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(Path.GetFileName(path));
                Host.MakeAsset(go);
                o = go;
                if (type != typeof(GameObject)) o = go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
            }
            else
            {
                if (type.IsAbstract || type == typeof(Object)) type = typeof(Texture2D);
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
            }
            placeholders[key] = o;
            return o;
        }
        static Object AsType(Object o, Type type)
        {
            if (type == null || type.IsInstanceOfType(o)) return o;
            return o is GameObject go ? go.GetComponent(type) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            // Only what the host registered is searched, so text files in the Resources folder are
            // not found here, unlike Unity, whose LoadAll returns them too.
            foreach (var pair in Host.resources)
                if ((pair.Key.StartsWith(path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)) && pair.Value is T t) list.Add(t);
            return list.ToArray();
        }
        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }

        static string ReadText(string path)
        {
            string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return File.ReadAllText(f);
            return null;
        }
        internal static void Reset() { placeholders.Clear(); }
    }
}
