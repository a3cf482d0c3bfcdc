// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        /// <summary>
        /// Only an internal byte constructor here; Unity's TextAsset has public constructors,
        /// including one taking a string, so game code cannot create text assets in this stub.
        /// </summary>
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public byte[] bytes => m_Bytes;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    // Reads Assets/Resources under Host.RootPath. Prefabs are text files (see Prefabs); images become
    // Texture2D or Sprite as asked; text files become TextAsset. Loaded assets are cached like Unity's.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(Host.RootPath, "Assets", "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, stem + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                Object o = Path.GetFileNameWithoutExtension(f) == stem ? LoadFile(f, type) : null;
                if (o != null) return o;
            }
            return null;
        }

        // Done at once; a coroutine waiting on it goes on in the next frame.
        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { m_Asset = Load(path, typeof(T)), isDone = true };

        // A folder gives every asset in it (images as sprites); otherwise the asset at the path.
        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                var list = new List<Object>();
                foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    Object o = LoadFile(f, IsImage(f) ? typeof(Sprite) : typeof(Object));
                    if (o != null) list.Add(o);
                }
                return list.ToArray();
            }
            Object one = Load(path);
            return one == null ? new Object[0] : new[] { one };
        }

        /// <summary>
        /// Unloads nothing in this stub, unlike Unity: s_Cache keeps every loaded asset, and the
        /// returned operation is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static bool IsImage(string f) => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase);

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            // Any .png or .jpg becomes a Sprite whenever a Sprite is asked for, while Unity gives
            // one only when the texture was imported as a sprite; files with other extensions
            // never load here.
            Type kind = ext switch
            {
                ".prefab" => typeof(GameObject),
                ".png" or ".jpg" => type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D),
                ".txt" or ".bytes" or ".json" or ".xml" => typeof(TextAsset),
                _ => null,
            };
            if (kind == null || !type.IsAssignableFrom(kind)) return null;
            string key = kind.Name + "|" + Path.GetFullPath(file);
            if (s_Cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (kind == typeof(GameObject)) asset = Prefabs.Read(file);
            else if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllBytes(file));
            else
            {
                var tex = Texture2D.FromBytes(File.ReadAllBytes(file));
                tex.name = name;
                asset = kind == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            asset.name = name;
            return s_Cache[key] = asset;
        }
    }

    // The text prefab format: '#' starts a comment line; "@ A, B" lists the root's components; every
    // other line is a child object "Name: A, B" (or just "Name"), two spaces of indent per depth
    // below the root. An empty file is one empty GameObject.
    internal static class Prefabs
    {
        internal static GameObject Read(string file)
        {
            bool saved = Engine.s_CreatingAssets;
            Engine.s_CreatingAssets = true;
            try
            {
                var root = new GameObject(Path.GetFileNameWithoutExtension(file));
                var stack = new List<GameObject> { root };
                int lineNo = 0;
                foreach (string raw in File.ReadAllLines(file))
                {
                    lineNo++;
                    string line = raw.TrimEnd();
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    int indent = line.Length - line.TrimStart(' ').Length;
                    string body = line.Trim();
                    if (body.StartsWith("@"))
                    {
                        if (indent != 0) throw new FormatException($"{file}:{lineNo}: '@' lines belong at indent 0");
                        AddComponents(root, body.Substring(1), file, lineNo);
                        continue;
                    }
                    int depth = indent / 2 + 1;
                    if (indent % 2 != 0 || depth > stack.Count)
                        throw new FormatException($"{file}:{lineNo}: bad indent");
                    int colon = body.IndexOf(':');
                    var go = new GameObject(colon < 0 ? body : body.Substring(0, colon).Trim());
                    go.transform.SetParent(stack[depth - 1].transform, false);
                    if (colon >= 0) AddComponents(go, body.Substring(colon + 1), file, lineNo);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                }
                return root;
            }
            finally { Engine.s_CreatingAssets = saved; }
        }

        static void AddComponents(GameObject go, string list, string file, int lineNo)
        {
            foreach (string part in list.Split(','))
            {
                string n = part.Trim();
                if (n.Length == 0) continue;
                Type t = FindType(n);
                if (t == null) throw new FormatException($"{file}:{lineNo}: unknown component '{n}'");
                Cloner.FillSaved(go.AddComponent(t));
            }
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static Type FindType(string n)
        {
            if (s_Types.TryGetValue(n, out Type found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.Name == n || t.FullName == n))
                        return s_Types[n] = t;
            }
            return null;
        }
    }
}
