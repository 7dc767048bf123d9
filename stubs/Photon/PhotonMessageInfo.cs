// Stands in for Photon PUN classic's PhotonMessageInfo: what came with a serialized update (nothing the scripts read).
public struct PhotonMessageInfo { }
