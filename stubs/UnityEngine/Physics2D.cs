// Stand-in for the Unity engine's 2D physics: colliders registered while enabled, overlap, ray and circle-cast
// queries computed on their shapes, bodies moved by their velocity each fixed step, and the trigger and collision
// messages sent to the objects of overlapping pairs. No solver beyond walls: a body's solid colliders stop at solid colliders
// with no body, and solid bodies pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, this struct has no implicit conversion to bool, so a miss shows only as a
    /// null collider; it also carries no normal or fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;

        public Collider2D collider => hitCollider;
        public Transform transform => hitCollider != null ? hitCollider.transform : null;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct Ray2D
    {
        Vector2 m_Direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector2 origin { get; set; }
        public Vector2 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; }
        public Transform transform => collider.transform;
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] bool m_Simulated = true;
        [SerializeField] RigidbodyConstraints2D m_Constraints;

        public Vector2 velocity { get; set; }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        public RigidbodyConstraints2D constraints { get => m_Constraints; set => m_Constraints = value; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Moves by the velocity, one axis at a time; a move that would bring a solid collider of the body into a
        /// solid collider with no body (a wall), which it was clear of, is not made: the body stops at walls and slides along them.</summary>
        internal void Step(float dt, List<(Collider2D collider, Shape2D shape)> live)
        {
            // No gravity, mass or drag enters the step: the velocity is used as set, whereas
            // Unity's dynamic bodies also gain gravity each step (gravityScale 1 by default).
            Vector2 v = velocity;
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            if (v == Vector2.zero) return;
            var own = live.Where(l => l.collider.attachedBody == this && !l.collider.isTrigger).Select(l => l.collider).ToList();
            var walls = live.Where(l => l.collider.attachedBody == null && !l.collider.isTrigger).Select(l => l.shape).ToList();
            foreach (Vector2 move in new[] { new Vector2(v.x * dt, 0f), new Vector2(0f, v.y * dt) })
            {
                if (move == Vector2.zero) continue;
                var clear = walls.Where(w => !own.Any(c => c.Shape().Overlaps(w))).ToList();
                Vector2 was = position;
                position = was + move;
                // A blocked move is dropped whole and the velocity is left as set, so a body may
                // rest up to one step's travel short of a wall and keep pressing on it; Unity's
                // solver brings the body to the contact and changes its velocity.
                if (clear.Any(w => own.Any(c => c.Shape().Overlaps(w)))) position = was;
            }
        }

        internal override void OnEngineEnable() => Physics2D.Add(this);
        internal override void OnEngineDisable() => Physics2D.Remove(this);
        internal override void OnEngineDestroy() => Physics2D.Remove(this);
    }

    /// <summary>A collider's shape in world space: a circle, or a convex polygon given by its corners counter-clockwise.</summary>
    internal sealed class Shape2D
    {
        internal readonly Vector2 center;
        internal readonly float radius;
        internal readonly Vector2[] corners;
        internal readonly Vector2 Min, Max;

        internal Shape2D(Vector2 center, float radius)
        {
            this.center = center;
            this.radius = radius;
            Min = center - new Vector2(radius, radius);
            Max = center + new Vector2(radius, radius);
        }

        internal Shape2D(Vector2[] corners)
        {
            float area = 0f;
            for (int i = 0; i < corners.Length; i++) area += Cross(corners[i], corners[(i + 1) % corners.Length]);
            if (area < 0f) Array.Reverse(corners);
            this.corners = corners;
            Min = Max = corners[0];
            foreach (Vector2 c in corners)
            {
                Min = Vector2.Min(Min, c);
                Max = Vector2.Max(Max, c);
            }
        }

        internal bool IsCircle => corners == null;

        internal bool BoxesOverlap(Shape2D other) => Min.x <= other.Max.x && other.Min.x <= Max.x && Min.y <= other.Max.y && other.Min.y <= Max.y;

        internal bool Contains(Vector2 p)
        {
            if (IsCircle) return (p - center).sqrMagnitude <= radius * radius;
            for (int i = 0; i < corners.Length; i++)
                if (Cross(corners[(i + 1) % corners.Length] - corners[i], p - corners[i]) < 0f) return false;
            return true;
        }

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        internal Vector2 ClosestPoint(Vector2 p)
        {
            if (Contains(p)) return p;
            if (IsCircle) return center + (p - center).normalized * radius;
            Vector2 best = corners[0];
            for (int i = 0; i < corners.Length; i++)
            {
                Vector2 onEdge = ClosestOnSegment(p, corners[i], corners[(i + 1) % corners.Length]);
                if ((onEdge - p).sqrMagnitude < (best - p).sqrMagnitude) best = onEdge;
            }
            return best;
        }

        internal bool OverlapsCircle(Vector2 c, float r) =>
            c.x + r >= Min.x && c.x - r <= Max.x && c.y + r >= Min.y && c.y - r <= Max.y && (ClosestPoint(c) - c).sqrMagnitude <= r * r;

        internal bool Overlaps(Shape2D other)
        {
            if (!BoxesOverlap(other)) return false;
            if (IsCircle) return other.OverlapsCircle(center, radius);
            if (other.IsCircle) return OverlapsCircle(other.center, other.radius);
            return !Separates(this, other) && !Separates(other, this);
        }

        /// <summary>Separating axis test on the edge normals of a.</summary>
        static bool Separates(Shape2D a, Shape2D b)
        {
            for (int i = 0; i < a.corners.Length; i++)
            {
                Vector2 edge = a.corners[(i + 1) % a.corners.Length] - a.corners[i];
                var axis = new Vector2(edge.y, -edge.x);
                float aMin = a.corners.Min(c => Vector2.Dot(c, axis)), aMax = a.corners.Max(c => Vector2.Dot(c, axis));
                float bMin = b.corners.Min(c => Vector2.Dot(c, axis)), bMax = b.corners.Max(c => Vector2.Dot(c, axis));
                if (bMin > aMax || aMin > bMax) return true;
            }
            return false;
        }

        /// <summary>
        /// The distance along a unit direction at which a circle of radius r starting at origin first touches the
        /// shape (a ray when r is 0); 0 when it touches at the start, infinity when it never does.
        /// </summary>
        internal float Cast(Vector2 origin, Vector2 dir, float r)
        {
            if (OverlapsCircle(origin, r)) return 0f;
            if (IsCircle) return RayCircle(origin, dir, center, radius + r);
            float best = float.PositiveInfinity;
            for (int i = 0; i < corners.Length; i++)
            {
                Vector2 a = corners[i], b = corners[(i + 1) % corners.Length];
                Vector2 outward = new Vector2(b.y - a.y, a.x - b.x).normalized * r;
                best = Math.Min(best, RaySegment(origin, dir, a + outward, b + outward));
                if (r > 0f) best = Math.Min(best, RayCircle(origin, dir, a, r));
            }
            return best;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }

        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc > 0f && b > 0f) return float.PositiveInfinity;
            float disc = b * b - cc;
            if (disc < 0f) return float.PositiveInfinity;
            return Math.Max(0f, -b - (float)Math.Sqrt(disc));
        }

        static float RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float denom = Cross(d, e);
            if (Math.Abs(denom) < 1e-12f) return float.PositiveInfinity;
            float t = Cross(a - o, e) / denom, u = Cross(a - o, d) / denom;
            return t >= 0f && u >= 0f && u <= 1f ? t : float.PositiveInfinity;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape();
                var b = new Bounds();
                b.SetMinMax(new Vector3(s.Min.x, s.Min.y, transform.position.z), new Vector3(s.Max.x, s.Max.y, transform.position.z));
                return b;
            }
        }

        readonly List<(Transform t, Vector3 position, Quaternion rotation, Vector3 scale)> pose = new List<(Transform, Vector3, Quaternion, Vector3)>();
        Vector4 shapeValues;
        Shape2D shape;
        int bodies;
        internal Rigidbody2D attachedBody;

        /// <summary>The world shape, rebuilt only when the transforms up the hierarchy or the shape's values changed.</summary>
        internal Shape2D Shape()
        {
            Vector4 values = ShapeValues();
            int depth = 0;
            bool same = shape != null && values.Equals(shapeValues) && bodies == Physics2D.bodyChanges;
            for (Transform t = transform; t != null && same; t = t.parent, depth++)
                same = depth < pose.Count && ReferenceEquals(pose[depth].t, t) && pose[depth].position.Equals(t.localPosition)
                    && pose[depth].rotation.Equals(t.localRotation) && pose[depth].scale.Equals(t.localScale);
            if (same && depth == pose.Count) return shape;
            pose.Clear();
            for (Transform t = transform; t != null; t = t.parent) pose.Add((t, t.localPosition, t.localRotation, t.localScale));
            shapeValues = values;
            bodies = Physics2D.bodyChanges;
            attachedBody = FindBody();
            return shape = WorldShape();
        }

        internal virtual Vector4 ShapeValues() => m_Offset;

        internal abstract Shape2D WorldShape();

        /// <summary>The box of a local rectangle around offset, placed by the transform.</summary>
        internal Shape2D Box(Vector2 center, Vector2 size)
        {
            Vector2 h = size * 0.5f;
            Transform t = transform;
            return new Shape2D(new Vector2[]
            {
                t.TransformPoint(center + new Vector2(-h.x, -h.y)), t.TransformPoint(center + new Vector2(h.x, -h.y)),
                t.TransformPoint(center + new Vector2(h.x, h.y)), t.TransformPoint(center + new Vector2(-h.x, h.y)),
            });
        }

        internal Rigidbody2D FindBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c is Rigidbody2D body && !body.destroyed) return body;
            return null;
        }

        internal override void OnEngineEnable() => Physics2D.colliders.Add(this);
        internal override void OnEngineDisable() => Physics2D.colliders.Remove(this);
        internal override void OnEngineDestroy() => Physics2D.colliders.Remove(this);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override Vector4 ShapeValues() => new Vector4(offset.x, offset.y, m_Radius, 0f);

        internal override Shape2D WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return new Shape2D(transform.TransformPoint(offset), m_Radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override Vector4 ShapeValues() => new Vector4(offset.x, offset.y, m_Size.x, m_Size.y);

        internal override Shape2D WorldShape() => Box(offset, m_Size);
    }

    /// <summary>Its shape is the box around its points.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        /// <summary>
        /// Unity collides on the polygon itself; here a triangle or a concave outline is hit
        /// anywhere inside its box.
        /// </summary>
        internal override Shape2D WorldShape()
        {
            Vector2 min = Vector2.zero, max = Vector2.zero;
            if (m_Points != null && m_Points.Length > 0)
            {
                min = m_Points.Aggregate(Vector2.Min);
                max = m_Points.Aggregate(Vector2.Max);
            }
            return Box(offset + (min + max) * 0.5f, max - min);
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>Counts the bodies' comings and goings, so that colliders find their body again.</summary>
        internal static int bodyChanges;

        internal static void Add(Rigidbody2D body)
        {
            bodies.Add(body);
            bodyChanges++;
        }

        internal static void Remove(Rigidbody2D body)
        {
            bodies.Remove(body);
            bodyChanges++;
        }

        static Physics2D() => EngineLoop.FixedStepped += Step;

        /// <summary>The colliders that take part: enabled and active, on no body that is out of the simulation.</summary>
        static List<(Collider2D collider, Shape2D shape)> Live(int layerMask)
        {
            var live = new List<(Collider2D, Shape2D)>(colliders.Count);
            foreach (Collider2D c in colliders)
            {
                if (c.destroyed || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Shape2D shape = c.Shape();
                if (c.attachedBody == null || c.attachedBody.simulated) live.Add((c, shape));
            }
            return live;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(l => l.shape.OverlapsCircle(point, radius)).Select(l => l.collider).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers) =>
            Fill(OverlapCircleAll(point, radius, layerMask), results);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, 0f, direction, distance, layerMask).FirstOrDefault();

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Fill(Cast(origin, 0f, direction, distance, layerMask), results);

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Fill(Cast(origin, radius, direction, distance, layerMask), results);

        static int Fill<T>(T[] found, T[] results)
        {
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        /// <summary>The hits of a ray (radius 0) or a swept circle, nearest first.</summary>
        static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var (collider, shape) in Live(layerMask))
            {
                float t = dir == Vector2.zero ? (shape.OverlapsCircle(origin, radius) ? 0f : float.PositiveInfinity) : shape.Cast(origin, dir, radius);
                if (t > distance || float.IsPositiveInfinity(t)) continue;
                Vector2 at = origin + dir * t;
                hits.Add(new RaycastHit2D { hitCollider = collider, distance = t, point = radius > 0f ? shape.ClosestPoint(at) : at });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>After each fixed step: bodies move by their velocity, then overlapping pairs get their messages.</summary>
        static void Step()
        {
            var atStart = Live(~0);
            foreach (Rigidbody2D body in bodies.ToArray())
                if (body && body.simulated) body.Step(Time.fixedDeltaTime, atStart);

            var live = Live(~0);
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (a, shapeA) in live)
            {
                Rigidbody2D ra = a.attachedBody;
                if (ra == null) continue;
                foreach (var (b, shapeB) in live)
                {
                    Rigidbody2D rb = b.attachedBody;
                    if (rb == ra || (rb != null && b.GetInstanceID() < a.GetInstanceID())) continue;
                    if (shapeA.Overlaps(shapeB)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var pair in now)
                Send(pair, before.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in before)
                if (!now.Contains(pair)) Send(pair, "Exit");
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            // OnCollisionStay2D is never sent here, whereas Unity sends it each step while two
            // solid colliders stay in contact.
            if (!trigger && phase == "Stay") return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            SendTo(pair.a, message, trigger ? (object)pair.b : new Collision2D(pair.b));
            SendTo(pair.b, message, trigger ? (object)pair.a : new Collision2D(pair.a));
        }

        /// <summary>The message goes to the collider's object and to its body's object, enabled scripts or not, as the engine sends it.</summary>
        static void SendTo(Collider2D self, string message, object other)
        {
            if (ReferenceEquals(self.gameObject, null) || self.gameObject.destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedBody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, message, other);
        }
    }
}
