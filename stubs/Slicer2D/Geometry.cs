// Working replacement for the Slicer2D asset: its point, segment, polygon and slice-result types.
using System.Collections.Generic;
using UnityEngine;

public class Vector2f
{
    public float x;
    public float y;

    public Vector2f(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2f(Vector2 v) : this(v.x, v.y)
    {
    }

    public Vector2 Get() => new Vector2(x, y);

    /// <summary>
    /// The angle in radians of the direction from b to a.
    /// </summary>
    public static float Atan2(Vector2f a, Vector2f b) => Mathf.Atan2(a.y - b.y, a.x - b.x);
}

public class Pair2f
{
    public Vector2f A;
    public Vector2f B;

    public Pair2f(Vector2f a, Vector2f b)
    {
        A = a;
        B = b;
    }
}

public class Polygon
{
    public List<Vector2f> pointsList = new List<Vector2f>();

    public Polygon()
    {
    }

    public Polygon(IEnumerable<Vector2> points)
    {
        foreach (var p in points)
        {
            pointsList.Add(new Vector2f(p));
        }
    }

    /// <summary>
    /// The enclosed area, whatever the winding.
    /// </summary>
    public float GetArea()
    {
        var sum = 0f;
        for (int i = 0, j = pointsList.Count - 1; i < pointsList.Count; j = i++)
        {
            sum += pointsList[j].x * pointsList[i].y - pointsList[i].x * pointsList[j].y;
        }
        return Mathf.Abs(sum) / 2;
    }
}

public class Slice2D
{
    public List<Polygon> polygons = new List<Polygon>();
    /// <summary>
    /// The objects made for the pieces, in the order of polygons.
    /// </summary>
    public List<GameObject> gameObjects = new List<GameObject>();
    /// <summary>
    /// Where the cut crosses the outline, in order from the cut's start.
    /// </summary>
    public List<Vector2f> collisions = new List<Vector2f>();
}
