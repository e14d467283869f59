/*
 * Bridges Unity's per-frame callbacks to an IGameApplication. Once Initialize hands it an
 * application, each FixedUpdate polls the A, D and keypad Enter keys into text commands and then
 * forwards a fixed step. Each Update forwards a variable step, and pause changes are passed
 * straight through. Until Initialize is called, both update methods do nothing.
 */
using AltaVik.Structuries;
using UnityEngine;

namespace AltaVik.Application
{
    public class ApplicationUpdater : MonoBehaviour
    {
        private IGameApplication _app;
        public void Initialize(IGameApplication app)
        {
            _app = app;
        }

        public void FixedUpdate()
        {
            if (_app != null)
            {
                // Keys are read with GetKey, so a held key sends its command on every fixed step,
                // not once per press.
                if (Input.GetKey(KeyCode.A))
                {
                    _app.Input("left");
                }
                if (Input.GetKey(KeyCode.D))
                {
                    _app.Input("right");
                }
                if (Input.GetKey(KeyCode.KeypadEnter))
                {
                    _app.Input("enter");
                }
                // Scaling the fixed step with timeScale keeps the number of fixed steps per real
                // second constant: at timeScale 0.5 the step becomes 0.01 s of game time, still
                // about 50 per second. The scaled value is then passed on as DeltaTime.
                Time.fixedDeltaTime = 0.02f * Time.timeScale; 
                _app.FixedUpdate(new TimeData { TimeSinceStartUp = Time.realtimeSinceStartup, DeltaTime = Time.fixedDeltaTime});
            }
        }
        
        public void Update()
        {
            if (_app != null)
            {
                _app.Update(new TimeData { TimeSinceStartUp = Time.realtimeSinceStartup, DeltaTime = Time.deltaTime});
            }
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            _app.OnApplicationPause(pauseStatus);
        }
    }
}
