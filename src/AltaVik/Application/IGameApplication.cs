/*
 * Top-level game driver that receives fixed-step, frame, input and pause callbacks.
 */
using AltaVik.Structuries;

namespace AltaVik.Application
{
	public interface IGameApplication 
	{
		void FixedUpdate(TimeData timeData);
		void Update(TimeData timeData);
		void Input(string input);
		void OnApplicationPause(bool pauseStatus);
	}
}
