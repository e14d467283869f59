/*
 * Generic source of an array of reference-type data entries.
 */
namespace AltaVik.Data
{
	public interface IScriptableDatabase<T> where T: class
	{
		T[] Data { get; }
	}
}
