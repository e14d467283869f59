/*
 * Drag control: a point button that also reports a 2D delta.
 */
using UnityEngine;

namespace AltaVik.View.UI
{
    public interface IDragControlButton: IPointControlButton
	{
		Vector2 Delta { get; }
	}
}
