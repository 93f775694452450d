// Stand-in for Unity's physics (UnityEngine), plain: box colliders as world boxes, trigger and collision
// messages for active rigidbodies after each frame's updates, and a raycast against the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Bounds WorldBounds() { return new Bounds(); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The box's eight corners through its transform, as an axis-aligned world box.
        internal override Bounds WorldBounds()
        {
            // A rotated box becomes its larger enclosing axis-aligned box here, for contacts and
            // raycasts alike, whereas Unity tests the oriented box itself.
            Bounds b = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
                b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
            }
            return b;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// This stub never reads isKinematic and never moves any rigidbody by gravity, forces or
        /// contacts; in Unity, the physics step moves a non-kinematic body.
        /// </summary>
        public bool isKinematic;
    }

    internal struct Bounds
    {
        public Vector3 min, max;
        public bool Intersects(Bounds o)
        {
            return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
        }
        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }
        public Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset() { touching = new HashSet<Tuple<Collider, Collider>>(); }

        static List<Collider> Active(IEnumerable<GameObject> objects)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed).ToList();
        }

        // Each active rigidbody's colliders (on it and below it) against every other collider.
        internal static void Simulate(List<GameObject> objects)
        {
            List<Collider> all = Active(objects);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Rigidbody body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                List<Collider> own = body.GetComponentsInChildren<Collider>().ToList();
                foreach (Collider c in own)
                {
                    Bounds box = c.WorldBounds();
                    foreach (Collider o in all)
                        if (!own.Contains(o) && box.Intersects(o.WorldBounds()))
                            now.Add(Tuple.Create(c, o));
                }
            }
            foreach (Tuple<Collider, Collider> pair in now)
            {
                Collider c = pair.Item1, o = pair.Item2;
                bool entered = !touching.Contains(pair);
                if (c.isTrigger || o.isTrigger)
                {
                    string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                    Engine.SendAll(c.gameObject, message, o);
                    Engine.SendAll(o.gameObject, message, c);
                }
                else if (entered)
                {
                    // Only OnCollisionEnter is sent, with one contact point: the spot on the other
                    // box nearest this collider's transform. Unity also sends OnCollisionStay and
                    // OnCollisionExit and reports the real contact points.
                    Vector3 point = o.WorldBounds().ClosestPoint(c.transform.position);
                    Engine.SendAll(c.gameObject, "OnCollisionEnter", new Collision { gameObject = o.gameObject, collider = o, contacts = new[] { new ContactPoint { point = point } } });
                    Engine.SendAll(o.gameObject, "OnCollisionEnter", new Collision { gameObject = c.gameObject, collider = c, contacts = new[] { new ContactPoint { point = point } } });
                }
            }
            foreach (Tuple<Collider, Collider> pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 && pair.Item2
                    && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Engine.SendAll(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                    Engine.SendAll(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
                }
            touching = now;
        }

        /// <summary>The nearest collider the ray enters within maxDistance, skipping those that hold its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Active(Engine.Objects))
            {
                Bounds b = c.WorldBounds();
                if (b.Contains(origin)) continue;
                float near = 0f, far = maxDistance;
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(v) < 1e-8f) { missed = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    missed = near > far;
                }
                if (!missed && near < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}
