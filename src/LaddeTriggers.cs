/*
 * Ladder trigger volumes act on colliders that carry a Hitmark and either have no PhotonView or
 * are locally owned. A Starter trigger begins a climb while Interact is held inside it. It hands
 * LadderPos to the character's LadderControl, sets isClimbing and fires LadderStart. A non-starter
 * trigger ends an active climb on entry with LadderExit. The character is reached through
 * Hitmark.HealthScript's GameObject, and LadderControl then pins it to LadderPos.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class LaddeTriggers : MonoBehaviour {
    /// <summary>
    /// Picks the role: true starts climbs, false ends them.
    /// </summary>
    public bool Starter;
    public Transform LadderPos;

    /// <summary>
    /// The held button is read, because a physics step need not run in the one frame that sees a
    /// press; a climb already under way is not started again.
    /// </summary>
    private void OnTriggerStay(Collider other) {

        if (other.GetComponent<PhotonView>() == null)
        {
            if (Starter == true && other.gameObject.GetComponent<Hitmark>())
            {
                if (CrossPlatformInputManager.GetButton("Interact") && !other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing)
                {
                    // LadderPos is assigned before isClimbing, so LadderControl.Update, which
                    // reads it whenever climbing, never sees null.
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = LadderPos;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = true;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderStart");

                }
            }

        }
        else
        {

            // Networked colliders act only for their owner, with the same steps as offline.
            if (other.GetComponent<PhotonView>().isMine == true)
            {

                if (Starter == true && other.gameObject.GetComponent<Hitmark>())
                {
                    if (CrossPlatformInputManager.GetButton("Interact") && !other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing)
                    {
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = LadderPos;
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = true;
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderStart");

                    }
                }

            }




        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PhotonView>() == null)
        {
            if (Starter == false && other.gameObject.GetComponent<Hitmark>())
            {

                // Only a climb already under way ends, so walking into an exit trigger does
                // nothing.
                if (other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing == true)
                {
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = false;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderExit");
                    // LadderPos is cleared only after isClimbing is false, so LadderControl stops
                    // reading it first.
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = null;
                }
            }

        }
        else
        {


            if (other.GetComponent<PhotonView>().isMine == true)
            {

                if (Starter == false && other.gameObject.GetComponent<Hitmark>())
                {
                    if (other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing == true)
                    {
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = false;
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderExit");
                        other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = null;
                    }
                }

            }




        }

    }

}
