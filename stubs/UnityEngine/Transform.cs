// Stand-in for the Unity engine: transforms and their hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] private Vector3 mLocalPosition = Vector3.zero;
        [SerializeField] private Quaternion mLocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 mLocalScale = Vector3.one;
        private Transform mParent;
        private readonly List<Transform> mChildren = new List<Transform>();

        internal Transform()
        {
        }

        internal Transform ParentInternal
        {
            get { return mParent; }
        }

        internal List<Transform> Children
        {
            get { return mChildren; }
        }

        #region Hierarchy

        /// <summary>Setting it keeps the local values.</summary>
        public Transform parent
        {
            get { return mParent; }
            // Unity's parent setter keeps the world position, rotation and scale instead, and
            // changes the local values to match.
            set
            {
                SetParent(value);
                Engine.AwakenHierarchy(gameObject);
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        /// <summary>A direct child by name, or a path "a/b"; inactive children included.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length > 0)
                {
                    current = current.FindDirectChild(part);
                    if (current is null)
                    {
                        return null;
                    }
                }
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        internal Transform FindDirectChild(string name)
        {
            foreach (Transform child in mChildren)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        internal void SetParent(Transform value)
        {
            if (ReferenceEquals(value, mParent))
            {
                return;
            }
            for (Transform ancestor = value; ancestor is not null; ancestor = ancestor.mParent)
            {
                if (ReferenceEquals(ancestor, this))
                {
                    throw new InvalidOperationException(name + " cannot become its own descendant.");
                }
            }
            if (mParent is not null)
            {
                mParent.mChildren.RemoveAll(child => ReferenceEquals(child, this));
            }
            mParent = value;
            if (value is not null)
            {
                value.mChildren.Add(this);
            }
        }

        internal void CopyLocalFrom(Transform source)
        {
            mLocalPosition = source.mLocalPosition;
            mLocalRotation = source.mLocalRotation;
            mLocalScale = source.mLocalScale;
        }

        #endregion

        #region Local and world values

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 position
        {
            get { return mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent is null ? value : mParent.WorldToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        /// <summary>Setting it turns the object so that its local up points along the value.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 lossyScale
        {
            get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
                return mParent is null ? local : mParent.localToWorldMatrix * local;
            }
        }

        /// <summary>Undoes each level's translation, rotation and scale, from the root down.</summary>
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 inverseScale = new Vector3(Divide(1f, mLocalScale.x), Divide(1f, mLocalScale.y), Divide(1f, mLocalScale.z));
                Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverseScale)
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(mLocalRotation), Vector3.one)
                    * Matrix4x4.TRS(Vector3.zero - mLocalPosition, Quaternion.identity, Vector3.one);
                return mParent is null ? local : local * mParent.worldToLocalMatrix;
            }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return localToWorldMatrix.MultiplyPoint3x4(position);
        }

        private Vector3 WorldToLocal(Vector3 world)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(world);
        }

        private static float Divide(float value, float scale)
        {
            return scale == 0f ? 0f : value / scale;
        }

        #endregion
    }
}
