/*
 * Keeps the player's level and mute flag in PrefsPropertyInt and PrefsPropertyBool wrappers under
 * fixed keys, with 1 and false passed as their defaults. Each property reads and writes straight
 * through its wrapper.
 */
using AltaVik.Data;

namespace Assets.Scripts.Model {
    public class PlayerStats : IPlayerStats {
        private readonly PrefsPropertyInt _level;
        private readonly PrefsPropertyBool _mute;

        public PlayerStats() {
            _level = new PrefsPropertyInt("PlayerLevel", 1);
            _mute = new PrefsPropertyBool("MuteKey", false);
        }

        public int Level {
            get => _level.Value;
            set => _level.Value = value;
        }

        public bool Mute {
            get => _mute.Value;
            set => _mute.Value = value;
        }
    }
}
