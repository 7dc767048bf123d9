/*
 * Slides this object sideways each frame at moveSpeed units per second, a speed the slider
 * replaces whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScroll : MonoBehaviour
{

    public Slider speedSlider;

    public float moveSpeed = 0.5f;
    // Use this for initialization
    void Start()
    {
        speedSlider.onValueChanged.AddListener(delegate { ChangeSpeed(); });
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.left * (Time.deltaTime * moveSpeed));

        // Once world x passes 110, x snaps back to 0 with y and z kept.
        if (transform.position.x > 110)
        {
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
        }
    }

    void ChangeSpeed()
    {
        moveSpeed = speedSlider.value;
    }
}
