// Stand-in for UnityEngine.Physics2D, ContactFilter2D, RaycastHit2D, Collision2D and ContactPoint2D (Unity engine API); bounds-based, no solver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask mask)
        {
            layerMask = mask;
            useLayerMask = true;
        }

        internal bool Accepts(Collider2D c) => (useTriggers || !c.isTrigger) && (!useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }

        public Transform transform => collider != null ? collider.transform : null;

        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
    }

    public class Collision2D
    {
        // For the host: the contact as self (otherCollider) sees it; the normal points from other towards self.
        public Collision2D(Collider2D self, Collider2D other)
        {
            otherCollider = self;
            collider = other;
            // the contact is where other's bounds come nearest to self's centre (the centre of other when self's centre is inside)
            Vector2 a = self.bounds.center, b = other.bounds.ClosestPoint(a);
            if (a == b)
            {
                b = other.bounds.center;
            }
            // Only one contact point is given; Unity may report several for one collision.
            contacts = new[] { new ContactPoint2D { point = b, normal = (a - b).normalized } };
            Rigidbody2D ra = self.attachedRigidbody, rb = other.attachedRigidbody;
            relativeVelocity = (rb != null ? rb.velocity : Vector2.zero) - (ra != null ? ra.velocity : Vector2.zero);
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public ContactPoint2D[] contacts { get; }
        public Vector2 relativeVelocity { get; }

        public Rigidbody2D rigidbody => collider.attachedRigidbody;

        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;

        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // One physics step: non-kinematic bodies move by velocity, then target joints hold their bodies at target.
        public static void StepBodies(float dt)
        {
            // Gravity, drag, angular velocity and collisions play no part in this step, unlike
            // Unity's physics update.
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.isKinematic && (rb.velocity.x != 0f || rb.velocity.y != 0f))
                {
                    rb.position += rb.velocity * dt;
                }
            }
            foreach (TargetJoint2D j in Object.FindObjectsOfType<TargetJoint2D>())
            {
                Rigidbody2D rb = j.attachedRigidbody;
                if (j.enabled && rb != null)
                {
                    rb.position = j.target;
                }
            }
        }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add(Key(a, b));
            }
            else
            {
                ignored.Remove(Key(a, b));
            }
        }

        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignored.Contains(Key(a, b));

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetHashCode(), y = b.GetHashCode();
            return x < y ? (x, y) : (y, x);
        }

        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = Mathf.Infinity)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            // Colliders are tested by their axis-aligned bounds; Unity tests each collider's true
            // shape.
            foreach (Collider2D c in Candidates(contactFilter))
            {
                if (RayBox(origin, d, c.bounds, distance, out float t, out Vector2 n))
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t });
                }
            }
            return Fill(hits.OrderBy(h => h.distance), results);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var results = new RaycastHit2D[1];
            // Triggers are always hit here; Unity's overload without a filter follows
            // Physics2D.queriesHitTriggers.
            var filter = new ContactFilter2D { useTriggers = true };
            filter.SetLayerMask(layerMask);
            Raycast(origin, direction, filter, results, distance);
            return results[0];
        }

        public static int OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, ContactFilter2D contactFilter, Collider2D[] results)
        {
            // The direction argument is ignored and the rotated size box stands for the capsule;
            // Unity tests the rounded shape.
            var area = new Bounds(point, Vector3.zero);
            foreach (Vector2 p in Collider2D.Box(size))
            {
                area.Encapsulate((Vector2)(Quaternion.Euler(0f, 0f, angle) * p) + point);
            }
            return Fill(Candidates(contactFilter).Where(c => Overlaps(area, c.bounds)), results);
        }

        internal static IEnumerable<Collider2D> Candidates(ContactFilter2D filter) => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && filter.Accepts(c));

        internal static bool Overlaps(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        internal static int Fill<T>(IEnumerable<T> found, T[] results)
        {
            int n = 0;
            foreach (T item in found)
            {
                if (n == results.Length)
                {
                    break;
                }
                results[n++] = item;
            }
            return n;
        }

        // Ray (unit direction d) against the box in x and y; entry distance and the normal of the face entered.
        // A ray starting inside hits at distance 0 with normal -d; grazing an edge is no hit.
        internal static bool RayBox(Vector2 o, Vector2 d, Bounds b, float maxDistance, out float t, out Vector2 n)
        {
            t = float.NegativeInfinity;
            n = -d;
            float tmax = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 2; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] <= lo[i] || o[i] >= hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > t)
                {
                    t = t1;
                    n = i == 0 ? new Vector2(-Mathf.Sign(d.x), 0f) : new Vector2(0f, -Mathf.Sign(d.y));
                }
                tmax = Mathf.Min(tmax, t2);
            }
            if (t >= tmax || tmax <= 0f || t > maxDistance)
            {
                return false;
            }
            if (t < 0f)
            {
                t = 0f;
                n = -d;
            }
            return true;
        }
    }
}
