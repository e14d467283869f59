/*
 * Shared game context holding notification, analytics, factory, camera and interface services, the
 * config, player stats, quests, two ball lists and a boss. SetNewState takes the next IGameState,
 * and Reset takes no arguments. Boss is the only property with a setter; Balls and SlicedBalls
 * return List instances, so callers add and remove entries on those lists directly.
 */
using System.Collections.Generic;
using Assets.Scripts.Factory;
using Assets.Scripts.Model;
using AltaVik.Application;
using AltaVik.Behaviours;
using AltaVik.CarDrift.Application;
using AltaVik.Statistic;
using AltaVik.View;

namespace Assets.Scripts.Controllers
{
    public interface IGameApplicationContext
	{
        INotificationManager NotificationManager { get; }
		IGameConfig GameConfig { get; }
		List<IBall> Balls { get; }
		List<BallCollectingElement> SlicedBalls { get; }
		ICamera GameCamera { get; }
		IPlayerStats PlayerStats { get; }
		IQuestManager QuestManager { get; }
		InterfaceView InterfaceView { get; }
		GameFactory GameFactory { get; }
		void SetNewState(IGameState gameState);
		IAnalyticsService AnalyticsService { get; }
		IBoss Boss { get; set; }
		void Reset();
	}
}
