// Stand-in for the Unity engine: physics queries, colliders and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    #region Physics

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get; private set; }
        public Vector3 point { get; private set; }
        public float distance { get; private set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Read-only and fixed here; Unity's Physics.gravity starts at this value but can be set.
        /// </summary>
        public static Vector3 gravity
        {
            get { return new Vector3(0f, -9.81f, 0f); }
        }

        /// <summary>The nearest hit on the enabled colliders of active objects.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider collider in ActiveColliders())
            {
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>The enabled colliders of active objects that come within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> touched = new List<Collider>();
            foreach (Collider collider in ActiveColliders())
            {
                if (collider.DistanceTo(position) <= radius)
                {
                    touched.Add(collider);
                }
            }
            return touched.ToArray();
        }

        private static List<Collider> ActiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
            return colliders;
        }
    }

    #endregion

    #region Colliders

    public abstract class Collider : Component
    {
        [SerializeField] private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        /// <summary>World-space bounds.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>A ray starting inside the collider hits it at distance 0.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float distance;
            // Unity's physics raycasts do not report a collider that the ray starts inside. This
            // stub reports it at distance 0, so Physics.Raycast can return a hit the engine would
            // miss.
            if (Intersect(ray, out distance) && distance <= maxDistance)
            {
                hitInfo = new RaycastHit(this, ray.GetPoint(distance), distance);
                return true;
            }
            hitInfo = default(RaycastHit);
            return false;
        }

        internal abstract bool Intersect(Ray ray, out float distance);

        /// <summary>Distance from the point to the collider's surface, 0 inside.</summary>
        internal abstract float DistanceTo(Vector3 point);

        internal Vector3 WorldCenter(Vector3 localCenter)
        {
            return transform.position + Vector3.Scale(localCenter, transform.lossyScale);
        }
    }

    /// <summary>Axis-aligned: the transform's rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 mCenter = Vector3.zero;
        [SerializeField] private Vector3 mSize = Vector3.one;

        public Vector3 center
        {
            get { return mCenter; }
            set { mCenter = value; }
        }

        public Vector3 size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        /// <summary>
        /// Unity's BoxCollider turns with the transform's rotation. Here the box stays on the world
        /// axes for both ray tests and overlaps.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scaled = Vector3.Scale(mSize, transform.lossyScale);
                return new Bounds(WorldCenter(mCenter), new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
            }
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            return bounds.IntersectRay(ray, out distance);
        }

        internal override float DistanceTo(Vector3 point)
        {
            Bounds box = bounds;
            Vector3 lo = box.min;
            Vector3 hi = box.max;
            Vector3 closest = new Vector3(Math.Clamp(point.x, lo.x, hi.x), Math.Clamp(point.y, lo.y, hi.y), Math.Clamp(point.z, lo.z, hi.z));
            return (closest - point).magnitude;
        }
    }

    #endregion

    #region Camera

    /// <summary>
    /// Orthographic, looking along +z from its position; pixel (0, 0) is the bottom-left of the screen and its
    /// centre is the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's default orthographic size is 5, not this value.
        /// </summary>
        [SerializeField] private float mOrthographicSize = 3.2f;

        /// <summary>The first live, active and enabled camera.</summary>
        public static Camera main
        {
            get
            {
                // Unity's Camera.main also requires the "MainCamera" tag; this stub takes any
                // enabled camera it finds.
                foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
                {
                    if (camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize
        {
            get { return mOrthographicSize; }
            set { mOrthographicSize = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 eye = transform.position;
            float x = eye.x + (position.x / Screen.width * 2f - 1f) * mOrthographicSize * aspect;
            float y = eye.y + (position.y / Screen.height * 2f - 1f) * mOrthographicSize;
            return new Ray(new Vector3(x, y, eye.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float x = ((position.x - eye.x) / (mOrthographicSize * aspect) + 1f) * 0.5f * Screen.width;
            float y = ((position.y - eye.y) / mOrthographicSize + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, position.z - eye.z);
        }
    }

    #endregion
}
