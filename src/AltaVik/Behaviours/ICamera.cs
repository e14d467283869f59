/*
 * Disposable wrapper over a Unity camera that exposes a settable 2D position and an audio toggle.
 */
using System;
using UnityEngine;

namespace AltaVik.Behaviours
{
	public interface ICamera: IDisposable
	{
		Camera Camera { get; }

		Vector2 Position { get; set; }

		void SetAudio(bool val);
	}
}
