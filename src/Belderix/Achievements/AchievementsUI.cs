/*
 * Builds the achievements screen. On Start it creates one item view per achievement taken from the
 * AchievementsManager singleton. It then registers itself through ShowStartDetail, so the manager
 * pushes collected and completed counts into the progress bar, ratio text and completed badge. The
 * back button hands control to the main menu controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Achievements
{
    public class AchievementsUI : MonoBehaviour
    {
        #region FIELDS

        /// <summary>
        /// Cloned once per achievement under uiGroup.
        /// </summary>
        [SerializeField] private AchievementItem itemPrefab;
        [SerializeField] private Transform       uiGroup;

        private GameData manager;

        /// <summary>
        /// Progress bar filled with the fraction of collected rewards.
        /// </summary>
        [Space] [SerializeField] [Header(".............Progress............")]
        private Image filler;

        [SerializeField] private Text ratioText;


        [Space] [SerializeField] [Header(".............Count............")]
        private GameObject completedCounter;
        /// <summary>
        /// Found lazily among completedCounter's children on the first ShowCompleted call.
        /// </summary>
        private Text       counterText;

        #endregion

        // Start is called before the first frame update
        void Start()
        {
            CreateItem();

            // log here
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Achievements Open");
            }
        }

        /// <summary>
        /// Based on the achievements,it creates the ui
        /// </summary>
        private void CreateItem()
        {
            // Needs both the manager and the prefab; otherwise no rows are built and no counts are
            // shown.
            if (AchievementsManager.Instance && itemPrefab)
            {
                foreach (var item in AchievementsManager.Instance.data.gameAchievements)
                {
                    var itemUI = Instantiate(itemPrefab, uiGroup);
                    itemUI.SetData(item);
                    // Scale is reset to one after parenting under the layout group.
                    itemUI.gameObject.transform.localScale = Vector3.one;
                    itemUI.gameObject.SetActive(true);
                }
                // Registration comes after the rows are built; from then on the manager's count
                // setters update this screen.
                AchievementsManager.Instance.ShowStartDetail(this);
            }
        }

        #region BUTTONS

        /// <summary>
        /// on pressed back button
        /// </summary>
        public void OnBackButtonClick()
        {
            if (MainMenuController.Instance)
            {
                MainMenuController.Instance.OnExitButtonClicked();
            }
        }

        #endregion

        public void ShowCollected(int no, int max)
        {
            // Example: 3 of 12 fills 0.25 and reads "03 / 12". With max 0, float division gives
            // NaN instead of throwing.
            filler.fillAmount = (float) no / max;
            ratioText.text    = no.ToString("00") + " / " + max.ToString("00");
        }

        public void ShowCompleted(int no)
        {
            // Cached after the first lookup, so the child search runs once.
            if (counterText == null)
            {
                counterText = completedCounter.GetComponentInChildren<Text>();
            }

            counterText.text = no.ToString("00");
            completedCounter.SetActive(no > 0 ? true : false);

            if (AdsManager.Instance)
            {
                // An analytics event is sent on every update, including the reset to zero in
                // ShowStartDetail.
                AdsManager.Instance.SetEventWithParam("Achievements", "Completed", no);
            }
        }
    }
}
