// Stand-in for Unity's physics queries: ray and sphere casts against box and sphere colliders. No simulation.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        // The collider's transform, or that of the Rigidbody it belongs to.
        public Transform transform
        {
            get
            {
                for (Transform t = collider?.transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t;
                return collider?.transform;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 center { get; set; }

        // Distance along the ray to where a sphere of the given radius first touches this collider, or -1.
        // A collider that the start sphere (or the ray's origin) already touches is not hit.
        internal virtual float Cast(Vector3 origin, Vector3 dir, float radius) => -1f;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float Cast(Vector3 origin, Vector3 dir, float r)
        {
            Vector3 s = transform.lossyScale;
            float reach = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + r;
            Vector3 oc = origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, dir), c = Vector3.Dot(oc, oc) - reach * reach;
            if (c <= 0f) return -1f;
            float disc = b * b - c;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0f ? t : -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        // Slab test in the box's own space, the box grown by the sphere's radius.
        internal override float Cast(Vector3 origin, Vector3 dir, float r)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center, d = transform.InverseTransformVector(dir), s = transform.lossyScale;
            // The box is grown by the radius along each axis with square edges and corners. Near
            // an edge or corner, a sphere cast in this stub hits sooner, or hits where Unity would
            // miss, because Unity sweeps the sphere's rounded shape.
            Vector3 half = new Vector3(size.x / 2 + r / Math.Abs(s.x), size.y / 2 + r / Math.Abs(s.y), size.z / 2 + r / Math.Abs(s.z));
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, h = i == 0 ? half.x : i == 1 ? half.y : half.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (Math.Abs(oi) > h) return -1f;
                    continue;
                }
                float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near <= 0f) return -1f;
            return near;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        // Motion is not simulated: a force is accepted and has no effect.
        public void AddForce(Vector3 force) { }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, 0f, out hit, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, direction.normalized, 0f, out hit, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, direction.normalized, radius, out hit, maxDistance, layerMask);

        // The nearest enabled collider on an active object in the mask.
        static bool Cast(Vector3 origin, Vector3 dir, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled) continue;
                    float t = col.Cast(origin, dir, radius);
                    if (t < 0f || t > best) continue;
                    best = t;
                    found = true;
                    hit = new RaycastHit { collider = col, distance = t, point = origin + dir * t };
                }
            }
            return found;
        }
    }
}
