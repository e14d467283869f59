/*
 * Disposable desk with a settable 3D position and scale, a list of 2D Points, Bounds, Center and a
 * Square value. Slice takes a start and end point and returns a Slice2D, and PointOverlap tests a
 * single 2D point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public interface IDesk : System.IDisposable
	{
		Vector3 Position
		{
			get;
			set;
		}
		Vector3 Scale
		{
			get;
			set;
		}

        List<Vector2> Points
        {
            get;
        }

        Bounds Bounds
        {
            get;
        }

        Vector3 Center
        {
            get;
        }

        float Square
        {
            get;
        }

        Slice2D Slice(Vector2 start, Vector2 end);
        bool PointOverlap(Vector2 pos);
    }
}
