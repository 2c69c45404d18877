/*
 * Gives each test a new persistent-data folder under the temp path, a reset Host and a list of the
 * error and exception messages logged while it runs; Dispose unhooks the logger and resets Host
 * again. Tests run one at a time because they share environment variables and Host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test gets a fresh player and its own persistent-data folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        protected EngineTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
            Host.Reset();
            onLog = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
            Application.logMessageReceived += onLog;
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= onLog;
            Host.Reset();
        }

        protected static T Make<T>(string name = null, Action<T> setup = null) where T : Component
        {
            GameObject go = new GameObject(name ?? typeof(T).Name);
            // The object stays inactive while the component is added and set up, so Awake and
            // OnEnable run only after setup, at SetActive(true).
            go.SetActive(false);
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            go.SetActive(true);
            return c;
        }
    }
}
