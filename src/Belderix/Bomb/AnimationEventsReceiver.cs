/*
 * Builds a string of random digits, adding one digit per button press and showing it in a Text
 * with a click sound. The string is cleared whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Bomb
{
    public class AnimationEventsReceiver : MonoBehaviour
    {
        public AudioClip buttonPressSound;
        public AudioSource audioSource;
        public Text showDigit;
        int number;
        string numberString;

        private void OnEnable()
        {
            SetEmptyString();
        }
        public void BombButtonPress()
        {
            // The int overload of Range excludes its upper bound, so each digit is 0 to 9.
            number = UnityEngine.Random.Range(0, 10);
            // Appends the digit as text, so "37" followed by a 5 becomes "375".
            numberString += number;
            showDigit.text = string.Empty + numberString;
            audioSource.PlayOneShot(buttonPressSound);
        }

        public void SetEmptyString()
        {
            numberString = string.Empty;
            showDigit.text = numberString;
        }

        public string GetBombPlantedString()
        {
            return numberString;
        }
    }
}
