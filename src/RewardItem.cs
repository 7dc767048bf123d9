using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward on the reward screen. The icon Image sits on the item itself, which is how
/// RewardScreen.Close finds the items to remove.
/// </summary>
[RequireComponent(typeof(Image))]
public class RewardItem : MonoBehaviour
{
    public RewardDetails details;
    [SerializeField] private Text title;
    [SerializeField] private Text amount;

    void OnEnable()
    {
        GetComponent<Image>().sprite = details.icon;
        title.text = details.title;
        amount.text = "x" + details.amount;
    }
}
