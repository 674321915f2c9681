/*
 * Two attributes hold injection binding data and do nothing else. Implements goes on classes, can
 * repeat and is inherited, and carries an optional interface type, an InjectionBindingScope and a
 * name. ImplementedBy goes on a single property and carries a concrete type and a scope.
 */
using System;

using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
public class Implements : Attribute
{
    /// <summary>
    /// With no arguments, Scope keeps the enum's default value, and DefaultInterface and Name stay
    /// null.
    /// </summary>
    public Implements()
    {

    }

    public Implements(InjectionBindingScope scope)
    {
        Scope = scope;
    }

    /// <summary>
    /// If the scope is left out, it becomes SINGLE_CONTEXT, which is also the default in
    /// ImplementedBy.
    /// </summary>
    public Implements(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT)
    {
        DefaultInterface = t;
        Scope = scope;
    }

    public Implements(InjectionBindingScope scope, object name)
    {
        Scope = scope;
        Name = name;
    }

    public Implements(Type t, InjectionBindingScope scope, object name)
    {
        DefaultInterface = t;
        Name = name;
        Scope = scope;
    }

    public System.Object Name { get; set; }

    public Type DefaultInterface { get; set; }

    public InjectionBindingScope Scope { get; set; }
}

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class ImplementedBy : Attribute
{
    public ImplementedBy(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT)
    {
        DefaultType = t;
        Scope = scope;
    }

    public Type DefaultType { get; set; }

    public InjectionBindingScope Scope { get; set; }
}
