// Stand-in for the Unity engine's scene loading, events, Analytics and RemoteSettings.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Dictionary<int, Action> sScenes = new Dictionary<int, Action>();

        /// <summary>The player registers the builder of each build index.</summary>
        public static void Register(int buildIndex, Action build) { sScenes[buildIndex] = build; }

        /// <summary>
        /// The mode argument is ignored, and the registered builder runs at once inside this call,
        /// unlike Unity, which loads the scene in the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Action build;
            if (sScenes.TryGetValue(buildIndex, out build)) build();
            else Debug.LogError("Scene " + buildIndex + " is not registered");
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> mListeners = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction call) { mListeners.Remove(call); }
        public void Invoke() { foreach (Delegate d in mListeners.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { mListeners.Remove(call); }
        public void Invoke(T0 arg) { foreach (Delegate d in mListeners.ToArray()) ((UnityAction<T0>)d)(arg); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        /// <summary>
        /// Only prints the event name and its key=value pairs, and always returns Ok, unlike Unity,
        /// which sends the event and reports failures.
        /// </summary>
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data = null)
        {
            List<string> parts = new List<string>();
            if (data != null) foreach (KeyValuePair<string, object> kv in data) parts.Add(kv.Key + "=" + kv.Value);
            Console.WriteLine("Analytics: " + name + " " + string.Join(", ", parts));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Values from Resources/RemoteSettings.json (or the file GAME_REMOTE_SETTINGS names); Updated once, on the first frame.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        static JsonData sValues;
        static UpdatedEventHandler sUpdated;
        static bool sHooked;

        public static event UpdatedEventHandler Updated
        {
            add
            {
                sUpdated += value;
                if (sHooked) return;
                sHooked = true;
                Engine.AfterUpdate += RaiseOnce;
            }
            remove { sUpdated -= value; }
        }

        static void RaiseOnce()
        {
            Engine.AfterUpdate -= RaiseOnce;
            if (sUpdated != null) sUpdated();
        }

        static JsonData Get(string key)
        {
            if (sValues == null)
            {
                string file = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
                if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "Resources", "RemoteSettings.json");
                sValues = File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : new JsonData();
                sValues.SetJsonType(JsonType.Object);
            }
            return sValues.ContainsKey(key) ? sValues[key] : null;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            JsonData v = Get(key);
            return v != null && v.IsBoolean ? (bool)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonData v = Get(key);
            return v != null && (v.IsInt || v.IsLong) ? Convert.ToInt32(v.ToString()) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0.0f)
        {
            JsonData v = Get(key);
            if (v == null) return defaultValue;
            if (v.IsDouble) return (float)(double)v;
            return v.IsInt || v.IsLong ? Convert.ToSingle(v.ToString()) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonData v = Get(key);
            return v != null && v.IsString ? (string)v : defaultValue;
        }
    }
}
