using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts a new program run: an empty world, GAME_DATA_PATH at a fresh temp
    /// folder for its test class, PlayerPrefs cleared.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            var folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, GetType().Name);
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
            Host.Reset();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>A restart of the program: the world is emptied, PlayerPrefs and files stay.</summary>
        protected static void Restart()
        {
            Host.Quit();
            Host.Reset();
        }
    }
}
