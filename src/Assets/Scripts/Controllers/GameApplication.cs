/*
 * Application root that owns the context every state shares: the injected services, the live ball
 * list, the list of balls sliced so far and the optional boss. States get it as
 * IGameApplicationContext, change these collections and replace the active state through
 * SetNewState. Play starts in MenuState, and Reset clears per-run data between runs.
 */
using System.Collections.Generic;
using Assets.Scripts.Factory;
using Assets.Scripts.Model;
using AltaVik.Application;
using AltaVik.Behaviours;
using AltaVik.CarDrift.Application;
using AltaVik.Statistic;
using AltaVik.Structuries;
using AltaVik.View;

namespace Assets.Scripts.Controllers
{
    public class GameApplication : BaseGameApplication, IGameApplicationContext
    {
        public GameApplication(GameFactory factory,
            InterfaceView interfaceView,
            ICamera gameCamera,
            IPlayerStats playerStats,
            IAnalyticsService analyticsService,
            IQuestManager questManager, 
            INotificationManager notificationManager, 
            IGameConfig gameConfig)
        {
            PlayerStats = playerStats;
            AnalyticsService = analyticsService;
            SlicedBalls = new List<BallCollectingElement>();
            QuestManager = questManager;
            NotificationManager = notificationManager;
            GameConfig = gameConfig;
            Balls = new List<IBall>();
            GameCamera = gameCamera;
            InterfaceView = interfaceView;
            GameFactory = factory;
            // MenuState's constructor reads the camera, player stats, windows and balls, so every
            // assignment above must come before this line.
            GameState = new MenuState(this);
        }

        public INotificationManager NotificationManager { get; private set; }
        public IGameConfig GameConfig { get; private set; }
        public List<IBall> Balls { get; private set; }
        public List<BallCollectingElement> SlicedBalls { get; private set; }
        public ICamera GameCamera { get; private set; }
        public IPlayerStats PlayerStats { get; private set; }
        public IQuestManager QuestManager { get; private set; }
        public InterfaceView InterfaceView { get; private set; }
        public GameFactory GameFactory { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IBoss Boss { get; set; }

        /// <summary>
        /// Disposes every ball and the boss, then empties both lists and nulls Boss, so the next
        /// GameplayState builds a fresh boss when the level needs one.
        /// </summary>
        public void Reset()
        {
            SlicedBalls.Clear();
            foreach (var ball in Balls)
            {
                ball.Dispose();
            }

            if(Boss != null)
              Boss.Dispose();

            Boss = null;
            Balls.Clear();
        }

        public void SetNewState(IGameState gameState)
        {
            // Only swaps the reference. The outgoing state is not disposed here, so FailState and
            // MeshAnimationState dispose it themselves.
            GameState = gameState;
        }

        public override void OnApplicationPause(bool pauseStatus)
        {
            AnalyticsService.OnApplicationPause(pauseStatus);
        }
    }
}
