// Stand-in for the Unity engine (UnityEngine): 2D physics — colliders in world space, overlap queries, circle
// casts, simple rigid bodies that bounce off edge colliders, and trigger-enter messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Only the layer mask is checked here; Unity's ContactFilter2D can also filter by triggers,
    /// depth and normal angle.
    /// </summary>
    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;

        internal bool Accepts(Collider2D c) => !useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0;
    }

    /// <summary>
    /// Only collider, point and distance exist here; Unity's RaycastHit2D also reports the normal,
    /// fraction, centroid and more.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    /// <summary>
    /// A collider's outline in world space: a circle when Points is null, else a polygon (Closed) or an edge chain.
    /// </summary>
    internal sealed class Shape
    {
        public Vector2 Center;
        public float Radius;
        public Vector2[] Points;
        public bool Closed;

        public int Segments => Points.Length < 2 ? 0 : Closed ? Points.Length : Points.Length - 1;
        public Vector2 A(int i) => Points[i];
        public Vector2 B(int i) => Points[(i + 1) % Points.Length];
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Shape World();

        internal Vector2[] ToWorld(Vector2[] local) =>
            Array.ConvertAll(local, p => (Vector2)transform.TransformPoint(p + offset));

        internal static Vector2[] Copy(Vector2[] points) => points == null ? new Vector2[0] : (Vector2[])points.Clone();

        public bool OverlapPoint(Vector2 point)
        {
            var s = World();
            return s.Points == null ? (point - s.Center).sqrMagnitude <= s.Radius * s.Radius
                : s.Closed ? Physics2D.Inside(s.Points, point) : Physics2D.DistanceTo(s, point) <= 1E-04f;
        }

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) =>
            Physics2D.OverlapCollider(this, contactFilter, results);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape World()
        {
            var scale = transform.lossyScale;
            var r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new Shape { Center = transform.TransformPoint(offset), Radius = r };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get => Copy(_points);
            set => _points = Copy(value);
        }

        internal override Shape World() => new Shape { Points = ToWorld(_points), Closed = true };
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public Vector2[] points
        {
            get => Copy(_points);
            set => _points = Copy(value);
        }

        internal override Shape World() => new Shape { Points = ToWorld(_points) };
    }

    public class Rigidbody2D : Component
    {
        private static readonly List<(Vector2, Vector2, Collider2D)> NoWalls = new List<(Vector2, Vector2, Collider2D)>();

        public Vector2 velocity;
        /// <summary>
        /// Degrees per second about z.
        /// </summary>
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        /// <summary>
        /// Moment of inertia per unit of mass, about the body's position.
        /// </summary>
        public float inertia = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // The velocity changes at once, with a Force scaled by Time.fixedDeltaTime; Unity
            // instead gathers forces on the body and applies them during the next physics step.
            velocity += force / mass * Factor(mode);
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            var arm = position - (Vector2)transform.position;
            // Torque is taken about the transform position and divided by mass times inertia;
            // Unity takes it about the body's centre of mass, and there inertia is already the
            // full moment of inertia.
            angularVelocity += (arm.x * force.y - arm.y * force.x) / (mass * inertia) * Factor(mode) * Mathf.Rad2Deg;
        }

        private static float Factor(ForceMode2D mode) => mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime;

        /// <summary>
        /// Gravity and motion; a solid circle collider on the body moves in steps of at most half its radius,
        /// reflecting its velocity off every wall segment it touches and being pushed back out.
        /// </summary>
        internal void Step(float dt, List<(Vector2 a, Vector2 b, Collider2D owner)> walls)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            var circle = GetComponent<CircleCollider2D>();
            var solid = circle != null && circle.enabled && !circle.isTrigger;
            var steps = solid ? Math.Clamp((int)Math.Ceiling((velocity * dt).magnitude / Math.Max(circle.World().Radius / 2, 1E-03f)), 1, 100) : 1;
            for (var i = 0; i < steps; i++)
            {
                Move(velocity * (dt / steps));
                // Only a solid circle collider on this body collides, and only with edge segments,
                // bouncing back at full speed with no friction; Unity's solver handles every
                // collider shape and body-to-body contact, and with its default material a body
                // does not bounce.
                foreach (var (a, b, owner) in solid ? walls : NoWalls)
                {
                    var s = circle.World();
                    var d = s.Center - Physics2D.Closest(a, b, s.Center);
                    var dist = d.magnitude;
                    if (dist >= s.Radius || owner.gameObject == gameObject)
                    {
                        continue;
                    }
                    var n = dist > 1E-06f ? d / dist : new Vector2(a.y - b.y, b.x - a.x).normalized;
                    n = dist <= 1E-06f && Vector2.Dot(velocity, n) > 0 ? -n : n;
                    velocity -= n * (2 * Math.Min(Vector2.Dot(velocity, n), 0));
                    Move(n * (s.Radius - dist));
                }
            }
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
            }
        }

        private void Move(Vector2 delta)
        {
            var p = transform.position;
            transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
        {
            var shape = collider.World();
            var count = 0;
            foreach (var other in Colliders())
            {
                if (count < results.Length && !ReferenceEquals(other, collider) && contactFilter.Accepts(other)
                    && Overlap(shape, other.World()))
                {
                    results[count++] = other;
                }
            }
            return count;
        }

        /// <summary>
        /// Sweeps a circle from origin along direction; the first collider on the layer mask that it touches.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var dir = direction.normalized;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Colliders())
            {
                var s = c.World();
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || s.Points != null && s.Points.Length == 0)
                {
                    continue;
                }
                // Polygon and edge targets are found by marching the circle forward, so the
                // distance is approximate and nothing beyond 1000 units is hit, while Unity
                // computes the cast exactly.
                var t = s.Points == null ? RayCircle(origin, dir, s.Center, s.Radius + radius) : March(origin, dir, radius, distance, s);
                if (t <= distance && t < hit.distance)
                {
                    var at = origin + dir * t;
                    var point = s.Points == null ? s.Center + (at - s.Center).normalized * s.Radius
                        : s.Closed && Inside(s.Points, at) ? at : Nearest(s, at);
                    hit = new RaycastHit2D { collider = c, point = point, distance = t };
                }
            }
            return hit.collider == null ? default : hit;
        }

        /// <summary>
        /// One fixed step: the bodies move and bounce off solid edge colliders, then trigger-enter messages go out for
        /// the pairs (one of them a trigger) that overlap now but did not on the step before.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var walls = new List<(Vector2, Vector2, Collider2D)>();
            foreach (var c in Colliders())
            {
                var s = c.World();
                for (var i = 0; c is EdgeCollider2D && !c.isTrigger && i < s.Segments; i++)
                {
                    walls.Add((s.A(i), s.B(i), c));
                }
            }
            foreach (var go in Engine.SceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    Array.ForEach(go.GetComponents<Rigidbody2D>(), body => body.Step(dt, walls));
                }
            }
            var colliders = Colliders();
            var shapes = colliders.ConvertAll(c => c.World());
            var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Any two enabled colliders on different objects, one of them a trigger,
                    // qualify here, while Unity also needs a Rigidbody2D on one of them; only
                    // enter messages go out, with no OnTriggerStay2D, OnTriggerExit2D or
                    // OnCollisionEnter2D.
                    if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.gameObject != pair.Item2.gameObject
                        && Overlap(shapes[i], shapes[j]) && now.Add(pair) && !_touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            _touching = now;
            foreach (var (a, b) in entered)
            {
                if (a != null && b != null)
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
        }

        private static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.SceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(Array.FindAll(go.GetComponents<Collider2D>(), c => c.enabled));
                }
            }
            return list;
        }

        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.Points == null && b.Points == null)
            {
                return (a.Center - b.Center).magnitude <= a.Radius + b.Radius;
            }
            if (a.Points == null)
            {
                (a, b) = (b, a);
            }
            if (b.Points == null)
            {
                return a.Closed && Inside(a.Points, b.Center) || DistanceTo(a, b.Center) <= b.Radius;
            }
            if (a.Closed && b.Points.Length > 0 && Inside(a.Points, b.Points[0])
                || b.Closed && a.Points.Length > 0 && Inside(b.Points, a.Points[0]))
            {
                return true;
            }
            for (var i = 0; i < a.Segments; i++)
            {
                for (var j = 0; j < b.Segments; j++)
                {
                    if (Cross(a.A(i), a.B(i), b.A(j), b.B(j)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Even-odd test of a point against a closed outline.
        /// </summary>
        internal static bool Inside(Vector2[] poly, Vector2 p)
        {
            var inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y)
                    && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        internal static float DistanceTo(Shape s, Vector2 p) => s.Points.Length == 0 ? float.PositiveInfinity : (p - Nearest(s, p)).magnitude;

        /// <summary>
        /// The point of the outline (or chain) nearest to p.
        /// </summary>
        private static Vector2 Nearest(Shape s, Vector2 p)
        {
            var best = s.Points[0];
            for (var i = 0; i < s.Segments; i++)
            {
                var q = Closest(s.A(i), s.B(i), p);
                best = (p - q).sqrMagnitude < (p - best).sqrMagnitude ? q : best;
            }
            return best;
        }

        internal static Vector2 Closest(Vector2 a, Vector2 b, Vector2 p)
        {
            var e = b - a;
            return e.sqrMagnitude < 1E-12f ? a : a + e * Mathf.Clamp01(Vector2.Dot(p - a, e) / e.sqrMagnitude);
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        /// <summary>
        /// Whether segments ab and cd cross or touch.
        /// </summary>
        private static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d) =>
            Cross(b - a, c - a) * Cross(b - a, d - a) <= 0 && Cross(d - c, a - c) * Cross(d - c, b - c) <= 0
            && Math.Max(a.x, b.x) >= Math.Min(c.x, d.x) && Math.Max(c.x, d.x) >= Math.Min(a.x, b.x)
            && Math.Max(a.y, b.y) >= Math.Min(c.y, d.y) && Math.Max(c.y, d.y) >= Math.Min(a.y, b.y);

        /// <summary>
        /// Distance along a unit ray to the first touch of a circle; 0 when it starts inside, infinity when never.
        /// </summary>
        private static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            var m = o - c;
            var b = Vector2.Dot(m, d);
            var k = m.sqrMagnitude - r * r;
            var disc = b * b - k;
            return k <= 0 ? 0 : b > 0 || disc < 0 ? float.PositiveInfinity : -b - Mathf.Sqrt(disc);
        }

        /// <summary>
        /// Distance along a unit ray at which a circle first touches an outline: steps of a quarter radius, then
        /// halving between the last miss and the first touch.
        /// </summary>
        private static float March(Vector2 o, Vector2 d, float r, float distance, Shape s)
        {
            var probe = new Shape { Center = o, Radius = r };
            var step = Math.Max(r / 4, 1E-03f);
            for (float lo = 0, t = 0; ; lo = t, t = Math.Min(t + step, distance))
            {
                probe.Center = o + d * t;
                if (Overlap(probe, s))
                {
                    for (var i = 0; i < 12 && t > 0; i++)
                    {
                        probe.Center = o + d * ((lo + t) / 2);
                        (lo, t) = Overlap(probe, s) ? (lo, (lo + t) / 2) : ((lo + t) / 2, t);
                    }
                    return t;
                }
                if (t >= distance || t >= 1000 || d == Vector2.zero)
                {
                    return float.PositiveInfinity;
                }
            }
        }

        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)
                || ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);

            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
