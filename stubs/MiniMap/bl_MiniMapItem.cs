// Stands in for the UGUI MiniMap package's bl_MiniMapItem: the component that puts its object's icon
// on the minimap while it is enabled. No minimap is drawn here; the scripts only switch it on and off
// (enabled) and look it up.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
}
