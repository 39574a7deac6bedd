// Stand-in for UnityEngine.Transform and RectTransform: a parent chain with local position,
// rotation (Euler angles, applied z, x, then y) and scale, and the world conversions through it.
using System;
using System.Collections.Generic;
using NQuaternion = System.Numerics.Quaternion;
using NVector3 = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalEulerAngles;
        private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            NQuaternion rotation = worldRotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays && parent != null)
            {
                m_LocalPosition = parent.InverseTransformPoint(position);
                m_LocalEulerAngles = ToEuler(NQuaternion.Concatenate(rotation, NQuaternion.Conjugate(parent.worldRotation)));
                Vector3 parentScale = parent.lossyScale;
                m_LocalScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
            else if (worldPositionStays)
            {
                m_LocalPosition = position;
                m_LocalEulerAngles = ToEuler(rotation);
                m_LocalScale = scale;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.OnHierarchyActiveChanged(!wasActive);
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return ToEuler(worldRotation); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(parentScale.x * m_LocalScale.x, parentScale.y * m_LocalScale.y, parentScale.z * m_LocalScale.z);
            }
        }

        private NQuaternion localRotation
        {
            get
            {
                const float deg = (float)(Math.PI / 180);
                return NQuaternion.CreateFromYawPitchRoll(m_LocalEulerAngles.y * deg, m_LocalEulerAngles.x * deg, m_LocalEulerAngles.z * deg);
            }
        }

        private NQuaternion worldRotation
        {
            get { return m_Parent == null ? localRotation : NQuaternion.Concatenate(localRotation, m_Parent.worldRotation); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = m_LocalPosition + Rotate(localRotation, Vector3.Scale(m_LocalScale, point));
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            return Unscale(Rotate(NQuaternion.Conjugate(localRotation), inParent - m_LocalPosition));
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            Vector3 inParent = m_Parent == null ? direction : m_Parent.InverseTransformDirection(direction);
            return Rotate(NQuaternion.Conjugate(localRotation), inParent);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 inParent = m_Parent == null ? vector : m_Parent.InverseTransformVector(vector);
            return Unscale(Rotate(NQuaternion.Conjugate(localRotation), inParent));
        }

        private Vector3 Unscale(Vector3 v)
        {
            return new Vector3(v.x / m_LocalScale.x, v.y / m_LocalScale.y, v.z / m_LocalScale.z);
        }

        private static Vector3 Rotate(NQuaternion rotation, Vector3 v)
        {
            NVector3 r = NVector3.Transform(new NVector3(v.x, v.y, v.z), rotation);
            return new Vector3(r.X, r.Y, r.Z);
        }

        private static Vector3 ToEuler(NQuaternion q)
        {
            double x = Math.Asin(Math.Clamp(-2 * (q.Y * q.Z - q.W * q.X), -1, 1));
            double y = Math.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
            double z = Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        private static float Degrees(double radians)
        {
            // Euler angles are rounded to four decimals here before being wrapped into 0–360, so
            // they can differ from Unity's by that rounding.
            double degrees = Math.Round(radians * 180 / Math.PI, 4) % 360;
            return (float)(degrees < 0 ? degrees + 360 : degrees);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector3 anchoredPosition3D
        {
            // Equal to localPosition here; Unity measures anchoredPosition3D from the anchors, so
            // the two match there only when the anchors sit at the parent's pivot.
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            // Always centred, as if the pivot were in the middle and the anchors met: sizeDelta
            // 100 × 100 gives (-50, -50, 100, 100). In Unity, rect.x and rect.y follow the pivot
            // and the size follows the anchors too.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
