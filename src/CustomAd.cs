/*
 * Cross-promotion panel. SetCustomAd stores a link and an image, the image and download buttons
 * open that link, and the close button destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomAd : MonoBehaviour
{
    string gameLink;
    public Button gameImage, downloadButton, closeButton;

    // Start is called before the first frame update
    void Start()
    {
        downloadButton.onClick.AddListener(() =>
        {
            OnClick();
        });

        closeButton.onClick.AddListener(() =>
        {
            OnClose();
        });

        gameImage.onClick.AddListener(() =>
        {
            OnClick();
        });
    }

    public void SetCustomAd(string _gameLink, Sprite _gameImage)
    {
        // gameLink stays unset until this is called.
        gameLink = _gameLink;
        // overrideSprite changes what is displayed while leaving the Image's own sprite as it is.
        gameImage.GetComponent<Image>().overrideSprite = _gameImage;
    }

    public void OnClick()
    {
        Application.OpenURL(gameLink);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
