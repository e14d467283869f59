/*
 * Config whose notification switch is always off, with no remote lookup.
 */
namespace Assets.Scripts.Model {
    public class FakeGameConfig : IGameConfig {
        public bool NotificationIsActive => false;
    }
}
