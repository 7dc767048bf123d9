// Stands in for the Off Screen Indicator package's OffScreenIndicator: the canvas part that points an
// arrow at each target it tracks, in the look of the indicator kind (Ralnetia.Indicator) its ID names.
// No arrows are drawn here; it keeps the tracked targets (HasIndicator tells whether one is tracked).
using System.Collections.Generic;
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour
{
    readonly Dictionary<Transform, int> targets = new Dictionary<Transform, int>();

    public void AddIndicator(Transform target, int indicatorID)
    {
        if (targets.ContainsKey(target)) return;
        targets.Add(target, indicatorID);
    }

    public void RemoveIndicator(Transform target) => targets.Remove(target);

    public bool HasIndicator(Transform target) => targets.ContainsKey(target);
}
