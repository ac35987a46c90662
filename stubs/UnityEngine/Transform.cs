// Stands in for the Unity engine: Transform, the hierarchy (children in order) and local/world placement.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        // The world placement, worked out again after a change here or above (a dirty transform's
        // descendants are all dirty too): the world matrix as axes and origin, rotation and scale.
        bool dirty = true;
        Vector3 axisX, axisY, axisZ, origin;
        Quaternion worldRot;
        Vector3 worldScale;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; Invalidate(); }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; Invalidate(); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; Invalidate(); }
        }

        void Invalidate()
        {
            if (dirty) return;
            dirty = true;
            foreach (Transform child in children) child.Invalidate();
        }

        void Refresh()
        {
            if (!dirty) return;
            Vector3 x = localRot * new Vector3(localScl.x, 0f, 0f);
            Vector3 y = localRot * new Vector3(0f, localScl.y, 0f);
            Vector3 z = localRot * new Vector3(0f, 0f, localScl.z);
            if (parentTransform is null)
            {
                axisX = x; axisY = y; axisZ = z;
                origin = localPos;
                worldRot = localRot;
                worldScale = localScl;
            }
            else
            {
                Transform p = parentTransform;
                p.Refresh();
                axisX = p.Direction(x); axisY = p.Direction(y); axisZ = p.Direction(z);
                origin = p.TransformPoint(localPos);
                worldRot = p.worldRot * localRot;
                worldScale = Vector3.Scale(p.worldScale, localScl);
            }
            dirty = false;
        }

        /// <summary>A vector through the world matrix without its origin (scale included).</summary>
        Vector3 Direction(Vector3 v) => axisX * v.x + axisY * v.y + axisZ * v.z;

        public Transform parent => parentTransform;

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>With worldPositionStays the world position, rotation and (roughly) scale are kept.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Detach();
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }

        /// <summary>Takes this out of its parent's children, or out of the scene's top level.</summary>
        internal void Detach()
        {
            if (parentTransform is not null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = null;
            Invalidate();
        }

        /// <summary>Appends this to parent's children, or to the scene's top level when parent is null.</summary>
        internal void Attach(Transform parent)
        {
            parentTransform = parent;
            if (parent is not null) parent.children.Add(this);
            else if (gameObject.inScene) Engine.roots.Add(gameObject);
            Invalidate();
        }

        public Vector3 position
        {
            get { Refresh(); return origin; }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>The scales multiplied up the hierarchy (rotations ignored).</summary>
        public Vector3 lossyScale
        {
            get { Refresh(); return worldScale; }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Refresh();
            return origin + Direction(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentTransform is not null) point = parentTransform.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRot) * (point - localPos);
            return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name, or a descendant by a path such as "a/b"; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.gameObject.name == part) { next = child; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
