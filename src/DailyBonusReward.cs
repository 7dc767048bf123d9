/*
 * Holds one day of the daily bonus: its reward type and three display states. Each method shows
 * exactly one state, and only Selected, the day that can be claimed now, leaves the button
 * clickable.
 */
using UnityEngine.UI;
using UnityEngine;

public class DailyBonusReward : MonoBehaviour
{
    public string title;
    public Button button;

    public enum RewardType
    {
        Cash,
        DefuseKit,
        EnergyDrink,
        FreeSpin,
        Grenade,
        Pistol,
        Health,
        Sniper
    }
    /// <summary>
    /// DailyBonusUiController passes this to CheckDailyBonuns.RewardCollected, which uses it to
    /// pick what is granted.
    /// </summary>
    public RewardType rewardType;

    public GameObject locked;
    public GameObject unlocked;
    public GameObject selected;

    public void Unlocked()
    {
        button.interactable = false;
        unlocked.SetActive(true);
        locked.SetActive(false);
        selected.SetActive(false);
    }

    public void Locked()
    {
        button.interactable = false;
        unlocked.SetActive(false);
        locked.SetActive(true);
        selected.SetActive(false);
    }

    public void Selected()
    {
        button.interactable = true;
        unlocked.SetActive(false);
        locked.SetActive(false);
        selected.SetActive(true);
    }

}
