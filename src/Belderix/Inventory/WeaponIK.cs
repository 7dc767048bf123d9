using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// Handle for weapon Inverse Kenomatic
    /// This shifts gun to proper place in event of player postion
    /// </summary>
    public class WeaponIK : MonoBehaviour
    {
        private Transform LeftLowerArm;

        [SerializeField] private Vector3 leftLowerArm;

        private Transform RightLowerArm;

        [SerializeField] private Vector3 rightLowerArm;

        private Transform LeftShoulder;

        [SerializeField] private Vector3 leftShoulder;

        [SerializeField] private Animator anim;

        // Start is called before the first frame update
        void Start()
        {
            LeftLowerArm = anim.GetBoneTransform(HumanBodyBones.LeftLowerArm);
            RightLowerArm = anim.GetBoneTransform(HumanBodyBones.RightLowerArm);
            LeftShoulder = anim.GetBoneTransform(HumanBodyBones.LeftShoulder);
        }

        /// <summary>
        /// Runs after animation every frame, so the offsets stack on top of the animated pose
        /// rather than building up.
        /// </summary>
        private void LateUpdate()
        {
            LeftLowerArm.rotation = LeftLowerArm.rotation * Quaternion.Euler(leftLowerArm);
            RightLowerArm.rotation = RightLowerArm.rotation * Quaternion.Euler(rightLowerArm);
            LeftShoulder.rotation = LeftShoulder.rotation * Quaternion.Euler(leftShoulder);
        }
    }
}
