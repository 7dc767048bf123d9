using UnityEngine;

/// <summary>
/// What one reward gives: its name, amount and icon.
/// </summary>
[System.Serializable]
public class RewardDetails
{
    public string title;
    public int amount;
    public Sprite icon;
}
