// Stand-in for StrangeIoC (the [Inject] attribute): marks public settable properties for the stand-in injector. Not the library.
using System;

/// <summary>Marks a public settable property that InjectionBinder fills from its bindings.</summary>
[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class Inject : Attribute
{
}
