// Stand-in for UnityEngine's Resources (the Unity engine cannot run here): loads the plain text views under EngineHost.ResourcesPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Load("a/b") reads ResourcesPath/a/b.prefab (a view, see README) into a prefab asset:
    /// a GameObject outside the scene (no lifecycle, not found by Find) that Instantiate copies.
    /// Another file a/b.EXT makes an asset of the asked type (or of the engine type named EXT,
    /// e.g. .spriteatlas → SpriteAtlas) through that type's static reader (see MakeAsset).
    /// Loaded assets are cached until EngineHost.Reset or a change of ResourcesPath.</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        static readonly HashSet<string> s_Loading = new HashSet<string>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type want = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim().TrimStart('/');
            string root = EngineHost.ResourcesPath;
            string basePath = Path.Combine(root, path);

            string prefabFile = basePath + ".prefab";
            if (File.Exists(prefabFile) && (want.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(want) || want.IsInterface))
            {
                GameObject go = LoadView(path, prefabFile);
                if (go == null) return null;
                if (want.IsAssignableFrom(typeof(GameObject))) return go;
                return go.GetComponent(want);
            }

            string dir = Path.GetDirectoryName(basePath);
            string file = Path.GetFileName(basePath);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, file + ".*").OrderBy(x => x, StringComparer.Ordinal))
            {
                string ext = Path.GetExtension(f).TrimStart('.');
                if (Path.GetFileNameWithoutExtension(f) != file) continue;
                if (ext == "prefab" || ext == "meta") continue;
                Type assetType = want;
                if (assetType == typeof(Object) || assetType.IsAbstract) assetType = FindAssetType(ext) ?? assetType;
                if (assetType == typeof(Object) || assetType.IsAbstract || typeof(Component).IsAssignableFrom(assetType) || assetType == typeof(GameObject)) continue;
                string key = path + "|" + assetType.FullName;
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
                Object asset = MakeAsset(assetType, file, path, f);
                if (asset != null) s_Cache[key] = asset;
                return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(EngineHost.ResourcesPath, (path ?? "").Replace('\\', '/').Trim('/'));
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(EngineHost.ResourcesPath, f).Replace('\\', '/');
                string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                T a = Load<T>(noExt);
                if (a != null && !list.Contains(a)) list.Add(a);
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static void UnloadAsset(Object assetToUnload) { }

        static GameObject LoadView(string path, string file)
        {
            string key = path + "|prefab";
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return (GameObject)cached;
            if (!s_Loading.Add(key))
            {
                Debug.LogError("Resources.Load: view " + path + " refers to itself");
                return null;
            }
            try
            {
                GameObject go = ViewLoader.Load(file);
                if (go != null) s_Cache[key] = go;
                return go;
            }
            finally
            {
                s_Loading.Remove(key);
            }
        }

        static Type FindAssetType(string ext)
        {
            foreach (Type t in typeof(Object).Assembly.GetTypes())
            {
                if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && string.Equals(t.Name, ext, StringComparison.OrdinalIgnoreCase)) return t;
            }
            return null;
        }

        /// <summary>Asks the asset type to read its file: a static FromResourceFile(string name, string filePath),
        /// LoadResource(string resourcesPath) or FromFile(string filePath), any visibility; else a blank one by name.</summary>
        static Object MakeAsset(Type t, string name, string path, string filePath)
        {
            const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo m = t.GetMethod("FromResourceFile", Any, null, new Type[] { typeof(string), typeof(string) }, null);
            object[] args = new object[] { name, filePath };
            if (m == null)
            {
                m = t.GetMethod("LoadResource", Any, null, new Type[] { typeof(string) }, null);
                args = new object[] { path };
            }
            if (m == null)
            {
                m = t.GetMethod("FromFile", Any, null, new Type[] { typeof(string) }, null);
                args = new object[] { filePath };
            }
            try
            {
                if (m != null) return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null) as Object;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
            Object o = Serialization.NewInstance(t) as Object;
            if (o != null) o.name = name;
            return o;
        }

        /// <summary>A blank asset of that type and name (one per type and name), as views name art.</summary>
        internal static Object Placeholder(Type t, string name)
        {
            string key = t.FullName + "|" + name;
            Object o;
            if (s_Placeholders.TryGetValue(key, out o) && o != null) return o;
            Type concrete = t;
            if (concrete.IsAbstract)
            {
                concrete = t.Assembly.GetTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract);
                if (concrete == null) return null;
            }
            o = Serialization.NewInstance(concrete) as Object;
            if (o == null) return null;
            o.name = name;
            s_Placeholders[key] = o;
            return o;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Placeholders.Clear();
        }
    }
}
