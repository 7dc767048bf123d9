/*
 * Updates the player HUD each frame. It shows ammo and magazine text from the current weapon's
 * WeaponInfo when one exists, and hides the crosshair while the character zooms. ShowHealth
 * forwards health values to the progress display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Belderix;
using Belderix.Inventory;
using Belderix.Enum;

public class UIControl : MonoBehaviour {


    AnimStates AS_Script;
    WeaponControl weaponControl;

    public Transform Crosshair;
    public Text Ammo;
    public Text Magazine;

    [SerializeField]
    private ProgressUI healthUI;


    void Awake()
    {
        AS_Script = GetComponent<AnimStates>();
        weaponControl = GetComponent<WeaponControl>();
    }

    // Update is called once per frame
    void Update () {

		// Without WeaponInfo the ammo texts keep whatever they last showed.
		if(weaponControl.CurrentWeapon.weaponInfo != null)
        {
            Ammo.text = weaponControl.CurrentWeapon.weaponInfo.AmmoLeft.ToString();
            Magazine.text = weaponControl.CurrentWeapon.weaponInfo.megazine.ToString();
        }

        if(AS_Script.Zooming == false)
        {
            Crosshair.gameObject.SetActive(true);
        }else


            Crosshair.gameObject.SetActive(false);
	}

    public void ShowHealth(float _health,float _maxHealth)
    {
        healthUI.Show(_health, _maxHealth);
    }

}
