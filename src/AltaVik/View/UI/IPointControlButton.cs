/*
 * Point control: a pushable button that also reports a 2D position.
 */
using UnityEngine;

namespace AltaVik.View.UI
{
    public interface IPointControlButton : IControllButton
	{
		Vector2 Position { get; }
	}
}
