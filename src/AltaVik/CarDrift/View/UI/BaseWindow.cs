using AltaVik.Provider;
using AltaVik.View;
using UnityEngine;

namespace AltaVik.CarDrift.View.UI
{
    /// <summary>
    /// A window whose widget is a copy of the prefab with the given id, put under the canvas root.
    /// </summary>
    public class BaseWindow<TWidget> : IWindow where TWidget : MonoBehaviour
    {
        private readonly IPrefabProvider _prefabProvider;
        private readonly string _prefabId;

        protected TWidget Widget { get; private set; }

        public BaseWindow(IPrefabProvider prefabProvider, string prefabId)
        {
            _prefabProvider = prefabProvider;
            _prefabId = prefabId;
        }

        public virtual void Initialize(Transform root)
        {
            Widget = Object.Instantiate(_prefabProvider.GetPrefab(_prefabId), root, false).GetComponent<TWidget>();
        }

        public virtual void Show()
        {
            Widget.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            Widget.gameObject.SetActive(false);
        }
    }
}
