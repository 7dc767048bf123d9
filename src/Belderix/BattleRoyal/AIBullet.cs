/*
 * Moves a projectile along its forward axis every frame until it collides, then hands its damage
 * to the hit object's receiver and destroys itself.
 */
using UnityEngine;

namespace Belderix.BattleRoyal
{
	public class AIBullet : MonoBehaviour
	{
		public CharacterDB.Damage damage;

		[SerializeField]
		private float speed = 10f;

		private bool isHit;

		private void Update()
		{
			if (!isHit)
			{
				base.transform.position += base.transform.forward * Time.deltaTime * speed;
			}
		}

		private void OnCollisionEnter(Collision col)
		{
			isHit = true;
			// Receivers are checked in order AI, Hitmark, then Health, so only the first match
			// takes damage; a Hitmark forwards the damage to its linked health script.
			if (col.gameObject.GetComponent<AI>())
			{
				col.gameObject.GetComponent<AI>().TakeDamage(damage);
			}
			else if (col.gameObject.GetComponent<Hitmark>())
			{
				col.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage);
			}
			else if (col.gameObject.GetComponent<Health>())
			{
				col.gameObject.GetComponent<Health>().Takedamage(damage);
			}
			Object.Destroy(base.gameObject);
		}
	}
}
