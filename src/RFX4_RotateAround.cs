/*
 * Spins its transform by RotateVector degrees per second for LifeTime seconds after each enable,
 * restoring the rotation captured in Start.
 */
using UnityEngine;

//Simple script for rotate particle effect and prewies, for example trails etc. 
public class RFX4_RotateAround : MonoBehaviour
{
    private Transform t;
    private float currentTime;

    public Vector3 Offset = Vector3.forward;
    public Vector3 RotateVector = Vector3.forward;
    public float LifeTime = 1.0f;

    private Quaternion rotation;
    void Start()
    {
        t = this.transform;
        rotation = t.rotation;
    }
    
    void OnEnable()
    {
        currentTime = 0.0f;
        // t is still null on the first enable, which runs before Start.
        if (t != null) t.rotation = rotation;
    }

    
    void Update()
    {
        // A LifeTime at or below 0.0001 removes the limit, so rotation never stops.
        if ( currentTime >= LifeTime && LifeTime > 0.0001f)
            return;
        currentTime += Time.deltaTime;
        t.Rotate(RotateVector * Time.deltaTime);
    }
}
