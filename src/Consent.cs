/*
 * Opens the privacy policy page in a browser when the button is clicked. The listener is attached
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Consent : MonoBehaviour
{
    public Button privayPolicyButton;

    void Awake()
    {
        privayPolicyButton.onClick.AddListener(() => {
            PrivacyPolicy();
        });
    }

    void PrivacyPolicy(){
        Application.OpenURL("https://privacy.example/home");
    }
}
