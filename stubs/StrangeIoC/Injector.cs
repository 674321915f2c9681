// Stand-in for StrangeIoC (injector): type bindings, singletons, values and [Inject] property injection. Not the library.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope { SINGLE_CONTEXT }

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
        public InjectionException(string message, Exception inner) : base(message, inner) { }
    }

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
            if (!key.IsAssignableFrom(type))
                throw new InjectionException("Cannot bind " + key.FullName + " to " + type.FullName + ": it does not derive from or implement it.");
            if (concrete != type && isSingleton) value = null;
            concrete = type;
            return this;
        }

        public IInjectionBinding ToSingleton() { isSingleton = true; return this; }

        public IInjectionBinding ToValue(object value)
        {
            if (value != null && !key.IsInstanceOfType(value))
                throw new InjectionException("Cannot bind " + key.FullName + " to a value of type " + value.GetType().FullName + ".");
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
        readonly HashSet<Type> m_building = new HashSet<Type>();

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
            if (key == null) throw new ArgumentNullException(nameof(key));
            InjectionBinding b;
            if (!m_bindings.TryGetValue(key, out b))
                throw new InjectionException("No binding for " + key.FullName + ": bind it with injectionBinder.Bind<" + key.Name + ">() before it is requested or injected.");
            if (b.value != null)
            {
                if (!b.valueInjected) { b.valueInjected = true; injectInto(b.value); }
                return b.value;
            }
            Type type = b.concrete ?? key;
            if (type.IsAbstract || type.IsInterface)
                throw new InjectionException("The binding for " + key.FullName + " names no concrete type: add .To<SomeClass>() or .ToValue(...).");
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                throw new InjectionException("Cannot construct " + type.FullName + " (an engine object) with new: bind it with .ToValue(...).");
            if (!b.isSingleton && !m_building.Add(type))
                throw new InjectionException("Circular dependency while building " + type.FullName + " (bind one side .ToSingleton()).");
            try
            {
                object obj;
                try { obj = Activator.CreateInstance(type, true); }
                catch (MissingMethodException e) { throw new InjectionException(type.FullName + " has no parameterless constructor.", e); }
                catch (TargetInvocationException e) { throw new InjectionException("The constructor of " + type.FullName + " threw: " + e.InnerException?.Message, e.InnerException ?? e); }
                if (b.isSingleton) { b.value = obj; b.valueInjected = true; }
                injectInto(obj);
                return obj;
            }
            finally
            {
                if (!b.isSingleton) m_building.Remove(type);
            }
        }

        public object injectInto(object target)
        {
            if (target == null) return null;
            foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.SetMethod == null || !p.SetMethod.IsPublic || !Attribute.IsDefined(p, typeof(Inject), true)) continue;
                object v;
                try { v = GetInstance(p.PropertyType); }
                catch (InjectionException e)
                {
                    throw new InjectionException("Cannot inject " + target.GetType().Name + "." + p.Name + ": " + e.Message, e);
                }
                p.SetValue(target, v);
            }
            return target;
        }
    }
}
