using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wheel of the daily spin: picks a segment by its probability, turns the wheel to it over
/// frames, then reports the segment to the spin UI.
/// </summary>
public class DailyBonusController : MonoBehaviour
{
    [SerializeField] private DailySpinUIController spinUI;
    [SerializeField] private Transform wheel;
    [SerializeField] private float spinTime = 4f;
    [SerializeField] private int rounds = 3;

    /// <summary>
    /// The segments, 45 degrees apart. Their IDs are the rewards of DailySpinUIController
    /// (1 cash to 8 ammo), and their percents add up to 100.
    /// </summary>
    public List<BonusItem> bonusItems = new List<BonusItem>()
    {
        new BonusItem { name = "Cash",         ID = 1, ProbabilityPercent = 20, Angle = 0 },
        new BonusItem { name = "Time Bomb",    ID = 2, ProbabilityPercent = 5,  Angle = 45 },
        new BonusItem { name = "Grenade",      ID = 3, ProbabilityPercent = 10, Angle = 90 },
        new BonusItem { name = "Energy Drink", ID = 4, ProbabilityPercent = 15, Angle = 135 },
        new BonusItem { name = "Shield",       ID = 5, ProbabilityPercent = 10, Angle = 180 },
        new BonusItem { name = "Health Kit",   ID = 6, ProbabilityPercent = 15, Angle = 225 },
        new BonusItem { name = "Power Pack",   ID = 7, ProbabilityPercent = 10, Angle = 270 },
        new BonusItem { name = "Pistol Ammo",  ID = 8, ProbabilityPercent = 15, Angle = 315 }
    };

    /// <summary>
    /// isFreeSpin is handed on to spinComplete, which uses up the day's free spin when it is true.
    /// </summary>
    public void ChoiceRandom(bool isFreeSpin)
    {
        // Sorted smallest first, the percents are summed until they pass the roll.
        bonusItems.Sort();
        float roll = Random.value;
        float sum = 0f;
        BonusItem choice = bonusItems[bonusItems.Count - 1];
        foreach (var item in bonusItems)
        {
            sum += item.Percent;
            if (roll < sum)
            {
                choice = item;
                break;
            }
        }
        StartCoroutine(Spin(choice, isFreeSpin));
    }

    /// <summary>
    /// Turns the wheel rounds full turns plus the way to the segment's angle, slowing to a stop.
    /// </summary>
    IEnumerator Spin(BonusItem choice, bool isFreeSpin)
    {
        float start = wheel.localEulerAngles.z;
        float end = 360f * rounds + choice.Angle;
        float time = 0f;
        while (time < spinTime)
        {
            time += Time.deltaTime;
            float left = 1f - Mathf.Clamp01(time / spinTime);
            float t = 1f - left * left * left;
            wheel.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(start, end, t));
            yield return null;
        }
        wheel.localEulerAngles = new Vector3(0f, 0f, choice.Angle);
        spinUI.spinComplete(choice.ID, isFreeSpin);
    }
}
