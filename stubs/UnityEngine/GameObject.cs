// Stand-in for the Unity engine (UnityEngine): GameObject (components, active flags). Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_live;      // Awake/OnEnable have been delivered for the current activation
        [NonSerialized] internal bool m_template;  // a loaded prefab or a copy being built: outside the scene, never wakes

        public GameObject(string name) : this(name, false, false) { EngineHost.RegisterObject(this); }
        public GameObject(string name, params Type[] components)
            : this(name, false, Array.IndexOf(components ?? Type.EmptyTypes, typeof(RectTransform)) >= 0)
        {
            EngineHost.RegisterObject(this);
            foreach (Type t in components ?? Type.EmptyTypes) AddComponent(t);
        }
        internal GameObject(string name, bool template, bool rect)
        {
            this.name = name;
            m_template = template;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
        }

        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;
        /// <summary>
        /// A destroyed object reads as inactive here, whereas Unity throws a
        /// MissingReferenceException when a destroyed GameObject is accessed.
        /// </summary>
        public bool activeInHierarchy => !m_template && !m_destroyed && ActiveInTree;

        /// <summary>activeSelf of this object and all its parents (templates included).</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineHost.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            if (type == typeof(RectTransform)) return MakeRect();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_type != null && GetComponent(req.m_type) == null) AddComponent(req.m_type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_template) EngineHost.RegisterComponent(c);
            if (m_live && c is MonoBehaviour mb) EngineHost.Wake(mb);
            return c;
        }

        RectTransform MakeRect()
        {
            if (m_transform is RectTransform r) return r;
            Transform old = m_transform;
            var rt = new RectTransform { m_gameObject = this, m_localPosition = old.m_localPosition, m_localScale = old.m_localScale };
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.ActiveInTree) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            foreach (Transform ch in go.m_transform.m_children) Collect(ch.m_gameObject, includeInactive, list);
        }
    }
}
