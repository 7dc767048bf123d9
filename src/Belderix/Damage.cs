/*
 * Serializable damage payload: an amount, a distance (default 1) and a weapon type (default
 * pistol).
 */
using Belderix.Enum;
using UnityEngine;

namespace Belderix
{
	[System.Serializable]
	public class Damage {
		public float value;
		public float distance = 1;
		public InventoryType weapon = InventoryType.Pistol;
	}
}
