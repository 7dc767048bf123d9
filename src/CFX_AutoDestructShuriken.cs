/*
 * Removes a finished particle effect: every half second it checks whether the system or any of its
 * children is still alive, then deactivates or destroys the object according to OnlyDeactivate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine ("CheckIfAlive");
    }

	IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
                    gameObject.SetActive(false);
                else
                    GameObject.Destroy(gameObject);
                break;
            }

        }
    }
}
