/*
 * Holds a Transform in its public target field for other code to read.
 */
using UnityEngine;

namespace Belderix.SkyDiver
{
    public class GroundTarget : MonoBehaviour
    {
        public Transform target;
    }
}
