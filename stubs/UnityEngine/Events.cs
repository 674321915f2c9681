// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems): UnityEvent, pointer handler interfaces, and the host's pointer calls. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listener list shared by the UnityEvent kinds. Invoke runs over a copy, so listeners may add or remove.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> m_calls;
        List<Delegate> Calls => m_calls ??= new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) Calls.Add(d); }
        protected Delegate[] Snapshot() => Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData { }

    /// <summary>
    /// No raycasts here: the host names the object it touches. Each call reaches every enabled component of that
    /// object that implements the handler; when none does, the nearest parent that has one (as the engine bubbles).
    /// Returns whether a handler was called.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static bool Click(GameObject go) =>
            Send<IPointerClickHandler>(go, true, new PointerEventData(), (h, e) => h.OnPointerClick(e));

        public static bool PointerDown(GameObject go) =>
            Send<IPointerDownHandler>(go, true, new PointerEventData(), (h, e) => h.OnPointerDown(e));

        /// <summary>Also works on an inactive object, so a held button can be released.</summary>
        public static bool PointerUp(GameObject go) =>
            Send<IPointerUpHandler>(go, false, new PointerEventData(), (h, e) => h.OnPointerUp(e));

        static bool Send<T>(GameObject go, bool needActive, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            if (go == null || (needActive && !go.activeInHierarchy)) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T h && !(c is Behaviour b && !b.enabled)) handlers.Add(h);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) call(h, data);
                return true;
            }
            return false;
        }
    }
}
