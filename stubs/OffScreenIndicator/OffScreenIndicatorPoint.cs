// Stands in for the Off Screen Indicator package's OffScreenIndicatorPoint: put on a target, it has
// the scene's OffScreenIndicator track its object while it is enabled.
using UnityEngine;

public class OffScreenIndicatorPoint : MonoBehaviour
{
    [SerializeField] private int indicatorID = 0;

    private void OnEnable()
    {
        var indicator = FindObjectOfType<OffScreenIndicator>();
        if (indicator) indicator.AddIndicator(transform, indicatorID);
    }

    private void OnDisable()
    {
        var indicator = FindObjectOfType<OffScreenIndicator>();
        if (indicator) indicator.RemoveIndicator(transform);
    }
}
