// Stand-in for the Unity engine (UnityEngine): which fields count as serialized, and Instantiate's copy of an object tree. Not the engine; just enough for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Unity's serialization rules, as far as the copy and the data loader need them: script fields
    /// that are public (not static, readonly or [NonSerialized]) of a serializable type
    /// (primitive, enum, string, struct, UnityEngine.Object, [Serializable] class, List/array of those).
    /// Engine types (UnityEngine.* in this assembly) keep all their instance fields except [NonSerialized].</summary>
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            // Only public fields of script types are kept here, so a private field marked
            // [SerializeField] is skipped in this stub, unlike Unity, which serializes it.
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && IsSerializableType(f.FieldType)
                        && (f.IsPublic || IsEngineType(t)))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool IsFramework(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "System.Private.CoreLib" || asm.StartsWith("System.") || asm == "mscorlib" || asm == "netstandard";
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static bool IsPlainClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !IsFramework(t);

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Any struct outside the framework assemblies counts as serializable here, while Unity
            // also requires [Serializable] on a custom struct.
            if (t.IsValueType) return !IsFramework(t) || t.IsPrimitive;
            // Element types are checked recursively, so a list of lists or a jagged array passes
            // here, although Unity does not serialize nested collections.
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return IsSerializableType(ElementType(t));
            return IsPlainClass(t);
        }

        /// <summary>Like Unity after loading data: serialized strings, lists, arrays and [Serializable] class
        /// fields of script objects are never null (objects made in code keep their C# defaults).</summary>
        internal static void InitDefaults(object target, int depth)
        {
            if (depth > 7 || IsEngineType(target.GetType())) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || IsEngineType(f.DeclaringType)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainClass(t) && depth < 7) f.SetValue(target, NewPlain(t, depth + 1));
            }
        }

        internal static object NewPlain(Type t, int depth)
        {
            object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            InitDefaults(o, depth);
            return o;
        }

        /// <summary>Copies the serialized fields of src onto dst; references found in map point at the copies.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (t.IsValueType || t == typeof(string)) return v;
            if (t.IsArray)
            {
                var src = (Array)v;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map, depth), i);
                return arr;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth));
                return list;
            }
            if (depth > 10) return null;
            object inst = NewPlain(t, 8);
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }
    }

    /// <summary>Instantiate: copies a GameObject tree (new objects and components, serialized fields copied,
    /// references inside the tree pointing at the copies), a component's tree, or a single asset.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_gameObject;
            var map = new Dictionary<Object, Object>();
            if (srcRoot == null)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, asset, map, 0);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            GameObject root = CloneTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c && !(c is Transform)) Serialization.CopyFields(c, kv.Value, map, 0);

            if (parent != null) root.m_transform.SetParent(parent, false);
            else root.m_transform.m_localPosition = srcRoot.m_transform.position;
            var tree = new List<GameObject>();
            Gather(root, tree);
            foreach (GameObject go in tree)
            {
                go.m_template = false;
                EngineHost.RegisterObject(go);
                go.m_live = false;
                foreach (Component c in go.m_components) EngineHost.RegisterComponent(c);
            }
            EngineHost.RefreshActivation(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.m_transform;
            var go = new GameObject(src.name, true, st is RectTransform) { m_activeSelf = src.m_activeSelf };
            Transform dt = go.m_transform;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localScale = st.m_localScale;
            if (st is RectTransform sr) ((RectTransform)dt).m_sizeDelta = sr.m_sizeDelta;
            map[src] = go;
            map[st] = dt;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform ch in st.m_children)
            {
                GameObject cc = CloneTree(ch.m_gameObject, map);
                cc.m_transform.m_parent = dt;
                dt.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static void Gather(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform ch in go.m_transform.m_children) Gather(ch.m_gameObject, list);
        }
    }
}
