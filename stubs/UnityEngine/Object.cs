// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (name, null-when-destroyed, Instantiate, Destroy, Find). Not the engine; just enough for the scripts.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] string m_name = "";
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal readonly int m_id = ++s_nextId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) { m_name = value; }

        static bool IsNull(Object o) => o is null || o.m_destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);

        /// <summary>Takes effect at the end of the frame; until then the object still counts as alive.</summary>
        public static void Destroy(Object obj) => EngineHost.DestroyLater(obj, 0f);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
        public static T FindObjectOfType<T>() where T : Object => EngineHost.FindObjectOfType(typeof(T)) as T;
        public static void DontDestroyOnLoad(Object target) { }
    }
}
