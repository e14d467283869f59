/*
 * Builds the game's UI: instantiates the "Canvas" prefab, creates five windows and has each one
 * initialize under the canvas transform, then lets callers look windows up by type. Dispose
 * destroys the canvas object.
 */
using Assets.Scripts.Windows;
using AltaVik.Behaviours;
using AltaVik.Provider;
using AltaVik.Structuries;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AltaVik.View
{
    public class InterfaceView : IDisposable
    {
        private readonly Transform _root;
        private readonly List<IWindow> _windows;
        
        public InterfaceView(IPrefabProvider prefabProvider,
            ICamera camera)
        {
            _root = Object.Instantiate(prefabProvider.GetPrefab("Canvas")).transform;
            
            _windows = new List<IWindow>
            {
                new HudWindow(prefabProvider),
                new MainMenuWindow(prefabProvider),
                new ControlWindow(prefabProvider, camera),
                new WinWindow(prefabProvider),
                new TutorialFinger(prefabProvider),
            };

            // Initialize runs only after every window has been constructed, and in list order.
            foreach (var window in _windows)
            {
                window.Initialize(_root);
            }
        }
        
        /// <summary>
        /// Linear search in list order that returns the first window assignable to T, so if two
        /// windows match, the earlier entry wins; returns null when none match.
        /// </summary>
        public T GetWindow<T>() where T : class
        {
            for (var i = 0; i < _windows.Count; i++)
            {
                var window = _windows[i];
                if (window is T)
                {
                    return window as T;
                }
            }
            return null;
        }
        
        public void Update(TimeData timeData)
        {
        }
        
        public void Dispose()
        {
            Object.Destroy(_root.gameObject);
        }
    }
}
