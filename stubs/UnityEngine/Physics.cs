// Stand-in for the Unity engine's physics queries and camera: rays against box, sphere and capsule
// colliders of active objects on the mask's layers, rigidbodies that move by their velocity, and a
// perspective camera of Screen.width x Screen.height.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material;
        public Vector3 center = Vector3.zero;

        /// <summary>Distance along the ray to the collider's surface, or null on a miss.</summary>
        internal abstract float? Intersect(Ray ray);

        /// <summary>The ray against an oriented box in the collider's local space, in world distance.</summary>
        protected float? IntersectBox(Ray ray, Vector3 size)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > half) return null;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return null;
            return Math.Max(near, 0);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float? Intersect(Ray ray) => IntersectBox(ray, size);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float? Intersect(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) t = -b + Mathf.Sqrt(disc);
            return t < 0 ? (float?)null : t;
        }
    }

    /// <summary>Taken as the box around it along its Y axis.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// direction is never read, so the box always lies along local Y and has square ends, where
        /// Unity's capsule lies along the X, Y or Z axis that direction picks and has rounded ends.
        /// </summary>
        internal override float? Intersect(Ray ray) => IntersectBox(ray, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
    }

    public static class Physics
    {
        /// <summary>
        /// A ray that starts inside a box or capsule hits at distance 0, and one inside a sphere
        /// hits its far side; Unity's raycasts do not report colliders that contain the ray's
        /// origin.
        /// </summary>
        static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask) =>
            EngineLoop.FindAll<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (c, t: c.Intersect(ray)))
                .Where(h => h.t.HasValue && h.t.Value <= maxDistance)
                .Select(h => new RaycastHit { collider = h.c, distance = h.t.Value, point = ray.GetPoint(h.t.Value) })
                .OrderBy(h => h.distance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = Hits(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => Hits(ray, maxDistance, layerMask).ToArray();
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active camera.</summary>
        public static Camera main => EngineLoop.FindAll<Camera>().FirstOrDefault(c => c.enabled);

        float aspect => (float)Screen.width / Screen.height;
        float tanHalf => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float x = (p.x / Screen.width * 2 - 1) * tanHalf * aspect, y = (p.y / Screen.height * 2 - 1) * tanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float x = v.x / (v.z * tanHalf * aspect), y = v.y / (v.z * tanHalf);
            return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, v.z);
        }
    }
}
