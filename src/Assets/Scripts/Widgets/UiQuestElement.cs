/*
 * One HUD quest slot: tinted back and front images, a particle effect for a collected ball, and a
 * cancel mark for a mistake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Widgets
{
    /// <summary>
    /// Квест.
    /// </summary>
    public class UiQuestElement : MonoBehaviour
    {
        public Image Back;
        public Image Front;
        public ParticleSystem ParticleSystem;
        public GameObject Cancel;
    }
}
