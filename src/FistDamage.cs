/*
 * Melee hit handler on a fist trigger. When it touches a Hitmark that belongs to someone other
 * than its own Health owner, it shows blood and plays a hit sound. If the target is alive, it
 * applies damage scaled by the Hitmark's DamageMultiplier and a hit reaction. photonFist selects
 * the networked path, where only the owning client sends buffered Takedamage and TakedamageReact
 * RPCs, over the local path that calls Health directly.
 */
using UnityEngine;

public class FistDamage : MonoBehaviour {

	public Health plyahealth;
    public AudioClip SFXHit;
	public float damage;
    public GameObject bloodfx;
    // Use this for initialization

    public bool photonFist = false;

	void Start () {

	}

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Hitmark>())
        {
            // Comparing game objects keeps a fist from damaging its own body's hit zones.
            if (other.GetComponent<Hitmark>().HealthScript.gameObject != plyahealth.gameObject)
            {
                if (photonFist)
                {
                    // Only the owner spawns the networked blood, so each hit shows one for everyone.
                    if (plyahealth.gameObject.GetComponent<PhotonView>().isMine)
                    {
                        GameObject Blood = PhotonNetwork.Instantiate(bloodfx.name, transform.position, transform.rotation, 0);
                    }
                    // The sound plays on every client whose copy of the fist touches the target,
                    // not only on the owner's.
                    AudioSource.PlayClipAtPoint(SFXHit, transform.position, 1f);
                    if (other.GetComponent<Hitmark>().HealthScript.alive)
                        if (plyahealth.gameObject.GetComponent<PhotonView>().isMine)
                        {
                           
                            // Example: damage 20 on a Hitmark with multiplier 1.5 sends 30.
                            other.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage * other.GetComponent<Hitmark>().DamageMultiplier);
                            other.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("TakedamageReact", PhotonTargets.AllBuffered);
                        }
                }
                else
                {
                    GameObject Blood = Instantiate(bloodfx, transform.position, transform.rotation);
                    AudioSource.PlayClipAtPoint(SFXHit, transform.position, 1f);
                    if (other.GetComponent<Hitmark>().HealthScript.alive)
                    {
                        
                        other.GetComponent<Hitmark>().HealthScript.Takedamage(damage * other.GetComponent<Hitmark>().DamageMultiplier);
                        other.GetComponent<Hitmark>().HealthScript.TakedamageReact();
                    }

                }
            }
        }

       
    }
}
