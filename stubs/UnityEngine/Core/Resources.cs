// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): text files from the project's Resources folders
// (copied beside the program), objects the host registered for a path, else a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { objName = name; data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        // Folders searched for text assets; the program's Resources folder by default.
        public static readonly List<string> Folders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        // Registers what Resources.Load returns for a path (a prefab is built once, kept out of the scene).
        public static void Register(string path, Func<Object> build) { registered[path] = build; loaded.Remove(path); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object o) && o && type.IsInstanceOfType(o)) return o;
            if (registered.TryGetValue(path, out Func<Object> build)) o = EngineHost.Prefab(build);
            else if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object)) o = LoadText(path);
            if (o == null && !type.IsAbstract && type != typeof(Object) && type != typeof(Component) && !typeof(Component).IsAssignableFrom(type))
                o = Placeholder(path, type);
            if (o != null) loaded[path] = o;
            return type.IsInstanceOfType(o) ? o : null;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (string dir in Folders.Select(f => Path.Combine(f, path)).Where(Directory.Exists))
                foreach (string file in Directory.GetFiles(dir))
                    if (Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/'), typeof(T)) is T t) list.Add(t);
            return list.ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object asset) { }

        static TextAsset LoadText(string path)
        {
            foreach (string folder in Folders)
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir)) continue;
                string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
                if (file != null) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            }
            return null;
        }

        // Missing art is a blank placeholder: a GameObject for a prefab, an empty asset of the type asked for.
        internal static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject)) return EngineHost.Prefab(() => new GameObject(name));
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return null; }
            o.objName = name;
            return o;
        }
    }
}
