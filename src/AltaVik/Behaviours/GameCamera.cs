/*
 * Camera service that instantiates the "Camera" prefab, lets callers move it in 2D and toggle
 * sound, and destroys the instance on Dispose.
 */
using AltaVik.Provider;
using System;
using UnityEngine;

namespace AltaVik.Behaviours
{
    public class GameCamera : ICamera, IDisposable
    {
        private Camera _camera;
        private AudioListener _listener;

        public GameCamera(IPrefabProvider prefabProvider)
        {
            // The prefab's root must carry a Camera component; GetComponent returns null
            // otherwise.
            _camera = UnityEngine.Object.Instantiate(prefabProvider.GetPrefab("Camera")).GetComponent<Camera>();
            _listener = _camera.GetComponentInChildren<AudioListener>();
        }

        public Camera Camera => _camera;

        public Vector2 Position
        {
            get => _camera.transform.position;
            // Only x and y change; the existing z is kept so the camera's depth relative to the
            // scene stays the same.
            set => _camera.transform.position = new Vector3(value.x, value.y, _camera.transform.position.z);
        }

        public void SetAudio(bool val)
        {
            // AudioListener.volume is static, so this mutes or restores all game audio, not only
            // this camera's listener.
            AudioListener.volume = val ? 1 : 0;
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(_camera.gameObject);
        }
    }
}
