/*
 * Decides at startup whether to show the daily bonus, and keeps all its state in PlayerPrefs
 * between sessions. "HasLogin" marks that a reward has been collected, "LoginDayTime" holds the
 * time of the last collection as a string, and "CurrentGiftCollected" counts the collected days.
 * Start compares the current time with the stored time. On a first run, or after more than 24
 * hours, it schedules the popup and the highlight of the next reward. The bonus panel's controller
 * then calls RewardCollected, which grants the item, advances the counter and restarts the 24-hour
 * wait.
 */
using UnityEngine;
using System;

public class CheckDailyBonuns : MonoBehaviour
{
    /// <summary>
    /// Awake reads the DailyBonusUiController from this object, so it must be assigned in the
    /// Inspector.
    /// </summary>
    public GameObject DailyBonus;

    DailyBonusUiController refDailyBonusUIController;

    private void Start()
    {
		DateTime Today = System.DateTime.Now;

		// Only RewardCollected writes "HasLogin", so this branch runs on every start until the
		// first reward is taken, however much time has passed.
		if (!PlayerPrefs.HasKey("HasLogin"))
        {
            print("user has login first time");
            // Seeds the stored time so the else branch has a value to parse later. ResetTime
            // replaces it when a reward is collected.
            PlayerPrefs.SetString("LoginDayTime", Today.ToString());
			print("use is login first time . give reward");
			// Invoke looks the method up by name and calls it after one second, so renaming these
			// methods silently stops the calls.
			Invoke("ShowDailyBonusPopUp", 1f);
			Invoke("ShowRewardButton", 1f);
        }
		else
		{
			print("pprevious time is :  "+Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime")));
			TimeSpan timeDifference = Today - Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"));

			print("time difference is : "+timeDifference.Hours+" dfsd"+timeDifference.TotalHours+"days : "+timeDifference.TotalDays);

			// Both tests mean more than 24 hours since the stored time. A time stored 25 hours ago
			// gives TotalHours 25 and schedules the popup; 23 hours gives nothing.
			if (timeDifference.TotalHours > 24 || timeDifference.TotalDays > 1)
			{
				print("it is login after 24 hours");
				Invoke("ShowDailyBonusPopUp", 1f);
				Invoke("ShowRewardButton", 1f);
			}
		}

    }

    private void Awake()
    {
        // Awake runs before Start, so the controller is fetched before ShowRewardButton can be
        // invoked.
        refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController>();
    }

    public void ShowDailyBonusPopUp()
    {
        MainMenuController.Instance.OnDailyBonusButtonClick();
    }

    public void ShowRewardButton()
    {
        if (refDailyBonusUIController != null)
        {
            refDailyBonusUIController.ActiveRewardImage();
        }
    }

    /// <summary>
    /// Returns 0 when no count has been stored yet.
    /// </summary>
    public int CurrentGiftStatus()
    {
        int giftsCollected = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
        print("current gift status is : " + giftsCollected);
        return giftsCollected;
    }

    public void RewardCollected(DailyBonusReward.RewardType reward)
    {
        // Creating this key sends every later start into the time-based branch.
        PlayerPrefs.SetInt("HasLogin", 0);
        // giftsCollected is the count before this collection. When it reads 8, 9 is stored and then
        // replaced by 0.
        int giftsCollected = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
        PlayerPrefs.SetInt("CurrentGiftCollected", giftsCollected + 1);
        switch (reward)
        {
            case DailyBonusReward.RewardType.Cash:
                Generic.Instance.Cash = 100;
                MainMenuController.ShowCash();
                break;
            case DailyBonusReward.RewardType.DefuseKit:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.DefuseKit).amount = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.DefuseKit).amount + 2;
                break;
            case DailyBonusReward.RewardType.EnergyDrink:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Drinks).amount = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Drinks).amount + 60;
                break;
            case DailyBonusReward.RewardType.FreeSpin:
                print("free spin");
                break;
            case DailyBonusReward.RewardType.Grenade:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Grenade).amount = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Grenade).amount + 3;
                break;
            case DailyBonusReward.RewardType.Pistol:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Pistol).amount = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Pistol).amount + 70;
                break;
            case DailyBonusReward.RewardType.Health:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Health).amount = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Health).amount + 100;
                break;
            case DailyBonusReward.RewardType.Sniper:
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.AWP48).Purchased();
                break;
        }
        if(giftsCollected >= 8)
        {
            PlayerPrefs.SetInt("CurrentGiftCollected", 0);
        }
        // The 24-hour wait restarts from the moment of collection, not from the login.
        ResetTime();
    }
	public void ResetTime()
	{
		PlayerPrefs.SetString("LoginDayTime", System.DateTime.Now.ToString());
	}
}
