/*
 * Trigger explosion that deals 500 damage to a Health object entering it, then pushes each
 * Rigidbody within radius away from its centre.
 */
using UnityEngine;

public class ExplosionDeath : MonoBehaviour {
    public float upwardsModifier;
    public ForceMode forcemode ;

    public float radius = 5;
    public float power = 10000000;
    // Use this for initialization
    void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponent<Health>())
        {
            // With a PhotonView the damage is a buffered RPC that every client, including later
            // joiners, applies; otherwise Takedamage is called directly.
            if (other.gameObject.GetComponent<PhotonView>())
            {
                other.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, 500.0f);
            }
            else
            other.gameObject.GetComponent<Health>().Takedamage(500);
        }

        Vector3 explosionPos = transform.position;
        // The force pass runs on each trigger entry, whether or not the entering collider had
        // Health.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.GetComponent<Rigidbody>())
            {
                hit.GetComponent<Rigidbody>().AddExplosionForce(power, explosionPos, radius, upwardsModifier, forcemode);
            }
        }
    }
}
