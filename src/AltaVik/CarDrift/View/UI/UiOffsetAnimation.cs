/*
 * Scrolls a RawImage horizontally by moving its uvRect at Speed per second of game time, with
 * Tiling as the rect size, so values above 1 repeat the texture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AltaVik.CarDrift.View.UI
{
    public class UiOffsetAnimation : MonoBehaviour
    {
        public RawImage Renderer;
        public float Speed;
        public Vector2 Tiling = Vector2.one;

        public void Update()
        {
            Renderer.uvRect = new Rect(new Vector2(Time.time * Speed,0), Tiling);
        }
    }
}
