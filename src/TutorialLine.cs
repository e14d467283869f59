/*
 * A two-point line made from an instantiated prefab. It is hidden at creation, shown and pointed
 * by the tutorial, and destroyed through Dispose.
 */
using Assets.Scripts.Model;
using AltaVik.Provider;
using UnityEngine;

public class TutorialLine : ITutorialLine
{
    private readonly IPrefabProvider _prefabProvider;

    private LineRenderer _lineRenderer;

    public TutorialLine(IPrefabProvider prefabProvider)
    {
        _prefabProvider = prefabProvider;

        _lineRenderer =
            UnityEngine.Object.Instantiate(_prefabProvider.GetPrefab("TutorialLine")).GetComponent<LineRenderer>();
        SetActive(false);
    }

    public void SetActive(bool val)
    {
        _lineRenderer.gameObject.SetActive(val);
    }

    public void SetPoints(Vector3 start, Vector3 end)
    {
        _lineRenderer.SetPositions(new Vector3[2]
        { start, end, });
    }

    public void Dispose()
    {
        // Destroys the instance, after which the object must not be used.
        GameObject.Destroy(_lineRenderer.gameObject);
    }
}
