/*
 * Builds the game's objects from prefabs that one IPrefabProvider looks up by string key. Model
 * objects such as the desk, balls, trail, tutorial line and boss get the provider and instantiate
 * their own prefabs. Effect and sound objects are instantiated here and returned as plain
 * GameObjects, and their lifetime is left to the caller.
 */
using Assets.Scripts.Model;
using AltaVik.Provider;
using UnityEngine;

namespace Assets.Scripts.Factory {
    public class GameFactory {
        private readonly IPrefabProvider _prefabProvider;

        public GameFactory(IPrefabProvider prefabProvider) {
            _prefabProvider = prefabProvider;
        }

        public IDesk CreateDesk(Vector2[] points) {
            return new Desk(points, _prefabProvider);
        }

        public IBall CreateBall(Vector2 position, Vector2 impulse) {
            return new Ball(_prefabProvider, position, impulse, "Ball");
        }

        public IBall CreatePowerUp(Vector2 position, Vector2 impulse, BallType ballType) {
            // The prefab key is built from the enum value's name, so each power-up BallType needs
            // a prefab named Powerup plus that name, such as PowerupBlue.
            return new Ball(_prefabProvider, position, impulse, "Powerup" + ballType);
        }

        public ITrailRenderer CreateTrailRenderer() {
            return new TrailRendererController(_prefabProvider);
        }

        public GameObject CreateWinFx() {
            // The win effect always spawns at a fixed point 3 units above the world origin, not at
            // any object's position.
            return Object.Instantiate(_prefabProvider.GetPrefab("WinFx"), Vector3.up * 3, Quaternion.identity);
        }

        public GameObject CreateDestroyBallFx(Vector3 pos) {
            return Object.Instantiate(_prefabProvider.GetPrefab("DestroyBallFx"), pos, Quaternion.identity);
        }

        public ITutorialLine CreateTutorialLine() {
            return new TutorialLine(_prefabProvider);
        }

        public GameObject SliceSound() {
            return Object.Instantiate(_prefabProvider.GetPrefab("SliceSound"));
        }

        public GameObject PowerUpFx(Vector3 pos, BallType ballType) {
            return Object.Instantiate(_prefabProvider.GetPrefab("PowerUpFx" + ballType), pos, Quaternion.identity);
        }

        public IBoss CreateBoss(System.Collections.Generic.List<BallType> balls) {
            return new Boss(_prefabProvider, balls);
        }
    }
}
