/*
 * Shows a random loadingBG sprite whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomBg : MonoBehaviour
{
    public Sprite[] loadingBG;

    private void OnEnable()
    {
        GetComponent<Image>().overrideSprite = loadingBG[UnityEngine.Random.Range(0, loadingBG.Length)];
    }
}
