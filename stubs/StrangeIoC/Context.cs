// Stand-in for StrangeIoC (context): ContextView, Context and MVCSContext that build the binders. Not the library.
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        /// <summary>Called by a View when it wakes.</summary>
        void AddView(object view);
        /// <summary>Called by a View when it is destroyed.</summary>
        void RemoveView(object view);
        /// <summary>Called when the ContextView is destroyed.</summary>
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>The root MonoBehaviour holding the context (GameRoot derives from it).</summary>
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null) context.OnRemove();
        }
    }

    public class Context : IContext
    {
        static readonly List<View> s_pendingViews = new List<View>();

        /// <summary>The first live context: views with no ContextView above them register here.</summary>
        public static IContext firstContext { get; set; }

        /// <summary>The ContextView (a MonoBehaviour) this context was built for.</summary>
        public object contextView { get; protected set; }

        public Context(object view)
        {
            contextView = view;
            // Set at once, so code run while the context starts up already reaches it through its view.
            var cv = view as ContextView;
            if (cv != null) cv.context = this;
            var first = firstContext as Context;
            bool firstDead = first != null && first.contextView is Object o && !o;
            if (firstContext == null || firstDead) firstContext = this;
        }

        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }

        public virtual void OnRemove()
        {
            if (firstContext == this) firstContext = null;
        }

        internal static void AddPendingView(View view) { s_pendingViews.Add(view); }
        internal static void RemovePendingView(View view) { s_pendingViews.Remove(view); }

        /// <summary>Hands the views that woke before any context existed to this context.</summary>
        protected void takePendingViews()
        {
            var views = s_pendingViews.ToArray();
            s_pendingViews.Clear();
            foreach (var v in views)
            {
                if (v) v.AttachTo(this);
            }
        }
    }

    /// <summary>
    /// The constructor runs addCoreComponents and mapBindings, then registers the
    /// views that woke earlier (and any that woke meanwhile).
    /// </summary>
    public class MVCSContext : Context
    {
        readonly List<object> m_early = new List<object>();
        bool m_started;

        public IInjectionBinder injectionBinder { get; protected set; }
        public ICommandBinder commandBinder { get; protected set; }
        public IMediationBinder mediationBinder { get; protected set; }

        public MVCSContext(MonoBehaviour view) : base(view)
        {
            addCoreComponents();
            mapBindings();
            m_started = true;
            var early = m_early.ToArray();
            m_early.Clear();
            foreach (var v in early)
            {
                if (v is Object o && !o) continue;
                AddView(v);
            }
            takePendingViews();
        }

        /// <summary>Creates the binders and binds IInjectionBinder, ICommandBinder, IMediationBinder and IContext as values.</summary>
        protected virtual void addCoreComponents()
        {
            injectionBinder = new InjectionBinder();
            commandBinder = new CommandBinder(injectionBinder);
            mediationBinder = new MediationBinder(injectionBinder);
            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<ICommandBinder>().ToValue(commandBinder);
            injectionBinder.Bind<IMediationBinder>().ToValue(mediationBinder);
            injectionBinder.Bind<IContext>().ToValue(this);
        }

        protected virtual void mapBindings() { }

        public override void AddView(object view)
        {
            if (!m_started) { m_early.Add(view); return; }
            var mb = view as MonoBehaviour;
            if (mb != null) mediationBinder.RegisterView(mb);
        }

        public override void RemoveView(object view)
        {
            m_early.Remove(view);
            var mb = view as MonoBehaviour;
            if (mb != null)
                foreach (var m in mb.GetComponents<Mediator>()) m.OnRemove();
        }
    }
}
