/*
 * Handles grenade throwing for a player. Start reads the grenade inventory record, wires the UI
 * button to the parent weapon controller and shows the count. Animation events then drive the
 * throw: "Throw" spawns and launches a grenade copy, and "End" clears IsThrow on the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix;

public class ThrowGrenade : MonoBehaviour {
    [SerializeField,Header("......Grenade.....")]
    Rigidbody prefab;
    [SerializeField]
    Button throwButton;
    [SerializeField,Range(1,50)]
    float range = 20;
    Text countText;
    WeaponControl weaponController;
   private Belderix.Inventory.Details detail;


 
    void Start()
    {
        detail = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Grenade);
        weaponController = GetComponentInParent<WeaponControl>();
        // Removing existing listeners leaves the weapon controller's handler as the button's only
        // click action.
        throwButton.onClick.RemoveAllListeners();
        throwButton.onClick.AddListener(() => { weaponController.OnGrenadeButton(); });
        countText = throwButton.GetComponentInChildren<Text>();
        AddItem(0);
    }

   public void AddItem(float amount)
    {
        // The count is shown with at least two digits, e.g. 3 appears as "03".
        countText.text = detail.amount.ToString("00");
    }
   public bool IsAvailable
    {
        get
        {
            return detail.amount > 0 ? true : false;
        }
    }

    public void AnimationEvents(string value)
    {
        switch (value)
        {
            case "End":
                weaponController.IsThrow = false;
                break;
            case "Throw":
                Throw();
                break;
            default:
                break;
        }
    }
    void Throw()
    {
        Rigidbody grenade = Instantiate(prefab, transform.position, Quaternion.identity);
        grenade.gameObject.SetActive(true);
        // The force points along the camera's forward with a tenth of its up added for lift; with
        // range 20 that vector is scaled by 2000 and applied as acceleration.
        grenade.AddForce((Camera.main.transform.forward + Camera.main.transform.up / 10f) * 100f * range, ForceMode.Acceleration);
        // Each throw uses one grenade from the shared inventory record and refreshes the label.
        detail.amount--;
        AddItem(0);
    }
}
