/*
 * Game configuration exposing whether notifications are active.
 */
namespace Assets.Scripts.Model
{
	public interface IGameConfig
	{
		bool NotificationIsActive { get; }
	}
}
