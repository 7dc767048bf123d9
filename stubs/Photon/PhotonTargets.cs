// Stands in for Photon PUN classic's PhotonTargets: who runs an RPC. Offline, AllBuffered runs it here at once.
public enum PhotonTargets
{
    AllBuffered
}
