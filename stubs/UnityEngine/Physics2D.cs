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

    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;

        internal bool Accepts(Collider2D c) => !useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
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

        internal Vector2[] ToWorld(Vector2[] local)
        {
            var world = new Vector2[local.Length];
            for (var i = 0; i < local.Length; i++)
            {
                world[i] = transform.TransformPoint(local[i] + offset);
            }
            return world;
        }

        public bool OverlapPoint(Vector2 point)
        {
            var s = World();
            if (s.Points == null)
            {
                return (point - s.Center).sqrMagnitude <= s.Radius * s.Radius;
            }
            return s.Closed ? Physics2D.Inside(s.Points, point) : Physics2D.DistanceTo(s, point) <= 1E-04f;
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
            return new Shape
            {
                Center = transform.TransformPoint(offset),
                Radius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y))
            };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get => (Vector2[])_points.Clone();
            set => _points = value == null ? new Vector2[0] : (Vector2[])value.Clone();
        }

        internal override Shape World() => new Shape { Points = ToWorld(_points), Closed = true };
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public Vector2[] points
        {
            get => (Vector2[])_points.Clone();
            set => _points = value == null ? new Vector2[0] : (Vector2[])value.Clone();
        }

        internal override Shape World() => new Shape { Points = ToWorld(_points) };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public float drag;
        /// <summary>
        /// Moment of inertia per unit of mass.
        /// </summary>
        public float inertia = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * Factor(mode);
        }

        /// <summary>
        /// The linear part as AddForce, plus the torque about the body's position into angularVelocity (degrees/s).
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            var arm = position - (Vector2)transform.position;
            angularVelocity += (arm.x * force.y - arm.y * force.x) / (mass * inertia) * Factor(mode) * Mathf.Rad2Deg;
        }

        private static float Factor(ForceMode2D mode) => mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime;

        internal void Step(float dt, List<(Vector2 a, Vector2 b, Collider2D owner)> walls)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            velocity *= 1 / (1 + drag * dt);
            var circle = GetComponent<CircleCollider2D>();
            if (circle != null && (!circle.enabled || circle.isTrigger))
            {
                circle = null;
            }
            var steps = 1;
            if (circle != null)
            {
                var radius = circle.World().Radius;
                steps = Math.Clamp((int)Math.Ceiling((velocity * dt).magnitude / Math.Max(radius * 0.5f, 1E-03f)), 1, 100);
            }
            for (var i = 0; i < steps; i++)
            {
                Move(velocity * (dt / steps));
                if (circle != null)
                {
                    Bounce(circle, walls);
                }
            }
            transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }

        private void Move(Vector2 delta)
        {
            var p = transform.position;
            transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
        }

        /// <summary>
        /// Reflects the velocity about the normal of every wall segment the circle touches and pushes it out.
        /// </summary>
        private void Bounce(CircleCollider2D circle, List<(Vector2 a, Vector2 b, Collider2D owner)> walls)
        {
            foreach (var (a, b, owner) in walls)
            {
                if (owner.gameObject == gameObject)
                {
                    continue;
                }
                var s = circle.World();
                var d = s.Center - Physics2D.Closest(a, b, s.Center);
                var dist = d.magnitude;
                if (dist >= s.Radius)
                {
                    continue;
                }
                var n = dist > 1E-06f ? d / dist : new Vector2(a.y - b.y, b.x - a.x).normalized;
                if (dist <= 1E-06f && Vector2.Dot(velocity, n) > 0)
                {
                    n = -n;
                }
                var along = Vector2.Dot(velocity, n);
                if (along < 0)
                {
                    velocity -= n * (2 * along);
                }
                Move(n * (s.Radius - dist));
            }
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
                if (count >= results.Length)
                {
                    break;
                }
                if (!ReferenceEquals(other, collider) && contactFilter.Accepts(other) && Overlap(shape, other.World()))
                {
                    results[count++] = other;
                }
            }
            return count;
        }

        /// <summary>
        /// Sweeps a circle from origin along direction and returns the first collider on the layer mask it touches.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = -5)
        {
            var dir = direction.normalized;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                var s = c.World();
                float t;
                Vector2 point;
                if (s.Points == null)
                {
                    t = RayCircle(origin, dir, s.Center, s.Radius + radius);
                    point = s.Center + (origin + dir * t - s.Center).normalized * s.Radius;
                }
                else
                {
                    t = s.Closed && Inside(s.Points, origin) ? 0 : float.PositiveInfinity;
                    for (var i = 0; i < s.Segments && t > 0; i++)
                    {
                        t = Math.Min(t, RayCapsule(origin, dir, s.A(i), s.B(i), radius));
                    }
                    point = origin + dir * t;
                    point = s.Closed && t == 0 ? point : Closest(Nearest(s, point), point);
                }
                if (t <= distance && t < hit.distance)
                {
                    hit = new RaycastHit2D { collider = c, point = point, distance = t };
                }
            }
            return hit.collider == null ? default : hit;
        }

        /// <summary>
        /// One fixed step: gravity and motion of the bodies, bounces off edge colliders, then trigger-enter messages.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var walls = new List<(Vector2, Vector2, Collider2D)>();
            foreach (var c in Colliders())
            {
                if (c is EdgeCollider2D && !c.isTrigger)
                {
                    var s = c.World();
                    for (var i = 0; i < s.Segments; i++)
                    {
                        walls.Add((s.A(i), s.B(i), c));
                    }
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
                var r = a.Radius + b.Radius;
                return (a.Center - b.Center).sqrMagnitude <= r * r;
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

        internal static float DistanceTo(Shape s, Vector2 p) => s.Segments == 0
            ? (s.Points.Length == 1 ? (p - s.Points[0]).magnitude : float.PositiveInfinity)
            : (p - Closest(Nearest(s, p), p)).magnitude;

        private static (Vector2, Vector2) Nearest(Shape s, Vector2 p)
        {
            var best = (s.Points[0], s.Points[0]);
            var bestDistance = float.PositiveInfinity;
            for (var i = 0; i < s.Segments; i++)
            {
                var d = (p - Closest(s.A(i), s.B(i), p)).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = (s.A(i), s.B(i));
                }
            }
            return best;
        }

        private static Vector2 Closest((Vector2 a, Vector2 b) segment, Vector2 p) => Closest(segment.a, segment.b, p);

        internal static Vector2 Closest(Vector2 a, Vector2 b, Vector2 p)
        {
            var e = b - a;
            var len = e.sqrMagnitude;
            return len < 1E-12f ? a : a + e * Mathf.Clamp01(Vector2.Dot(p - a, e) / len);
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
            if (k <= 0)
            {
                return 0;
            }
            var disc = b * b - k;
            return b > 0 || disc < 0 ? float.PositiveInfinity : -b - Mathf.Sqrt(disc);
        }

        /// <summary>
        /// Distance along a unit ray to the first touch of the capsule of radius r around segment ab.
        /// </summary>
        private static float RayCapsule(Vector2 o, Vector2 d, Vector2 a, Vector2 b, float r)
        {
            if ((o - Closest(a, b, o)).sqrMagnitude <= r * r)
            {
                return 0;
            }
            var t = Math.Min(RayCircle(o, d, a, r), RayCircle(o, d, b, r));
            var e = b - a;
            var n = new Vector2(-e.y, e.x).normalized * r;
            foreach (var side in new[] { n, -n })
            {
                var p = a + side;
                var denom = Cross(d, e);
                if (Math.Abs(denom) < 1E-12f)
                {
                    continue;
                }
                var along = Cross(p - o, e) / denom;
                var s = Cross(p - o, d) / denom;
                if (along >= 0 && s >= 0 && s <= 1)
                {
                    t = Math.Min(t, along);
                }
            }
            return t;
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
