// Stand-in for StrangeIoC (mediation): View, Mediator and the view-to-mediator binder. Not the library.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        /// <summary>Adds a mediator type for the view type (several are added in order).</summary>
        IMediationBinding To<T>() where T : Mediator;
    }

    public interface IMediationBinder
    {
        /// <summary>Binds an exact view type (a subclass needs its own binding).</summary>
        IMediationBinding Bind<TView>();
        /// <summary>Injects the view, then adds, injects, PreRegisters and OnRegisters its mediators.</summary>
        void RegisterView(MonoBehaviour view);
    }
}

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// Registers with a context when it wakes: the context of the nearest ContextView above it,
    /// else Context.firstContext; before any context exists it waits and the next context takes it.
    /// </summary>
    public class View : MonoBehaviour
    {
        // Not copied by Instantiate: a copy registers on its own.
        [NonSerialized] bool m_registered;
        [NonSerialized] IContext m_context;

        public bool registeredWithContext { get { return m_registered; } set { m_registered = value; } }

        protected virtual void Awake()
        {
            if (registeredWithContext) return;
            registeredWithContext = true;
            m_context = findContext();
            if (m_context != null) m_context.AddView(this);
            else Context.AddPendingView(this);
        }

        protected virtual void OnDestroy()
        {
            if (m_context != null) m_context.RemoveView(this);
            else Context.RemovePendingView(this);
            m_context = null;
        }

        internal void AttachTo(IContext context)
        {
            m_context = context;
            context.AddView(this);
        }

        IContext findContext()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                var cv = t.GetComponent<ContextView>();
                if (cv != null && cv.context != null) return cv.context;
            }
            return Context.firstContext;
        }
    }

    public class Mediator : MonoBehaviour
    {
        /// <summary>Called after injection, before OnRegister.</summary>
        public virtual void PreRegister() { }
        public virtual void OnRegister() { }
        /// <summary>Called when its view is destroyed.</summary>
        public virtual void OnRemove() { }
    }

    public class MediationBinder : IMediationBinder
    {
        readonly IInjectionBinder m_injectionBinder;
        readonly Dictionary<Type, Binding> m_bindings = new Dictionary<Type, Binding>();

        public MediationBinder(IInjectionBinder injectionBinder) { m_injectionBinder = injectionBinder; }

        public IMediationBinding Bind<TView>() { return Bind(typeof(TView)); }

        public IMediationBinding Bind(Type viewType)
        {
            Binding b;
            if (!m_bindings.TryGetValue(viewType, out b)) m_bindings[viewType] = b = new Binding();
            return b;
        }

        public void RegisterView(MonoBehaviour view)
        {
            m_injectionBinder.injectInto(view);
            Binding b;
            if (!m_bindings.TryGetValue(view.GetType(), out b)) return;
            foreach (var t in b.mediators)
            {
                var m = (Mediator)view.gameObject.AddComponent(t);
                m_injectionBinder.injectInto(m);
                m.PreRegister();
                m.OnRegister();
            }
        }

        class Binding : IMediationBinding
        {
            public readonly List<Type> mediators = new List<Type>();

            public IMediationBinding To<T>() where T : Mediator { return To(typeof(T)); }

            public IMediationBinding To(Type mediatorType)
            {
                mediators.Add(mediatorType);
                return this;
            }
        }
    }
}
