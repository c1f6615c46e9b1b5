// Stand-in for Unity (not Unity itself): plain physics with axis-aligned boxes, gravity and
// trigger entries, no collision response and no joints; and the orthographic main camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box from the transform's position and local scale.
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 extents
        {
            // Rotation is ignored, so a turned object keeps an axis-aligned box; Unity's colliders
            // turn with their transform.
            get { return transform.localScale / 2; }
        }

        internal Vector3 min
        {
            get { return transform.position - extents; }
        }

        internal Vector3 max
        {
            get { return transform.position + extents; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    // Radius half the largest scale.
    public class SphereCollider : Collider
    {
        internal override Vector3 extents
        {
            get
            {
                Vector3 scale = transform.localScale;
                float radius = Math.Max(scale.x, Math.Max(scale.y, scale.z)) / 2;
                return new Vector3(radius, radius, radius);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Never applied by Step, so a body never turns, unlike in Unity.
        /// </summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest collider along the ray; the point is on its near face.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (Collider collider in Engine.InScene<Collider>())
            {
                // A ray that starts inside a box hits it at distance 0, at the ray's origin.
                // Unity's Raycast does not report colliders that contain the origin.
                float distance = Enter(collider, ray);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = collider;
                    hitInfo.point = ray.origin + ray.direction * distance;
                }
            }
            return hitInfo.collider != null;
        }

        static float Enter(Collider collider, Ray ray)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                float low = collider.min[axis], high = collider.max[axis];
                if (direction == 0)
                {
                    if (origin < low || origin > high)
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.InScene<Collider>().Where(c =>
            {
                Vector3 closest = new Vector3(Math.Clamp(position.x, c.min.x, c.max.x), Math.Clamp(position.y, c.min.y, c.max.y), Math.Clamp(position.z, c.min.z, c.max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }

        // Moves the bodies over the frame time at the current time scale; a body that starts to
        // overlap another collider, either being a trigger, sends OnTriggerEnter to both.
        internal static void Step()
        {
            float deltaTime = Time.timeScale / 60;
            if (deltaTime == 0)
            {
                return;
            }
            foreach (Rigidbody body in Engine.InScene<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * deltaTime;
                }
                body.transform.position += body.velocity * deltaTime;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            Collider[] colliders = Engine.InScene<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                Collider a = colliders[i];
                if (a.GetComponent<Rigidbody>() == null)
                {
                    continue;
                }
                for (int j = 0; j < colliders.Length; j++)
                {
                    Collider b = colliders[j];
                    if (i == j || (j < i && b.GetComponent<Rigidbody>() != null) || !(a.isTrigger || b.isTrigger) || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        // Only OnTriggerEnter is ever sent. Unity also sends OnTriggerStay while a
                        // pair overlaps and OnTriggerExit when it parts.
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (a.min[axis] >= b.max[axis] || b.min[axis] >= a.max[axis])
                {
                    return false;
                }
            }
            return true;
        }
    }

    // Orthographic, looking along +z; orthographicSize world units are half the screen height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y + (position.y - Screen.height / 2f) * unit, eye.z), new Vector3(0, 0, 1));
        }
    }
}
