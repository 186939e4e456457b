// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and Hash128 (Unity engine). A bundle is a zip archive whose
// entries are its assets; asset names are the entry paths lower-cased ("assets/cities/paris.txt"), and LoadAsset finds an
// entry by that path or by its file name, with or without extension, ignoring case.
// Text-like entries (.txt .json .csv .xml .bytes and any extension not known as art) load as TextAsset named after the
// file; art entries (.png .jpg .prefab .mat .fbx .wav ...) load as blank objects of their Unity type (a prefab as an
// empty GameObject, unless the host registered a builder for that asset name with RegisterAsset); .unity entries are the
// bundle's scenes (GetAllScenePaths).
// The manifest bundle holds an entry named "AssetBundleManifest" (or "AssetBundleManifest.json"): a JSON object
// {"AssetBundles": {"<bundle name>": "<32 hex digits of its Hash128>", ...}} in bundle order (or a list of names, hashes zero).
// A bundle's name is the last segment of the URL it came from (".../Android/floor" is "floor"); LoadFromMemory's is "".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] TextTypes = { "TextAsset" };
        static readonly Dictionary<string, string[]> ArtTypes = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        static AssetBundle()
        {
            void Art(string types, params string[] exts) { foreach (string e in exts) ArtTypes["." + e] = types.Split(' '); }
            Art("Texture2D Sprite", "png", "jpg", "jpeg", "tga", "psd", "gif", "bmp", "tif", "tiff", "exr", "hdr", "iff", "pict");
            Art("GameObject", "prefab");
            Art("GameObject Mesh", "fbx", "obj", "dae", "blend", "3ds", "max", "ma", "mb");
            Art("Material", "mat");
            Art("AudioClip", "wav", "mp3", "ogg", "aif", "aiff", "flac", "mod", "it", "s3m", "xm");
            Art("AnimationClip", "anim");
            Art("RuntimeAnimatorController", "controller");
            Art("AnimatorOverrideController", "overrideController");
            Art("Shader", "shader");
            Art("Font", "ttf", "otf", "fontsettings");
            Art("PhysicMaterial", "physicMaterial");
            Art("PhysicsMaterial2D", "physicsMaterial2D");
            Art("VideoClip", "mp4", "mov", "webm", "avi", "m4v", "ogv");
            Art("Cubemap", "cubemap");
            Art("RenderTexture", "renderTexture");
            Art("Mesh", "mesh");
        }

        // Builds what a bundle's asset of that name (file name without extension) loads as, e.g. a prefab with its components.
        public static void RegisterAsset(string assetName, Func<Object> build) { builders[assetName] = build; }

        readonly List<(string path, byte[] data)> entries = new List<(string, byte[])>();
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        bool unloaded;

        AssetBundle() { }

        internal static string NameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string path = url.Split('?', '#')[0].TrimEnd('/');
            return Uri.UnescapeDataString(path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }

        // The zip's file entries; null when the bytes are not a zip archive. Makes no Object, so any thread may call it.
        internal static List<(string path, byte[] data)> ReadEntries(byte[] data)
        {
            try
            {
                var list = new List<(string, byte[])>();
                using var zip = new ZipArchive(new MemoryStream(data ?? new byte[0]), ZipArchiveMode.Read);
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.FullName.EndsWith("/")) continue;
                    using Stream s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    list.Add((e.FullName.Replace('\\', '/'), ms.ToArray()));
                }
                return list;
            }
            catch (InvalidDataException) { return null; }
        }
        internal static AssetBundle FromEntries(List<(string path, byte[] data)> entries, string name)
        {
            var bundle = new AssetBundle { objName = name ?? "" };
            bundle.entries.AddRange(entries);
            return bundle;
        }
        // Reads a bundle; null, with Unity's error logged, when the bytes are not a zip archive.
        internal static AssetBundle Open(byte[] data, string name, string source)
        {
            var entries = ReadEntries(data);
            if (entries == null) { Debug.LogError("Failed to read data for the AssetBundle '" + (source ?? name) + "'."); return null; }
            return FromEntries(entries, name);
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return Open(binary, "", null); }
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return Open(binary, "", null); }

        static bool IsScene(string path) { return path.EndsWith(".unity", StringComparison.OrdinalIgnoreCase); }
        IEnumerable<(string path, byte[] data)> Assets() { return unloaded ? Enumerable.Empty<(string, byte[])>() : entries.Where(e => !IsScene(e.path)); }

        public string[] GetAllAssetNames() { return Assets().Select(e => e.path.ToLowerInvariant()).ToArray(); }
        public string[] GetAllScenePaths() { return unloaded ? new string[0] : entries.Where(e => IsScene(e.path)).Select(e => e.path).ToArray(); }
        public bool Contains(string name) { return Find(name).Any(); }

        // Entries matching the name: the full path first, then the path without extension, then the file name with or without it.
        IEnumerable<(string path, byte[] data)> Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return Enumerable.Empty<(string, byte[])>();
            string n = name.Replace('\\', '/');
            var list = Assets().ToList();
            bool Eq(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
            string NoExt(string p) { int dot = p.LastIndexOf('.'); return dot > p.LastIndexOf('/') ? p.Substring(0, dot) : p; }
            string File(string p) { return p.Substring(p.LastIndexOf('/') + 1); }
            return list.Where(e => Eq(e.path, n))
                .Concat(list.Where(e => Eq(NoExt(e.path), n)))
                .Concat(list.Where(e => Eq(File(e.path), n)))
                .Concat(list.Where(e => Eq(NoExt(File(e.path)), n)))
                .Distinct();
        }

        static string[] NaturalTypes(string path)
        {
            string file = Path.GetFileName(path);
            string bare = Path.GetFileNameWithoutExtension(path);
            if (bare.Equals("AssetBundleManifest", StringComparison.OrdinalIgnoreCase)) return new[] { "AssetBundleManifest", "TextAsset" };
            return ArtTypes.TryGetValue(Path.GetExtension(file), out string[] t) ? t : TextTypes;
        }

        // The asset an entry gives for the type asked for: its first Unity type that fits, built once and kept.
        Object Make((string path, byte[] data) entry, Type asked)
        {
            string bare = Path.GetFileNameWithoutExtension(entry.path);
            foreach (string typeName in NaturalTypes(entry.path))
            {
                Type t = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
                if (t == null || !asked.IsAssignableFrom(t)) continue;
                if (loaded.TryGetValue((entry.path, t), out Object o) && !ReferenceEquals(o, null) && !o.destroyed) return o;
                if (builders.TryGetValue(bare, out Func<Object> build))
                {
                    o = EngineHost.Prefab(build);
                    if (!t.IsInstanceOfType(o)) o = null;
                }
                if (o == null || o.destroyed)
                {
                    if (t == typeof(TextAsset)) o = new TextAsset(bare, entry.data);
                    else if (t == typeof(AssetBundleManifest)) o = AssetBundleManifest.Parse(bare, entry.data);
                    else o = Resources.Placeholder(bare, t);
                }
                if (o == null) continue;
                loaded[(entry.path, t)] = o;
                return o;
            }
            return null;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (name == null) throw new NullReferenceException("The input asset name cannot be null.");
            if (name.Length == 0) throw new ArgumentException("The input asset name cannot be empty.");
            return Find(name).Select(e => Make(e, type ?? typeof(Object))).FirstOrDefault(o => o != null);
        }
        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
        public Object[] LoadAllAssets(Type type) { return Assets().ToList().Select(e => Make(e, type)).Where(o => o != null).ToArray(); }

        // Unload(true) destroys what was loaded from the bundle too; either way the bundle itself is gone.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in loaded.Values) if (!ReferenceEquals(o, null)) EngineHost.DestroyNow(o);
            loaded.Clear();
            unloaded = true;
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly List<(string name, Hash128 hash)> bundles = new List<(string, Hash128)>();
        AssetBundleManifest() { }

        internal static AssetBundleManifest Parse(string name, byte[] json)
        {
            var m = new AssetBundleManifest { objName = name };
            try
            {
                using JsonDocument doc = JsonDocument.Parse(WWW.Decode(json));
                JsonElement root = doc.RootElement;
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("AssetBundles", out JsonElement list)) root = list;
                if (root.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in root.EnumerateArray()) m.bundles.Add((e.GetString(), new Hash128()));
                else if (root.ValueKind == JsonValueKind.Object)
                    foreach (JsonProperty p in root.EnumerateObject()) m.bundles.Add((p.Name, Hash128.Parse(p.Value.GetString() ?? "")));
            }
            catch (JsonException e) { Debug.LogError("AssetBundleManifest " + name + " is not valid JSON: " + e.Message); }
            return m;
        }

        public string[] GetAllAssetBundles() { return bundles.Select(b => b.name).ToArray(); }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return bundles.FirstOrDefault(b => b.name == assetBundleName).hash; }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly ulong u0, u1;
        public Hash128(ulong u64_0, ulong u64_1) { u0 = u64_0; u1 = u64_1; }
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = ((ulong)u32_0 << 32) | u32_1; u1 = ((ulong)u32_2 << 32) | u32_3; }
        public bool isValid { get { return u0 != 0 || u1 != 0; } }

        // 32 hex digits (fewer are padded with zeros on the right); anything else gives the zero hash, as in Unity.
        public static Hash128 Parse(string hashString)
        {
            string s = (hashString ?? "").Trim();
            if (s.Length > 32 || s.Any(c => !Uri.IsHexDigit(c))) return new Hash128();
            s = s.PadRight(32, '0');
            return new Hash128(Convert.ToUInt64(s.Substring(0, 16), 16), Convert.ToUInt64(s.Substring(16), 16));
        }
        public override string ToString() { return u0.ToString("x16") + u1.ToString("x16"); }
        public bool Equals(Hash128 other) { return u0 == other.u0 && u1 == other.u1; }
        public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
        public override int GetHashCode() { return HashCode.Combine(u0, u1); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }
}
