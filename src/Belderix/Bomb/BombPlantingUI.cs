/*
 * Passes plant-button clicks to BombPlantingController and shows planting progress in a fill image
 * and a percent text. The button and the progress bar are shown or hidden together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Bomb
{
    public class BombPlantingUI : MonoBehaviour
    {
        [SerializeField] private GameObject plantButton, progressBar;
        [SerializeField] private Image filler;
        [SerializeField] private Text percentage;


        public void OnPlantingButtonClick(bool isPlanting)
        {
            BombPlantingController.Instance.StartBombPlanting(isPlanting);
        }

        public void ShowProgress(float current,float total)
        {
            if (filler)
            {
                // Fill is the fraction done, so current 3 of total 4 gives 0.75.
                filler.fillAmount = current / total;
            }
            if (percentage)
            {
                // The "00" format rounds and pads to at least two digits: 0.75 gives "75 %" and
                // 0.05 gives "05 %".
                percentage.text = (current / total * 100).ToString("00") + " %";
            }
        }

        public void ShowUI(bool isShow)
        {
            plantButton.SetActive(isShow);
            progressBar.SetActive(isShow);
        }
    }
}
