// Stand-in for Unity's Transform and RectTransform: the hierarchy, local and world placement.
// Every game object here carries a RectTransform, so UI and scene objects share one kind.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return (object)m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if ((object)p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Host.Reparented(m_GameObject);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        // Finds a child by name, or by a path of names; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children)
                    if (c.m_GameObject.m_Name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }
        public Vector3 position
        {
            get
            {
                if ((object)m_Parent == null) return m_LocalPosition;
                return m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if ((object)m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 v = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }
        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
        }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void SetAsFirstSibling() { MoveSibling(0); }
        public void SetAsLastSibling() { MoveSibling(-1); }
        void MoveSibling(int index)
        {
            // Does nothing for an object without a parent, unlike Unity, where a root object's
            // order among the scene's roots changes.
            if ((object)m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            if (index < 0) m_Parent.m_Children.Add(this); else m_Parent.m_Children.Insert(index, this);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100);
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            // Reads and writes the local position directly, unlike Unity, where anchoredPosition
            // is measured from the anchor reference point and differs from localPosition unless
            // the anchors and the parent's pivot are centred.
            get { return m_LocalPosition; }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Rect rect
        {
            // The size is sizeDelta alone with the anchors ignored, unlike Unity, where stretched
            // anchors add the parent's size times (anchorMax - anchorMin).
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }
}
