/*
 * Fades animator layer 1 in and out continuously, ramping its weight between 0 and 1 over about
 * 1.43 seconds each way.
 */
using UnityEngine;

public class LayerMaskExampleScript : MonoBehaviour
{
                                                                                       
    Animator animator;
    public float weight;
    public float startTime, timer;
    public bool timerBool = true;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();                                                                                                                  

    }

    // Update is called once per frame
    void Update()
    {

        // Reaching an end point restarts the clock and flips direction; exact equality works
        // because Mathf.Lerp clamps timer to 1.
        if (weight == 1 && timerBool)
        {
            startTime = Time.time;
            timerBool = false;
        }

        else if (weight == 0 && !timerBool)
        {
            startTime = Time.time;
            timerBool = true;
        }

        // Example: 1 second after a flip, timer is 0.7.
        timer = (Time.time - startTime) * 0.7f;

        if (timerBool)
        {
            weight = Mathf.Lerp(0, 1, timer);
        }

        else
        {
            weight = Mathf.Lerp(1, 0, timer);
        }

        animator.SetLayerWeight(1, weight);

    }
}
