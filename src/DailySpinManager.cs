using System;
using UnityEngine;

/// <summary>
/// Keeps the one free spin a day. The day the free spin was last used is stored in PlayerPrefs.
/// </summary>
public class DailySpinManager : MonoBehaviour
{
    const string spinDayString = "SpinDayTime";

    /// <summary>
    /// True when the free spin has never been used, or was last used before today.
    /// </summary>
    public bool isSpinAvailable
    {
        get
        {
            if (!PlayerPrefs.HasKey(spinDayString))
            {
                return true;
            }
            return Convert.ToDateTime(PlayerPrefs.GetString(spinDayString)).Date < DateTime.Today;
        }
    }

    /// <summary>
    /// Uses today's free spin, so the next one comes tomorrow.
    /// </summary>
    public void UpdateNextDay()
    {
        PlayerPrefs.SetString(spinDayString, DateTime.Today.ToString());
    }
}
