// Stand-in for the Unity engine (UnityEngine): JsonUtility.ToJson, writing serialized fields in the format Resources.Load reads back. Not the engine; just enough for the scripts.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>Serialized fields by name; a UnityEngine.Object also gets "$type" (its class name) so the
        /// file loads back through Resources.Load. References to other assets are written as their name.</summary>
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
            {
                w.WriteStartObject();
                if (obj is Object) w.WriteString("$type", obj.GetType().FullName);
                WriteFields(w, obj);
                w.WriteEndObject();
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteFields(Utf8JsonWriter w, object obj)
        {
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj));
            }
        }

        static void WriteValue(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum e: w.WriteStringValue(e.ToString()); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case Object o: if (o) w.WriteStringValue(o.name); else w.WriteNullValue(); return;
                case IList list:
                    w.WriteStartArray();
                    foreach (object item in list) WriteValue(w, item);
                    w.WriteEndArray();
                    return;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t == typeof(decimal)) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
            FieldInfo[] pub = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
            if (t.IsValueType && t.Namespace == "UnityEngine" && pub.Length > 0 && Array.TrueForAll(pub, p => p.FieldType == typeof(float)))
            {
                w.WriteStartArray();   // Vector2/3/4, Color, Quaternion as [x, y, ...]
                foreach (FieldInfo p in pub) w.WriteNumberValue((float)p.GetValue(v));
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            WriteFields(w, v);
            w.WriteEndObject();
        }
    }
}
