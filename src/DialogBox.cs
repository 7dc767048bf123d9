/*
 * Builds and runs one popup dialog. A SetPopUpDetails overload fills in the heading, text, image
 * and buttons, and renames the GameObject to the popup name. When a button is clicked, its
 * callback switches on that name to choose an action, such as rating, a remove-ads purchase or ad
 * consent, and then destroys the popup. So the popup name passed in decides what the buttons do,
 * and names not listed in the switches only close the dialog. Purchases go through AdsManager
 * events: a handler subscribes before buying and unsubscribes when it receives a result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Belderix.Inventory;

//This script is used to display the dialogue, warning and other type of popups
public class DialogBox : MonoBehaviour
{
    public Text headingText; // Head of a dialogue
    public Text instructionText; // Message of a dialogue
    public Image displayImage;
    public Button positiveButton;
    public Button negativeButton;
    public Text bottomLineText;
    public bool autoDestroy; //The popup will be auto destroyed if this is true
    public bool hasBottomLine; //A simple label for some notification

    void Start()
    {
        // The lambdas read gameObject.name only at click time, so a name set by SetPopUpDetails
        // after Start still routes correctly.
        positiveButton.onClick.AddListener(() => { PositiveButtonCallBack(); });
        negativeButton.onClick.AddListener(() => { NegativeButtonCallBack(); });

        if (autoDestroy)
        {
            // The 2-second destroy is scheduled whether or not a button is clicked.
            Destroy(gameObject, 2.0f);
        }
    }

    /// <summary>
    /// Two-button layout; bottomLine is shown only when the hasBottomLine field is set, otherwise
    /// its label is hidden.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image, string bottomLine)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            // overrideSprite changes what is drawn without replacing the Image's assigned sprite;
            // SetNativeSize then resizes the Image to the sprite's pixel size.
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            // With no image, heading and instruction are centred (x = 0, y kept) and the buttons
            // sit symmetrically at x = -150 and x = 150.
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        instructionText.text = instruction;
        if (hasBottomLine)
        {
            bottomLineText.text = bottomLine;
        }
        else
        {
            bottomLineText.gameObject.SetActive(false);
        }
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
        if (AdsManager.Instance)
        {
            // Logs an analytics event with the heading as its parameter, only if an AdsManager
            // exists.
            AdsManager.Instance.SetEventWithParam("DailogBox ", heading, 0);
        }
    }

    /// <summary>
    /// Single-button layout: the negative button is hidden and the positive one recentred at x = 0,
    /// overriding the -150 set in the no-image branch.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string instruction, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        instructionText.text = instruction;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }

        // Runs after the image branch, so x = 0 wins for the positive button.
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEventWithParam("DailogBox ", heading, 0);
        }
    }

    /// <summary>
    /// Heading-only layout: the instruction text is hidden as well as the negative button.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();

        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        // Hidden after the image branch has already moved it, so that move has no visible effect.
        instructionText.gameObject.SetActive(false);
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEventWithParam("DailogBox ", heading, 0);
        }
    }

    void PositiveButtonCallBack()
    {
        switch (gameObject.name)
        {
            case "RateUsPopUp":
                // Opens the store page for the running app's identifier and records in PlayerPrefs
                // that rating was chosen.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                PlayerPrefs.SetString("RateUsClicked", "true");
                break;
            case "RemoveAdsPopUp":
                if(AdsManager.Instance)
                {
                    // Subscribes before PurchaseProduct so the purchase result reaches the
                    // handler.
                    AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
                    // The product id depends only on whether a GameController instance exists.
                    AdsManager.Instance.PurchaseProduct(Belderix.GameController.Instance ? "remove_ads_promo" : "remove_ads");
                    // Records a "Yes" answer together with the selected mission's No.
                    AdsManager.Instance.SetRemoveAdsAction (Generic.Instance.gameData.SelectedMission.No, "Yes");
                }
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    // On the age popup the positive answer sets consent to false, while on the
                    // Consent popup it sets consent to true.
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(true);
                }
                break;
        }
        // Every positive click closes the popup, including after starting a purchase.
        Destroy(gameObject);
    }

    /// <summary>
    /// Either remove-ads product id sets the RemoveAds flag; the handler unsubscribes only after
    /// such a success.
    /// </summary>
    private void Instance_OnPurchaseSucceedCallBack(bool result, string sku)
    {
        if (result)
        {
            if (sku == "remove_ads" || sku == "remove_ads_promo")
            {
                PlayerPrefs.SetString("RemoveAds", "true");
                AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
            }
        }
        
    }

    void NegativeButtonCallBack()
    {
        //Popup destroy line at bottom will handle the NegativeButton Callback as well, But wrote the below code for more readability
        switch (gameObject.name)
        {
            case "RateUsPopUp":
                break;
            case "RemoveAdsPopUp":
				// Records a "No" answer for the selected mission.
				AdsManager.Instance.SetRemoveAdsAction (Generic.Instance.gameData.SelectedMission.No, "No");
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    // Declining on the age popup opens the consent popup instead of setting
                    // consent here.
                    AdsManager.Instance.ShowConsentPopup();
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(false);
                }
                break;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Public, so it can be used as a button handler in the Inspector; it does nothing when no
    /// AdsManager exists.
    /// </summary>
    public void PurchaseUnlockAll()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct("unlock_all");
        }
    }

    /// <summary>
    /// Handles only a successful unlock_all; the unsubscribe at the end runs on every result, so it
    /// handles at most one purchase outcome.
    /// </summary>
    void Instance_OnItemPurchased(bool _result, string _productID)
    {
        if (_result)
        {
            if (_productID == "unlock_all")
            {
                // Cash's setter adds, so this grants 100000 on top of the current amount.
                Generic.Instance.Cash = 100000;
                // Walks the full inventory list, but only weapon-group entries change.
                foreach (Details detail in Generic.Instance.ivDetail.ivList)
                {
                    // Only entries in the weapon group are marked purchased and granted to the
                    // inventory.
                    if (detail.uiGroup == Belderix.Enum.InventoryGroup.Weapon)
                    {
                        detail.Purchased();
                        if (InventorySystem.Instance)
                        {                            
                            // Grants each purchased weapon's type and amount to the live
                            // inventory, if one exists.
                            InventorySystem.Instance.OnInventoryPurchase(detail.type, detail.amount);
                        }
                    }
                }
                // Runs the name-based negative action and destroys this popup, then ShowPopUp
                // shows a confirmation dialog.
                NegativeButtonCallBack();
				AdsManager.Instance.ShowPopUp ("UnlockAll", "Everything is unlocked", "Done", string.Empty, "Enjoy good shooting with 15 different weapons in all intense action packed missions", null);
            }
        }
        AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
    }
}
