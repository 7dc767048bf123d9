/*
 * Spins the object about its Y axis at speed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class GunRotationcontroller : MonoBehaviour
{
    [SerializeField, Range(1, 100)] private float speed = 60;

    void Update()
    {
        transform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
