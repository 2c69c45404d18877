using System;
using System.Reflection;
using Play;
using Sdks.GameServer;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A test that runs the program as the example joins it: its game server and scene builders.</summary>
    public abstract class GameTest : EngineTest
    {
        protected readonly GameServer server;

        protected GameTest(string dataRoot = null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(Application.persistentDataPath, "server"));
            server = new GameServer(dataRoot);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "gameserver=" + new Uri(server.Url).Authority + ",graph.facebook.com=" + new Uri(server.Url).Authority + ",static.example=" + new Uri(server.Url).Authority);
            SceneBuilders.Register(server.Url);
            ResetChecks();
        }

        // The start-up checks and the tournaments read from the saves are plain statics that outlive
        // a scene; each start begins anew.
        protected static void ResetChecks()
        {
            foreach (Type t in new[] { typeof(BundleVersionInfo), typeof(ServerTimerInfo), typeof(WorldCup) })
                t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PluginManager.AdManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // A test that quit the game leaves every SingleTon refusing; a new run has not quit.
            foreach (Type t in typeof(BundleVersionInfo).Assembly.GetTypes())
                if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingleTon<>))
                    t.BaseType.GetField("_appQuitting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        protected void StartToMenu()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 20f, 0.1f), "the splash did not open the menu");
            Host.Step();
        }

        // A match from the menu's match modes (quick play where none is named), tutorials done as
        // earlier play leaves them; the toss's choice, Bat or Bowl, is clicked.
        protected static void StartMatchFromMenu(string toss, params string[] clicks)
        {
            PlayerPrefs.SetInt("TutorialStatus", 7);
            Play.Program.Execute("click spBtnCricket");
            foreach (string click in clicks.Length > 0 ? clicks : new[] { "spBtnQuickPlay" })
                Play.Program.Execute("click " + click);
            Host.Run(0.5f);
            Play.Program.Execute("click " + toss);
        }

        public override void Dispose()
        {
            base.Dispose();
            server.Dispose();
        }

        static class Assert
        {
            public static void True(bool condition, string message) => Xunit.Assert.True(condition, message);
        }
    }
}
