/*
 * Runs the spin-the-wheel panel. BonusItem describes one wheel slot, with a probability from 0 to
 * 100 and an angle. The controller enables the Play button from DailySpinManager's availability.
 * It starts spins through DailyBonusController, passing true for Play and false for a bought spin,
 * and keeps both buttons disabled until spinComplete. spinComplete then moves the daily free spin
 * on when needed, re-enables the buttons, and grants and shows the reward for the chosen slot id.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BonusItem : System.IComparable
{
    public string name;
    public int ID;
    [Range(0f, 100f)]  
    public float ProbabilityPercent;
    public float Angle;

    public float Percent
    {
        get
        {
            // Converts the 0–100 slider value to a fraction, so 25 gives 0.25.
            return ProbabilityPercent / 100;
        }
    }
    /// <summary>
    /// Orders slots by probability, lowest first when a list is sorted. obj must be a BonusItem, or
    /// the cast throws.
    /// </summary>
    public int CompareTo(object obj)
    {
        return Percent.CompareTo(((BonusItem)obj).Percent);
    }
}

public class DailySpinUIController : MonoBehaviour
{
    public DailyBonusController refBonus;
    public Button playBtn, buyspinBtn;
    public GameObject rewardPanel;
    DailySpinManager manager;
    public Text rewardText;
    int spinsAvailable;

    private void Awake()
    {
        manager = FindObjectOfType<DailySpinManager>();
    }
    void OnEnable()
    {
        // Play is enabled when the manager reports a free spin or spinsAvailable is positive.
        // Buying stays possible either way.
        if (manager.isSpinAvailable == true || spinsAvailable > 0)
        {
            playBtn.interactable = true;
        }
        else
        {
            playBtn.interactable = false;
        }
        buyspinBtn.interactable = true;
    }
    void OnDisable() { }
    public void ButtonPressed(string action)
    {
        switch (action)
        {
            case "Exit":
                break;

            case "Play":
                playBtn.interactable = false;
                buyspinBtn.interactable = false;
                refBonus.ChoiceRandom(true);
                break;

            case "buySpin":
                checkAndSpin();
                break;
        }
    }
    void checkAndSpin()
    {
        // A bought spin needs at least 200 cash; with less, the store opens instead.
        if(Generic.Instance.Cash >= 200)
        {
            refBonus.ChoiceRandom(false);
            buyspinBtn.interactable = false;
            playBtn.interactable = false;
            Generic.Instance.Cash = -200;
            MainMenuController.Instance.updateDollarsText();
        }
        else
        {
            MainMenuController.Instance.OnStoreButtonClick();
        }

    }
    public void spinComplete(int choice,bool val=true)
    {
        if(val)
        {
            // The manager moves the free spin on to the next day only when val is true and no
            // extra spins remain.
            if (spinsAvailable <= 0)
            {   //set tommorow day reward
                manager.UpdateNextDay();
            }
        }
       
        // Play is re-enabled only if the manager still reports a spin, while buying is always
        // re-enabled.
        if (manager.isSpinAvailable == true)
        {
            playBtn.interactable = true;
        }
        buyspinBtn.interactable = true;
        //set reward text
        showRewardPopUp(choice);
    }

    void showRewardPopUp(int id)
    {
        // Ids 1 to 8 pick the reward. Any other id leaves rewardText unchanged, but the analytics
        // event and the panel still follow.
        switch (id)
        {
            case 1:
                print("Cash :" + 100);
                rewardText.text = "you have got 100 cash";
                Generic.Instance.Cash = 100;
                MainMenuController.Instance.updateDollarsText();
                break;
            case 2:
                print("Bomb :" + 1);
                rewardText.text = "You have got 1 (One) Time Bomb";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Bomb).amount++;
                break;
            case 3:
                print("Grenade :" + 1);
                rewardText.text = "You have got 1 (One) Explosive Grenade";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Grenade).amount++;
                break;
            case 4:
                print("Energy Drink :" + 20);
                rewardText.text = "You have got 1 (One) Energy Drink";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Drinks).amount +=20;
                break;
            case 5:
                print("Shield :" + 20);
                rewardText.text = "You have got 1 (One) Armor Shield";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Shield).amount += 20;
                break;
            case 6:
                print("Health :" + 20);
                rewardText.text = "You have got 1 (One) Health kit";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Health).amount += 20;
                break;
            case 7:
                print("Power :" + 20);
                rewardText.text = "You have got 1 (One) Power Pack";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Foods).amount += 20;
                break;
            case 8:
                print("Ammo :" + 20);
                rewardText.text = "You have got 20 ammo of Pistol";
                Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Pistol).amount += 20;
                break;
        }
        if (AdsManager.Instance)
        {
            // The event name includes the reward text shown to the player.
            AdsManager.Instance.SetEvent("Spin the Wheel :" + rewardText.text);
        }
        rewardPanel.SetActive(true);
    }
    public void rewardOK()
    {
        rewardPanel.SetActive(false);
    }
}
