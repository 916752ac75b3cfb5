// Stand-in for Unity's engine (UnityEngine): Transform, the place of an object under its parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity's parent setter keeps the world position and recomputes the local values.
                // Here the local values stay as they were.
                if (parentTransform != null) parentTransform.children.Remove(this);
                else GameObject.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.destroyed && !gameObject.asset) GameObject.roots.Add(gameObject);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // The world position, through the parents' scale and rotation.
        public Vector3 position { get { return parent == null ? localPosition : parent.TransformPoint(localPosition); } }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Rotate(localEulerAngles, new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z));
            return parent == null ? local : parent.TransformPoint(local);
        }

        // Unity's order: around z, then x, then y.
        static Vector3 Rotate(Vector3 euler, Vector3 v)
        {
            float z = euler.z * Mathf.PI / 180, x = euler.x * Mathf.PI / 180, y = euler.y * Mathf.PI / 180;
            v = new Vector3(v.x * Mathf.Cos(z) - v.y * Mathf.Sin(z), v.x * Mathf.Sin(z) + v.y * Mathf.Cos(z), v.z);
            v = new Vector3(v.x, v.y * Mathf.Cos(x) - v.z * Mathf.Sin(x), v.y * Mathf.Sin(x) + v.z * Mathf.Cos(x));
            return new Vector3(v.x * Mathf.Cos(y) + v.z * Mathf.Sin(y), v.y, -v.x * Mathf.Sin(y) + v.z * Mathf.Cos(y));
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) { localPosition = localPosition + Rotate(localEulerAngles, translation); }

        /// <summary>
        /// Adds the angles to the Euler values. This agrees with Unity's rotation in the object's
        /// own space only in simple cases, such as turns about y alone.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }

        // Finds a child, active or not, by a path of names such as "A/B".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == n) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
