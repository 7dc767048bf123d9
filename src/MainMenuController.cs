using System.Collections.Generic;
using Belderix;
using Belderix.Achievements;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu of the game: shows the cash, switches between the menu's screens (one at a time)
/// and opens its popups (daily bonus, start reward, mission claim).
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static MainMenuController Instance;

    /// <summary>
    /// True while the player is on the way to a mission (the menu's Play opens the customization
    /// with true); the customization screen then shows its Play button.
    /// </summary>
    public static bool IsPlayButton;

    public GameBox gameBox;

    // Registered by the XPs and WeaponPurchaseTutorial of the menu when they start.
    internal XPs _XPs;
    internal WeaponPurchaseTutorial weaponTutorial;

    [Header("...Cash...")]
    [SerializeField] private Text dollarsText;
    [SerializeField] private GameObject spendCurrencyParticles;

    [Header("...Screens...")]
    [SerializeField] private GameObject mainMenuScreen;
    [SerializeField] private GameObject storeScreen;
    [SerializeField] private GameObject inventoryScreen;
    [SerializeField] private GameObject customizationScreen;
    [SerializeField] private AchievementsUI achievementsScreen;
    /// <summary>
    /// The other screens (vehicles, characters, statistics, levels...), opened by their menu
    /// buttons through ShowScreen.
    /// </summary>
    [SerializeField] private List<GameObject> otherScreens;

    [Header("...Popups...")]
    [SerializeField] private GameObject dailyBonusScreen;
    [SerializeField] private RewardScreen rewardScreen;
    [SerializeField] private MissionClaimInventory missionClaim;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowScreen(mainMenuScreen);
        updateDollarsText();
        // The reward of the unlocked mission pops up once, until it is claimed.
        missionClaim.CheckClaimInventory();
    }

    public void updateDollarsText()
    {
        dollarsText.text = Generic.Instance.Cash.ToString();
    }

    /// <summary>
    /// Shows the changed cash on the menu and on the store, as a store purchase does; either may be
    /// absent (an upgrade row also serves in play, the store only wakes once opened).
    /// </summary>
    public static void ShowCash()
    {
        if (Instance)
        {
            Instance.updateDollarsText();
        }
        if (Belderix.Store.InventoryStore.Instance)
        {
            Belderix.Store.InventoryStore.Instance.UpdateCash();
        }
    }

    /// <summary>
    /// Replays the spend particles: turning the object off and on restarts them.
    /// </summary>
    public void showSpendCurrencyParticles()
    {
        spendCurrencyParticles.SetActive(false);
        spendCurrencyParticles.SetActive(true);
    }

    /// <summary>
    /// Shows the given screen and hides every other screen of the menu.
    /// </summary>
    public void ShowScreen(GameObject screen)
    {
        mainMenuScreen.SetActive(screen == mainMenuScreen);
        storeScreen.SetActive(screen == storeScreen);
        inventoryScreen.SetActive(screen == inventoryScreen);
        customizationScreen.SetActive(screen == customizationScreen);
        achievementsScreen.gameObject.SetActive(screen == achievementsScreen.gameObject);
        foreach (GameObject item in otherScreens)
        {
            item.SetActive(item == screen);
        }
    }

    #region BUTTONS

    /// <summary>
    /// Opens the inventory (weapons) screen; isPlay tells whether the player came from the Play
    /// of the customization.
    /// </summary>
    public void OnInventoryButtonClick(bool isPlay)
    {
        IsPlayButton = isPlay;
        ShowScreen(inventoryScreen);
    }

    /// <summary>
    /// Opens the customization screen; with isPlay it offers Play to go on to the inventory.
    /// </summary>
    public void OnInfoChangeClcik(bool isPlay)
    {
        IsPlayButton = isPlay;
        ShowScreen(customizationScreen);
    }

    public void OnStoreButtonClick()
    {
        ShowScreen(storeScreen);
    }

    public void OnAchievementsButtonClick()
    {
        ShowScreen(achievementsScreen.gameObject);
        AchievementsManager.Instance.ShowStartDetail(achievementsScreen);
    }

    public void OnMenuButtonClick()
    {
        ShowScreen(mainMenuScreen);
    }

    public void OnBackToMainMenu()
    {
        ShowScreen(mainMenuScreen);
    }

    /// <summary>
    /// Leaves a screen opened from the menu (achievements, statistics) for the menu.
    /// </summary>
    public void OnExitButtonClicked()
    {
        ShowScreen(mainMenuScreen);
    }

    /// <summary>
    /// Starts a battle royale: the Gameplay scene then runs the battle instead of a mission.
    /// </summary>
    public void OnBattleRoyalButtonClick()
    {
        Generic.Instance.gameData.gameType = Belderix.Enum.GameType.BattleRoyal;
        AdsManager.Instance.LoadScene("Gameplay");
    }

    public void OnDailyBonusButtonClick()
    {
        dailyBonusScreen.SetActive(true);
    }

    /// <summary>
    /// After the daily bonus closes, the reward screen shows the rewards waiting in it, if any.
    /// </summary>
    public void ShowStartReward()
    {
        if (rewardScreen.rewardItems.Count > 0)
        {
            rewardScreen.gameObject.SetActive(true);
            rewardScreen.ShowRewardItems();
        }
    }

    #endregion
}
