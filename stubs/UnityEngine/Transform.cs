// Stand-in for the Unity engine (not available here): the transform hierarchy. World position
// follows the parent chain (position and scale, no rotation); a RectTransform's anchoredPosition
// is its local x,y, so setting one moves the other.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Vector3 scale = Vector3.one;

        internal void CopyFrom(Transform other)
        {
            local = other.local;
            scale = other.scale;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return scale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        // World coordinates are worked out in double precision so that moving a child between two
        // parents that lie on the same spot gives back its local position exactly.
        void World(out double x, out double y, out double z, out double sx, out double sy, out double sz)
        {
            if (parentTransform == null)
            {
                x = local.x; y = local.y; z = local.z; sx = scale.x; sy = scale.y; sz = scale.z;
                return;
            }
            parentTransform.World(out double px, out double py, out double pz, out double psx, out double psy, out double psz);
            x = px + psx * local.x; y = py + psy * local.y; z = pz + psz * local.z;
            sx = psx * scale.x; sy = psy * scale.y; sz = psz * scale.z;
        }

        public Vector3 position
        {
            get
            {
                World(out double x, out double y, out double z, out _, out _, out _);
                return new Vector3((float)x, (float)y, (float)z);
            }
            set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            World(out double x, out double y, out double z, out double sx, out double sy, out double sz);
            return new Vector3(Inverse(point.x, x, sx, 0), Inverse(point.y, y, sy, 0), Inverse(point.z, z, sz, 0));
        }

        static float Inverse(double world, double origin, double scale, float fallback)
        {
            return scale == 0 ? fallback : (float)((world - origin) / scale);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            World(out double x, out double y, out double z, out double sx, out double sy, out double sz);
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                if (parent == null)
                {
                    local = new Vector3((float)x, (float)y, (float)z);
                    scale = new Vector3((float)sx, (float)sy, (float)sz);
                }
                else
                {
                    parent.World(out double px, out double py, out double pz, out double psx, out double psy, out double psz);
                    local = new Vector3(Inverse(x, px, psx, local.x), Inverse(y, py, psy, local.y), Inverse(z, pz, psz, local.z));
                    scale = new Vector3(Inverse(sx, 0, psx, scale.x), Inverse(sy, 0, psy, scale.y), Inverse(sz, 0, psz, scale.z));
                }
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) StandInEngine.Deactivate(gameObject);
            else if (!wasActive && isActive) StandInEngine.Activate(gameObject);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public Transform FindChild(string n) { return Find(n); }

        /// <summary>
        /// A root always reports index 0 here, whereas Unity gives a root's place among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // A root is left where it is in this stub, whereas Unity moves it among the scene's
            // root objects.
            if (parentTransform == null) return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The size comes from sizeDelta alone, which in Unity holds only when the anchors meet at
        /// one point. For example, a size of 100 by 100 with pivot (0.5, 0.5) gives a rect from
        /// (-50, -50) to (50, 50).
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
