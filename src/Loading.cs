/*
 * Loads a scene asynchronously with activation held back and shows progress in a filler and a
 * percent text. For the Gameplay scene it triggers AdsManager's loading ad once, past half
 * progress. Only after that does it let the scene activate. In the Loading scene it starts loading
 * MainMenu on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    AsyncOperation asynchOperation;

    public Text LoadingPercentage;
    public Image LoadingFiller;
    public bool ShowAds;


    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            LoadScene("MainMenu");
        }
    }

    public void LoadScene(string SceneName)
    {
        if (SceneName == "Gameplay")
        {
            ShowAds = true;
        }
        else
        {
            ShowAds = false;
        }
        asynchOperation = SceneManager.LoadSceneAsync(SceneName);
        // With activation held, Unity stops reported progress at 0.9 until activation is allowed.
        asynchOperation.allowSceneActivation = false;
    }

    public void LoadScene(int SceneIndex)
    {
        // The build index is turned into a scene name, so "Assets/Scenes/Gameplay.unity" gives
        // "Gameplay".
        if (System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(SceneIndex)) == "Gameplay")
        {
            ShowAds = true;
        }
        else
        {
            ShowAds = false;
        }
        asynchOperation = SceneManager.LoadSceneAsync(SceneIndex);
        asynchOperation.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (asynchOperation != null)
        {
            LoadingFiller.fillAmount = asynchOperation.progress;
            // Clearing ShowAds afterwards makes the ad call happen only once per load.
            if (asynchOperation.progress > 0.5f && ShowAds)
            {
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.OnLoading();
                }
                ShowAds = false;
            }
            // 0.9 is the value Unity reports when loading has finished but activation is held.
            if (asynchOperation.progress == 0.9f)
            {
                asynchOperation.allowSceneActivation = true;
            }

            // Progress 0.9 shows as "90 %".
            LoadingPercentage.text = System.Math.Round((asynchOperation.progress * 100), 2) + " %";
        }
    }
}
