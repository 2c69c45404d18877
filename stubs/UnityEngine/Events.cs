// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public abstract class UnityEventBase
    {
        public abstract int GetPersistentEventCount();
        public abstract void RemoveAllListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();
        /// <summary>
        /// Always 0, as this stub keeps no listeners set in the inspector; Unity counts the
        /// persistent listeners serialized on the event.
        /// </summary>
        public override int GetPersistentEventCount() => 0;
        public int ListenerCount => listeners.Count;
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public override int GetPersistentEventCount() => 0;
        public int ListenerCount => listeners.Count;
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => listeners.Remove(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public override int GetPersistentEventCount() => 0;
        public void Invoke(T0 a, T1 b) { foreach (var l in listeners.ToArray()) l(a, b); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
        public GameObject[] GetRootGameObjects() => Host.Roots();
    }

    /// <summary>Loads a scene by calling the builder the example registered for its name.</summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        /// <summary>
        /// The mode is ignored, so an additive load still replaces the current scene here, unlike
        /// Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.LoadScene(sceneName);
        public static void LoadScene(int buildIndex) => Host.LoadScene(buildIndex.ToString());
        /// <summary>
        /// Loads at once, or at the frame's end, and returns an operation already done; Unity loads
        /// over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.LoadScene(sceneName);
            return new AsyncOperation { isDone = true };
        }
        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene, buildIndex = 0 };
    }
}
