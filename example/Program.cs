using System;
using Belderix;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part for the game's first scene. Each scene's objects are built when the
/// scene loads, as Unity would load them; "Loading" is loaded, frames run until the Loading script
/// has moved on to "MainMenu", then a few more seconds, and the screen (the active texts) is printed.
/// </summary>
static class Program
{
    static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        Host.LoadScene("Loading");
        var loading = UnityEngine.Object.FindObjectOfType<Loading>();
        var percentage = loading.LoadingPercentage;
        string shown = null;
        while (SceneManager.GetActiveScene().name == "Loading" && Time.time < 30f)
        {
            Host.Frame();
            if (percentage.text != shown)
                Console.WriteLine("Loading: " + (shown = percentage.text) + ", filler " + loading.LoadingFiller.fillAmount.ToString("0.##"));
        }
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        Host.Run(3f);
        Console.WriteLine(Host.Screen());
        Host.Quit();
    }

    /// <summary>The objects of each scene, as the scene files hold them.</summary>
    static void Build(string scene)
    {
        switch (scene)
        {
            case "Loading":
                Host.Build<Generic>();
                Host.Build<AdsManager>();
                Host.Build<Loading>();
                break;
            case "MainMenu":
                new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
                Host.Build<SoundController>();
                // With the save file's name that the scene gives it.
                JsonUtility.FromJsonOverwrite("{\"fileName\": \"achievements.json\"}", Host.Build<Belderix.Achievements.AchievementsManager>());
                Host.Build<InstantPurchase>();
                Host.Build<MainMenuController>();
                Host.Build<XPs>();
                break;
            case "Gameplay":
                Host.Build<SoundController>();
                Host.Build<ScreenFader>();
                Host.Build<GameController>();
                Host.Build<GameTutorial>();
                Host.Build<Belderix.Bomb.BombPlantingController>();
                Host.Build<InstantPurchase>();
                Host.Build<Belderix.Missions.StartCamera>();
                break;
        }
    }
}
