/*
 * Pulses the button Image's alpha between 0.3 and 1 while the object is enabled, using two
 * coroutines that start each other in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBtnAnimationController : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(decreaseOpacity());
    }
    IEnumerator increaseOpacity()
    {
        Color col = GetComponent<Image>().color;
        // MoveTowards lands exactly on its target, so this equality check ends the loop. At 1.5
        // alpha per second, going from 1 to 0.3 takes about 0.47 seconds.
        while (col.a != 1)
        {
            col.a = Mathf.MoveTowards(col.a, 1, 1.5f * Time.deltaTime);
            GetComponent<Image>().color = col;
            yield return null;

        }
        StartCoroutine(decreaseOpacity());
    }
    IEnumerator decreaseOpacity()
    {
        Color col = GetComponent<Image>().color;
        while (col.a != 0.3f)
        {
            
            col.a = Mathf.MoveTowards(col.a, 0.3f, 1.5f * Time.deltaTime);
            GetComponent<Image>().color = col;
            yield return null;

        }
        StartCoroutine(increaseOpacity());
    }



    void OnDisable()
    {
        // Ends the fade loop. OnEnable restarts it from whatever alpha the Image currently has.
        StopAllCoroutines();
    }
}
