// Stand-in of the Unity engine, not the engine: colliders as axis-aligned boxes, a ray cast, a
// character controller that stands on the ground plane y = 0, and the camera. No real physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal virtual Vector3 Half => size * 0.5f;
        Vector3 Min => transform.position + center - Half;
        Vector3 Max => transform.position + center + Half;
        internal bool Contains(Vector3 p)
        {
            for (int i = 0; i < 3; i++)
                if (p[i] < Min[i] || p[i] > Max[i])
                    return false;
            return true;
        }
        internal bool Overlaps(Collider o)
        {
            for (int i = 0; i < 3; i++)
                if (Max[i] < o.Min[i] || o.Max[i] < Min[i])
                    return false;
            return true;
        }
        // Distance along the ray to where it enters the box, or -1.
        internal float Enter(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (MathF.Abs(d) < 1e-6f)
                {
                    if (o < Min[i] || o > Max[i])
                        return -1;
                    continue;
                }
                float t1 = (Min[i] - o) / d, t2 = (Max[i] - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far)
                    return -1;
            }
            return near;
        }
        internal static IEnumerable<Collider> All => Engine.Live<Collider>();
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        private HashSet<Collider> inside = new HashSet<Collider>();
        public bool isGrounded { get; private set; }
        internal override Vector3 Half => new Vector3(radius, height / 2, radius);

        // Moves, stops on the ground, and tells trigger colliders when it enters or leaves them.
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y + center.y - height / 2 <= 0;
            if (isGrounded)
                p.y = height / 2 - center.y;
            transform.position = p;
            var now = All.Where(c => c.isTrigger && c != this && Overlaps(c)).ToList();
            foreach (var c in now)
                if (inside.Add(c))
                    Engine.SendAll(c.gameObject, "OnTriggerEnter", this);
            foreach (var c in inside.ToList())
            {
                if (!now.Contains(c))
                {
                    inside.Remove(c);
                    Engine.SendAll(c.gameObject, "OnTriggerExit", this);
                }
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest collider the ray enters; one the ray starts inside is skipped.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (var c in Collider.All)
            {
                if (c.Contains(ray.origin))
                    continue;
                float d = c.Enter(ray);
                if (d >= 0 && (hitInfo.collider == null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = d };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        // The cursor stays at the screen's centre, so every ray runs along the camera's forward.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
    }
}
