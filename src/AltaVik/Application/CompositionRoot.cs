/*
 * Builds the game's object graph with a Zenject container. The constructor first registers every
 * service binding and then resolves the application, which makes the container construct
 * GameApplication together with whichever bound services its constructor requests. Each binding is
 * AsSingle, so all requests within this container share one instance per service.
 */
using AltaVik.Statistic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Factory;
using Assets.Scripts.Model;
using AltaVik.Application;
using AltaVik.Behaviours;
using AltaVik.CarDrift.Application;
using AltaVik.Provider;
using AltaVik.View;
using AltaVik.DB.Application;

namespace AltaVik.Application
{
    public class CompositionRoot : BaseCompositionRoot
    {
        public CompositionRoot()
        {
            Bind();
            // Must follow Bind, because resolving needs the bindings in place.
            Initialize();
        }

        protected override void Initialize()
        {
            // The result is discarded; the call is made for the construction it triggers.
            Container.Resolve<IGameApplication>();
        }

        protected override void Bind()
        {
            Container.Bind<IGameApplication>().To<GameApplication>().AsSingle();
            Container.Bind<INotificationManager>().To<NotificationManager>().AsSingle();
            Container.Bind<IGameConfig>().To<GameAnalyticConfig>().AsSingle();
            Container.Bind<IPrefabProvider>().To<PrefabProvider>().AsSingle();
            Container.Bind<ICamera>().To<GameCamera>().AsSingle();
            Container.Bind<IPlayerStats>().To<PlayerStats>().AsSingle();
            Container.Bind<IAnalyticsService>().To<AnalyticManager>().AsSingle();
            Container.Bind<IQuestManager>().To<QuestManager>().AsSingle();
            Container.Bind<GameFactory>().ToSelf().AsSingle();
            Container.Bind<InterfaceView>().ToSelf().AsSingle();
        }
    }
}
