// Stand-in for StrangeIoC (signals): synchronous typed signals with a base hook for the command binder. Not the library.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.api
{
    public interface IBaseSignal
    {
        /// <summary>Called after the typed listeners on every dispatch, with the arguments as object[].</summary>
        void AddBaseListener(Action<IBaseSignal, object[]> listener);
    }
}

namespace strange.extensions.signal.impl
{
    public class BaseSignal : IBaseSignal
    {
        readonly List<Action<IBaseSignal, object[]>> m_baseListeners = new List<Action<IBaseSignal, object[]>>();

        public void AddBaseListener(Action<IBaseSignal, object[]> listener)
        {
            if (listener != null && !m_baseListeners.Contains(listener)) m_baseListeners.Add(listener);
        }

        protected void DispatchBase(object[] args)
        {
            foreach (var l in m_baseListeners.ToArray()) l(this, args);
        }
    }

    /// <summary>Listener lists shared by the typed signals. Dispatch walks copies, so listeners may add or remove listeners.</summary>
    public abstract class ListenerSignal<TDelegate> : BaseSignal where TDelegate : Delegate
    {
        readonly List<TDelegate> m_listeners = new List<TDelegate>();

        public void AddListener(TDelegate listener)
        {
            if (listener != null && !m_listeners.Contains(listener)) m_listeners.Add(listener);
        }

        public void RemoveListener(TDelegate listener) { m_listeners.Remove(listener); }

        protected void Fire(Action<TDelegate> call, object[] args)
        {
            foreach (var l in m_listeners.ToArray()) call(l);
            DispatchBase(args);
        }
    }

    public class Signal : ListenerSignal<Action>
    {
        public void Dispatch() { Fire(l => l(), new object[0]); }
    }

    public class Signal<T> : ListenerSignal<Action<T>>
    {
        public void Dispatch(T a) { Fire(l => l(a), new object[] { a }); }
    }

    public class Signal<T, U> : ListenerSignal<Action<T, U>>
    {
        public void Dispatch(T a, U b) { Fire(l => l(a, b), new object[] { a, b }); }
    }

    public class Signal<T, U, V> : ListenerSignal<Action<T, U, V>>
    {
        public void Dispatch(T a, U b, V c) { Fire(l => l(a, b, c), new object[] { a, b, c }); }
    }
}
