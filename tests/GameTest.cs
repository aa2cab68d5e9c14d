using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts a fresh player with its own save folder and the example's scenes.</summary>
    public abstract class GameTest : IDisposable
    {
        protected const float Frame = 1f / 60f;
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "forgotten-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The text of every message logged during the test.</summary>
        protected readonly List<string> Logs = new List<string>();

        protected GameTest()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = dataPath;
            Example.Scenes.Register();
            Application.logMessageReceived += Capture;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Capture;
            EngineHost.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        private void Capture(string text, string stack, LogType type) => Logs.Add(text);

        /// <summary>Starts the player again on the same save folder.</summary>
        protected static void NewRun()
        {
            EngineHost.Reset();
            Example.Scenes.Register();
        }

        /// <summary>Presses a key for one frame and releases it for one.</summary>
        protected static void Press(KeyCode key)
        {
            EngineHost.Press(key);
            EngineHost.Step(Frame);
            EngineHost.Release(key);
            EngineHost.Step(Frame);
        }

        /// <summary>Presses a Rewired action for one frame and releases it for one.</summary>
        protected static void Press(string action)
        {
            EngineHost.SetRewiredButton(action, true);
            EngineHost.Step(Frame);
            EngineHost.SetRewiredButton(action, false);
            EngineHost.Step(Frame);
        }

        protected static T Find<T>(string name) where T : Component
        {
            foreach (var component in UnityEngine.Object.FindObjectsOfType<T>(true))
                if (component.name == name) return component;
            throw new InvalidOperationException($"No {typeof(T).Name} named {name}");
        }
    }
}
