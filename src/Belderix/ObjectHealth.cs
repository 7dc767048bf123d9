/*
 * Takes damage only from the weapon types in WeaponList, or from any weapon when allWeapons is
 * set. Damage is ignored under godMode or after death. When Health reaches zero or below, the
 * object is marked dead and a Death message goes out once to its components.
 */
using System.Collections.Generic;
using UnityEngine;
using Belderix.Enum;

namespace Belderix {
	public class ObjectHealth : MonoBehaviour {
		[SerializeField][Header("................Health and Damage....................")]
		private bool allWeapons;
		[SerializeField]
		private List<InventoryType> WeaponList = new List<InventoryType> { InventoryType.AWP48, InventoryType.AWP, InventoryType.RPG };
		[SerializeField]
		private float Health = 100f;
		bool IsAlive = true;
		internal bool godMode = false;
		
		public void TakeDamage(Damage _damage) {
			print(gameObject.name+":"+_damage.value);

			if (IsAlive) {
				// With the default list, a hit from any weapon other than AWP48, AWP or RPG
				// changes nothing.
				if (allWeapons || WeaponList.Contains(_damage.weapon)) {
					if (!godMode) {
						Health -= _damage.value;
						if (Health <= 0) {
							IsAlive = false;
							print("Death Function :"+gameObject.name);
							// Unity's SendMessage calls every Death method on this GameObject's
							// components; by default it logs an error when none exists.
							SendMessage("Death");
						}
					}
				}
			}
		}
	}
}
