/*
 * Casts forward rays from four marker transforms. GroundedCheck runs every frame with a 1-unit ray
 * from ParkourDetectorJump. A hit sets PJump and clears AS_S.Falling. A hit on a Slide-tagged
 * collider also sets Sliding, eases the body toward that collider's rotation and drives the
 * animator's Slide bool, which CharacterLook checks. Only on a Climb press does Parkour cast three
 * rays of length prkrdtector and set PLow, PHigh and PDense for Parkour-tagged hits. Those flags
 * are cleared on any frame without the press, so they last one frame, and the hits stay in the
 * public RaycastHit fields.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ParkourDetecter : MonoBehaviour {
    AnimStates AS_S;
    Animator anim;

    [Header("Parkour Stuffs")]
    public bool PHigh, PLow, PDense, PJump, Sliding;
    public Transform ParkourDetector, ParkourDetectorTop, ParkourDetectorDense, ParkourDetectorJump;

    Ray VaultRay;
    [HideInInspector]
    public RaycastHit VaultHit;

    Ray ClimbRay;
    [HideInInspector]
    public RaycastHit ClimbHit;

    Ray DenseRay;
    [HideInInspector]
    public RaycastHit DenseHit;

    /// <summary>
    /// This is the shared ray length for the vault, climb and dense checks.
    /// </summary>
    public float prkrdtector = 0.4f;



    // Use this for initialization
    void Start() {

        AS_S = GetComponent(typeof(AnimStates)) as AnimStates;
        anim = GetComponent(typeof(Animator)) as Animator;
    }

    // Update is called once per frame
    void Update() {

        GroundedCheck();

        

        if (CrossPlatformInputManager.GetButtonDown("Climb"))
        {
            Parkour();
        }
        else
        {
            PLow = false;
            PHigh = false;
            PDense = false;
        }


        
    }

    void GroundedCheck() {

        Ray GroundCheck = new Ray(ParkourDetectorJump.position, ParkourDetectorJump.forward);
        RaycastHit GroundHit;

        if (Physics.Raycast(GroundCheck, out GroundHit, 1f))
        {
            PJump = true;
            if (GroundHit.collider.tag == "Slide")
            {
                // Moves 5 × deltaTime of the way, about 0.08 per frame at 60 fps.
                transform.rotation = Quaternion.Lerp(transform.rotation, GroundHit.transform.rotation, Time.deltaTime * 5f);
                Sliding = true;
                
            }
            else
            {
                Sliding = false;
            }
        }
        else
        {
            PJump = false;
            Sliding = false;
        }

        AS_S.Falling = (PJump == true) ? false : true;
        anim.SetBool("Slide", Sliding);

       
    }
    public void Parkour()
    {
        

        Ray ParkourCheck = new Ray(ParkourDetector.position, ParkourDetector.forward);

        Ray ParkourCheckTop = new Ray(ParkourDetectorTop.position, ParkourDetectorTop.forward);

        Ray ParkourCheckDense = new Ray(ParkourDetectorDense.position, ParkourDetectorDense.forward);

        if (Physics.Raycast(ParkourCheck, out VaultHit, prkrdtector))
        {
            if (VaultHit.collider.gameObject.tag == "Parkour")
            {
                PLow = true;
            }
            else
            {
                PLow = false;
            }
        }
        else
        {
            PLow = false;
        }

        if (Physics.Raycast(ParkourCheckTop, out ClimbHit, prkrdtector))
        {
            if (ClimbHit.collider.gameObject.tag == "Parkour")
            {
                PHigh = true;
            }
            else
            {
                PHigh = false;
            }
        }
        else
        {
            PHigh = false;
        }

        if (Physics.Raycast(ParkourCheckDense, out DenseHit, prkrdtector))
        {
            if (DenseHit.collider.gameObject.tag == "Parkour")
            {
                PDense = true;
            }
            else
            {
                PDense = false;
            }
        }
        else
        {
            PDense = false;
        }
      

    }



}
