// Stand-in for UnityEngine.Material and Shader (Unity engine): a material holds its shader, properties, keywords and tags
// in dictionaries and gives back what was set; shaders are names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public int maximumLOD = -1;
        public static int globalMaximumLOD = int.MaxValue;
        public int renderQueue = 2000;

        Shader() { }
        // Every name is found: the same Shader for the same name.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!found.TryGetValue(name, out Shader s) || s == null)
            {
                found[name] = s = new Shader { objName = name };
                if (name.Contains("Transparent") || name.Contains("UI/") || name.Contains("Particles")) s.renderQueue = 3000;
            }
            return s;
        }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        internal static string IDToName(int id) { return ids.FirstOrDefault(p => p.Value == id).Key ?? ""; }
        public bool isSupported { get { return true; } }
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
    }

    public class Material : Object
    {
        // The property store; a memberwise copy (Object.Instantiate) gets its own on first use.
        sealed class Store
        {
            public Dictionary<string, Color> colors = new Dictionary<string, Color>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
            public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
            public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
            public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
            public HashSet<string> keywords = new HashSet<string>();
            public Dictionary<string, string> tags = new Dictionary<string, string>();
            public Store Clone()
            {
                return new Store
                {
                    colors = new Dictionary<string, Color>(colors), floats = new Dictionary<string, float>(floats), vectors = new Dictionary<string, Vector4>(vectors),
                    textures = new Dictionary<string, Texture>(textures), offsets = new Dictionary<string, Vector2>(offsets), scales = new Dictionary<string, Vector2>(scales),
                    keywords = new HashSet<string>(keywords), tags = new Dictionary<string, string>(tags)
                };
            }
        }
        Store store = new Store();
        Material storeOwner;
        Store P { get { if (!ReferenceEquals(storeOwner, this)) { if (!ReferenceEquals(storeOwner, null)) store = store.Clone(); storeOwner = this; } return store; } }
        Dictionary<string, Color> colors => P.colors;
        Dictionary<string, float> floats => P.floats;
        Dictionary<string, Vector4> vectors => P.vectors;
        Dictionary<string, Texture> textures => P.textures;
        Dictionary<string, Vector2> offsets => P.offsets;
        Dictionary<string, Vector2> scales => P.scales;
        HashSet<string> keywords => P.keywords;
        Dictionary<string, string> tags => P.tags;
        int queue = -1;
        internal Renderer owner;
        public Shader shader;
        public bool enableInstancing;
        public MaterialGlobalIlluminationFlags globalIlluminationFlags;

        // Properties a shader commonly has: HasProperty is true for them, or for any property that was set.
        static readonly HashSet<string> Common = new HashSet<string> { "_Color", "_MainTex", "_TintColor", "_EmissionColor", "_Cutoff", "_Glossiness", "_Metallic", "_BumpMap",
            "_StencilComp", "_Stencil", "_StencilOp", "_StencilWriteMask", "_StencilReadMask", "_ColorMask", "_UseUIAlphaClip", "_SrcBlend", "_DstBlend", "_ZWrite", "_ZTest" };

        Material() { shader = Shader.Find("Standard"); objName = ""; }
        public Material(Shader shader) { this.shader = shader; objName = ""; }
        public Material(Material source) { objName = source.name; CopyPropertiesFromMaterial(source); shader = source.shader; queue = source.queue; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            Copy(mat.colors, colors); Copy(mat.floats, floats); Copy(mat.vectors, vectors); Copy(mat.textures, textures);
            Copy(mat.offsets, offsets); Copy(mat.scales, scales); Copy(mat.tags, tags);
            keywords.Clear(); keywords.UnionWith(mat.keywords);
        }
        static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to) { to.Clear(); foreach (var p in from) to[p.Key] = p.Value; }

        public int renderQueue { get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; } set { queue = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public int passCount { get { return 1; } }

        public bool HasProperty(string name)
        {
            return Common.Contains(name) || colors.ContainsKey(name) || floats.ContainsKey(name) || vectors.ContainsKey(name) || textures.ContainsKey(name);
        }
        public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }

        public void SetColor(string name, Color value) { colors[name] = value; vectors.Remove(name); }
        public Color GetColor(string name)
        {
            if (colors.TryGetValue(name, out Color c)) return c;
            if (vectors.TryGetValue(name, out Vector4 v)) return v;
            return name == "_Color" || name == "_TintColor" ? Color.white : default(Color);
        }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; colors.Remove(name); }
        public Vector4 GetVector(string name)
        {
            if (vectors.TryGetValue(name, out Vector4 v)) return v;
            return colors.TryGetValue(name, out Color c) ? (Vector4)c : default(Vector4);
        }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetInteger(string name, int value) { SetInt(name, value); }
        public int GetInteger(string name) { return GetInt(name); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }

        public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
        public void SetInt(int nameID, int value) { SetInt(Shader.IDToName(nameID), value); }
        public int GetInt(int nameID) { return GetInt(Shader.IDToName(nameID)); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }

        public void SetOverrideTag(string tag, string val) { if (string.IsNullOrEmpty(val)) tags.Remove(tag); else tags[tag] = val; }
        public string GetTag(string tag, bool searchFallbacks, string defaultValue = "") { return tags.TryGetValue(tag, out string v) ? v : defaultValue; }
        public bool SetPass(int pass) { return true; }
        public void Lerp(Material start, Material end, float t)
        {
            foreach (string k in start.colors.Keys.Intersect(end.colors.Keys).ToList()) colors[k] = Color.Lerp(start.colors[k], end.colors[k], t);
            foreach (string k in start.floats.Keys.Intersect(end.floats.Keys).ToList()) floats[k] = Mathf.Lerp(start.floats[k], end.floats[k], t);
        }
    }

    [System.Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4, AnyEmissive = 3 }
}
