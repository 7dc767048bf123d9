/*
 * Runs per-frame cover logic for a character and keeps the animator in step with it. Update runs
 * locally when there is no PhotonView, or only on the owning copy when there is one. CoverInput
 * casts a forward ray, and AutoCover needs three detector rays to hit before TakeCover turns Cover
 * on. The Cover state then feeds AnimStates.InCover and the animator parameters. Entering or
 * leaving cover fires the StartCover or ExitCover trigger, directly when offline or through
 * buffered RPCs when networked. GlobalVars only holds camera references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CoverSystemControl : MonoBehaviour
{
    //Animator Stuffs
    Animator anim;
    AnimStates AS_Script;
    AnimatorStateInfo stateInfo;
    /// <summary>
    /// Remembers whether the enter trigger has already fired, so each trigger fires once per change
    /// of Cover instead of every frame.
    /// </summary>
    private bool CoverDhukse;
    public LayerMask CastLayer;
    RaycastHit Coverhit;
    //Actual Cover Stuffs
    [Header("Cover Stuffs")]
    public bool CloseCall;
    public bool Cover;
    public bool CoverFull;
    public bool CoverOutLeft;
    public bool CoverOutRight;
    public bool BlindFire;
    /// <summary>
    /// Copy of the inspector value of cvrdtector taken in Start; Update sets cvrdtector back to it
    /// every frame unless the sprint range applies.
    /// </summary>
    float cvrddetectordefault;
    public float cvrdtector = 4f;
    float cvrdtectorSprint = 5f;
    public float cvrdCloseDist = 2f;
    public Transform CoverDetector;
    public Transform CoverDetectorLeft;
    public Transform CoverDetectorRight;
    public Transform CoverDetectorUp;

    bool doneSlidin;

    //Auto Cover
    const float m_CoverMatchTargetStart = 0.05f;
    const float m_CoverMatchTargetStop = 0.5f;
    /// <summary>
    /// Latch set only by AutoCover; it is cleared by sprinting, moving, aiming, losing the forward
    /// hit, or a speed above 0.9 while in cover.
    /// </summary>
    [SerializeField] bool IsAutoCover;
    public float cvrdDistanceAuto = 0.5f;



    // Use this for initialization
    void Start()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        AS_Script = GetComponent<AnimStates>();
        cvrddetectordefault = cvrdtector;
    }

    Ray ray;
    RaycastHit myHit;
    // Update is called once per frame
    private void Update()
    {
        // With a PhotonView only the owner branch runs, so remote copies change only through the
        // RPCs.
        if (!GetComponent<PhotonView>())
        {
            if (GetComponent<Health>().alive)
            {
                CoverInput();
            }
            else
            {
                Cover = false;
            }


            AS_Script.InCover = Cover;

            if (Cover)
            {
                if (anim.GetFloat("ParkourState") > 0.8f)
                {
                    Cover = false;
                }

                // Sprinting backwards ends cover, and in this local branch so does any |Speed|
                // above 0.9 (for example -0.95), which also clears the latch so auto-cover must
                // qualify again.
                if (AS_Script.Sprint && AS_Script.Speed < 0)
                {
                    Cover = false;
                }

                else if (Mathf.Abs(AS_Script.Speed) > 0.9f)
                {
                    Cover = false;
            
                    IsAutoCover = false;
                }

                CoverSystem();
            }

            else
            {
                CoverFull = false;
            }

            #region Cover Trigger

            // Edge detection on Cover: the enter trigger fires on the frame Cover turns true.
            if (Cover && !CoverDhukse)
            {
                CoverDhukse = true;
                anim.SetTrigger("StartCover");
                
            }

            if (!Cover && CoverDhukse)
            {
                CoverDhukse = false;
                // The flag is cleared even when ParkourState is 0.1 or more, so an exit during
                // parkour sends no ExitCover trigger.
                if(anim.GetFloat("ParkourState") < 0.1)
                {
                    anim.SetTrigger("ExitCover");
                }
            }


            #endregion


            #region Cover Combat


            // While sprinting forward before a slide is done, the ray grows from the default to 5
            // so cover is found sooner; doneSlidin stays set until Cover ends.
            if (AS_Script.Speed > 0 && AS_Script.Sprint && !doneSlidin)
            {
                cvrdtector = cvrdtectorSprint;
            }
            else
            {
                cvrdtector = cvrddetectordefault;
            }


            if (CloseCall)
            {
                 doneSlidin = true;
            }

            if (!Cover)
            {
                doneSlidin = false;
            }

            anim.SetBool("CloseCCall", CloseCall);



            anim.SetBool("CoverFull", CoverFull);

            #endregion
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            if (GetComponent<Health>().alive)
            {
                CoverInput();
            }
            else
            {
                Cover = false;
            }


            AS_Script.InCover = Cover;

            if (Cover)
            {
                if (anim.GetFloat("ParkourState") > 0.8f)
                {
                    Cover = false;
                }

                if (AS_Script.Sprint && AS_Script.Speed < 0)
                {
                    Cover = false;
                }
                
                CoverSystem();
            }

            else
            {
                CoverFull = false;
            }

            #region Cover Trigger

            if (Cover && !CoverDhukse)
            {
                CoverDhukse = true;
                // AllBuffered makes the RPC run on every client, including those that join later.
                GetComponent<PhotonView>().RPC("SlideToCover", PhotonTargets.AllBuffered, new object[] { });

            }

            if (!Cover && CoverDhukse)
            {
                CoverDhukse = false;
                if(anim.GetFloat("ParkourState") < 0.1)
                {
                    GetComponent<PhotonView>().RPC("GetOutOfCover", PhotonTargets.AllBuffered, new object[] { });
                }
            }


            #endregion


            #region Cover Combat


            if (AS_Script.Speed > 0 && AS_Script.Sprint && !doneSlidin)
            {
                cvrdtector = cvrdtectorSprint;
            }
            else
            {
                cvrdtector = cvrddetectordefault;
            }


            if (CloseCall)
            {
                doneSlidin = true;
            }

            if (!Cover)
            {
                doneSlidin = false;
            }

            anim.SetBool("CloseCCall", CloseCall);



            anim.SetBool("CoverFull", CoverFull);

            #endregion
        }
    }


    public void AutoCover()
    {
        // Sprinting, a forward speed above 0.1, or aiming drops the latch at once.
        if (AS_Script.Sprint || AS_Script.Speed > 0.1f || AS_Script.Aiming)
        {
            IsAutoCover = false;
            return;
        }
        else
        {
            if (!IsAutoCover)
            {
                // The ternary can only set the latch true. That needs the character out of cover
                // and the center, right and left detectors, each along its own forward, all
                // hitting within cvrdDistanceAuto.
                IsAutoCover = (!Cover && IsRaycastHit(CoverDetector, cvrdDistanceAuto, CastLayer) &&
                              IsRaycastHit(CoverDetectorRight, cvrdDistanceAuto, CastLayer) &&
                              IsRaycastHit(CoverDetectorLeft, cvrdDistanceAuto, CastLayer)) ? true : IsAutoCover;
            }

        }

    }

    /// <summary>
    /// Overwrites the shared ray and myHit fields and returns only whether a collider on the layer
    /// lay within range.
    /// </summary>
    private bool IsRaycastHit(Transform rayTrans, float distance, LayerMask layer)
    {
        ray = new Ray(rayTrans.position, rayTrans.forward);
        if (Physics.Raycast(ray, out myHit, distance, layer))
        {
            return true;
        }

        return false;
    }

    private void CoverInput()
    {
        ProcessMatchTarget();
        // Uses the body's forward, not the detector's. On a miss Coverhit keeps its last hit,
        // which ProcessMatchTarget and the debug ray still read.
        ray = new Ray(CoverDetector.position, transform.forward);
        if (Physics.Raycast(ray, out Coverhit, cvrdtector, CastLayer))
        {
            
            AutoCover();
            if (IsAutoCover && !Cover)
            {
                // Compares squared distances: with cvrdCloseDist 2, a hit 1.5 away gives 2.25 <=
                // 4, so CloseCall is true.
                if ((transform.position - Coverhit.point).sqrMagnitude >
                    cvrdCloseDist * cvrdCloseDist)
                {
                    CloseCall = false;
                }
                else
                {
                    CloseCall = true;
                }
                // Because of the !Cover guard, this toggle can only turn cover on.
                TakeCover();
            }

        }
        else
        {
            CloseCall = false;
            Cover = false;
            IsAutoCover = false;
        }

        Debug.DrawRay(Coverhit.point, CoverDetector.forward * -1, Color.blue);
    }

    [PunRPC]
    void SlideToCover()
    {
        anim.SetTrigger("StartCover");
    }

    [PunRPC]
    void GetOutOfCover()
    {
        anim.SetTrigger("ExitCover");
    }

 

    void CoverSystem()
    {
        Ray rayUp = new Ray(CoverDetectorUp.position, transform.forward);
        RaycastHit hitUp;

        // This ray has no layer mask, so any collider within cvrdCloseDist in front of the upper
        // detector sets CoverFull.
        if (Physics.Raycast(rayUp, out hitUp, cvrdCloseDist))
        {
            CoverFull = true;
        }
        else
        {
            CoverFull = false;
        }

    

        // Cover can already be false here when Update dropped it earlier in the same frame, so the
        // side flags are reset then.
        if (!Cover)
        {
            CoverOutLeft = false;
            CoverOutRight = false;
        }

    }


    /// <summary>
    /// Rotates one step toward TargetDirection, with lerp factor 8 * deltaTime (about 0.13 at 60
    /// fps), and then ends; there is no loop.
    /// </summary>
    IEnumerator CoverSetup(Vector3 TargetDirection)
    {
        if (!Cover)
        {
            yield break;
        }

        Quaternion targetRot = Quaternion.LookRotation(TargetDirection, transform.up);

        if (!Cover || AS_Script.Aiming)
        {
            yield break;
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, 8 * Time.deltaTime);

        yield return null;
    }

   [PunRPC]
    public void TakeCover()
    {
        // Flips rather than sets, so calling it while in cover takes the character out of cover.
        Cover = !Cover;
    }

    /// <summary>
    /// Setting doneSlidin stops the longer sprint range until Cover turns false.
    /// </summary>
    public void DonePSlidin()
    {
        doneSlidin = true;
    }
    void ProcessMatchTarget()
    {
        // Matching is skipped during transitions; the state is read from layer 0.
        if (anim.IsInTransition(0))
        {
            return;
        }
        stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        // A zero hit point counts as no hit yet. A rotation weight of 0 means the empty quaternion
        // has no effect.
        if (stateInfo.IsName("SlideRHS") && Coverhit.point != new Vector3(0, 0, 0))
        {
            anim.MatchTarget(Coverhit.point, new Quaternion(), AvatarTarget.RightFoot,
                       new MatchTargetWeightMask(Vector3.one, 0),
                       m_CoverMatchTargetStart, m_CoverMatchTargetStop);
        }

        if (stateInfo.IsName("SlideLHS") && Coverhit.point != new Vector3(0, 0, 0))
        {
            anim.MatchTarget(Coverhit.point, new Quaternion(), AvatarTarget.RightFoot,
                       new MatchTargetWeightMask(Vector3.one, 0),
                       m_CoverMatchTargetStart, m_CoverMatchTargetStop);
        }
    }
}

/// <summary>
/// This class is the master for variables that are global throughout the game/movement.
/// </summary>
public class GlobalVars : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Camera object and Camera component set in the inspector; Start and Update do nothing.
    /// </summary>
    public GameObject cam;
    public Camera Mcamera;

}
