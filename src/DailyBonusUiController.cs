using System.Collections.Generic;
using UnityEngine;

public class DailyBonusUiController : MonoBehaviour {

    [SerializeField]
    private List<DailyBonusReward> rewardDays;
    private CheckDailyBonuns refCheckDailyBonus;

    public GameObject CoinsEffect;

    public AudioClip CoinSound;
    AudioSource audioSource;
    int _id;
   

    /// <summary>
    /// Every day starts locked, then the first val days are shown as collected. A val of 0, or at
    /// least the number of days, leaves all locked. For example, val 3 unlocks days 1 to 3.
    /// </summary>
    private void Awake()
    {
        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();
       
        if (refCheckDailyBonus != null)
        {
            int val = refCheckDailyBonus.CurrentGiftStatus();
            print("Value :"+val);
            for (int i = 0; i < rewardDays.Count; i++)
            {
                rewardDays[i].Locked();
            }
            if (val != 0 && val < rewardDays.Count)
            {
                for (int i = 0; i < val; i++)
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
    /// day is 1-based, so day 1 maps to index 0. Marking the tile Unlocked also makes it
    /// unclickable again.
    /// </summary>
    public void RewardCollected_Day(int day)
    {
        _id = day - 1;
        refCheckDailyBonus.RewardCollected(rewardDays[_id].rewardType);
        rewardDays[_id].Unlocked();
        ShowCoins_Effect_And_Sound(_id);
    }

    public void ShowCoins_Effect_And_Sound(int id)
    {
        GameObject temp = Instantiate(CoinsEffect ,transform.position ,Quaternion.identity);
        // The effect is parented to the tile's button, so it moves with it, and it is destroyed
        // after 1 s.
        temp.transform.parent = rewardDays[id].button.transform;
        temp.transform.position = rewardDays[id].button.transform.position;
        temp.transform.eulerAngles = new Vector3(0, -180f, 0);
        audioSource.PlayOneShot(CoinSound);
        print("particle has been shown");
        if(AdsManager.Instance)
        {
            AdsManager.Instance.SetEventWithParam("Daily Bonus", "Completed", _id);
        }
        Destroy(temp, 1f);
    }
    public void ActiveRewardImage()
    {
        int val = refCheckDailyBonus.CurrentGiftStatus();
        // For example, 3 collected highlights the fourth tile. Past the last tile, nothing is
        // highlighted.
        if (val < rewardDays.Count)
        {
            rewardDays[val].Selected();
        }
    }
}
