using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Every test starts on a new engine: empty scene and clock, no saved prefs, English, MAIN intent, no
    /// remote values; the console is captured.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        private readonly StringWriter _console = new StringWriter();
        private readonly TextWriter _original = Console.Out;

        protected EngineTest()
        {
            Console.SetOut(_console);
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            UnityEngine.Random.InitState(1);
            UnityEngine.Application.systemLanguage = SystemLanguage.English;
            AndroidJavaObject.LaunchAction = "android.intent.action.MAIN";
            GameAnalytics.CommandCenterValues.Clear();
        }

        protected string Output => _console.ToString();

        protected static Driver StartLevel(int level)
        {
            PlayerPrefs.SetInt("PlayerLevel", level);
            var driver = new Driver();
            driver.Click("Start");
            driver.Wait(3);
            return driver;
        }

        protected static GameObject Find(string name) =>
            Engine.SceneObjects.LastOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Stops a ball where the test wants it.
        /// </summary>
        protected static void Hold(string name, Vector2 position)
        {
            var ball = Find(name);
            ball.transform.position = position;
            ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        /// <summary>
        /// Runs the test with a changed copy of a resource file, then puts the shipped one back.
        /// </summary>
        protected static void WithResource(string name, Func<string, string> change, Action test)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", name);
            var text = File.ReadAllText(file);
            File.WriteAllText(file, change(text));
            try
            {
                test();
            }
            finally
            {
                File.WriteAllText(file, text);
            }
        }

        public void Dispose()
        {
            Console.SetOut(_original);
        }
    }
}
