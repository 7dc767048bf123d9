using System.Collections.Generic;
using Belderix;
using UnityEngine;

/// <summary>
/// The player's weapons: one WeaponDetail per weapon object, index 0 being the bare hands / knife
/// (no WeaponInfo). Only the current weapon's object is active. While AnimStates fires, the current
/// weapon shoots along the camera's aim at its fireRate, spends ammo and reloads from its spare
/// clips when empty.
/// </summary>
public class WeaponControl : MonoBehaviour
{
	public int WeaponIndex;
	[SerializeField] private List<WeaponDetail> weapons = new List<WeaponDetail>();
	[SerializeField] private float reloadTime = 2.5f;
	[SerializeField] private LayerMask hitLayers = ~(1 << 2);	// Everything but Ignore Raycast, where the player's own colliders go.

	[HideInInspector] public bool IsThrow;

	AnimStates AS_Script;
	Animator anim;
	Camera Mcamera;
	GameObject cam;
	ThrowGrenade throwGrenade;
	float nextFire;
	WeaponInfo reloading;

	public WeaponDetail CurrentWeapon
	{
		get
		{
			return weapons[WeaponIndex];
		}
	}

	void Awake()
	{
		AS_Script = GetComponent<AnimStates>();
		anim = GetComponent<Animator>();
		cam = GetComponent<GlobalVars>().cam;
		Mcamera = GetComponent<GlobalVars>().Mcamera;
		throwGrenade = GetComponentInChildren<ThrowGrenade>();
	}

	void Start()
	{
		SwitchWeapon(WeaponIndex);
	}

	/// <summary>
	/// Makes the weapon at the index current and its object the only active one. An index past the
	/// last weapon wraps to 0, one below 0 to the last weapon.
	/// </summary>
	[PunRPC]
	public void SwitchWeapon(int index)
	{
		if (index >= weapons.Count) index = 0;
		if (index < 0) index = weapons.Count - 1;
		WeaponIndex = index;
		for (int i = 0; i < weapons.Count; i++)
		{
			weapons[i].gameObject.SetActive(i == WeaponIndex);
		}
	}

	/// <summary>
	/// Adds the amount to the loaded ammo of the weapon whose InventoryType value is weaponIndex.
	/// </summary>
	public void InventoryAction(int weaponIndex, int amount)
	{
		foreach (WeaponDetail weapon in weapons)
		{
			if ((int)weapon.ivType == weaponIndex && weapon.weaponInfo != null)
			{
				weapon.weaponInfo.AmmoLeft += amount;
			}
		}
	}

	/// <summary>
	/// Starts a throw when a grenade is left; the throw animation's events make ThrowGrenade throw
	/// ("Throw") and end it ("End").
	/// </summary>
	public void OnGrenadeButton()
	{
		if (!IsThrow && throwGrenade.IsAvailable)
		{
			IsThrow = true;
			anim.SetTrigger("Throw");
		}
	}

	void Update()
	{
		WeaponInfo info = CurrentWeapon.weaponInfo;
		if (info == null) return;

		if (AS_Script.Firing && AS_Script.allowFire && !IsThrow && Time.time >= nextFire && info.AmmoLeft > 0 && reloading == null)
		{
			nextFire = Time.time + info.fireRate;
			info.AmmoLeft--;
			Shoot(info);
		}

		if (info.AmmoLeft <= 0 && info.megazine > 0 && reloading == null)
		{
			reloading = info;
			anim.SetTrigger("Reload");
			Invoke("Reload", reloadTime);
		}
	}

	void Reload()
	{
		reloading.AmmoLeft = reloading.Totalammo;
		reloading.megazine--;
		reloading = null;
	}

	/// <summary>
	/// One shot along the camera's aim: what the ray meets first within range takes the weapon's
	/// damage.
	/// </summary>
	void Shoot(WeaponInfo info)
	{
		CamReposition recoil = cam.GetComponent<CamReposition>();
		if (recoil) recoil.Fire(AS_Script.Zooming);

		RaycastHit rayHit;
		if (!Physics.Raycast(new Ray(Mcamera.transform.position, Mcamera.transform.forward), out rayHit, info.range, hitLayers)) return;
		Collider hit = rayHit.collider;

		// A battle bot learns from the damage's empty enemy that the player made the kill.
		if (hit.GetComponent<Belderix.BattleRoyal.AI>())
		{
			hit.GetComponent<Belderix.BattleRoyal.AI>().TakeDamage(new CharacterDB.Damage { value = info.Damage, weapon = CurrentWeapon.ivType });
		}
		else if (hit.GetComponent<Hitmark>())
		{
			hit.GetComponent<Hitmark>().HealthScript.Takedamage(info.Damage * hit.GetComponent<Hitmark>().DamageMultiplier);
		}
		else if (hit.GetComponent<Health>())
		{
			hit.GetComponent<Health>().Takedamage(info.Damage);
		}
		else if (hit.GetComponent<ObjectHealth>())
		{
			hit.GetComponent<ObjectHealth>().TakeDamage(new Damage { value = info.Damage, weapon = CurrentWeapon.ivType });
		}
		else if (hit.GetComponent<CarHealth>())
		{
			hit.GetComponent<CarHealth>().Takedamage(info.Damage);
		}
	}
}
