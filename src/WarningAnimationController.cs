/*
 * While enabled, every 0.8 seconds the scale snaps to 0.6 and eases back to full size over 0.2
 * seconds.
 */
using UnityEngine;

public class WarningAnimationController : MonoBehaviour
{
    void OnEnable()
    {
        InvokeRepeating("animate", 0.8f, 0.8f);
    }

    void animate()
    {
        transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        LeanTween.scale(gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

}
