// Stand-in for UnityEngine.Resources (no Unity here): prefabs, ScriptableObject assets and text assets from the data folder; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(Host.DataRoot ?? AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance;
            bool objectLike = t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            string key = path + "|" + (objectLike ? "object" : t.Name);
            Object found;
            if (!cache.TryGetValue(key, out found) || found == null)
            {
                found = Find(path, t);
                cache[key] = found;
            }
            if (found is GameObject && typeof(Component).IsAssignableFrom(t)) return ((GameObject)found).GetComponent(t);
            return t.IsInstanceOfType(found) ? found : null;
        }

        static Object Find(string path, Type t)
        {
            string file = Path.Combine(Folder, path);
            string name = Path.GetFileName(path);
            bool anyType = t == typeof(Object);
            if ((anyType || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && File.Exists(file + ".prefab.json"))
                return Loader.BuildPrefab(file + ".prefab.json");
            if ((anyType || !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) && File.Exists(file + ".asset.json"))
                return Loader.BuildAsset(file + ".asset.json");
            if (anyType || t == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes", ".csv" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
            }
            // A path with no file gives a blank placeholder prefab in this stub, where Unity's
            // Resources.Load returns null.
            if (anyType || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Loader.BlankPrefab(name);
            if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(TextAsset) || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
            var blank = (Object)Activator.CreateInstance(t);
            blank.name = name;
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed and the operation is done at once; Unity unloads unused assets over
            // the following frames.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload) { }

        internal static void Clear() { cache.Clear(); }
    }
}
