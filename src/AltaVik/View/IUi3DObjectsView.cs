/*
 * Disposable view exposing a RenderTexture, with methods to set the shown prefab and rotate it
 * around X.
 */
using System;
using UnityEngine;

namespace AltaVik.View
{
    public interface IUi3DObjectsView: IDisposable
	{
		RenderTexture RenderTexture { get; }
		void SetRenderObject(GameObject prefab);
		void RotateObjectX(float angle);
	}
}
