// Stands in for Photon PUN classic's Photon.MonoBehaviour: a MonoBehaviour that reaches its object's PhotonView.
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
