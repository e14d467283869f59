/*
 * Looks up a Unity prefab GameObject by its string id.
 */
namespace AltaVik.Provider
{
    public interface IPrefabProvider
    {
		UnityEngine.GameObject GetPrefab(string id);
    }
}
