/*
 * When Death runs, starts a coroutine that shows the blast effect and damages colliders on the
 * effectMask layers within effectRange that have a Health or ObjectHealth component. Damage falls
 * off with distance from the item. It then pushes and spins the item's own Rigidbody. Half a
 * second later the item is either destroyed after another half second or has its mesh hidden and
 * itemEffect shown, as IsDestory decides.
 */
using Belderix.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
	public class ExplosiveItem : MonoBehaviour
	{
		[SerializeField]
		private LayerMask effectMask;
		[SerializeField]
		private GameObject blastEffect;
		[SerializeField]
		private float effectRange = 10;
		[SerializeField]
		private float damage = 500;
		[SerializeField]
		private float effectForce = 10;
		[SerializeField]
		private GameObject itemEffect;
		[SerializeField]
		private bool IsDestory;
		/// <summary>
		/// Scratch value shared by every branch of the blast loop: it holds the distance first,
		/// then the damage derived from it.
		/// </summary>
		private float tempValue;


		private void Death()
		{
			StartCoroutine(Blast());
		}

		IEnumerator Blast()
		{
			blastEffect.SetActive(true);

			Collider[] hitColliders = Physics.OverlapSphere(transform.position, effectRange, effectMask);
			foreach (Collider hitCollider in hitColliders)
			{
				if (hitCollider.GetComponent<Health>())
				{
					tempValue = Vector3.Distance(transform.position, hitCollider.transform.position);
					// Inverse-distance falloff. With damage 500, a target 5 units away takes 100
					// and one 0.5 units away takes 1000. At distance 0 the full damage is used
					// instead of dividing by zero.
					tempValue = tempValue > 0 ?(damage / tempValue) : damage;
					print("Damage :" + tempValue);
					hitCollider.GetComponent<Health>().Takedamage(tempValue);
				}
				else if (hitCollider.GetComponent<ObjectHealth>())
				{
					tempValue = Vector3.Distance(transform.position, hitCollider.transform.position);
					tempValue = tempValue > 0 ? (damage / tempValue) : damage;
					print("Damage :" + tempValue);
					// ObjectHealth receives a Damage tagged as Bomb, leaving distance at its
					// default of 1.
					hitCollider.GetComponent<ObjectHealth>().TakeDamage(new Damage { value = tempValue, weapon = InventoryType.Bomb });
				}
				else if (hitCollider.GetComponent<StaticEnemy>() && hitCollider.GetComponent<ObjectHealth>())
				{
					tempValue = Vector3.Distance(transform.position, hitCollider.transform.position);
					tempValue = tempValue > 0 ? (damage / tempValue) : damage;
					print("Damage :" + tempValue);
					hitCollider.GetComponent<ObjectHealth>().TakeDamage(new Damage { value = tempValue, weapon = InventoryType.Bomb });
				}
			}
			// The push direction mixes the item's up axis with half the main camera's forward,
			// scaled by 50 times effectForce. This needs a Rigidbody on the item and a camera
			// tagged MainCamera.
			GetComponent<Rigidbody>().AddForce((transform.up + Camera.main.transform.forward/2) * 50 * effectForce, ForceMode.Force);
			GetComponent<Rigidbody>().AddTorque(transform.up * effectForce, ForceMode.Force);
			yield return new WaitForSeconds(0.5f);
			if (IsDestory)
			{
				yield return new WaitForSeconds(0.5f);
				Destroy(this.gameObject);
			}
			else
			{
				GetComponent<MeshRenderer>().enabled = false;
				itemEffect.SetActive(true);
			}
			StopCoroutine("Blast");
		}
	}
}
