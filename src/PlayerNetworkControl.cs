/*
 * Syncs a networked player between its owner and its remote copies. On the owning client, Update
 * enables the local-only components and copies the weapon slot, the animation values,
 * invincibility and fire permission into cached fields. OnPhotonSerializeView writes those six
 * values to the stream. On remote copies the local-only components are turned off, and Update
 * applies the values last read from the stream. Values are read back by position, so the write and
 * read order must match exactly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNetworkControl : Photon.MonoBehaviour
{
    public AnimStates AS_Scripts;
    CoverSystemControl CSC;
    ParkourDetecter PDS;
    UIControl UIC;
    WeaponControl WCL;
    GlobalVars GVS;
    Health HTH;
    Limiter LMR;

    /// <summary>
    /// On remote copies these are filled by OnPhotonSerializeView; on the owner they are copied
    /// from the live components each frame.
    /// </summary>
    private int slot;
    private bool SycAllowFire;
    private float SycSpeed, SycDir, SycTurn;
    private bool SycInvincible;
    // Use this for initialization
    void Awake()
    {
        CSC = GetComponent<CoverSystemControl>();
        PDS = GetComponent<ParkourDetecter>();
        UIC = GetComponent<UIControl>();
        WCL = GetComponent<WeaponControl>();
        GVS = GetComponent<GlobalVars>();
        HTH = GetComponent<Health>();
        LMR = GetComponent<Limiter>();
    }

    // Update is called once per frame
    void Update()
    {
        // Ownership is checked every frame, so the component toggling follows whichever side
        // currently owns the view.
        if (!GetComponent<PhotonView>().isMine)
        {
            //This is for the enemy 

            CSC.enabled = false;
            PDS.enabled = false;
            UIC.enabled = false;
            GVS.enabled = false;
            LMR.enabled = false;





            WCL.WeaponIndex = slot;
            AS_Scripts.Speed = SycSpeed;
            AS_Scripts.Direction = SycDir;
            AS_Scripts.Turn = SycTurn;
            HTH.Invincible = SycInvincible;
            AS_Scripts.allowFire = SycAllowFire;
        }
        else
        {
            //This is for your character itself
           
            CSC.enabled = true;
            PDS.enabled = true;
            UIC.enabled = true;
            GVS.enabled = true;
            LMR.enabled = true;

           
            slot = WCL.WeaponIndex;
            SycSpeed = AS_Scripts.Speed;
            SycDir = AS_Scripts.Direction;
            SycTurn = AS_Scripts.Turn;
            SycInvincible = HTH.Invincible;
            SycAllowFire = AS_Scripts.allowFire;
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)//When sending informations to the network
        {
            stream.SendNext(WCL.WeaponIndex);
            stream.SendNext(AS_Scripts.Speed);
            stream.SendNext(AS_Scripts.Direction);
            stream.SendNext(AS_Scripts.Turn);
            stream.SendNext(HTH.Invincible);
            stream.SendNext(AS_Scripts.allowFire);
        }
        if (stream.isReading)//When receiving informations from the network
        {

            // The casts must match the written types and order: WeaponIndex as int, then three
            // floats, then two bools; a reorder on either side would throw on unboxing or
            // misassign values.
            slot = (int)stream.ReceiveNext();
            SycSpeed = (float)stream.ReceiveNext();
            SycDir = (float)stream.ReceiveNext();
            SycTurn = (float)stream.ReceiveNext();
            SycInvincible = (bool)stream.ReceiveNext();
            SycAllowFire = (bool)stream.ReceiveNext();
        }
    }
}
