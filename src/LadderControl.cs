/*
 * While the character is alive and climbing, its x and z are pinned to LadderPos every frame and
 * its rotation is copied, leaving height to the animation. On death it stops climbing.
 */
using UnityEngine;

public class LadderControl : MonoBehaviour {
    public Transform LadderPos;
    public bool isClimbing;
    Animator anim;

    // Use this for initialization
    void Start() {
        anim = GetComponent(typeof(Animator)) as Animator;
    }

    // Update is called once per frame
    void Update() {
        if (GetComponent<Health>().alive)
        {
            if (isClimbing == true)
            {
                Vector3 pos = transform.position;
                pos.x = LadderPos.transform.position.x;
                pos.z = LadderPos.transform.position.z;
                transform.position = pos;
                transform.rotation = LadderPos.rotation;
            }
        }
        else
        {
            isClimbing = false;
        }


    }
}
