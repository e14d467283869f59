/*
 * Entry point that builds the composition root on Awake and caps the frame rate at 50, matching
 * the 0.02 s fixed step at time scale 1.
 */
using Assets.Scripts.Controllers;
using UnityEngine.UI;
using UnityEngine;

namespace AltaVik.Application
{
    public class Launcher : MonoBehaviour
    {
        private ICompositionRoot cr;

        private void Awake()
        {
            cr = new CompositionRoot();
            UnityEngine.Application.targetFrameRate = 50;
        }
    }
}
