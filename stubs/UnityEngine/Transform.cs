// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (parenting, translation and scale; rotation is stored only). Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        [NonSerialized] internal Vector3 m_localPosition;
        [NonSerialized] internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value, true); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == m_parent) return;
            Vector3 pos = position, scale = lossyScale;
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
            if (worldPositionStays)
            {
                m_localScale = parent == null ? scale : Div(scale, parent.lossyScale);
                position = pos;
            }
            EngineHost.RefreshActivation(m_gameObject);
        }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 lossyScale => m_parent == null ? m_localScale : Mul(m_parent.lossyScale, m_localScale);
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : Add(m_parent.position, Mul(m_parent.lossyScale, m_localPosition));
            set => m_localPosition = m_parent == null ? value : Div(Sub(value, m_parent.position), m_parent.lossyScale);
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        /// <summary>A direct child by name ("a/b" walks down).</summary>
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in cur.m_children)
                    if (ch.m_gameObject.name == part) { next = ch; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        /// <summary>
        /// The matrix is built with no rotation in this stub, while Unity's localToWorldMatrix
        /// includes the transform's rotation.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, Quaternion.identity, lossyScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        static Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        static float D(float a, float b) => b == 0 ? 0 : a / b;
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] internal Vector2 m_sizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
    }
}
