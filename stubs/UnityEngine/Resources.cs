// Stand-in for Unity's Resources: prefabs from data/prefabs.csv (see Scenes.cs), text assets from files under data/, blank
// placeholders for textures, materials, audio and other assets asked for by type; anything else missing is null, as in Unity.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && Scenes.HasPrefab(path))
            {
                GameObject prefab = Scenes.LoadPrefab(path);
                if (prefab == null) return null;
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = DataFolder.FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset)
                && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object blank = (Object)Activator.CreateInstance(type);
                blank.name = Path.GetFileName(path);
                return blank;
            }
            return null;
        }
        /// <summary>
        /// Always an empty array; Unity loads every asset in the folder at that path.
        /// </summary>
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static Object[] LoadAll(string path, Type systemTypeInstance) { return (Object[])Array.CreateInstance(systemTypeInstance, 0); }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        /// <summary>
        /// The asset is loaded at once and the request is already finished when returned; Unity's
        /// request finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { ResourceRequest r = new ResourceRequest { asset = Load(path, type) }; r.Finish(); return r; }
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }
        public static void UnloadAsset(Object assetToUnload) { }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfTypeAll(type); }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
