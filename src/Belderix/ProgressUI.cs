using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    /// <summary>
    /// Stat bar showing a ratio of min to max.
    /// </summary>
    public class ProgressUI : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text count;
        [SerializeField] private Image filler;

        /// <summary>
        /// SHOW Progress With Text
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="_title"></param>
        public void Show(float min, float max, string _title)
        {
            title.text = _title;
            // max of 0 gives Infinity or NaN. Min is the current value, e.g. 30 of 120 gives 0.25.
            filler.fillAmount = min / max;
            // Uses the fill after Unity clamps it to 0..1, e.g. 0.25 shows "25". A full bar shows
            // "100".
            count.text = (filler.fillAmount * 100).ToString("00");
        }


        /// <summary>
        /// Show Only Filler Amout
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void Show(float min, float max)
        {

            filler.fillAmount = min / max;
            count.text = (filler.fillAmount * 100).ToString("00");
        }


        /// <summary>
        /// Show Filler Without Text. In Text Show min / max
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="value"></param>
        public void Show(float min, float max, bool value)
        {

            filler.fillAmount = min / max;
            // Shows the raw values instead of a percentage, e.g. "30 / 120".
            count.text = min.ToString("00") + " / " + max.ToString("00");
        }

    }
}
