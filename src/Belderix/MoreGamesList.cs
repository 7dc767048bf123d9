/*
 * One more-games list entry: SetDetail copies myData's name and sprite into the title and icon,
 * and OnButtonClick opens myData.path with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    public class MoreGamesList : MonoBehaviour
    {
        [SerializeField] Text title;
        [SerializeField] Image icon;
        [SerializeField] Button Download;
        public MoreGames_MainMenu.Data myData;

        public void SetDetail()
        {
            // Both methods do nothing while myData is null.
            if (myData == null)
                return;

            title.text = myData.name;
            icon.sprite = myData.sprite;
        }

        public void OnButtonClick()
        {
            if (myData != null)
            {
                Application.OpenURL(myData.path);
            }
        }
    }
}
