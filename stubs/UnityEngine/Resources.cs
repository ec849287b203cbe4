// Stand-in for UnityEngine's Resources (the Unity engine cannot run here): loads the plain text views under the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.U2D;

namespace UnityEngine
{
    /// <summary>Load("a/b") reads Resources/a/b.prefab (a view, see README) into a prefab asset: a
    /// GameObject outside the scene (no lifecycle, not found by Find) that Instantiate copies; or
    /// Resources/a/b.spriteatlas into a SpriteAtlas. Loaded assets are cached until EngineHost.Reset.</summary>
    public static partial class Resources
    {
        static readonly string s_Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        internal static Object Load(string path, Type want)
        {
            string file = Path.Combine(s_Root, path);
            if (!s_Cache.TryGetValue(path, out Object asset))
            {
                if (File.Exists(file + ".prefab")) asset = ViewLoader.Load(file + ".prefab", path);
                else if (File.Exists(file + ".spriteatlas")) asset = SpriteAtlas.FromResourceFile(Path.GetFileName(path), file + ".spriteatlas");
                if (asset != null) s_Cache[path] = asset;
            }
            GameObject go = asset as GameObject;
            return go == null || want.IsAssignableFrom(typeof(GameObject)) ? asset : go.m_Components.FirstOrDefault(want.IsInstanceOfType);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>A blank asset of that type and name (one per type and name), as views name art.</summary>
        internal static Object Placeholder(Type t, string name)
        {
            string key = t.FullName + "|" + name;
            if (!s_Placeholders.TryGetValue(key, out Object o))
            {
                o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                s_Placeholders[key] = o;
            }
            return o;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Placeholders.Clear();
        }
    }
}
