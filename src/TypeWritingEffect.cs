/*
 * Reveals the attached Text one character at a time. Start saves the text, and the coroutine
 * clears it after startDelay, then appends one character every speed seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//This script is applying typewriting effect on UI text which is attached to this Gameobject.

[RequireComponent(typeof(Text))]
public class TypeWritingEffect : MonoBehaviour
{
    public float startDelay;
    public float speed = 0.1F;
    Text textComponent;

    string textData;
    void Start()
    {
        textComponent = GetComponent<Text>();
        textData = textComponent.text;
        StartCoroutine(TypeWrite(textData));
    }

    IEnumerator TypeWrite(string _textData)
    {
        if (startDelay > 0)
        {
            yield return new WaitForSeconds(startDelay);
        }
         // The text is cleared only after the delay, so the full text stays visible while waiting.
         textComponent.text = string.Empty;

        for (int i = 0; i < _textData.Length; i++)
        {
            textComponent.text += _textData[i];
            yield return new WaitForSeconds(speed);
        }
    }
}
