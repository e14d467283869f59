// Stand-in for the Facebook SDK (Facebook.Unity.FB): Init completes on the next frame, as the real one
// completes later; app events are logged, not sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        private static Initializer _initializer;

        /// <summary>
        /// Ready once Init has completed in this run of the engine.
        /// </summary>
        public static bool IsInitialized => _initializer != null && _initializer.Done;

        public static void Init(InitDelegate onInitComplete = null)
        {
            Debug.Log("[Facebook] Init");
            _initializer = new GameObject("[Facebook]").AddComponent<Initializer>();
            _initializer.OnDone = onInitComplete;
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log($"[Facebook] LogAppEvent {logEvent} {string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value))}");
        }

        private class Initializer : MonoBehaviour
        {
            public InitDelegate OnDone;
            public bool Done;

            private void Update()
            {
                if (Done)
                {
                    return;
                }
                Done = true;
                OnDone?.Invoke();
            }
        }
    }
}
