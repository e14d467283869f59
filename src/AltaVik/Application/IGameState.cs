/*
 * Game state contract that mirrors the application's fixed-step, frame and input callbacks and
 * adds disposal.
 */
using System;
using AltaVik.Structuries;

namespace AltaVik.Application
{
	public interface IGameState : IDisposable
	{
		void FixedUpdate(TimeData timeData);
		void Update(TimeData timeData);
		void Input(string input);
	}
}
