// Stand-in for UnityEngine.Object (Unity engine): names, Unity's "destroyed equals null", Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal static int nextId;
        internal bool destroyed;
        internal string objName;
        internal int id = ++nextId;
        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, null, null, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, null, null, instantiateInWorldSpace); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation, true); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, position, rotation, true); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    // Deep copy of a GameObject hierarchy; references into the copied hierarchy are pointed at the copies.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)CloneMemberwise(original);
                copy.objName = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (EngineHost.Building())
            {
                clone = CopyGo(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
                clone.objName = srcGo.name + "(Clone)";
                clone.transform.SetParent(parent, worldSpace && position == null);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyGo(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.layer = src.layer; go.tag = src.tag; go.activeSelfField = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            t.CopyLocal(st);
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)CloneMemberwise(c);
                copy.Attach(go);
                map[c] = copy;
                EngineHost.ComponentAdded(copy);
            }
            foreach (Transform child in st.children.ToList())
            {
                GameObject cc = CopyGo(child.gameObject, map);
                cc.transform.SetParentRaw(t);
            }
            return go;
        }

        static object CloneMemberwise(object o)
        {
            var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            var copy = m.Invoke(o, null);
            if (copy is Object uo) { uo.destroyed = false; uo.id = ++Object.nextId; }
            if (copy is MonoBehaviour mb) mb.ResetRuntimeState();
            if (copy is Behaviour b) b.ResetBehaviourState();
            return copy;
        }

        // The copy's serialized fields as Unity fills them: references into the copied hierarchy point at the copies, and a
        // plain-class value (or list or array of them) is copied, so that each copy has its own.
        static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(target);
                    if (v == null) continue;
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(target, mapped);
                    else if (v is Events.UnityEventBase ev) f.SetValue(target, ev.CloneRemapped(o => map.TryGetValue(o, out object m) ? m : o));
                    else if (v is Array arr)
                    {
                        var copy = (Array)arr.Clone();
                        if (!arr.GetType().GetElementType().IsValueType)
                            for (int i = 0; i < copy.Length; i++) copy.SetValue(Copied(copy.GetValue(i), serialized, map), i);
                        f.SetValue(target, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && f.FieldType.IsAssignableFrom(v.GetType()))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(Copied(e, serialized, map));
                        f.SetValue(target, copy);
                    }
                    else if (serialized) f.SetValue(target, Copied(v, true, map));
                }
        }

        // A value as the copy holds it: the copy of an object of the hierarchy; for a serialized field, a copy of a plain-class
        // value (a class of the game or the engine that is no engine object or delegate); else the value itself.
        static object Copied(object v, bool serialized, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (!serialized || !t.IsClass || v is Object || v is Delegate || (t.Namespace ?? "").StartsWith("System")) return v;
            object copy = CloneMemberwise(v);
            map[v] = copy;
            Remap(copy, map);
            return copy;
        }
    }
}
