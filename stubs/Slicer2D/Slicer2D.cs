// Working replacement for the Slicer2D asset: cutting a polygon by a segment, the component that cuts its object
// into copies, and the outline drawer (its settings are kept; nothing draws here).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Slicer2D : MonoBehaviour
{
    public enum TextureType
    {
        Sprite,
        Mesh,
        SpriteAnimation,
        None
    }

    private const float Eps = 1E-04f;

    public TextureType textureType = TextureType.Sprite;
    public Material material;

    /// <summary>
    /// Gives the object a mesh renderer that covers the collider's outline and carries the material.
    /// </summary>
    public void Initialize()
    {
        var meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        var collider = GetComponent<PolygonCollider2D>();
        var points = collider != null ? collider.points : new Vector2[0];
        if (points.Length > 0)
        {
            var bounds = new Bounds(points[0] + collider.offset, Vector3.zero);
            foreach (var p in points)
            {
                bounds.Encapsulate(p + collider.offset);
            }
            meshRenderer.localBounds = bounds;
        }
        if (material != null)
        {
            meshRenderer.material = material;
        }
    }

    /// <summary>
    /// The object's polygon collider outline in world space.
    /// </summary>
    public Polygon GetPolygonToSlice()
    {
        var collider = GetComponent<PolygonCollider2D>();
        return collider == null
            ? new Polygon()
            : new Polygon(collider.points.Select(p => (Vector2)transform.TransformPoint(p + collider.offset)));
    }

    /// <summary>
    /// Cuts the object: one copy per piece, with the same parent and pose, then the original goes. With fewer
    /// than two pieces nothing changes and the result is empty.
    /// </summary>
    public Slice2D LinearSlice(Pair2f slice)
    {
        var result = LinearSlice(GetPolygonToSlice(), slice);
        if (result.polygons.Count < 2)
        {
            return new Slice2D();
        }
        foreach (var polygon in result.polygons)
        {
            var copy = Instantiate(gameObject, transform.parent, false);
            copy.name = name;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            var collider = copy.GetComponent<PolygonCollider2D>();
            collider.points = polygon.pointsList
                .Select(p => (Vector2)copy.transform.InverseTransformPoint(p.Get()) - collider.offset).ToArray();
            copy.GetComponent<Slicer2D>().Initialize();
            result.gameObjects.Add(copy);
        }
        Destroy(gameObject);
        return result;
    }

    /// <summary>
    /// Computes the pieces of a polygon cut by the segment A-B, which must start and end outside it; each stretch
    /// of the segment between two crossings that runs inside splits the piece it crosses.
    /// </summary>
    public static Slice2D LinearSlice(Polygon polygon, Pair2f slice)
    {
        var result = new Slice2D();
        var outline = Clean(polygon.pointsList.Select(p => p.Get()).ToList());
        Vector2 a = slice.A.Get(), b = slice.B.Get();
        if (outline.Count < 3 || Inside(outline, a) || Inside(outline, b))
        {
            return result;
        }
        var hits = new List<(float t, Vector2 p)>();
        for (var i = 0; i < outline.Count; i++)
        {
            if (Hit(a, b, outline[i], outline[(i + 1) % outline.Count], out var t))
            {
                hits.Add((t, a + (b - a) * t));
            }
        }
        hits.Sort((x, y) => x.t.CompareTo(y.t));
        var crossings = new List<Vector2>();
        foreach (var hit in hits)
        {
            if (crossings.Count == 0 || (hit.p - crossings[crossings.Count - 1]).sqrMagnitude > Eps * Eps)
            {
                crossings.Add(hit.p);
            }
        }
        var pieces = new List<List<Vector2>> { outline };
        var collisions = new List<Vector2>();
        for (var k = 0; k + 1 < crossings.Count; k++)
        {
            Vector2 p = crossings[k], q = crossings[k + 1];
            for (var i = 0; i < pieces.Count; i++)
            {
                if (Split(pieces[i], p, q, out var first, out var second))
                {
                    pieces[i] = first;
                    pieces.Add(second);
                    collisions.AddRange(new[] { p, q }.Where(c => !collisions.Contains(c)));
                    break;
                }
            }
        }
        pieces.RemoveAll(x => x.Count < 3 || Area(x) < Eps * Eps);
        if (pieces.Count < 2)
        {
            return result;
        }
        result.polygons = pieces.Select(x => new Polygon(x)).ToList();
        result.collisions = collisions.Select(c => new Vector2f(c)).ToList();
        return result;
    }

    /// <summary>
    /// Splits a piece along the chord p-q when both lie on its outline and the chord runs inside it.
    /// </summary>
    private static bool Split(List<Vector2> piece, Vector2 p, Vector2 q, out List<Vector2> first, out List<Vector2> second)
    {
        first = second = null;
        int ip = EdgeOf(piece, p), iq = EdgeOf(piece, q);
        if (ip < 0 || iq < 0 || ip == iq || !Inside(piece, (p + q) / 2))
        {
            return false;
        }
        if (ip > iq)
        {
            (ip, iq, p, q) = (iq, ip, q, p);
        }
        first = new List<Vector2> { p };
        first.AddRange(piece.GetRange(ip + 1, iq - ip));
        first.Add(q);
        second = new List<Vector2> { q };
        second.AddRange(piece.GetRange(iq + 1, piece.Count - iq - 1));
        second.AddRange(piece.GetRange(0, ip + 1));
        second.Add(p);
        first = Clean(first);
        second = Clean(second);
        return true;
    }

    private static int EdgeOf(List<Vector2> piece, Vector2 p)
    {
        for (var i = 0; i < piece.Count; i++)
        {
            Vector2 a = piece[i], e = piece[(i + 1) % piece.Count] - a;
            var t = e.sqrMagnitude < 1E-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, e) / e.sqrMagnitude);
            if ((p - (a + e * t)).sqrMagnitude < Eps * Eps)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Drops points that repeat the one before them (the last against the first too).
    /// </summary>
    private static List<Vector2> Clean(List<Vector2> points)
    {
        var clean = new List<Vector2>();
        foreach (var p in points)
        {
            if (clean.Count == 0 || (p - clean[clean.Count - 1]).sqrMagnitude > Eps * Eps)
            {
                clean.Add(p);
            }
        }
        while (clean.Count > 1 && (clean[0] - clean[clean.Count - 1]).sqrMagnitude <= Eps * Eps)
        {
            clean.RemoveAt(clean.Count - 1);
        }
        return clean;
    }

    private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

    private static bool Hit(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
    {
        Vector2 r = b - a, s = d - c;
        var denom = Cross(r, s);
        t = 0;
        if (Mathf.Abs(denom) < 1E-12f)
        {
            return false;
        }
        t = Cross(c - a, s) / denom;
        var u = Cross(c - a, r) / denom;
        return t >= 0 && t <= 1 && u >= 0 && u <= 1;
    }

    private static bool Inside(List<Vector2> poly, Vector2 p)
    {
        var inside = false;
        for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
        {
            if ((poly[i].y > p.y) != (poly[j].y > p.y)
                && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    private static float Area(List<Vector2> poly) => new Polygon(poly).GetArea();
}

public class ColliderLineRenderer2D : MonoBehaviour
{
    public Color color = Color.white;
    public bool smooth = true;
}
