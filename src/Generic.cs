using Belderix;
using Belderix.Inventory;
using UnityEngine;

/// <summary>
/// Holds the game's shared data assets and the player's cash for the whole run (kept across scenes).
/// </summary>
public class Generic : MonoBehaviour
{
    public static Generic Instance;

    public GameData gameData;
    public InventoryDetail ivDetail;

    void Awake()
    {
        // A scene loaded again brings its own copy; the one kept from before stays.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Restores the mission progress MissionCompleted saved in the last run.
        gameData.SetUnlockedMission();
    }

    /// <summary>
    /// The player's cash, kept in PlayerPrefs. The setter ADDS the value it is given:
    /// Cash = -price pays, Cash = 100 grants 100.
    /// </summary>
    public int Cash
    {
        get
        {
            return PlayerPrefs.GetInt("TotalCash", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TotalCash", Cash + value);
        }
    }

    public void AddSKU(string sku)
    {
        gameData.AddSKU(sku);
    }
}
