// Stand-in for the Unity engine's services: Unity Analytics (UnityEngine.Analytics) logs what it is asked, and
// the Android Java bridge answers the launching intent's action, MAIN unless the host sets another.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, new Dictionary<string, object>());

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log($"[Analytics] CustomEvent {customEventName} {string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult FlushEvents()
        {
            Debug.Log("[Analytics] FlushEvents");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// The action of the intent that launched the app.
        /// </summary>
        public static string LaunchAction = "android.intent.action.MAIN";

        private readonly string _name;

        internal AndroidJavaObject(string name)
        {
            _name = name;
        }

        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(field);

        /// <summary>
        /// Answers the calls on the current activity: getIntent, then getAction.
        /// </summary>
        public T Call<T>(string method)
        {
            object result = method == "getAction" ? LaunchAction : new AndroidJavaObject(method);
            return (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
