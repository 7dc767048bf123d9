/*
 * Turns a health value into vehicle damage states each frame: below 50 the fire shows, below zero
 * one explosion fires, and once Exploded is set the burnt model replaces the default one. With a
 * PhotonView the explosion goes through EmitExplosion so every client sets Exploded.
 */
using UnityEngine;

public class CarHealth : MonoBehaviour {

	public float health;

	public bool Exploded;

	public GameObject Fire;
	public GameObject Emission;

	public Transform SpawnPosition;

	public Transform DefaultSkin;
	public Transform BurntSkin;

	// Update is called once per frame
	void Update () {

		if(Exploded) {
			BurntSkin.gameObject.SetActive (true);
			DefaultSkin.gameObject.SetActive (false);
		}else{
			BurntSkin.gameObject.SetActive (false);
			DefaultSkin.gameObject.SetActive (true);
		}


		if(health < 50){
			Fire.SetActive(true);
			// Offline, Exploded flips in the same frame as the spawn, so health of -10 produces
			// one explosion instead of one per frame.
			if(health < 0 && Exploded == false){
                //having a PhotonView means it is in multiplayer mode
                if (GetComponent<PhotonView>())
                {
                   if(PhotonNetwork.isMasterClient)
                    GetComponent<PhotonView>().RPC("EmitExplosion", PhotonTargets.AllBuffered);
                }
                else
                {
                    Instantiate(Emission, SpawnPosition.position, SpawnPosition.rotation);
                    Exploded = true;
                }
			}
		}
		
	}

    [PunRPC]
    public void Takedamage(float damage)
    {
        health -= damage;
    }

    [PunRPC]
    public void EmitExplosion()
    {
        // Only the master creates the networked effect, because PhotonNetwork.Instantiate already
        // shows it on all clients; every receiver still marks the car as exploded.
        if(PhotonNetwork.isMasterClient)
        {
          PhotonNetwork.Instantiate(Emission.name, SpawnPosition.position, SpawnPosition.rotation,0);
        }
        Exploded = true;
    }
}
