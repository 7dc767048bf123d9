/*
 * Controls the pause panel. OnEnable rebinds the resume, home and replay buttons, refreshes the
 * sound icon and audio state, and loads the saved sensitivity into the slider. Action waits
 * briefly, notifies ads and then freezes time. Every button calls DeActive first, which restores
 * the time scale and hides the panel. Sensitivity and sound settings are read from and written to
 * the shared game data held by Generic.
 */
using Belderix;
using Belderix.Missions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

namespace Belderix.GamePlay
{
    public class Paused : MonoBehaviour
    {

        [SerializeField]
        Button resumeButton;
        [SerializeField]
        Button homeButton;
        [SerializeField]
        Button replayButton;
        [SerializeField]
        Slider sensitivitySlider;
        [SerializeField]
        Image soundImage;

        private void OnEnable()
        {
            if (resumeButton)
            {
                // Clearing listeners before adding them keeps repeated openings from stacking
                // duplicate handlers.
                resumeButton.onClick.RemoveAllListeners();
                resumeButton.onClick.AddListener(() =>
                {
                    OnResumeButtonClick();
                });
            }
            if (homeButton)
            {
                homeButton.onClick.RemoveAllListeners();
                homeButton.onClick.AddListener(() =>
                {
                    OnHomeButtonClick();
                });
            }
            if (replayButton)
            {
                replayButton.onClick.RemoveAllListeners();
                replayButton.onClick.AddListener(() =>
                {
                    OnReplayButtonClick();
                });
            }
            // SetSound plays a click as well, so opening the panel plays both the click and the
            // pop-up sound.
            SetSound();
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);
            sensitivitySlider.value = gameData.SensitivityValue;
          
        }
        public IEnumerator Action()
        {
            // The wait has to come before freezing. Once the time scale is zero, a WaitForSeconds
            // would never finish.
            yield return new WaitForSeconds(0.3f);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnGamePause();
            }
            Time.timeScale = 0;
            StopCoroutine(Action());
        }
        public void OnResumeButtonClick()
        {
            DeActive();
            // The slider only stores its value in game data. The camera rig picks up the new
            // sensitivity here, when play resumes.
            GameController.Instance.mainCamera.GetComponent<CameraRig>().SetSensitiviy(gameData.SensitivityValue);
            GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Player);
        }
        public void OnReplayButtonClick()
        {
            DeActive();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnReplayButton();
                AdsManager.Instance.LoadScene("Gameplay");
            }
        }
        public void OnHomeButtonClick()
        {
            DeActive();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnHomeButton();
                AdsManager.Instance.LoadScene("MainMenu");
            }
        }

        private void DeActive()
        {
            Time.timeScale = 1;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            this.gameObject.SetActive(false);
        }


        /// <summary>
        /// Reads Generic's game data on each access, so every read and write goes to the shared
        /// object.
        /// </summary>
        private GameData gameData
        {
            get
            {
                return Generic.Instance.gameData;
            }
        }

        public void OnSensitivityValueChanged()
        {
            gameData.SensitivityValue = sensitivitySlider.value;
        }
        public void OnSoundButtonClick()
        {
            gameData.IsSoundOn = !gameData.IsSoundOn;
            SetSound();
        }
        private void SetSound()
        {
            // SetNativeSize resizes the image to match the chosen sprite, since the on and off
            // icons may differ in size.
            soundImage.sprite = gameData.getSoundIcon(gameData.IsSoundOn);
            soundImage.SetNativeSize();
            // AudioListener.pause silences all audio globally while sound is off. The volume is
            // reapplied from the saved setting.
            AudioListener.pause = !gameData.IsSoundOn;
            AudioListener.volume = gameData.SoundVolume;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        }
    }

}
