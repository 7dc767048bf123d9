/*
 * Moves a Scrollbar toward a target value that changes by a fixed step, either from button calls
 * or from a timed loop. Next and Previous only change targetValue, and Update then eases the bar
 * toward it. A drag hands control back by syncing the target to the bar's current value. The timed
 * loop chains Invoke calls, stepping forward and then back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AutoScrolling : MonoBehaviour
{
    public Scrollbar ScrollBar;

    public int count;

    float targetValue;

    bool ButtonClicked;
    public bool IsAutoScroll;
    public float scrollsteps;
    private float gapCount;
    public float slideDelay;
    private float ScrollSteps;
    private int index = 1;

    void OnEnable()
    {
        gapCount = count - 1;
        // With count 5 and scrollsteps 0, gapCount is 4 and each step is 0.25, so the five pages
        // sit at 0, 0.25, 0.5, 0.75 and 1.
        ScrollSteps = (1 / gapCount) + scrollsteps;
        if (IsAutoScroll == true)
        {
            Invoke("AutoNext", slideDelay);
        }
    }

    void Update()
    {
        if (ButtonClicked == true)
        {
            // Eases a tenth of the remaining distance each frame toward targetValue.
            ScrollBar.GetComponent<Scrollbar>().value = Mathf.Lerp(ScrollBar.GetComponent<Scrollbar>().value, targetValue, 0.1f);
        }
    }

    public void AutoNext()
    {
        // index starts at 1, so four forward steps run before the loop turns around, and AutoBack
        // then makes four back steps to index 1.
        if (index < 5)
        {
            NextButton();

            Invoke("AutoNext", slideDelay);

            index++;
        }
        else
        {
            CancelInvoke("AutoNext");
            Invoke("AutoBack", slideDelay);
        }
    }

    public void AutoBack()
    {
        if (index > 1)
        {
            PreviousButton();

            Invoke("AutoBack", slideDelay);

            index--;
        }
        else
        {
            CancelInvoke("AutoBack");
            Invoke("AutoNext", slideDelay);
        }
    }

    public void NextButton()
    {
        targetValue = Mathf.Clamp01(targetValue + ScrollSteps);
        ButtonClicked = true;
    }

    public void PreviousButton()
    {
        targetValue = Mathf.Clamp01(targetValue - ScrollSteps);
        ButtonClicked = true;
    }

    public void ContentDrag()
    {
        ButtonClicked = false;
        targetValue = Mathf.Clamp01(ScrollBar.GetComponent<Scrollbar>().value);
    }
}
