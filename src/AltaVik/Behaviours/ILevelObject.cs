/*
 * Disposable level object exposing its road definition and its 2D position, down, up and size
 * vectors; the operations subtype adds SetPositions, which takes a start and end point.
 */
using System;
using UnityEngine;

namespace AltaVik.Behaviours
{
	public interface ILevelObject : IDisposable
	{
		RoadDefinition RoadDefinition { get; }

		Vector2 Position { get; }
		Vector2 Down { get; }
        Vector2 Up { get; }
        Vector2 Size { get; }
	}

    public interface ILevelObjectOperations: ILevelObject
    {
        void SetPositions(Vector2 startPos, Vector2 endPos);
    }
}
