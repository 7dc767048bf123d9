/*
 * Dresses a character model by switching on one face, top and bottom object out of
 * inspector-assigned sets, giving the top and bottom a color material, and toggling accessory
 * objects. On Start, a player character reads its choices from PlayerPrefs, while an enemy draws a
 * random face, top and bottom that differ from the player's saved ones. The integer Selected
 * fields are the shared state: the private Check methods read them, and the public two-argument
 * overloads write them, save the choice only when it is purchased, and refresh the look. The
 * material methods color whatever object the matching activation method last made current, so
 * activation must run first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every face, top, bottom and attachment reference below must be assigned in the inspector,
/// because the Check methods call SetActive on them without a null check.
/// </summary>
public class CustomCharacter : MonoBehaviour {
    /// <summary>
    /// Start reads this flag to choose between the random enemy path and the saved player path.
    /// Start is the only place that reads it, so changing it later has no effect on the look.
    /// </summary>
    public bool IsEnemy;

    /// <summary>
    /// The Range sliders only limit inspector edits. The public overloads and the PlayerPrefs
    /// loading assign these fields without clamping. Each value is a zero-based index: SelectedFace
    /// 0 shows Face1, SelectedTop 0 shows Top1, and so on.
    /// </summary>
    [Range(0, 8)]
    [Header("Customization")]
    public int SelectedFace;
    [Range(0, 5)]
    public int SelectedTop;
    [Range (0, 5)]
    public int SelectedBottom;
    [Range(0, 6)]
    public int SelectedAttachment;
    /// <summary>
    /// Color indices run 0 Black, 1 Blue, 2 Brown, 3 Green, 4 Orange, 5 Pink, 6 Purple, 7 Red, 8
    /// White, 9 Yellow. This order comes from the branches in CheckTopMaterial and
    /// CheckBottomMaterial.
    /// </summary>
    [Range(0, 9)]
    public int SelectedTopColor;
    [Range(0, 9)]
    public int SelectedBottomColor;
    [Range(0, 9)]
    public int SelectedAttachmentColor;
    /// <summary>
    /// CheckAttachments applies these three flags on top of SelectedAttachment, so gloves, bandana
    /// and sunglasses can show alongside any other attachment. Nothing in this class writes them to
    /// PlayerPrefs; they come from the inspector.
    /// </summary>
    public bool GlovesOn;
    public bool BandanaOn;
    public bool SunGlassOn;

    /// <summary>
    /// Face1 to Face9 match SelectedFace 0 to 8. CheckFace keeps exactly one of them active when
    /// the index is in range, and none when it is not.
    /// </summary>
    [Header("Setup Face")]
    public GameObject Face1;
    public GameObject Face2;
    public GameObject Face3;
    public GameObject Face4;
    public GameObject Face5;
    public GameObject Face6;
    public GameObject Face7;
    public GameObject Face8;
    public GameObject Face9;
    /// <summary>
    /// CheckFace sets this to the transform of the active face. It keeps its previous value, which
    /// is null before the first call, when SelectedFace is out of range.
    /// </summary>
    Transform currentFace;

    /// <summary>
    /// Top1 to Top6 match SelectedTop 0 to 5. Each needs a SkinnedMeshRenderer on the same object,
    /// because CheckTopMaterial fetches the renderer through currentTop.
    /// </summary>
    [Header("Setup Top")]
    public GameObject Top1;
    public GameObject Top2;
    public GameObject Top3;
    public GameObject Top4;
    public GameObject Top5;
    public GameObject Top6;
    /// <summary>
    /// CheckTop stores the active top here. CheckTopMaterial dereferences it, so CheckTop must have
    /// run before any top color is applied.
    /// </summary>
    Transform currentTop;

    /// <summary>
    /// Bottom1 to Bottom6 match SelectedBottom 0 to 5. Each needs a SkinnedMeshRenderer on the same
    /// object, because CheckBottomMaterial reads the renderer through currentBottom.
    /// </summary>
    [Header("Setup Bottom")]
    public GameObject Bottom1;
    public GameObject Bottom2;
    public GameObject Bottom3;
    public GameObject Bottom4;
    public GameObject Bottom5;
    public GameObject Bottom6;
    /// <summary>
    /// CheckBottom stores the active bottom here. CheckBottomMaterial depends on it being set
    /// first.
    /// </summary>
    Transform currentBottom;

    /// <summary>
    /// SelectedAttachment values map as 1 Cape, 2 Holster, 3 Scurf, 4 AmmoBand, 5 Bag and 6 Gloves.
    /// Gloves also show whenever GlovesOn is set. BandanaOn and SunGlassOn switch every object in
    /// their arrays at once.
    /// </summary>
    [Header("Setup Attachment")]
    public GameObject Cape;
    public GameObject Holster;
    public GameObject Scurf;
    public GameObject AmmoBand;
    public GameObject Bag;
    public GameObject Gloves;
    public GameObject[] Bandana;
    public GameObject[] SunGlass;
    Transform CurrentAttachment;

    /// <summary>
    /// The top materials form a grid of top style by color. For example, T3Red is used when
    /// SelectedTop is 2 and SelectedTopColor is 7. An unassigned entry puts null into the
    /// renderer's first material slot.
    /// </summary>
    [Header ("Top 1 Materials")]
    public Material T1Black;
    public Material T1Blue;
    public Material T1Brown;
    public Material T1Green;
    public Material T1Orange;
    public Material T1Pink;
    public Material T1Purple;
    public Material T1Red;
    public Material T1White;
    public Material T1Yellow;

    [Header("Top 2 Materials")]
    public Material T2Black;
    public Material T2Blue;
    public Material T2Brown;
    public Material T2Green;
    public Material T2Orange;
    public Material T2Pink;
    public Material T2Purple;
    public Material T2Red;
    public Material T2White;
    public Material T2Yellow;

    [Header("Top 3 Materials")]
    public Material T3Black;
    public Material T3Blue;
    public Material T3Brown;
    public Material T3Green;
    public Material T3Orange;
    public Material T3Pink;
    public Material T3Purple;
    public Material T3Red;
    public Material T3White;
    public Material T3Yellow;

    [Header("Top 4 Materials")]
    public Material T4Black;
    public Material T4Blue;
    public Material T4Brown;
    public Material T4Green;
    public Material T4Orange;
    public Material T4Pink;
    public Material T4Purple;
    public Material T4Red;
    public Material T4White;
    public Material T4Yellow;

    [Header("Top 5 Materials")]
    public Material T5Black;
    public Material T5Blue;
    public Material T5Brown;
    public Material T5Green;
    public Material T5Orange;
    public Material T5Pink;
    public Material T5Purple;
    public Material T5Red;
    public Material T5White;
    public Material T5Yellow;

    [Header("Top 6 Materials")]
    public Material T6Black;
    public Material T6Blue;
    public Material T6Brown;
    public Material T6Green;
    public Material T6Orange;
    public Material T6Pink;
    public Material T6Purple;
    public Material T6Red;
    public Material T6White;
    public Material T6Yellow;

    /// <summary>
    /// The bottom materials follow the same grid: B{style}{color} is chosen by SelectedBottom + 1
    /// and SelectedBottomColor. For example, B6White is used for bottom index 5 with color 8.
    /// </summary>
    [Header("Bottom 1 Materials")]
    public Material B1Black;
    public Material B1Blue;
    public Material B1Brown;
    public Material B1Green;
    public Material B1Orange;
    public Material B1Pink;
    public Material B1Purple;
    public Material B1Red;
    public Material B1White;
    public Material B1Yellow;

    [Header("Bottom 2 Materials")]
    public Material B2Black;
    public Material B2Blue;
    public Material B2Brown;
    public Material B2Green;
    public Material B2Orange;
    public Material B2Pink;
    public Material B2Purple;
    public Material B2Red;
    public Material B2White;
    public Material B2Yellow;

    [Header("Bottom 3 Materials")]
    public Material B3Black;
    public Material B3Blue;
    public Material B3Brown;
    public Material B3Green;
    public Material B3Orange;
    public Material B3Pink;
    public Material B3Purple;
    public Material B3Red;
    public Material B3White;
    public Material B3Yellow;

    [Header("Bottom 4 Materials")]
    public Material B4Black;
    public Material B4Blue;
    public Material B4Brown;
    public Material B4Green;
    public Material B4Orange;
    public Material B4Pink;
    public Material B4Purple;
    public Material B4Red;
    public Material B4White;
    public Material B4Yellow;

    [Header("Bottom 5 Materials")]
    public Material B5Black;
    public Material B5Blue;
    public Material B5Brown;
    public Material B5Green;
    public Material B5Orange;
    public Material B5Pink;
    public Material B5Purple;
    public Material B5Red;
    public Material B5White;
    public Material B5Yellow;

    [Header("Bottom 6 Materials")]
    public Material B6Black;
    public Material B6Blue;
    public Material B6Brown;
    public Material B6Green;
    public Material B6Orange;
    public Material B6Pink;
    public Material B6Purple;
    public Material B6Red;
    public Material B6White;
    public Material B6Yellow;

    /// <summary>
    /// Each material method stores its last choice here and keeps it between calls. An out-of-range
    /// color index therefore reapplies the previous material instead of a new one, or null before
    /// any choice has been made.
    /// </summary>
    Material currentTopMat;
    Material currentBottomMat;

    /// <summary>
    /// These are the PlayerPrefs key names used by the index properties at the end of the class.
    /// Renaming a string makes values already saved under the old key unreachable.
    /// </summary>
    string _FaceIndex = "FaceIndex";
    string _TopIndex = "TopIndex";
    string _BottomIndex = "BottomIndex";
    string _AttachmentIndex = "AttachmentIndex";
    string _TopColorIndex = "TopColorIndex";
    string _BottomColorIndex = "BottomColorIndex";
    string _AttachmentColorIndex = "AttachmentColorIndex";

    // Use this for initialization
    void Start () {
        
            // Enemies never read the saved colors or attachment. They use the saved face, top and
            // bottom only to avoid drawing the same values.
            if (IsEnemy)
            {
                CheckAIRandom();
            }
                
            else
                CheckPlayerPref();
    }

    /// <summary>
    /// Walks all nine faces rather than toggling just the old and new ones, so the result does not
    /// depend on which faces happened to be active before. With SelectedFace 4, Face5 is activated
    /// and the other eight are deactivated.
    /// </summary>
    void CheckFace()
    {

        if (SelectedFace == 0)
        {
            Face1.SetActive(true);
            currentFace = Face1.transform;
        }
        else
        {
            Face1.SetActive(false);
        }

        if (SelectedFace == 1)
        {
            Face2.SetActive(true);
            currentFace = Face2.transform;
        }
        else
        {
            Face2.SetActive(false);
        }

        if (SelectedFace == 2)
        {
            Face3.SetActive(true);
            currentFace = Face3.transform;
        }
        else
        {
            Face3.SetActive(false);
        }

        if (SelectedFace == 3)
        {
            Face4.SetActive(true);
            currentFace = Face4.transform;
        }
        else
        {
            Face4.SetActive(false);
        }

        if (SelectedFace == 4)
        {
            Face5.SetActive(true);
            currentFace = Face5.transform;
        }
        else
        {
            Face5.SetActive(false);
        }

        if (SelectedFace == 5)
        {
            Face6.SetActive(true);
            currentFace = Face6.transform;
        }
        else
        {
            Face6.SetActive(false);
        }

        if (SelectedFace == 6)
        {
            Face7.SetActive(true);
            currentFace = Face7.transform;
        }
        else
        {
            Face7.SetActive(false);
        }

        if (SelectedFace == 7)
        {
            Face8.SetActive(true);
            currentFace = Face8.transform;
        }
        else
        {
            Face8.SetActive(false);
        }

        if (SelectedFace == 8)
        {
            Face9.SetActive(true);
            currentFace = Face9.transform;
        }
        else
        {
            Face9.SetActive(false);
        }

    }

    /// <summary>
    /// Activates the top that matches SelectedTop and deactivates the other five. It does not touch
    /// materials, so the newly shown top keeps whatever material its renderer already had until
    /// CheckTopMaterial runs.
    /// </summary>
    void CheckTop()
    {
        if (SelectedTop == 0)
        {
            Top1.SetActive(true);
            currentTop = Top1.transform;
        }
        else
        {
            Top1.SetActive(false);
        }

        if (SelectedTop == 1)
        {
            Top2.SetActive(true);
            currentTop = Top2.transform;
        }
        else
        {
            Top2.SetActive(false);
        }

        if (SelectedTop == 2)
        {
            Top3.SetActive(true);
            currentTop = Top3.transform;
        }
        else
        {
            Top3.SetActive(false);
        }

        if (SelectedTop == 3)
        {
            Top4.SetActive(true);
            currentTop = Top4.transform;
        }
        else
        {
            Top4.SetActive(false);
        }

        if (SelectedTop == 4)
        {
            Top5.SetActive(true);
            currentTop = Top5.transform;
        }
        else
        {
            Top5.SetActive(false);
        }

        if (SelectedTop == 5)
        {
            Top6.SetActive(true);
            currentTop = Top6.transform;
        }
        else
        {
            Top6.SetActive(false);
        }
    }

    /// <summary>
    /// Works the same way for the six bottoms. Material changes are left to CheckBottomMaterial,
    /// which must run afterwards for the chosen color to reach the newly active bottom.
    /// </summary>
    void CheckBottom()
    {
        if (SelectedBottom == 0)
        {
            Bottom1.SetActive(true);
            currentBottom = Bottom1.transform;
        }
        else
        {
            Bottom1.SetActive(false);
        }

        if (SelectedBottom == 1)
        {
            Bottom2.SetActive(true);
            currentBottom = Bottom2.transform;
        }
        else
        {
            Bottom2.SetActive(false);
        }

        if (SelectedBottom == 2)
        {
            Bottom3.SetActive(true);
            currentBottom = Bottom3.transform;
        }
        else
        {
            Bottom3.SetActive(false);
        }

        if (SelectedBottom == 3)
        {
            Bottom4.SetActive(true);
            currentBottom = Bottom4.transform;
        }
        else
        {
            Bottom4.SetActive(false);
        }

        if (SelectedBottom == 4)
        {
            Bottom5.SetActive(true);
            currentBottom = Bottom5.transform;
        }
        else
        {
            Bottom5.SetActive(false);
        }

        if (SelectedBottom == 5)
        {
            Bottom6.SetActive(true);
            currentBottom = Bottom6.transform;
        }
        else
        {
            Bottom6.SetActive(false);
        }
    }

    /// <summary>
    /// The outer branch picks the block of materials for the current top style, and the inner
    /// branch picks the color within it. The result is written into slot 0 of the active top's
    /// renderer, and any other slots are left as they were.
    /// </summary>
    void CheckTopMaterial()
    {
        // Renderer.materials returns a copy of the array, so the edited array has to be assigned
        // back below for the change to appear. This line throws if currentTop is still unset or
        // the active top has no SkinnedMeshRenderer.
        var mats = currentTop.gameObject.GetComponent<SkinnedMeshRenderer>().materials;

        // Example: SelectedTop 0 with SelectedTopColor 9 selects T1Yellow. The style block always
        // matches the object CheckTop activated, because both methods read the same SelectedTop.
        if (SelectedTop == 0)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T1Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T1Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T1Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T1Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T1Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T1Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T1Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T1Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T1White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T1Yellow;
            }


        }

        if (SelectedTop == 1)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T2Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T2Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T2Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T2Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T2Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T2Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T2Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T2Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T2White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T2Yellow;
            }

        }

        if (SelectedTop == 2)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T3Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T3Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T3Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T3Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T3Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T3Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T3Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T3Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T3White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T3Yellow;
            }

        }

        if (SelectedTop == 3)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T4Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T4Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T4Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T4Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T4Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T4Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T4Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T4Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T4White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T4Yellow;
            }

        }

        if (SelectedTop == 4)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T5Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T5Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T5Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T5Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T5Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T5Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T5Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T5Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T5White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T5Yellow;
            }

        }

        if (SelectedTop == 5)
        {
            if (SelectedTopColor == 0)
            {
                currentTopMat = T6Black;
            }

            if (SelectedTopColor == 1)
            {
                currentTopMat = T6Blue;
            }

            if (SelectedTopColor == 2)
            {
                currentTopMat = T6Brown;
            }

            if (SelectedTopColor == 3)
            {
                currentTopMat = T6Green;
            }

            if (SelectedTopColor == 4)
            {
                currentTopMat = T6Orange;
            }

            if (SelectedTopColor == 5)
            {
                currentTopMat = T6Pink;
            }

            if (SelectedTopColor == 6)
            {
                currentTopMat = T6Purple;
            }

            if (SelectedTopColor == 7)
            {
                currentTopMat = T6Red;
            }

            if (SelectedTopColor == 8)
            {
                currentTopMat = T6White;
            }

            if (SelectedTopColor == 9)
            {
                currentTopMat = T6Yellow;
            }

        }

        // Only the first submesh material is replaced, so the renderer needs at least one material
        // slot.
        mats[0] = currentTopMat;

        // Writes the modified copy back to the renderer. Without this step, the color change would
        // stay in the local array only.
        currentTop.gameObject.GetComponent<SkinnedMeshRenderer>().materials = mats;

    }

    /// <summary>
    /// Mirrors CheckTopMaterial for bottoms, choosing from the B grid by SelectedBottom and
    /// SelectedBottomColor. For example, bottom 3 with color 4 gives B4Orange.
    /// </summary>
    void CheckBottomMaterial()
    {

        // Same copy-and-reassign pattern as for tops. currentBottom must already have been set by
        // CheckBottom.
        var mats = currentBottom.gameObject.GetComponent<SkinnedMeshRenderer>().materials;

        if (SelectedBottom == 0)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B1Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B1Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B1Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B1Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B1Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B1Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B1Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B1Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B1White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B1Yellow;
            }
        }

        if (SelectedBottom == 1)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B2Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B2Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B2Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B2Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B2Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B2Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B2Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B2Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B2White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B2Yellow;
            }
        }

        if (SelectedBottom == 2)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B3Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B3Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B3Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B3Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B3Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B3Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B3Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B3Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B3White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B3Yellow;
            }
        }

        if (SelectedBottom == 3)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B4Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B4Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B4Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B4Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B4Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B4Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B4Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B4Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B4White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B4Yellow;
            }
        }

        if (SelectedBottom == 4)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B5Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B5Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B5Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B5Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B5Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B5Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B5Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B5Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B5White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B5Yellow;
            }
        }

        if (SelectedBottom == 5)
        {
            if (SelectedBottomColor == 0)
            {
                currentBottomMat = B6Black;
            }

            if (SelectedBottomColor == 1)
            {
                currentBottomMat = B6Blue;
            }

            if (SelectedBottomColor == 2)
            {
                currentBottomMat = B6Brown;
            }

            if (SelectedBottomColor == 3)
            {
                currentBottomMat = B6Green;
            }

            if (SelectedBottomColor == 4)
            {
                currentBottomMat = B6Orange;
            }

            if (SelectedBottomColor == 5)
            {
                currentBottomMat = B6Pink;
            }

            if (SelectedBottomColor == 6)
            {
                currentBottomMat = B6Purple;
            }

            if (SelectedBottomColor == 7)
            {
                currentBottomMat = B6Red;
            }

            if (SelectedBottomColor == 8)
            {
                currentBottomMat = B6White;
            }

            if (SelectedBottomColor == 9)
            {
                currentBottomMat = B6Yellow;
            }
        }

        // Only slot 0 changes; any other bottom materials stay as they are.
        mats[0] = currentBottomMat;

        // The reassignment is what makes the new bottom color visible.
        currentBottom.gameObject.GetComponent<SkinnedMeshRenderer>().materials = mats;

    }

    /// <summary>
    /// For indices 1 to 5, exactly one of Cape, Holster, Scurf, AmmoBand and Bag is switched on.
    /// Index 0, 6 or any other value leaves all five off, and index 6 enables only the gloves.
    /// </summary>
    void CheckAttachments()
    {
        // Index 0 means no attachment. The else branches below switch these four off as well, and
        // Bag is handled by its own check.
        if (SelectedAttachment == 0)
        {
            Cape.SetActive(false);
            Holster.SetActive(false);
            Scurf.SetActive(false);
            AmmoBand.SetActive(false);
        }

        if (SelectedAttachment == 1)
        {
            Cape.SetActive(true);
        }
        else
        {
            Cape.SetActive(false);
        }

        if (SelectedAttachment == 2)
        {
            Holster.SetActive(true);
        }
        else
        {
            Holster.SetActive(false);
        }

        if (SelectedAttachment == 3)
        {
            Scurf.SetActive(true);
        }
        else
        {
            Scurf.SetActive(false);
        }

        if (SelectedAttachment == 4)
        {
            AmmoBand.SetActive(true);
        }
        else
        {
            AmmoBand.SetActive(false);
        }

        if (SelectedAttachment == 5)
        {
            Bag.SetActive(true);
        }
        else
        {
            Bag.SetActive(false);
        }

        // Gloves show if either the flag or index 6 asks for them, so with GlovesOn true they stay
        // visible whatever attachment is selected.
        if (GlovesOn || SelectedAttachment == 6)
        {
            Gloves.SetActive(true);
        }
        else
        {
            Gloves.SetActive(false);
        }

        // All entries are switched together by the one flag. An empty array does nothing, and a
        // null entry would throw.
        if (BandanaOn)
        {
            for (int i = 0; i < Bandana.Length; i++)
            {
                Bandana[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < Bandana.Length; i++)
            {
                Bandana[i].SetActive(false);
            }
        }

        // Works the same way as the bandana loop, driven by SunGlassOn.
        if (SunGlassOn)
        {
            for (int i = 0; i < SunGlass.Length; i++)
            {
                SunGlass[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < SunGlass.Length; i++)
            {
                SunGlass[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Shows the face immediately but saves the index only when IsPurchased is true; otherwise the
    /// saved face is reset to 0. Example: CheckFace(5, false) shows Face6 while FaceIndex becomes
    /// 0, so the next load shows Face1.
    /// </summary>
    public void CheckFace(int index, bool IsPurchased)
    {
        SelectedFace = index;
        FaceIndex = IsPurchased ? index : 0;
        CheckFace();
    }

    /// <summary>
    /// Follows the same pattern for tops. This call only activates the mesh, so the caller must
    /// follow with CheckTopMaterial to put the chosen color on the newly active top. An unpurchased
    /// choice saves 0, not the default of 3, so CheckTop(2, false) makes the next load show Top1.
    /// </summary>
    public void CheckTop(int index, bool IsPurchased)
    {
        SelectedTop = index;
        TopIndex = IsPurchased ? index : 0;
        CheckTop();
    }

    /// <summary>
    /// Follows the same pattern for bottoms. CheckBottomMaterial is needed afterwards to recolor
    /// the newly active bottom.
    /// </summary>
    public void CheckBottom(int index, bool IsPurchased)
    {
        SelectedBottom = index;
        BottomIndex = IsPurchased ? index : 0;
        CheckBottom();
    }

    /// <summary>
    /// The color is saved separately from the top style, so a purchased color index carries over to
    /// whichever top is chosen later. currentTop must already be set, because the refresh colors
    /// that object.
    /// </summary>
    public void CheckTopMaterial(int index, bool IsPurchased)
    {
        SelectedTopColor = index;
        TopColorIndex = IsPurchased ? index : 0;
        CheckTopMaterial();
    }

    /// <summary>
    /// Works like the top color overload, with the same purchase rule and the same need for
    /// currentBottom to be set.
    /// </summary>
    public void CheckBottomMaterial(int index, bool IsPurchased)
    {
        SelectedBottomColor = index;
        BottomColorIndex = IsPurchased ? index : 0;
        CheckBottomMaterial();
    }

    /// <summary>
    /// Saves the attachment index the same way. The Gloves, Bandana and SunGlass flags are not
    /// changed here.
    /// </summary>
    public void CheckAttachments(int index, bool IsPurchased)
    {
        SelectedAttachment = index;
        AttachmentIndex = IsPurchased ? index : 0;
        CheckAttachments();
    }

    /// <summary>
    /// Copies each saved index into its Selected field, then refreshes. Each material step comes
    /// after its activation step because it colors whichever object that step made current. With no
    /// saved keys, every index is 0 except the top, which defaults to 3, giving Face1, Top4 in
    /// T4Black, Bottom1 in B1Black and no attachment.
    /// </summary>
    void CheckPlayerPref()
    {
        SelectedAttachment = AttachmentIndex;
        SelectedAttachmentColor = AttachmentColorIndex;
        SelectedBottom = BottomIndex;
        SelectedBottomColor = BottomColorIndex;
        SelectedFace = FaceIndex;
        SelectedTop = TopIndex;
        SelectedTopColor = TopColorIndex;

        CheckFace();
        CheckTop();
        CheckTopMaterial();
        CheckBottom();
        CheckBottomMaterial();
        CheckAttachments();
    }

    /// <summary>
    /// Gives an enemy a random face, top and bottom, each never equal to the player's saved index.
    /// Colors and attachment are fixed at 0, so the enemy wears black and has no attachment apart
    /// from whatever the inspector flags add. The upper bounds 6 and 9 are exclusive, matching the
    /// six tops and bottoms and the nine faces.
    /// </summary>
    void CheckAIRandom()
    {
        SelectedAttachment = 0;
        SelectedAttachmentColor = 0;
        SelectedBottom = GetRandomNumber(0, 6, BottomIndex);
        SelectedBottomColor = 0;
        SelectedFace = GetRandomNumber(0, 9, FaceIndex);
        SelectedTop = GetRandomNumber(0, 6, TopIndex);
        SelectedTopColor = 0;

        CheckFace();
        CheckTop();
        CheckTopMaterial();
        CheckBottom();
        CheckBottomMaterial();
        CheckAttachments();
    }

    /// <summary>
    /// Redraws until the result differs from notAllow. Random.Range with int arguments excludes
    /// max, so GetRandomNumber(0, 6, 3) returns one of 0, 1, 2, 4 or 5. If notAllow lies outside
    /// the range, the first draw is returned. The range must contain at least one value other than
    /// notAllow, or the loop never ends.
    /// </summary>
    private int GetRandomNumber(int min, int max, int notAllow)
    {
        int randomNumber = Random.Range(min, max);
        while (randomNumber == notAllow)
            randomNumber = Random.Range(min, max);
        return randomNumber;
    }

    /// <summary>
    /// Stores the face index under the FaceIndex key. Reads fall back to 0 when the key is absent,
    /// and writes go straight to PlayerPrefs.
    /// </summary>
    private int FaceIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_FaceIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_FaceIndex, value);
        }
    }

    /// <summary>
    /// Unlike the other indices, the top falls back to 3 when nothing is saved, so a new player
    /// starts in Top4.
    /// </summary>
    private int TopIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_TopIndex, 3);
        }
        set
        {
            PlayerPrefs.SetInt(_TopIndex, value);
        }

    }

    /// <summary>
    /// Stores the bottom index; it falls back to 0, which is Bottom1.
    /// </summary>
    private int BottomIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_BottomIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_BottomIndex, value);
        }

    }
    /// <summary>
    /// Stores the attachment index; it falls back to 0, which means no attachment.
    /// </summary>
    private int AttachmentIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_AttachmentIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_AttachmentIndex, value);
        }

    }
    /// <summary>
    /// Stores the top color index, shared by all top styles; it falls back to 0, which is black.
    /// </summary>
    private int TopColorIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_TopColorIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_TopColorIndex, value);
        }

    }
    /// <summary>
    /// Stores the bottom color index, shared by all bottom styles; it falls back to 0, which is
    /// black.
    /// </summary>
    private int BottomColorIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_BottomColorIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_BottomColorIndex, value);
        }

    }
    /// <summary>
    /// Stores the attachment color index, which falls back to 0. CheckPlayerPref loads it into
    /// SelectedAttachmentColor.
    /// </summary>
    private int AttachmentColorIndex
    {
        get
        {
            return PlayerPrefs.GetInt(_AttachmentColorIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_AttachmentColorIndex, value);
        }
    }
}
