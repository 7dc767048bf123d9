/*
 * Drives one image's alpha through a single coroutine: Fade cancels any running one and starts
 * FadeAction, which runs FadeTo to black, notifies Switch, waits, then runs FadeTo back to clear.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    /// <summary>
    /// Full-screen fade: Fade darkens the screen, raises Switch once it is black (callers swap
    /// cameras or states behind it), holds black for the given seconds, then fades back.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        public static ScreenFader Instance;

        public static event Action Switch;

        [SerializeField] private Image fadeImage;
        [SerializeField] private float fadeTime = 0.5f;

        private void Awake()
        {
            Instance = this;
            SetAlpha(0f);
            fadeImage.gameObject.SetActive(false);
        }

        public void Fade(float wait)
        {
            // A new fade continues from the image's current alpha, not from zero.
            StopAllCoroutines();
            StartCoroutine(FadeAction(wait));
        }

        IEnumerator FadeAction(float wait)
        {
            fadeImage.gameObject.SetActive(true);
            yield return FadeTo(1f);
            if (Switch != null)
            {
                Switch();
            }
            yield return new WaitForSeconds(wait);
            yield return FadeTo(0f);
            fadeImage.gameObject.SetActive(false);
        }

        IEnumerator FadeTo(float alpha)
        {
            // MoveTowards returns the target itself once it is within a step, so the exact
            // comparison ends.
            while (fadeImage.color.a != alpha)
            {
                // Each frame moves the alpha by deltaTime/fadeTime, so a full fade lasts fadeTime
                // seconds: 0.5 at 60 fps is about 30 frames.
                SetAlpha(Mathf.MoveTowards(fadeImage.color.a, alpha, Time.deltaTime / fadeTime));
                yield return null;
            }
        }

        void SetAlpha(float alpha)
        {
            Color color = fadeImage.color;
            color.a = alpha;
            fadeImage.color = color;
        }
    }
}
