using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Belderix;
using UnityEngine;
using UnityEngine.UI;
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

        /// <summary>A field of the object or of its base types, public or not: the references a scene fills.</summary>
        protected static FieldInfo Field(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) return f;
            throw new KeyNotFoundException(name);
        }

        protected static T F<T>(object o, string field) => (T)Field(o, field).GetValue(o);
        protected static void Set(object o, string field, object value) => Field(o, field).SetValue(o, value);
        protected static string Text(object o, string field) => F<Text>(o, field).text;

        /// <summary>The menu scene's managers: game data, ads and billing, sound, the menu itself (the age question answered).</summary>
        protected static MainMenuController Menu(int cash = 0)
        {
            PlayerPrefs.SetInt("Consent", 1);
            Host.Build<Generic>();
            Host.Build<AdsManager>();
            Host.Build<SoundController>();
            Generic.Instance.Cash = cash;
            var menu = Host.Build<MainMenuController>();
            // The achievements screen is saved hidden; its completed badge holds the count Text.
            var achievements = F<Belderix.Achievements.AchievementsUI>(menu, "achievementsScreen");
            achievements.gameObject.SetActive(false);
            new GameObject("completedCount", typeof(Text)).transform.SetParent(F<GameObject>(achievements, "completedCounter").transform, false);
            Host.Frame();
            return menu;
        }

        /// <summary>A restart of the program: the world is emptied, PlayerPrefs and files stay.</summary>
        protected static void Restart()
        {
            Host.Quit();
            Host.Reset();
        }
    }
}
