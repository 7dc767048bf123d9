// Stands in for Photon PUN classic's Photon.MonoBehaviour, the base of the networked scripts.

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
