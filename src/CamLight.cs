/*
 * Each frame, turns on lights on the StreetLight layer within OccludeDist of this object and turns
 * off those farther away.
 */
using UnityEngine;

public class CamLight : MonoBehaviour
{
    public Light[] Lights;
    public float OccludeDist = 250;

    void Start()
    {
        Lights = FindObjectsOfType(typeof(Light)) as Light[];
    }

    void Update()
    {
        foreach (Light light in Lights)
        {
            if (light.gameObject.layer == LayerMask.NameToLayer("StreetLight"))
            {
                // Comparing squared distances skips a square root; at the default 250 the cutoff
                // is 62500.
                if ((transform.position - light.transform.position).sqrMagnitude > OccludeDist*OccludeDist)
                {
                   light.enabled = false;
                }
                else
                {
                   light.enabled = true;
                }
            }
        }
    }
}
