/*
 * Abstract root that gives each derived root its own Zenject container before the derived
 * constructor runs, so Bind and Initialize, called by the derived class, can use it.
 */
using AltaVik.Application;
using UnityEngine;
using Zenject;

namespace AltaVik.DB.Application
{
    public abstract class BaseCompositionRoot : ICompositionRoot
    {
        protected DiContainer Container;

        protected BaseCompositionRoot()
        {
            Container = new DiContainer();
        }

        protected abstract void Initialize();

        protected abstract void Bind();
    }
}
