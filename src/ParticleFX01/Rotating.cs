/*
 * Spins its transform every frame by rotationSpeed in degrees per second, in Self or World space.
 * ForcedRotation applies a given span of seconds at once.
 */
using UnityEngine;

namespace ParticleFX01
{
    public class Rotating : MonoBehaviour
    {
        public Vector3 rotationSpeed = Vector3.zero;
        public Space relativeTo = Space.Self;

        void Update()
        {
            this.transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
        }

        public void ForcedRotation(float time)
        {
            this.transform.Rotate(rotationSpeed * time, relativeTo);
        }
    }
}
