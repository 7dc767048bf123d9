/*
 * Hides the Continue button, shows the progress panel and loads SceneName asynchronously, filling
 * the bar image from the load's progress each frame.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    float value;
    public Image loadingSlider;
    public GameObject ContinueBtn;
    public GameObject ProgressBarPanel;
    public string SceneName;

    public void ContinueBtnPressed()
    {
        ContinueBtn.SetActive(false);
        ProgressBarPanel.SetActive(true);

        StartCoroutine(loadAsync(SceneName));
    }


    IEnumerator loadAsync(string levelName)
    {
        yield return new WaitForSeconds(.1f);

        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (!operation.isDone)
        {
            loadingSlider.fillAmount = operation.progress;

            // Yielding the bool waits one frame. Unity reports progress only up to 0.9 while
            // loading, so the bar may stop short before the scene switches.
            yield return operation.isDone;
        }
    }
}
