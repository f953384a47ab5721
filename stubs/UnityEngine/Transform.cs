// Stands in for UnityEngine.Transform and RectTransform: hierarchy, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (!(t.m_parent is null)) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (!(m_parent is null)) m_parent.m_children.Remove(this);
            m_parent = p;
            if (!(p is null))
            {
                p.m_children.Add(this);
                if (p.m_gameObject.m_inScene && !m_gameObject.m_inScene) Engine.enterScene(m_gameObject);
            }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
            }
            Engine.refreshHierarchy(m_gameObject);
        }
        static float div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform GetChild(int index) { return m_children[index]; }
        public void SetSiblingIndex(int index)
        {
            if (m_parent is null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_children) if (c.m_gameObject.m_name == part) { found = c; break; }
                if (found is null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent is null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(div(v.x, m_localScale.x), div(v.y, m_localScale.y), div(v.z, m_localScale.z));
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The size is sizeDelta alone, which matches Unity only when the anchors meet at one
        /// point; with stretched anchors Unity adds the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
