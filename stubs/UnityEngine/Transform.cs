// Stand-in for Unity's Transform: a parent and children; a child moves, turns and scales with its
// parent (scale is taken per axis, without skew).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Private setter: assigning parent does not compile here, while Unity's parent setter
        /// reparents; use SetParent.
        /// </summary>
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), Inverse(parent.lossyScale)); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        private static Vector3 Inverse(Vector3 scale)
        {
            return new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            if (this.parent != null)
                this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(parent.lossyScale));
            }
        }
    }
}
