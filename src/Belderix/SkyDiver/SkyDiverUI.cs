/*
 * Connects on-screen controls to the SkyDiver singleton. Start stores this component on the
 * singleton and sets up the gravity slider from the diver's vertical speed limits. Button and
 * slider handlers pass input to the singleton. ChangeUI takes a SkyDiver state, shows or hides
 * elements for it, and reports the state to AdsManager when one exists. The chosen input type
 * decides which inputControls entry appears in the Parachute state and is hidden in the Ground
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.SkyDiver
{

    
    public class SkyDiverUI : MonoBehaviour
    {
        public enum InputType { Joystick, Tilt, Touch }
        [SerializeField]
        InputType inputType;
        [SerializeField]
        UIElements uiElements;
        [System.Serializable]
        public class UIElements
        {
            public GameObject updownSlider;
            public GameObject jumpButton;
            public GameObject parachuteButton;
            public GameObject perfectLanding;
            public GameObject ControlsButton;
            public System.Collections.Generic.List<GameObject> inputControls;
            public Slider gravitySlider;
        }
        

        void Start()
        {
            // SkyDiver.Instance must already exist when Start runs, or this line throws.
            SkyDiver.Instance.uiController = this;
            if (uiElements.gravitySlider)
            {
                uiElements.gravitySlider.minValue = SkyDiver.Instance.verticalSpeedMin;
                uiElements.gravitySlider.maxValue = SkyDiver.Instance.verticalSpeedMax;
                // The value is set after minValue and maxValue so it is clamped to the diver's
                // range rather than the slider's default 0 to 1.
                uiElements.gravitySlider.value = SkyDiver.Instance.verticalSpeed;
            }
        }

        public void OnJumpButtonClick()
        {
            SkyDiver.Instance.JumpButton();
        }

        public void OnParachuteButtonClick()
        {
            SkyDiver.Instance.ParachuteButton();
        }

        public void OnSliderValueChange()
        {
            SkyDiver.Instance.verticalSpeed = uiElements.gravitySlider.value;
        }
        public void OnSliderHandleClick()
        {
            print("i am here");
        }
        public void ChangeInputControls(int Index)
        {
            // Index follows the enum order: 0 is Joystick, 1 is Tilt and 2 is Touch.
            inputType = (InputType)Index;
            uiElements.ControlsButton.SetActive(false);
        }
        private void ActiveInput(int id)
        {
            uiElements.inputControls[id].SetActive(true);
        }
        public void ChangeUI(SkyDiver.States current)
        {
            switch (current)
            {
                case SkyDiver.States.Idle:                    
                    uiElements.ControlsButton.SetActive(true);
                    uiElements.jumpButton.SetActive(true);
                    break;
                case SkyDiver.States.Jump:
                    
                    break;
                case SkyDiver.States.FreeFall:
                    uiElements.jumpButton.SetActive(false);
                    uiElements.ControlsButton.SetActive(false);
                    uiElements.parachuteButton.SetActive(true);
                    break;
                case SkyDiver.States.OpenParachute:                    
                    break;
                case SkyDiver.States.Parachute:
                    uiElements.parachuteButton.SetActive(false);
                    // For an int-based enum, GetHashCode returns its number, so Tilt shows
                    // inputControls[1]. The list order must match the enum order.
                    ActiveInput(inputType.GetHashCode());
                    uiElements.updownSlider.SetActive(true);
                    break;
                case SkyDiver.States.Ground:
                    uiElements.updownSlider.SetActive(false);
                    // Hides the same control that was shown in the Parachute state.
                    uiElements.inputControls[inputType.GetHashCode()].SetActive(false);
                    uiElements.parachuteButton.SetActive(false);
                    break;
                default:
                    break;
            }
            // Runs for every state, including Jump and OpenParachute, which change no elements.
            if (AdsManager.Instance)
                AdsManager.Instance.SetEventWithParam("SkyDiver", current.ToString(), 0);
        }
        public void PerfectLand()
        {
            uiElements.perfectLanding.SetActive(true);
        }

        public void OnSkipButtonClick()
        {
            // Skip is attached to ScreenFader.Switch before Fade(1) starts. Then this UI object is
            // deactivated.
            ScreenFader.Switch += SkyDiver.Instance.Skip;
            ScreenFader.Instance.Fade(1); this.gameObject.SetActive(false);
        }

      
    }
}
