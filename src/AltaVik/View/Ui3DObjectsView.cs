/*
 * Draws one 3D object into a RenderTexture for UI use. A camera from the "Ui3dCamera" prefab
 * renders into the texture. SetRenderObject replaces the shown object, puts it and all its
 * descendants on layer 14, and shifts it by the same offset as the camera. Dispose destroys the
 * camera object, the texture and the current object.
 */
using AltaVik.Provider;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AltaVik.View
{
    public class Ui3DObjectsView : IUi3DObjectsView
    {
        private const int UiObjectLayer = 14;

        /// <summary>
        /// Added to both the camera and the object, so their placement relative to each other is
        /// the same as without the offset.
        /// </summary>
        private readonly Vector3 _offset;
        private readonly Camera _objectCamera;
        private readonly RenderTexture _renderTexture;
        public GameObject RenderObject;

        public Ui3DObjectsView(IPrefabProvider prefabProvider, RectTransform rawImageRect, int resolution, Vector3 offset)
        {
            _offset = offset;

            // Texture height follows the rect's aspect: a 400x200 rect with resolution 512 gives
            // ratio 2 and a 512x256 texture. A zero-height rect makes ratio infinite and the
            // height 0.
            var ratio = rawImageRect.rect.width / rawImageRect.rect.height;
            var cameraGo = Object.Instantiate(prefabProvider.GetPrefab("Ui3dCamera"));
            
            // The third argument is the depth buffer's bit count.
            _renderTexture = new RenderTexture(resolution, (int) (resolution / ratio), 16);
            
            _objectCamera = cameraGo.GetComponent<Camera>();
            _objectCamera.targetTexture = _renderTexture;
            _objectCamera.transform.position += offset;
        }
        
        public Ui3DObjectsView(IPrefabProvider prefabProvider, Vector3 offset, int width = 700, int height = 1024)
        {
            _offset = offset;
            var cameraGo = Object.Instantiate(prefabProvider.GetPrefab("Ui3dCamera")); 
            
            cameraGo.transform.position += offset;
            _renderTexture = new RenderTexture(width, height, 16);
            _objectCamera = cameraGo.GetComponent<Camera>();
            _objectCamera.targetTexture = _renderTexture;
        }
        
        public RenderTexture RenderTexture => _renderTexture;

        public void SetRenderObject(GameObject prefab)
        {
            // Unity's bool check is false for destroyed objects. Destroy is deferred to the end of
            // the frame, so the old and new objects briefly coexist.
            if (RenderObject)
            {
                Object.Destroy(RenderObject);
            }
            
            RenderObject = Object.Instantiate(prefab);
            RenderObject.layer = UiObjectLayer;
            ChangeLayersRecursively(RenderObject.transform, UiObjectLayer);
            RenderObject.transform.position += _offset;
        }
        
        /// <summary>
        /// The Vector2 becomes (x, y, 0) before the offset is added.
        /// </summary>
        public void SetRenderObject(GameObject prefab, Vector2 position)
        {
            if (RenderObject)
            {
                Object.Destroy(RenderObject);
            }
            
            RenderObject = Object.Instantiate(prefab, position, Quaternion.identity);
            RenderObject.layer = UiObjectLayer;
            ChangeLayersRecursively(RenderObject.transform, UiObjectLayer);
            RenderObject.transform.position += _offset;
        }

        public void RotateObjectX(float angle)
        {
            // Rotates by angle degrees about the object's own up axis; does nothing before an
            // object is set.
            if (RenderObject == null) return;
            RenderObject.transform.Rotate(Vector3.up, angle);
        }
        
        public void SetBackgroundColor(Color clr)
        {
            _objectCamera.backgroundColor = clr;
        }
        
        public void Dispose()
        {
            Object.Destroy(_objectCamera.gameObject);
            Object.Destroy(_renderTexture);
            Object.Destroy(RenderObject);
        }

        /// <summary>
        /// Depth-first walk that sets the layer on trans and every descendant.
        /// </summary>
        private void ChangeLayersRecursively(Transform trans, int layer) 
        {
            trans.gameObject.layer = layer;
            foreach (Transform child in trans)
                ChangeLayersRecursively(child, layer);
        }
    }
}
