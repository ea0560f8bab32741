// Stand-in for the Unity engine (UnityEngine): Physics ray and line casts against sphere and box colliders.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        /// <summary>
        /// Only code in this assembly can set point, while Unity's RaycastHit.point has a public
        /// setter.
        /// </summary>
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Unlike Unity, where distance is a public property that callers read after a cast, here
        /// it is an internal field that outside code cannot see.
        /// </summary>
        internal float distance;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        // Nearest hit among enabled colliders of active objects whose layer is in the mask. A ray
        // that starts inside a collider does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.Intersect(origin, dir, out float dist, out Vector3 normal) && dist <= maxDistance && (!found || dist < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * dist, normal = normal, collider = c, distance = dist };
                }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        internal static float MaxAbs(Vector3 v)
        {
            return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
        }

        // Any other collider type is treated as a unit box.
        internal virtual bool Intersect(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            return BoxCollider.Intersect(transform, Vector3.zero, Vector3.one, o, d, out dist, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool Intersect(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            float r = radius * MaxAbs(transform.lossyScale);
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r;
            float disc = b * b - k;
            if (k < 0f || b > 0f || disc < 0f)
            {
                return false;
            }
            dist = -b - (float)Math.Sqrt(disc);
            normal = (o + d * dist - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            return Intersect(transform, center, size, o, d, out dist, out normal);
        }

        // Ray against the box oriented by the transform's rotation and scaled by its lossyScale.
        internal static bool Intersect(Transform t, Vector3 center, Vector3 size, Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            Vector3 s = t.lossyScale;
            Vector3 rel = t.TransformPoint(center) - o;
            Vector3[] axes = { t.right, t.up, t.forward };
            float[] half = { Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f, Math.Abs(size.z * s.z) / 2f };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], rel), f = Vector3.Dot(axes[i], d);
                if (Math.Abs(f) < 1e-8f)
                {
                    if (Math.Abs(e) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
                if (Math.Min(t1, t2) > tMin)
                {
                    tMin = Math.Min(t1, t2);
                    normal = f > 0f ? -axes[i] : axes[i];
                }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            dist = tMin;
            return tMin >= 0f && tMin <= tMax;
        }
    }
}
