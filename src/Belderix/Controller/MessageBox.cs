/*
 * Drives a dialog panel: Start wires the two buttons to the shared Dialog instance's yes and no
 * events. Only the negative path hides the panel. Close slides the panel's first child off screen
 * with a tween instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Controller
{
    public class MessageBox : MonoBehaviour
    {
        public Text headingText;
        public Text instructionText;
        public Image displayImage;

        public Button positiveButton;
        public Button negativeButton;

        private void Start()
        {
            positiveButton.onClick.AddListener(() => PositiveButtonCallBack());
            negativeButton.onClick.AddListener(() => NegativeButtonCallBack());
        }
        void PositiveButtonCallBack()
        {           
            Dialog.Instance.YesEventFire();
        }
        public void NegativeButtonCallBack()
        {
            // The event fires before the panel is deactivated, so listeners still see it active.
            Dialog.Instance.NoEventFire();
            gameObject.SetActive(false);
        }

        public void Close()
        {
            StopCoroutine(_Close());
            StartCoroutine(_Close());
        }
        IEnumerator _Close()
        {
            // Moves the first child to y = 1500 over 0.25 seconds; the one-second wait leaves time
            // for the tween to finish.
            LeanTween.move(transform.GetChild(0).GetComponent<RectTransform>(), new Vector3(0, 1500, 0f), 0.25f).setEase(LeanTweenType.easeInOutBack);
            yield return new WaitForSeconds(1f);
            StopCoroutine(_Close());
        }
    }
}
