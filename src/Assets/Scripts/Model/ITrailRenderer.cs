/*
 * Disposable trail with settable position and enabled flag, plus a read-only end point and
 * ball-overlap flag.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public interface ITrailRenderer : System.IDisposable
	{
		Vector2 Position { get; set; }
		Vector2 End { get; }
		bool Enabled { get; set; }
		bool BallOverlap { get; }
	}
}
