// Stands in for Photon PUN classic's PhotonMessageInfo: which view a serialized update or an RPC came through.
public struct PhotonMessageInfo
{
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonView view)
    {
        photonView = view;
    }
}
