/*
 * Turns drags on a UI element into look input. The drag callbacks store the latest pointer data
 * and toggle canMouseLook, and Update publishes its delta, divided by 10 with Y inverted, through
 * the static xDelta and yDelta.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_Aim : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public CameraRig cameraRig;
    PointerEventData pointerData;

	public static bool canMouseLook = false;

    public static float xDelta;
    public static float yDelta;

    public Vector2 deltaOfPointer = Vector2.zero;

    private void Awake()
    {
        cameraRig = FindObjectOfType<CameraRig>();
		canMouseLook = false;
        xDelta = 0;
        yDelta = 0;
    }

	public void OnDrag(PointerEventData Data)
	{
        pointerData = Data;
	}
    public void OnBeginDrag(PointerEventData Data)
    {
        canMouseLook = true;
        pointerData = Data;
    }
    public void OnEndDrag(PointerEventData Data)
    {
        pointerData = Data;
        canMouseLook = false;
    }

    void Update()
    {
        if (pointerData!=null)
        {
            deltaOfPointer = pointerData.delta;
            setMouseData(deltaOfPointer);
        }
        
    }

    internal void setMouseData(Vector2 deltaOfPointer)
    {
        // Example: a pointer delta of (30, 20) gives xDelta 3 and yDelta -2.
        xDelta = deltaOfPointer.x / 10;
        yDelta = -deltaOfPointer.y / 10;
    }
}
