// Stand-in for UnityEngine.JsonUtility (Unity engine): fields-only JSON, as Unity writes it, on System.Text.Json.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            // Unity serializes public fields and [SerializeField] fields, never properties.
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object) return;
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    var member = info.Properties[i].AttributeProvider as MemberInfo;
                    if (member is PropertyInfo || (member is FieldInfo f && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        info.Properties.RemoveAt(i);
                }
            });
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty, TypeInfoResolver = resolver };
        }
        static readonly JsonSerializerOptions compact = Options(false), indented = Options(true);

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : compact); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, compact); }
    }
}
