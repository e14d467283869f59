/*
 * Minimal definition contract identified by a string Id.
 */
namespace Assets.Scripts.Model
{
	public interface IDefinition
	{
		string Id { get; }
	}
}
