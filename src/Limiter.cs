/*
 * Each frame this measures a signed yaw angle, Turn, from the body's forward to camera right plus
 * forward, a direction 45° right of the view. Positive values mean the target is to the right. In
 * cover, firing is allowed only while last frame's Turn lies between -20° and 120°; outside cover
 * it is always allowed. Turn drops to 0 once the lerped rotation equals the current one. The body
 * itself is not rotated here.
 */
using UnityEngine;

public class Limiter : MonoBehaviour {
    float Turn;
    Vector3 cross;
    AnimStates AnimST;

    [System.Serializable]
    public class OtherSettings
    {
        public LayerMask aimDetectionLayers;
        public float lookSpeed = 10f;
        public float lookDistance = 30f;
        public bool requireInputForTurn = true;

    }

    [SerializeField]
    public OtherSettings other;

    GameObject cam;
    Camera Mcamera;

    // Use this for initialization
    void Start() {
        cam = GetComponent<GlobalVars>().cam;
        Mcamera = GetComponent<GlobalVars>().Mcamera;
        AnimST = GetComponent<AnimStates>();
    }

    // Update is called once per frame
    void Update() {
        if (AnimST.InCover)
        {

            // Example: Turn 130 turns firing off, and Turn 90 allows it.
            if (Turn < 120f && Turn > -20f)
            {
                AnimST.allowFire = true;
            }
            else
            {
                AnimST.allowFire = false;
            }
        }
        else
        {
            AnimST.allowFire = true;
        }

            other.lookSpeed = 2;
            Vector3 lookTarget = Mcamera.transform.right + Mcamera.transform.forward;
            Quaternion lookRotation = Quaternion.LookRotation(lookTarget);
            lookRotation.x = 0;
            lookRotation.z = 0;
            Quaternion look = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * other.lookSpeed);
            if (transform.rotation != look)
            {
                Turn = Vector3.Angle(transform.forward, lookTarget);
                cross = Vector3.Cross(transform.forward, lookTarget);
                if (cross.y < 0) { Turn = -Turn; }
            }
            else
            {
                Turn = 0;
            }

        
    }
}
