// Stand-in for UnityEngine.Collider2D and its Box, Circle, Capsule and Polygon kinds (Unity engine API); bounds-based queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CapsuleDirection2D
    {
        Vertical = 0,
        Horizontal = 1
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // World-space box around the shape's local points (offset applied), flat in z.
        public virtual Bounds bounds
        {
            get
            {
                Vector3[] w = LocalPoints().Select(p => transform.TransformPoint(p + offset)).ToArray();
                var b = new Bounds(w.Length > 0 ? w[0] : transform.position, Vector3.zero);
                foreach (Vector3 p in w)
                {
                    b.Encapsulate(p);
                }
                Vector3 c = b.center, s = b.size;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(s.x, s.y, 0f));
            }
        }

        internal virtual Vector2[] LocalPoints() => new Vector2[0];

        internal static Vector2[] Box(Vector2 size)
        {
            Vector2 e = size / 2f;
            return new[] { -e, e, new Vector2(e.x, -e.y), new Vector2(-e.x, e.y) };
        }

        // Sweeps these bounds along direction; hits on other colliders, nearest first (own body and ignored pairs skipped).
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = Mathf.Infinity)
        {
            Bounds me = bounds;
            Rigidbody2D body = attachedRigidbody;
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Physics2D.Candidates(contactFilter))
            {
                if (c == this || (body != null && c.attachedRigidbody == body) || Physics2D.GetIgnoreCollision(this, c))
                {
                    continue;
                }
                // Every collider, circles and capsules included, is swept as its axis-aligned
                // bounds; Unity casts the true shape.
                Bounds b = c.bounds;
                b.extents += new Vector3(me.extents.x, me.extents.y, 0f);
                if (Physics2D.RayBox(me.center, d, b, distance, out float t, out Vector2 n))
                {
                    Vector3 p = c.bounds.ClosestPoint((Vector2)me.center + d * t);
                    hits.Add(new RaycastHit2D { collider = c, point = p, normal = n, distance = t });
                }
            }
            return Physics2D.Fill(hits.OrderBy(h => h.distance), results);
        }

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            Bounds me = bounds;
            // Compares bounds with bounds, so round or rotated shapes overlap as their boxes;
            // Unity tests the shapes themselves.
            return Physics2D.Fill(Physics2D.Candidates(contactFilter).Where(c => c != this && Physics2D.Overlaps(me, c.bounds)), results);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2[] LocalPoints() => Box(size);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction;

        internal override Vector2[] LocalPoints() => Box(size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, c = transform.TransformPoint(offset);
                float r = 2f * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Bounds(c, new Vector3(r, r, 0f));
            }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { Box(Vector2.one) };

        public Vector2[] points
        {
            get { return (Vector2[])paths[0].Clone(); }
            set { paths = new List<Vector2[]> { (Vector2[])value.Clone() }; }
        }

        internal override Vector2[] LocalPoints() => paths.SelectMany(p => p).ToArray();
    }
}
