// Stand-in for the Unity engine (UnityEngine): the JSON asset reader behind Resources.Load (prefab templates, ScriptableObjects, placeholders). Not the engine; just enough for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Reads the data format of the README: "$type" picks the class; fields by name (public or
    /// private, base classes too, or a settable property); enums by name; vectors and colours as arrays;
    /// lists as arrays; [Serializable] classes as objects; {"$ref": "Child/Path"} inside a prefab; strings
    /// for assets (loaded by path).</summary>
    internal static class JsonAssetLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly string[] ArtTypes = { "Sprite", "AudioClip", "Material", "AnimationClip", "RuntimeAnimatorController" };
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MemberInfo> s_members = new Dictionary<(Type, string), MemberInfo>();
        static Dictionary<string, Type> s_types;
        static int s_indexedAssemblies;
        static string s_loading = "";

        static string Dir => Path.Combine(EngineHost.ResourcesRoot, "Assets", "Game", "Resources");

        internal static void Clear()
        {
            foreach (Object a in s_assets.Values)
                if (a is GameObject go) MarkDestroyed(go);
            s_assets.Clear();
            s_placeholders.Clear();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
            foreach (Transform ch in go.m_transform.m_children) MarkDestroyed(ch.m_gameObject);
        }

        /// <summary>
        /// Unity's Resources.Load reads assets imported into any Resources folder. This stub reads
        /// only JSON or text files under Assets/Game/Resources below ResourcesRoot, and caches each
        /// path until Clear.
        /// </summary>
        internal static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (typeof(TextAsset).IsAssignableFrom(type)) return LoadText(path);
            Object asset = GetAsset(path), result = null;
            if (asset != null && type.IsInstanceOfType(asset)) result = asset;
            else if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) result = go.GetComponent(type);
            // When an art asset is not found, this stub returns a cached placeholder named after
            // the full path, whereas Unity's Resources.Load returns null for a missing asset.
            if (result == null && IsArt(type)) result = Placeholder(path, type);
            return result;
        }

        static bool IsArt(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (Array.IndexOf(ArtTypes, t.Name) >= 0 && t.Namespace == "UnityEngine") return true;
            return false;
        }

        static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            if (s_placeholders.TryGetValue(key, out Object found)) return found;
            Type t = type;
            if (t.IsAbstract)
                foreach (Type sub in t.Assembly.GetTypes())
                    if (!sub.IsAbstract && t.IsAssignableFrom(sub)) { t = sub; break; }
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = path;
            return s_placeholders[key] = o;
        }

        static TextAsset LoadText(string path)
        {
            // Only .txt and .json files are read as text here, whereas Unity also imports other
            // extensions, such as .bytes, .csv and .xml, as TextAssets.
            foreach (string ext in new[] { ".txt", ".json" })
            {
                string file = Path.Combine(Dir, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        static Object GetAsset(string path)
        {
            if (s_assets.TryGetValue(path, out Object cached)) return cached;
            string file = Path.Combine(Dir, path + ".json");
            if (!File.Exists(file)) return null;
            string outer = s_loading;
            s_loading = path;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options);
                JsonElement root = doc.RootElement;
                string typeName = Str(root, "$type") ?? "GameObject";
                if (typeName == "GameObject") return LoadPrefab(path, root);
                Type t = FindType(typeName);
                if (t == null || !typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
                {
                    Debug.LogError("Resources: " + path + ": unknown asset type '" + typeName + "'");
                    return null;
                }
                Object obj = NewObject(t);
                obj.name = Path.GetFileName(path);
                s_assets[path] = obj;
                Fill(obj, root, null);
                if (obj is ScriptableObject)
                {
                    EngineHost.Send(obj, "Awake");
                    EngineHost.Send(obj, "OnEnable");
                }
                return obj;
            }
            finally { s_loading = outer; }
        }

        static Object NewObject(Type t)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            Serialization.InitDefaults(o, 0);
            return o;
        }

        // ---- prefabs ----------------------------------------------------------------------------

        static GameObject LoadPrefab(string path, JsonElement data)
        {
            var fills = new List<(Object, JsonElement)>();
            GameObject root = Build(data, null, false, fills);
            s_assets[path] = root;
            foreach ((Object target, JsonElement e) in fills) Fill(target, e, root);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, bool parentRect, List<(Object, JsonElement)> fills)
        {
            bool rect = e.TryGetProperty("rect", out JsonElement r) ? r.ValueKind == JsonValueKind.True : parentRect;
            bool hasComps = e.TryGetProperty("components", out JsonElement comps) && comps.ValueKind == JsonValueKind.Array;
            if (hasComps)
                foreach (JsonElement c in comps.EnumerateArray())
                    if (Str(c, "$type") == "RectTransform") rect = true;
            var go = new GameObject(Str(e, "name") ?? "GameObject", true, rect);
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            if (e.TryGetProperty("active", out JsonElement act) && act.ValueKind == JsonValueKind.False) go.m_activeSelf = false;
            SetTransform(go.m_transform, e);
            var claimed = new HashSet<Component>();
            if (hasComps)
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string tn = Str(c, "$type");
                    if (tn == "Transform" || tn == "RectTransform") { SetTransform(go.m_transform, c); continue; }
                    Type t = tn == null ? null : FindType(tn);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Resources: " + s_loading + ": unknown component type '" + tn + "'");
                        continue;
                    }
                    Component comp = null;
                    foreach (Component old in go.m_components)   // one RequireComponent already added
                        if (old.GetType() == t && !(old is Transform) && !claimed.Contains(old)) { comp = old; break; }
                    if (comp == null) Serialization.InitDefaults(comp = go.AddComponent(t), 0);
                    claimed.Add(comp);
                    fills.Add((comp, c));
                }
            if (e.TryGetProperty("children", out JsonElement children) && children.ValueKind == JsonValueKind.Array)
                foreach (JsonElement ch in children.EnumerateArray()) Build(ch, go.m_transform, rect, fills);
            return go;
        }

        static void SetTransform(Transform t, JsonElement e)
        {
            foreach (JsonProperty p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "position": case "localPosition": t.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), null, "position"); break;
                    case "scale": case "localScale": t.localScale = (Vector3)Convert(p.Value, typeof(Vector3), null, "scale"); break;
                    case "sizeDelta": if (t is RectTransform rs) rs.sizeDelta = (Vector2)Convert(p.Value, typeof(Vector2), null, "sizeDelta"); break;
                }
        }

        // ---- fields -----------------------------------------------------------------------------

        static void Fill(object target, JsonElement data, GameObject root)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in data.EnumerateObject())
            {
                if (p.Name.StartsWith("$")) continue;
                string where = type.Name + "." + p.Name;
                switch (FindMember(type, p.Name))
                {
                    case FieldInfo f: f.SetValue(target, Convert(p.Value, f.FieldType, root, where)); break;
                    case PropertyInfo pi: pi.SetValue(target, Convert(p.Value, pi.PropertyType, root, where)); break;
                    default: Debug.LogWarning("Resources: " + s_loading + ": " + type.Name + " has no field '" + p.Name + "'"); break;
                }
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            if (s_members.TryGetValue((type, name), out MemberInfo found)) return found;
            for (Type t = type; found == null && t != null; t = t.BaseType)
                found = t.GetField(name, Members);
            for (Type t = type; found == null && t != null; t = t.BaseType)
            {
                PropertyInfo pi = t.GetProperty(name, Members);
                if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0) found = pi;
            }
            return s_members[(type, name)] = found;
        }

        static object Convert(JsonElement v, Type t, GameObject root, string where)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String) return System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                if (t != typeof(float) && t != typeof(double) && t != typeof(decimal) && v.TryGetInt64(out long l)) return System.Convert.ChangeType(l, t);
                return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ObjectRef(v, t, root, where);
            Type elem = Serialization.ElementType(t);
            if (elem != null && v.ValueKind == JsonValueKind.Array)
            {
                var items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, elem, root, where));
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                int n = v.GetArrayLength();
                foreach (ConstructorInfo ctor in t.GetConstructors())
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length != n || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
                    var args = new object[n];
                    int i = 0;
                    foreach (JsonElement e in v.EnumerateArray()) { args[i] = Convert(e, ps[i].ParameterType, root, where); i++; }
                    return ctor.Invoke(args);
                }
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                string tn = Str(v, "$type");
                Type at = tn != null ? FindType(tn) ?? t : t;
                object o = at.IsValueType ? Activator.CreateInstance(at) : Serialization.NewPlain(at, 0);
                Fill(o, v, root);
                return o;
            }
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))   // e.g. anti-cheat wrappers
            {
                if (m.Name != "op_Implicit" || m.ReturnType != t) continue;
                Type p = m.GetParameters()[0].ParameterType;
                if ((p == typeof(string) && v.ValueKind == JsonValueKind.String) || (p.IsPrimitive && v.ValueKind == JsonValueKind.Number) || (p == typeof(bool) && v.ValueKind != JsonValueKind.String && v.ValueKind != JsonValueKind.Number))
                    return m.Invoke(null, new[] { Convert(v, p, root, where) });
            }
            Debug.LogWarning("Resources: " + s_loading + ": cannot read " + v.ValueKind + " into " + where + " (" + t.Name + ")");
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        static Object ObjectRef(JsonElement v, Type t, GameObject root, string where)
        {
            if (v.ValueKind == JsonValueKind.String)
            {
                string path = v.GetString();
                if (path == "") return null;
                Object o = Load(path, t);
                if (o == null) Debug.LogWarning("Resources: " + s_loading + ": '" + path + "' not found for " + where);
                return o;
            }
            if (v.ValueKind != JsonValueKind.Object) return null;
            if (v.TryGetProperty("$ref", out JsonElement r))
            {
                GameObject go = null;
                if (root != null) go = r.GetString() == "" ? root : root.m_transform.Find(r.GetString())?.m_gameObject;
                Object found = go == null ? null : t.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : null;
                if (found == null) Debug.LogWarning("Resources: " + s_loading + ": $ref '" + r.GetString() + "' not resolved for " + where);
                return found;
            }
            string tn = Str(v, "$type");
            Type at = tn != null ? FindType(tn) ?? t : t;
            if (typeof(Component).IsAssignableFrom(at) || at == typeof(GameObject) || at.IsAbstract)
            {
                Debug.LogWarning("Resources: " + s_loading + ": an inline object cannot be a " + at.Name + " (" + where + ")");
                return null;
            }
            Object obj = NewObject(at);
            Fill(obj, v, root);
            return obj;
        }

        static string Str(JsonElement e, string key) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        // ---- types ------------------------------------------------------------------------------

        /// <summary>A class by full name or simple name: global namespace first, then UnityEngine.*, then others.</summary>
        static Type FindType(string name)
        {
            if (s_types == null || (!s_types.ContainsKey(name) && AppDomain.CurrentDomain.GetAssemblies().Length != s_indexedAssemblies)) IndexTypes();
            return s_types.TryGetValue(name, out Type t) ? t : null;
        }

        static void IndexTypes()
        {
            try { Assembly.Load("Game"); } catch (Exception) { }
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            s_indexedAssemblies = all.Length;
            var types = new Dictionary<string, Type>();
            var rank = new Dictionary<string, int>();
            foreach (Assembly asm in all)
            {
                string an = asm.GetName().Name;
                if (asm.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard" || an.StartsWith("xunit")) continue;
                Type[] list;
                try { list = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { list = Array.FindAll(e.Types, x => x != null); }
                foreach (Type t in list)
                {
                    if (t.Name.Contains("<")) continue;
                    types[t.FullName] = t;
                    int r = t.Namespace == null ? 0 : t.Namespace.StartsWith("UnityEngine") ? 1 : 2;
                    if (!rank.TryGetValue(t.Name, out int old) || r < old) { rank[t.Name] = r; types[t.Name] = t; }
                }
            }
            s_types = types;
        }
    }
}
