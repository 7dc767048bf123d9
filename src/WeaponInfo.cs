using UnityEngine;

/// <summary>
/// Ammo and firing data of one weapon, beside its WeaponDetail (which applies the store's
/// upgrades at start). AmmoLeft is the loaded clip of Totalammo rounds; megazine counts the
/// spare clips a reload takes from.
/// </summary>
public class WeaponInfo : MonoBehaviour
{
	public int Totalammo = 30;
	public int AmmoLeft = 30;
	public int megazine = 3;
	public float fireRate = 0.2f;	// Seconds between two shots.
	public float Damage = 10f;
	public float range = 100f;
	public Transform bulletspawn;

	int startMegazine;

	void Awake()
	{
		startMegazine = megazine;
	}

	/// <summary>
	/// Refills the clip and the spare clips to what the weapon started with.
	/// </summary>
	[PunRPC]
	public void Restock()
	{
		AmmoLeft = Totalammo;
		megazine = startMegazine;
	}
}
