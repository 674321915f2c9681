// Stand-in for the Unity engine (UnityEngine): EngineHost, the engine's own loop (frames, object registry, messages, activation, destroy). Not the engine; just enough for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The part the engine plays: the start example and the tests call it, no script does.</summary>
    public static class EngineHost
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> s_pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> s_messages = new Dictionary<(Type, string), (MethodInfo, int)>();
        static bool s_dirty;
        static string s_resourcesRoot;

        /// <summary>Exceptions thrown by scripts during engine calls; logged and kept here (cleared by Reset).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The folder holding Assets/Game/Resources. Found by walking up from the current directory
        /// and from the program's folder; setting it drops the loaded assets.</summary>
        public static string ResourcesRoot
        {
            get => s_resourcesRoot ??= FindResourcesRoot();
            set { s_resourcesRoot = value; JsonAssetLoader.Clear(); }
        }

        static string FindResourcesRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "Game", "Resources"))) return dir.FullName;
            return Directory.GetCurrentDirectory();
        }

        /// <summary>One frame: time, Start, trigger messages (the physics step), Update, coroutines, LateUpdate, deferred Destroy, input flags.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.m_live)
                {
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            // Physics2D.Step runs exactly once per RunFrame here, whatever deltaTime is, whereas
            // Unity steps physics on a fixed timestep that can run zero, one or several times in a
            // frame.
            Physics2D.Step();
            CallAll("Update");
            CoroutineRunner.Step();
            CallAll("LateUpdate");
            for (int i = 0; i < s_pendingDestroy.Count; i++)
                if (s_pendingDestroy[i].due <= Time.s_time + 1e-6)
                {
                    Object o = s_pendingDestroy[i].obj;
                    s_pendingDestroy.RemoveAt(i--);
                    DestroyNow(o);
                }
            Input.EndFrame();
            Compact();
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.m_live)
                    Send(mb, message);
        }

        /// <summary>Sends OnApplicationPause(paused) to every enabled behaviour on an active object.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_enabled && mb.m_gameObject.m_live)
                    Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Destroys every object and clears all engine state, so tests do not affect each other.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (go.m_transform.m_parent == null) DestroyNow(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingDestroy.Clear();
            CoroutineRunner.Clear();
            Physics2D.Clear();
            JsonAssetLoader.Clear();
            Time.Reset();
            Input.Reset();
            Application.QuitRequested = false;
            Application.LastOpenedURL = null;
            Exceptions.Clear();
        }

        internal static void RegisterObject(GameObject go)
        {
            s_objects.Add(go);
            go.m_live = go.activeInHierarchy;
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            if (c is Collider2D col) Physics2D.Register(col);
        }

        static void Compact()
        {
            if (!s_dirty) return;
            s_dirty = false;
            s_objects.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in s_objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // ---- activation -------------------------------------------------------------------------

        /// <summary>Brings the object and its children in line with activeInHierarchy: Awake/OnEnable when
        /// they become active, OnDisable (and their coroutines end) when they stop being active.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (go == null || go.m_destroyed) return;
            bool want = go.activeInHierarchy;
            if (want != go.m_live)
            {
                go.m_live = want;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (go.m_live != want) break;   // a callback changed it again
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        if (want) Wake(mb); else Sleep(mb);
                    }
                }
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) RefreshActivation(ch.m_gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            RefreshEnabled(mb);
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Send(mb, "OnDisable");
            }
            CoroutineRunner.StopAll(mb);
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_destroyed || !mb.m_awoken || !mb.m_gameObject.m_live) return;
            if (mb.m_enabled && !mb.m_enableSent)
            {
                mb.m_enableSent = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.m_enabled && mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj is null || obj.m_destroyed) return;
            s_pendingDestroy.Add((obj, Time.s_time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Gather(go, tree);
                    foreach (GameObject g in tree)
                        foreach (Component c in g.m_components.ToArray())
                            if (c is Collider2D col) Physics2D.Forget(col);
                    foreach (GameObject g in tree)
                        if (g.m_live)
                        {
                            g.m_live = false;
                            foreach (Component c in g.m_components.ToArray())
                                if (c is MonoBehaviour mb && !mb.m_destroyed) Sleep(mb);
                        }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.m_components.ToArray())
                        {
                            if (c.m_destroyed) continue;
                            if (c is MonoBehaviour mb && mb.m_awoken) Send(mb, "OnDestroy");
                            c.m_destroyed = true;
                        }
                    foreach (GameObject g in tree) g.m_destroyed = true;
                    go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                    return;
                case Component comp:
                    if (comp is Collider2D col2) Physics2D.Forget(col2);
                    if (comp is MonoBehaviour b)
                    {
                        if (b.m_gameObject.m_live) Sleep(b);
                        if (b.m_awoken) Send(b, "OnDestroy");
                    }
                    comp.m_destroyed = true;
                    comp.m_gameObject.m_components.Remove(comp);
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
            s_dirty = true;
        }

        static void Gather(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform ch in go.m_transform.m_children) Gather(ch.m_gameObject, list);
        }

        // ---- messages ---------------------------------------------------------------------------

        /// <summary>Calls the named engine message (private ones on base classes too; the most-derived
        /// declaration, once). A returned IEnumerator runs as a coroutine. Exceptions are logged.</summary>
        internal static void Send(Object target, string message, object arg = null)
        {
            (MethodInfo m, int argCount) = FindMessage(target.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, argCount == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        static (MethodInfo, int) FindMessage(Type type, string message)
        {
            if (s_messages.TryGetValue((type, message), out var cached)) return cached;
            MethodInfo found = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            return s_messages[(type, message)] = (found, found == null ? 0 : found.GetParameters().Length);
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("[Exception] " + e);
        }
    }
}
