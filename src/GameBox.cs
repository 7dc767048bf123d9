using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared popup with a title, top bar, detail, icon and up to two buttons. Its buttons raise the
/// static PositiveClick / NegativeClick / ExitClick events; the exit button also closes it.
/// </summary>
public class GameBox : MonoBehaviour
{
    public static event Action PositiveClick;
    public static event Action NegativeClick;
    public static event Action ExitClick;

    [SerializeField] private Text titleText;
    [SerializeField] private Text topBarText;
    [SerializeField] private Text detailText;
    [SerializeField] private Image icon;
    [SerializeField] private Button positiveButton;
    [SerializeField] private Text positiveText;
    [SerializeField] private Button negativeButton;
    [SerializeField] private Text negativeText;
    [SerializeField] private Button exitButton;

    public class Parameters
    {
        public string Title;
        public string TopBar;
        public string Detail;
        public Sprite Icon;
        /// <summary>Label of the positive button; null hides the button.</summary>
        public string Positive;
        /// <summary>Label of the negative button; null hides the button.</summary>
        public string Negative;
    }

    private void Awake()
    {
        positiveButton.onClick.AddListener(() =>
        {
            if (PositiveClick != null) { PositiveClick(); }
        });
        negativeButton.onClick.AddListener(() =>
        {
            if (NegativeClick != null) { NegativeClick(); }
        });
        exitButton.onClick.AddListener(() =>
        {
            if (ExitClick != null) { ExitClick(); }
            gameObject.SetActive(false);
        });
    }

    public void Show(Parameters parameters)
    {
        gameObject.SetActive(true);
        titleText.text = parameters.Title;
        topBarText.text = parameters.TopBar;
        detailText.text = parameters.Detail;
        icon.sprite = parameters.Icon;
        positiveText.text = parameters.Positive;
        positiveButton.gameObject.SetActive(parameters.Positive != null);
        negativeText.text = parameters.Negative;
        negativeButton.gameObject.SetActive(parameters.Negative != null);
    }
}
