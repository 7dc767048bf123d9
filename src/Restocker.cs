/*
 * Pickup that restocks a Player standing in its trigger, then deactivates itself. Ammo pickups
 * need the Interact button and a current weapon with WeaponInfo, while health pickups apply on
 * contact. Players with a PhotonView get the effect through buffered RPCs, and others through
 * direct calls.
 */
using UnityEngine;

public class Restocker : MonoBehaviour {

	public enum TypeStock{
		Bullet,
		Health
	}
	public TypeStock TypeOfRestalk;
	
	public AudioClip Restalked; 
	// Use this for initialization
	void Start () {
	
	}


	
	/// <summary>
	/// Deactivating the object ends further stay callbacks, so each pickup is used once.
	/// </summary>
	void OnTriggerStay (Collider other) {
	

		if(other.gameObject.tag == "Player"){
			if(other.gameObject.GetComponent<PhotonView>()){
				if(TypeOfRestalk == TypeStock.Bullet){
					if((UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Interact")) && other.GetComponent<WeaponControl>().CurrentWeapon.weaponInfo != null){
						// The RPC goes through the current weapon's own PhotonView, so the weapon
						// object must carry one.
						other.GetComponent<WeaponControl>().CurrentWeapon.GetComponent<PhotonView>().RPC("Restock",PhotonTargets.AllBuffered);
						this.gameObject.SetActive(false);
						AudioSource.PlayClipAtPoint(Restalked,transform.position,0.9f);
					}
				}
				else{
					other.GetComponent<PhotonView>().RPC("HealthGenerate",PhotonTargets.AllBuffered);
					this.gameObject.SetActive(false);
				}
			}else{
				if(TypeOfRestalk == TypeStock.Bullet){
					if((UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Interact")) && other.GetComponent<WeaponControl>().CurrentWeapon.weaponInfo != null){
						other.GetComponent<WeaponControl>().CurrentWeapon.weaponInfo.Restock();
						this.gameObject.SetActive(false);
						AudioSource.PlayClipAtPoint(Restalked,transform.position,1f);
					}
				}
				else{
					AudioSource.PlayClipAtPoint(Restalked,transform.position,1f);
                    other.GetComponent<Health>().HealthGenerate();
					this.gameObject.SetActive(false);
				}
			}
		}
	}
}
