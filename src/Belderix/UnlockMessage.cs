/*
 * Popup that slides in and then out. OnEnable caches the first child's RectTransform, places it at
 * startPosition and tweens it to the local origin over 0.5 seconds. Show logs an event, activates
 * the object, fills the title, icon and message, starts Hide and plays a sound. Hide waits 4
 * seconds, tweens back for 0.5 seconds, waits for that, then calls Exit, which destroys the
 * object. The popup stays on screen for about 5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    public class UnlockMessage : MonoBehaviour
    {
        private RectTransform rectTransform;
        [SerializeField]
        private Vector3       startPosition;
        [SerializeField] private Text    title;
        [SerializeField] private Image   icon;
        [SerializeField] private Text    messageType;

        private void OnEnable()
        {
            if (rectTransform == null)
            {
                // Needs a first child with a RectTransform; only that child moves, not this
                // object.
                rectTransform = this.transform.GetChild(0).GetComponent<RectTransform>();
            }

            rectTransform.localPosition = startPosition;

            // Restarts the slide from startPosition every time the object is enabled.
            LeanTween.move(rectTransform, new Vector3(0f, 0f, 0f), 0.5f).setEase(LeanTweenType.easeInOutBack);
        }

        public void Show(string _title, Sprite _icon, string type = "Achievement Unlocked")
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam(type, _title, 0);
            }

            // If the object was inactive, this triggers OnEnable and the slide-in.
            gameObject.SetActive(true);
            title.text       = _title;
            icon.sprite      = _icon;
            messageType.text = type;
            StartCoroutine(Hide());
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(4f);
            LeanTween.move(rectTransform, startPosition, 0.5f).setEase(LeanTweenType.easeInOutBack);
            // Waits for the 0.5-second slide-out to finish before destroying.
            yield return new WaitForSeconds(0.5f);
            Exit();
        }

        /// <summary>
        /// Can also be called early to remove the popup at once; stopping coroutines first keeps
        /// Hide from running on.
        /// </summary>
        public void Exit()
        {
            StopAllCoroutines();
            Destroy(this.gameObject);
        }
    }
}
