// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems): UnityEvent, pointer handler interfaces, and the host's pointer calls. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listener list shared by the UnityEvent kinds. Invoke runs over a copy, so listeners may add or remove.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> m_calls;
        List<Delegate> Calls => m_calls ??= new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) Calls.Add(d); }
        protected void Remove(Delegate d) { Calls.Remove(d); }
        protected Delegate[] Snapshot() => Calls.ToArray();
        public void RemoveAllListeners() => Calls.Clear();
        public int ListenerCount => Calls.Count;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position, pressPosition, delta;
        public InputButton button;
        public int clickCount = 1;
        public GameObject pointerPress, pointerDrag, pointerEnter;
    }

    /// <summary>Base of the UI components (a MonoBehaviour).</summary>
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// No raycasts here: the host names the object it touches. Each call reaches every enabled component of that
    /// object that implements the handler; when none does, the nearest parent that has one (as the engine bubbles).
    /// Returns whether a handler was called.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static bool Click(GameObject go, Vector2 position = default) =>
            Send<IPointerClickHandler>(go, true, NewData(go, position, Vector2.zero), (h, e) => h.OnPointerClick(e));

        public static bool PointerDown(GameObject go, Vector2 position = default) =>
            Send<IPointerDownHandler>(go, true, NewData(go, position, Vector2.zero), (h, e) => h.OnPointerDown(e));

        /// <summary>Also works on an inactive object, so a held button can be released.</summary>
        public static bool PointerUp(GameObject go, Vector2 position = default) =>
            Send<IPointerUpHandler>(go, false, NewData(go, position, Vector2.zero), (h, e) => h.OnPointerUp(e));

        /// <summary>Begin drag at from, one drag step to to, end drag at to.</summary>
        public static bool Drag(GameObject go, Vector2 from, Vector2 to) =>
            Send<IBeginDragHandler>(go, true, NewData(go, from, Vector2.zero), (h, e) => h.OnBeginDrag(e))
            | Send<IDragHandler>(go, true, NewData(go, to, to - from), (h, e) => h.OnDrag(e))
            | Send<IEndDragHandler>(go, false, NewData(go, to, Vector2.zero), (h, e) => h.OnEndDrag(e));

        static PointerEventData NewData(GameObject go, Vector2 pos, Vector2 delta) =>
            new PointerEventData { position = pos, pressPosition = pos, delta = delta, pointerPress = go, pointerDrag = go, pointerEnter = go };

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
