// Stand-in for UnityEngine.Resources. Load(path) finds, under StandInHost.ResourcesPath:
//   <path>.prefab.json -> a GameObject prefab (see Prefabs.cs), or a component of its root;
//   <path>.xml|.txt|.json|.bytes|.csv -> a TextAsset;
//   anything else (art: models, effects, sounds, textures, materials, animator controllers) -> a blank
//   placeholder of the asked type (a TextAsset that is not there stays null, as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        static readonly string[] s_TextExt = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        internal static void Reset() { lock (s_Cache) s_Cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            lock (s_Cache)
            {
                // one asset per file, whatever type it is asked as; blanks per asked type
                if (s_Cache.TryGetValue((path, null), out var hit) && Object.IsAlive(hit))
                {
                    if (type.IsInstanceOfType(hit)) return hit;
                    if (hit is GameObject hg && typeof(Component).IsAssignableFrom(type)) return hg.GetComponent(type);
                }
                if (s_Cache.TryGetValue((path, type), out hit) && Object.IsAlive(hit)) return hit;
                var o = LoadUncached(path, type, out bool fromFile);
                if (o != null) s_Cache[(path, fromFile ? null : type)] = o is Component c && fromFile ? c.gameObject : o;
                return o;
            }
        }

        internal static string FindFile(string path, params string[] exts)
        {
            string root = StandInHost.ResourcesPath;
            if (root == null) return null;
            foreach (var ext in exts)
            {
                string f = Path.Combine(root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static Object LoadUncached(string path, Type type, out bool fromFile)
        {
            fromFile = true;
            string leaf = path.Substring(path.LastIndexOf('/') + 1);
            bool wantsGo = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsGo)
            {
                string pf = FindFile(path, ".prefab.json");
                if (pf != null)
                {
                    var go = Prefabs.LoadFile(pf);
                    if (type == typeof(Object) || type == typeof(GameObject)) return go;
                    return go.GetComponent(type);
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string tf = FindFile(path, s_TextExt);
                if (tf != null) return new TextAsset { name = leaf, m_Bytes = File.ReadAllBytes(tf) };
                if (type == typeof(TextAsset)) return null;
            }
            fromFile = false;
            StandInHost.BlankLoads.Add(path);
            Debug.LogWarning($"Resources.Load: no file for '{path}', a blank {type.Name}");
            // Where Unity would return null for a missing asset, a GameObject is built while
            // Engine.s_BuildingAsset is raised, and a concrete component type is added to it; for
            // Component itself or an abstract type, GetComponent then yields null.
            if (wantsGo)
            {
                GameObject go;
                Engine.s_BuildingAsset++;
                try
                {
                    go = new GameObject(leaf);
                    if (typeof(Component).IsAssignableFrom(type) && type != typeof(Component) && !type.IsAbstract) go.AddComponent(type);
                }
                finally { Engine.s_BuildingAsset--; }
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            // An abstract type, or one without a parameterless constructor, gives null; any other
            // type gets a blank named after the last path segment, so "fx/Spark" gives "Spark",
            // where Unity returns null.
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null && !type.IsValueType) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = leaf;
            return blank;
        }
    }
}
