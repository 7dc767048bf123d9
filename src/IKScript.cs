/*
 * Pulls the left hand toward LHandPos1 during the IK pass, weighted by the animator's LHandWeight
 * float parameter so animations can blend the grip in and out.
 */
using UnityEngine;

public class IKScript : MonoBehaviour
{

    public Animator animator;
    public Transform LHandPos1;
    public float LHandWeight;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }


    void OnAnimatorIK(int layerIndex)
    {
        LHandWeight = animator.GetFloat("LHandWeight");
        animator.SetIKPosition(AvatarIKGoal.LeftHand, LHandPos1.position);
        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, LHandWeight);
    }
}
