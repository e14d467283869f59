/*
 * Player stats with a settable level number and mute flag.
 */
namespace Assets.Scripts.Model
{
	public interface IPlayerStats
	{
		int Level { get; set; }
		bool Mute { get; set; }
	}
}
