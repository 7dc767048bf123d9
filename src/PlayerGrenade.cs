/*
 * Timed grenade. Enabling the object starts Blast, which waits blastTime seconds and shows the
 * blast effect. It then damages each Health collider on maskLayer within damageRange and destroys
 * the object one second later.
 */
using Belderix;
using System.Collections;
using UnityEngine;

/// <summary>
/// grenade that blasts after a delay and damages health targets in range
/// </summary>
public class PlayerGrenade : MonoBehaviour
{
    [System.Serializable]
    public class GrenadeDetail
    {
        public LayerMask maskLayer;
        public GameObject blastEffect;
        public float blastTime = 3f;
        public float damage = 100;
        public float damageRange = 5;
        
        
    }
    public GrenadeDetail detail;

 
    

    /// <summary>
    /// Runs on every enable, so each activation of the object starts its own countdown.
    /// </summary>
    void OnEnable()
    {
       
        StartCoroutine(Blast());
    }

    IEnumerator Blast()
    {
        yield return new WaitForSeconds(detail.blastTime);
           
                detail.blastEffect.SetActive(true);

                //get all the targets within the blast range
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, detail.damageRange, detail.maskLayer);


                foreach (Collider col in hitColliders)
                {

                    if (col.GetComponent<Health>())
                    {
                        // Damage falls off with distance, floored at 1 unit: with damage 100, a
                        // target 4 units away takes 25 and one at 0.5 units takes the full 100.
                        float damage = detail.damage / Mathf.Max(1f, Vector3.Distance(transform.position, col.transform.position));
                        print("Damage :" + damage);
                        col.GetComponent<Health>().Takedamage(damage);
                }
                }

                yield return new WaitForSeconds(1f);
                Destroy(gameObject);
        StopCoroutine("Blast");
    }
}
