// Stands in for the outline component (a mesh outline effect): it highlights its object while it is
// there. Nothing is drawn here; the scripts find it with GetComponentsInChildren and Destroy it to end
// the highlight.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
