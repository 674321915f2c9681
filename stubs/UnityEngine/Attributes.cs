// Stand-in for the Unity engine (UnityEngine): the script attributes (inspector hints; RequireComponent is honoured). Not the engine; just enough for the scripts.
using System;

namespace UnityEngine
{
    /// <summary>AddComponent first adds the listed components when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_type;
        public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
