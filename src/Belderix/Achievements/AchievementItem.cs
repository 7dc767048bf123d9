using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Achievements
{
    /// <summary>
    /// One row of the achievements screen. A finished achievement's reward can be collected once.
    /// </summary>
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField] private Text   title;
        [SerializeField] private Text   description;
        [SerializeField] private Text   progressText;
        [SerializeField] private Text   rewardText;
        [SerializeField] private Button collectButton;
        [SerializeField] private GameObject collectedMark;

        private ItemData data;

        public void SetData(ItemData _data)
        {
            data = _data;

            // The manager never sets isCompleted; the row marks it once current reaches max.
            if (data.values.current >= data.max)
            {
                data.values.isCompleted = true;
            }

            title.text       = data.Title;
            description.text = data.description;
            // current can pass max, so the shown progress stops at max, e.g. "10 / 10".
            progressText.text = Mathf.Min(data.values.current, data.max) + " / " + data.max;
            rewardText.text   = data.valueOfReward.ToString();

            collectButton.onClick.RemoveAllListeners();
            collectButton.onClick.AddListener(OnCollectButtonClick);
            ShowState();
        }

        /// <summary>
        /// The collect button works only for a finished achievement whose reward is still waiting.
        /// </summary>
        private void ShowState()
        {
            collectButton.interactable = data.values.isCompleted && !data.values.isRewadCollect;
            collectedMark.SetActive(data.values.isRewadCollect);
        }

        public void OnCollectButtonClick()
        {
            // Cash's setter adds the value.
            Generic.Instance.Cash = data.valueOfReward;
            data.values.isRewadCollect = true;
            AchievementsManager.Instance.Save();

            // A collected item counts as collected only, so it leaves the completed count.
            AchievementsManager.Instance.CompletedCount--;
            AchievementsManager.Instance.CollectedCount++;
            ShowState();

            MainMenuController.ShowCash();
        }
    }
}
