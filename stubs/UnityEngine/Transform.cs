// Stand-in for Unity's engine: Transform (parenting, local/world position with parent position + scale + z rotation, Euler angles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalEuler;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return Mathf.Repeat360(m_LocalEuler); } set { m_LocalEuler = value; } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return Mathf.Repeat360(m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler); }
            set { m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 pos = position, euler = eulerAngles, scale = lossyScale, ps = value == null ? Vector3.one : value.lossyScale;
                SetParentQuiet(value);
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                eulerAngles = euler;
                position = pos;
                GameObject.Refresh(gameObject);
            }
        }

        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>按 '/' 分隔的路径逐级找子物体 (含未激活的)</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal void SetParentQuiet(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the z Euler angle turns points here, and x and y rotation are ignored, unlike
            // Unity's full 3D rotation.
            return position + RotateZ(Vector3.Scale(lossyScale, p), eulerAngles.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = RotateZ(p - position, -eulerAngles.z), s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        /// <summary>沿自身坐标轴平移</summary>
        public void Translate(Vector3 translation) { position += RotateZ(translation, eulerAngles.z); }

        /// <summary>
        /// Rotate adds axis times angle to the stored Euler angles instead of composing a rotation
        /// about the axis as Unity does.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { m_LocalEuler += axis * angle; }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        static Vector3 RotateZ(Vector3 v, float degrees)
        {
            if (degrees == 0) return v;
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }
}
