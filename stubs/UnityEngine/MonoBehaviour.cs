// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutine calls). Not the engine; just enough for the scripts.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        /// <summary>Throws once the component is destroyed, as the engine does.</summary>
        public GameObject gameObject => m_destroyed ? throw new MissingReferenceException("The " + GetType().Name + " has been destroyed but is still accessed.") : m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        internal override string GetName() => m_gameObject != null ? m_gameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;   // copied by Instantiate (engine fields without [NonSerialized] are)

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; EngineHost.RefreshEnabled(this); }
        }
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_enableSent;

        /// <summary>Runs the routine at once up to its first yield; null (and a log line) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => CoroutineRunner.Start(this, routine);
        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);
    }
}
