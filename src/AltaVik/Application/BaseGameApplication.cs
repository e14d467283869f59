/*
 * Base application that creates its own updater object on construction and forwards each fixed
 * step, frame and input command to the current game state.
 */
using AltaVik.Structuries;
using UnityEngine;

namespace AltaVik.Application
{
	public class BaseGameApplication: IGameApplication
	{
		/// <summary>
		/// Must be set by a derived class before the first frame, since every forwarding method
		/// dereferences it.
		/// </summary>
		protected IGameState GameState;
		
		protected BaseGameApplication()
		{
			// The new object holds the ApplicationUpdater that drives this instance; it is made in
			// the constructor, so one exists per application.
			var obj = new GameObject();
			var updater = obj.AddComponent<ApplicationUpdater>();
			updater.Initialize(this);
		}

		public virtual void FixedUpdate(TimeData timeData)
		{
			GameState.FixedUpdate(timeData);
		}

		public virtual void Update(TimeData timeData)
		{
			GameState.Update(timeData);
		}

		public virtual void Input(string input)
		{
			GameState.Input(input);
		}

		public virtual void OnApplicationPause(bool pauseStatus)
		{
			
		}
	}
}
