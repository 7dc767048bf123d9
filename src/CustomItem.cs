/*
 * Shows one customization item's name and icon, and exposes the Button on the same object so the
 * panel can wire it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomItem : MonoBehaviour
{
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Image Icon;

    #region Methods 

    public void Show(CustomCharacterUI.Customization.Item item)
    {
        this.Name.text = item.Name;
        Icon.sprite = item.Icon;
    }

    #endregion

    public Button ItemButton
    {
        get
        {
            return GetComponent<Button>();
        }
    }
}
