using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Normaly Implement Player Display inside inventory
/// On scene it shows 3d player
/// With drag , it rotates the player 3d
/// Based on the direction we create we can change direction( initial vector3)
/// </summary>
public class UIBaseRotation : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // the object to rotate
    [SerializeField]
    private GameObject rotationObject;

    // axis of rotation, set per object
    [SerializeField] private Vector3 direction;

    /// <summary>
    /// When set, the object drifts back to its start rotation once the drag ends.
    /// </summary>
    [SerializeField] private bool isReverse;
    private                  bool IsRotate;

    // this is all user input related properties
    // so this can accessed by user with speed of rotation done
    private PointerEventData    myData;
    private Quaternion          startRotation;

    private void Start()
    {
        // Captured once at Start as the rest pose the drift returns to.
        startRotation = rotationObject.transform.localRotation;
    }

    public void OnDrag(PointerEventData Data)
    {
        myData = Data;
    }

    public void OnBeginDrag(PointerEventData Data)
    {
        IsRotate = true;
        myData   = Data;
    }

    public void OnEndDrag(PointerEventData Data)
    {
        myData   = Data;
        IsRotate = false;
    }

    /// <summary>
    /// During the update we change the rotation
    /// based on the x movement of mouse or touch
    /// </summary>
    private void Update()
    {
        if (IsRotate)
        {
            // Rotates every frame during a drag using the last pointer delta; speed scales with
            // pixels moved times the axis vector.
            rotationObject.transform.Rotate(direction * myData.delta.x * Time.deltaTime);
        }
        else
        {
            if (isReverse && startRotation != rotationObject.transform.localRotation)
            {
                // Covers a third of the remaining gap each second, so it eases in and slows down
                // as it nears the start.
                rotationObject.transform.localRotation = Quaternion.Slerp(rotationObject.transform.localRotation, startRotation, Time.deltaTime / 3);
            }
        }
    }
}
