/*
 * Holds a gun's ammo and aim state. Each physics step applies the spread angles to the bullet
 * spawn, starts a delayed reload when the clip is empty, and points the spawner at the AI target.
 */
using Belderix.Enum;
using UnityEngine;

namespace Belderix.BattleRoyal
{
	public class AIWeapon : MonoBehaviour
	{
		[Header("General Properties")]
		public InventoryType ivType;

		public int AmmoLeft = 30;

		public int Totalammo = 30;

		public GameObject GunUser;

		public float Damage;

		public Transform bulletspawn;

		public Transform BulletSpawner;

		public float range = 100f;

		public float fireRate = 0.7f;

		public float point = 30f;

		public int megazine;

		public bool IsHeavy = true;

		public AudioClip gunShot;

		public AudioClip EmptyShot;

		public float nextFire;

		public bool Setreload;

		[Header("Bullet Spread Properties")]
		public float MinSpray;

		public float MaxSpray;

		[HideInInspector]
		public float XRotation;

		[HideInInspector]
		public float YRotation;

		public Transform handPosition;

		private void FixedUpdate()
		{
			if (!(GunUser != null))
			{
				return;
			}
			bulletspawn.localRotation = Quaternion.Euler(XRotation, YRotation, 0f);
			if (AmmoLeft > 0)
			{
				// This flag re-arms whenever ammo remains, so an empty clip starts only one reload
				// until it is refilled.
				Setreload = true;
			}
			// A reload also needs a spare magazine and the BZWep animator float below 0.05.
			if (megazine > 0 && AmmoLeft <= 0 && AmmoLeft != Totalammo && GunUser.GetComponent<Animator>().GetFloat("BZWep") < 0.05f && Setreload)
			{
				GunUser.GetComponent<Animator>().SetTrigger("Reload");
				Setreload = false;
				Invoke("AIReload", 2.5f);
			}
			if (GunUser.GetComponent<AI>() && GunUser.GetComponent<AI>().Target)
			{
				// The spawner aims 1.3 units above the target's origin.
				Vector3 pos = new Vector3(GunUser.GetComponent<AI>().Target.position.x, GunUser.GetComponent<AI>().Target.position.y + 1.3f, GunUser.GetComponent<AI>().Target.position.z);
				BulletSpawner.LookAt(pos);
			}
		}

		public void BulletSpray()
		{
			if (GunUser.GetComponent<AI>())
			{
				// Lerp with t = 1 returns the max, so AI spread uses MaxSpray × 5; with MaxSpray
				// 2, each call adds up to ±5 degrees.
				XRotation += (Random.value - 0.5f) * Mathf.Lerp(MinSpray * 5f, MaxSpray * 5f, 1f);
				YRotation += (Random.value - 0.5f) * Mathf.Lerp(MinSpray * 5f, MaxSpray * 5f, 1f);
			}
			else
			{
				XRotation += (Random.value - 0.5f) * Mathf.Lerp(MinSpray, MaxSpray, 1f);
				YRotation += (Random.value - 0.5f) * Mathf.Lerp(MinSpray, MaxSpray, 1f);
			}
		}

		private void AIReload()
		{
			AmmoLeft = Totalammo;
			megazine--;
			// An emptied magazine count wraps back to 7.
			if (megazine <= 0)
			{
				megazine = 7;
			}
		}
	}
}
