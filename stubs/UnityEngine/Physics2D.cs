// Stand-in for the Unity engine (UnityEngine): 2D colliders, Rigidbody2D and the per-frame trigger overlap pass. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }

    /// <summary>World radius = radius * |lossyScale.x|.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>An axis-aligned box of size * lossyScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody2D : Component { }

    /// <summary>One overlap pass per frame between enabled colliders on active objects (any two, on
    /// different GameObjects). Enter on the first overlapping frame, Stay after, Exit when they part
    /// or one is disabled or deactivated (next pass) or destroyed (at once, before OnDisable/OnDestroy).
    /// Sent to every MonoBehaviour on each side.</summary>
    public static class Physics2D
    {
        struct Shape
        {
            public Collider2D col;
            public float cx, cy, r, hx, hy;   // circle when r >= 0, else box with half sizes hx, hy
            public float minX, maxX;
        }

        static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        static List<(Collider2D a, Collider2D b)> s_contacts = new List<(Collider2D, Collider2D)>();
        static HashSet<(int, int)> s_contactKeys = new HashSet<(int, int)>();

        internal static void Register(Collider2D c) => s_colliders.Add(c);

        internal static void Clear()
        {
            s_colliders.Clear();
            s_contacts.Clear();
            s_contactKeys.Clear();
        }

        internal static void Step()
        {
            s_colliders.RemoveAll(c => c.m_destroyed);
            var shapes = new List<Shape>();
            foreach (Collider2D c in s_colliders)
                if (c.m_enabled && c.m_gameObject.activeInHierarchy) shapes.Add(MakeShape(c));
            shapes.Sort((p, q) => p.minX != q.minX ? p.minX.CompareTo(q.minX) : p.col.m_id.CompareTo(q.col.m_id));

            var contacts = new List<(Collider2D, Collider2D)>();
            var keys = new HashSet<(int, int)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count && shapes[j].minX <= shapes[i].maxX; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (ReferenceEquals(a.col.m_gameObject, b.col.m_gameObject) || !Overlap(a, b)) continue;
                    contacts.Add((a.col, b.col));
                    keys.Add(Key(a.col, b.col));
                }

            List<(Collider2D a, Collider2D b)> old = s_contacts;
            HashSet<(int, int)> oldKeys = s_contactKeys;
            s_contacts = contacts;
            s_contactKeys = keys;
            foreach ((Collider2D a, Collider2D b) in contacts.ToArray())
            {
                if (!s_contactKeys.Contains(Key(a, b))) continue;   // forgotten by a destroy during this pass
                string msg = oldKeys.Contains(Key(a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Tell(a, b, msg);
                Tell(b, a, msg);
            }
            foreach ((Collider2D a, Collider2D b) in old)
                if (!keys.Contains(Key(a, b)))
                {
                    Tell(a, b, "OnTriggerExit2D");
                    Tell(b, a, "OnTriggerExit2D");
                }
        }

        /// <summary>A collider being destroyed: Exit goes out now, while both objects can still be read.</summary>
        internal static void Forget(Collider2D c)
        {
            List<(Collider2D a, Collider2D b)> gone = s_contacts.FindAll(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c));
            if (gone.Count == 0) return;
            s_contacts.RemoveAll(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c));
            foreach ((Collider2D a, Collider2D b) in gone)
            {
                s_contactKeys.Remove(Key(a, b));
                Tell(a, b, "OnTriggerExit2D");
                Tell(b, a, "OnTriggerExit2D");
            }
        }

        static (int, int) Key(Collider2D a, Collider2D b) => a.m_id < b.m_id ? (a.m_id, b.m_id) : (b.m_id, a.m_id);

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            GameObject go = self.m_gameObject;
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) EngineHost.Send(mb, message, other);
        }

        static Shape MakeShape(Collider2D c)
        {
            Transform t = c.transform;
            Vector3 pos = t.position, scale = t.lossyScale;
            var s = new Shape { col = c, cx = pos.x + c.offset.x * scale.x, cy = pos.y + c.offset.y * scale.y, r = -1 };
            if (c is CircleCollider2D circle)
            {
                s.r = circle.radius * Math.Abs(scale.x);
                s.hx = s.hy = s.r;
            }
            else if (c is BoxCollider2D box)
            {
                s.hx = Math.Abs(box.size.x * scale.x) / 2;
                s.hy = Math.Abs(box.size.y * scale.y) / 2;
            }
            s.minX = s.cx - s.hx;
            s.maxX = s.cx + s.hx;
            return s;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.r >= 0 && b.r >= 0)
            {
                float dx = a.cx - b.cx, dy = a.cy - b.cy, rr = a.r + b.r;
                return dx * dx + dy * dy < rr * rr;
            }
            if (a.r < 0 && b.r < 0)
                return Math.Abs(a.cx - b.cx) < a.hx + b.hx && Math.Abs(a.cy - b.cy) < a.hy + b.hy;
            Shape circle = a.r >= 0 ? a : b, box = a.r >= 0 ? b : a;
            float nx = Math.Clamp(circle.cx, box.cx - box.hx, box.cx + box.hx) - circle.cx;
            float ny = Math.Clamp(circle.cy, box.cy - box.hy, box.cy + box.hy) - circle.cy;
            return nx * nx + ny * ny < circle.r * circle.r;
        }
    }
}
