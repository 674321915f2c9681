// Stand-in for StrangeIoC (injector): type bindings, singletons, values and [Inject] property injection. Not the library.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope { SINGLE_CONTEXT }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
    }

    public interface IInjectionBinder
    {
        /// <summary>Returns the key's binding, creating it when the key is not bound yet.</summary>
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        T GetInstance<T>();
        object GetInstance(Type key);
        /// <summary>Fills the [Inject] properties of an object built elsewhere; returns it.</summary>
        object injectInto(object target);
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        internal bool valueInjected;

        public InjectionBinding(Type key) { this.key = key; }

        public Type key { get; }
        public Type concrete { get; private set; }
        public object value { get; internal set; }
        public bool isSingleton { get; private set; }

        public IInjectionBinding To<T>() { return To(typeof(T)); }

        public IInjectionBinding To(Type type)
        {
            if (concrete != type && isSingleton) value = null;
            concrete = type;
            return this;
        }

        public IInjectionBinding ToSingleton() { isSingleton = true; return this; }

        public IInjectionBinding ToValue(object value)
        {
            this.value = value;
            valueInjected = false;
            isSingleton = true;
            return this;
        }
    }

    /// <summary>
    /// Every requested type must be bound. A singleton is built on first request and stored before
    /// its properties are injected, so singletons may refer to each other.
    /// </summary>
    public class InjectionBinder : IInjectionBinder
    {
        readonly Dictionary<Type, InjectionBinding> m_bindings = new Dictionary<Type, InjectionBinding>();

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type key)
        {
            InjectionBinding b;
            if (!m_bindings.TryGetValue(key, out b)) m_bindings[key] = b = new InjectionBinding(key);
            return b;
        }

        // Keep this the only public parameterless GetInstance: InitGameCmd finds it by reflection.
        public T GetInstance<T>() { return (T)GetInstance(typeof(T)); }

        public object GetInstance(Type key)
        {
            InjectionBinding b = m_bindings[key];
            if (b.value != null)
            {
                if (!b.valueInjected) { b.valueInjected = true; injectInto(b.value); }
                return b.value;
            }
            object obj = Activator.CreateInstance(b.concrete ?? key, true);
            if (b.isSingleton) { b.value = obj; b.valueInjected = true; }
            injectInto(obj);
            return obj;
        }

        public object injectInto(object target)
        {
            if (target == null) return null;
            foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.SetMethod == null || !p.SetMethod.IsPublic || !Attribute.IsDefined(p, typeof(Inject), true)) continue;
                p.SetValue(target, GetInstance(p.PropertyType));
            }
            return target;
        }
    }
}
