/*
 * Scrolls the renderer's main texture horizontally at Speed units per second of game time;
 * Renderer.material gives this renderer its own material instance.
 */
using UnityEngine;

namespace AltaVik.CarDrift.View.UI
{
    public class MaterialOffsetAnimation : MonoBehaviour
    {
        public Renderer Renderer;
        public float Speed;

        public void Update()
        {
            Renderer.material.SetTextureOffset("_MainTex", new Vector2(Time.time * Speed, 0));
        }
    }
}
