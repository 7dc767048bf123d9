/*
 * Shows one stat row; each text field is optional and skipped when unassigned. Time stats treat
 * current as seconds and show hours, minutes and seconds; others show the number padded to two
 * digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Statistics
{
    public class ItemStats : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text description;
        [SerializeField] private Text count;
        private System.TimeSpan timeSpan;

        public void SetData(StatsData _data)
        {
            if (title)
            {
                title.text = _data.Title;
            }

            if (description)
            {
                description.text = _data.description;
            }

            if (count)
            {
                switch (_data.textType)
                {
                    case TextType.Time:
                        // Example: 3725 seconds shows "01 : 02 : 05". Hours excludes whole days,
                        // so 90000 seconds (25 hours) shows "01 : 00 : 00".
                        timeSpan   = System.TimeSpan.FromSeconds(_data.current);
                        count.text = timeSpan.Hours.ToString("00") + " : " + timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
                        break;
                    default:
                        count.text = _data.current.ToString("00");
                        break;
                }
            }
        }
    }
}
