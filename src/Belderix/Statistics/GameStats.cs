/*
 * Builds the statistics screen. On Start it logs an open event and reads GameData from the Generic
 * singleton. It then creates one ItemStats row per stat entry, reloading each stat from
 * PlayerPrefs before showing it. The back button returns to the main menu.
 */
using UnityEngine;

namespace Belderix.Statistics
{
    public class GameStats : MonoBehaviour
    {
        [SerializeField] private ItemStats itemPrefab;
        [SerializeField] private Transform uiGroup;
        private GameData                   gameData;

        void Start()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Game Stats click :");
            }

            gameData = Generic.Instance.gameData;
            CreateItem();
        }

        private void CreateItem()
        {
            // Needs both the game data and the prefab; otherwise the screen stays empty.
            if (gameData && itemPrefab)
            {
                foreach (var item in gameData.gameStats)
                {
                    var statsItem = Instantiate(itemPrefab, uiGroup);
                    // Reloads current from PlayerPrefs so the row shows the stored value, not
                    // whatever the data asset held.
                    item.SetValue();
                    statsItem.SetData(item);
                    statsItem.gameObject.transform.localScale = Vector3.one;
                    statsItem.gameObject.SetActive(true);
                }
            }
        }

        public void OnBackButtonClick()
        {
            if (MainMenuController.Instance)
            {
                MainMenuController.Instance.OnExitButtonClicked();
            }
        }
    }
}
