/*
 * Checks that a data file served from a temporary folder is copied into the persistent GameData
 * folder on the first start. The copy is left alone on a restart while the served file is
 * unchanged, and is copied again once the served content changes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameDataTests : GameTest
    {
        static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "game-tests", "data-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Prepare is static because it runs as the base constructor's argument, before this
        /// instance exists, and it writes the served file before the base class gets the folder.
        /// </summary>
        public GameDataTests() : base(Prepare()) { }

        static string Prepare()
        {
            Directory.CreateDirectory(dataRoot);
            File.WriteAllText(Path.Combine(dataRoot, "Contest"), "[{\"ID\":1}]");
            return dataRoot;
        }

        [Fact]
        public void GameDataIsDownloadedAgainOnlyWhenTheServersVersionChanges()
        {
            string local = Path.Combine(Application.persistentDataPath, "GameData", "Contest");
            StartToMenu();
            Assert.Equal("[{\"ID\":1}]", File.ReadAllText(local));

            // This marker overwrites the local copy, and it survives the next start only if
            // nothing is downloaded again.
            File.WriteAllText(local, "kept");
            Host.Reset();
            ResetChecks();
            StartToMenu();
            Assert.Equal("kept", File.ReadAllText(local));

            File.WriteAllText(Path.Combine(dataRoot, "Contest"), "[{\"ID\":2}]");
            Host.Reset();
            ResetChecks();
            StartToMenu();
            Assert.Equal("[{\"ID\":2}]", File.ReadAllText(local));
        }
    }
}
