/*
 * Drives the daily bonus panel from the collected count saved by CheckDailyBonuns. The order of
 * rewardDays is the day order, so entry i is day i + 1. The collected count is both how many
 * leading days show as collected and the index of the day that can be claimed. Claiming a day
 * passes its reward type to CheckDailyBonuns, marks the day collected and plays a coin effect and
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusUiController : MonoBehaviour {

    [SerializeField]
    private List<DailyBonusReward> rewardDays;
    /// <summary>
    /// Found by search in Awake rather than assigned. RewardCollected_Day and ActiveRewardImage
    /// need it to be present.
    /// </summary>
    private CheckDailyBonuns refCheckDailyBonus;

    public GameObject CoinsEffect;

    public AudioClip CoinSound;
    AudioSource audioSource;
    int dayIndex;
   

    /// <summary>
    /// Every day starts locked, then the first collectedDays days are shown as collected. A
    /// collectedDays of 0, or at least the number of days, leaves all locked. For example,
    /// collectedDays 3 unlocks days 1 to 3.
    /// </summary>
    private void Awake()
    {
        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();
       
        if (refCheckDailyBonus != null)
        {
            int collectedDays = refCheckDailyBonus.CurrentGiftStatus();
            print("Value :"+collectedDays);
            for (int i = 0; i < rewardDays.Count; i++)
            {
                rewardDays[i].Locked();
            }
            if (collectedDays != 0 && collectedDays < rewardDays.Count)
            {
                for (int i = 0; i < collectedDays; i++)
                {
                    rewardDays[i].Unlocked();
                }
            }

        }
        audioSource = GetComponent<AudioSource>();
    }

    public void ClosePress()
    {
        MainMenuController.Instance.ShowStartReward();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// day is 1-based, so day 1 uses rewardDays[0].
    /// </summary>
    public void RewardCollected_Day(int day)
    {
        dayIndex = day - 1;
        refCheckDailyBonus.RewardCollected(rewardDays[dayIndex].rewardType);
        rewardDays[dayIndex].Unlocked();
        ShowCoins_Effect_And_Sound(dayIndex);
    }

    public void ShowCoins_Effect_And_Sound(int id)
    {
        GameObject effect = Instantiate(CoinsEffect ,transform.position ,Quaternion.identity);
        // Parented to the claimed day's button so the effect sits on it; it is destroyed after one
        // second below.
        effect.transform.parent = rewardDays[id].button.transform;
        effect.transform.position = rewardDays[id].button.transform.position;
        effect.transform.eulerAngles = new Vector3(0, -180f, 0);
        audioSource.PlayOneShot(CoinSound);
        print("particle has been shown");
        if(AdsManager.Instance)
        {
            // Sends the zero-based index, so day 1 is reported as 0.
            AdsManager.Instance.SetEventWithParam("Daily Bonus", "Completed", dayIndex);
        }
        Destroy(effect, 1f);
    }
    public void ActiveRewardImage()
    {
        int collectedDays = refCheckDailyBonus.CurrentGiftStatus();
        // The collected count is also the index of the next day. With 3 collected, rewardDays[3]
        // (day 4) becomes claimable; once the count reaches the list size, no day is selected.
        if (collectedDays < rewardDays.Count)
        {
            rewardDays[collectedDays].Selected();
        }
    }
}
