/*
 * Holds per-weapon setup: hand and cover placement transforms, the muzzle flash, zoom settings and
 * a lazily cached WeaponInfo. On Start it reads the inventory record for ivType, overwrites the
 * WeaponInfo's ammo, fire rate, damage and range with the upgrade values, then refills the ammo.
 * Zoom toggles a UI scope only on weapons marked HasUIScope.
 */
using UnityEngine;
using Belderix;

/// <summary>
/// weapon script which is to be attached along with weapon as well as weaponcontroller script along with weapon folder prefab
/// for eg. pistol, machine gun etc
/// </summary>
public class WeaponDetail : MonoBehaviour
{
    public Belderix.Enum.InventoryType ivType;
    public Transform PlaceHipTransform,PlaceAimRHSTransform,PlaceAimLHSTransform,PlaceBlindFireTransform, PlaceBlindFireLHSTransform,ReloadHandTransform;
    [Tooltip("If Is pistol checked then pass its reference")]
    public Transform PlaceCoverTransform;
    public GameObject MuzzleFlash;
    public bool IsPistol;
    WeaponInfo _weaponInfo;
    Transform myTranform;
    public WeaponInfo weaponInfo
    {
        get
        {
            // The lookup runs while the cache is null, so a weapon without WeaponInfo queries
            // again on each access.
            if (_weaponInfo == null)
            {
                _weaponInfo = GetComponent<WeaponInfo>();
            }
            return _weaponInfo;
        }
        set
        {
            _weaponInfo = value;
        }
    }

    public Transform MyTransform
    {
        get
        {
            if (myTranform == null)
            {
                myTranform = transform;
            }
            return myTranform;
        }

        set
        {
            myTranform = value;
        }
    }

    [Space(2)]
    [Header("...........Zoom...............")]
    public bool HasUIScope;
    public Vector3 AimOffset ,ZoomOffset;
    [SerializeField]
    GameObject UIScope;
    public float ZoomFOV = 50f;
   

    // Use this for initialization
    void Start()
    {
        // Weapons without WeaponInfo skip the upgrade step entirely.
        if (weaponInfo != null) SetDetail();
    }

    void SetDetail()
    {
        Belderix.Inventory.Details detail = Generic.Instance.ivDetail.getCurrentDetail(ivType);
        if (detail!=null)
        {
            // The int cast truncates the clip size value, e.g. 30.7 becomes 30.
            weaponInfo.Totalammo = (int) detail.getUpgardeValue(Belderix.Enum.InventoryUpgradeType.ClipSize);
            // The FireRate upgrade is read as a percentage and inverted: 20 gives 0.8 and 100
            // gives 0, while values above 100 or below 0 are clamped into 0 to 1.
            weaponInfo.fireRate = Mathf.Clamp( 1- (detail.getUpgardeValue(Belderix.Enum.InventoryUpgradeType.FireRate) / 100),0,1);
            weaponInfo.Damage = detail.getUpgardeValue(Belderix.Enum.InventoryUpgradeType.Damage);
            weaponInfo.range = detail.getUpgardeValue(Belderix.Enum.InventoryUpgradeType.Range);
            // Set after Totalammo so the weapon starts full with the upgraded clip size.
            weaponInfo.AmmoLeft = weaponInfo.Totalammo;
        }
        else
        {
            print("No detail Available");
        }
    }

    public void Zoom(bool value)
    {
        if(HasUIScope)
        UIScope.SetActive(value);
    }
}
