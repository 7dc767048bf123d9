/*
 * Turns minimap markers and off-screen indicators on for objects inside this object's trigger
 * volume, and off when they leave. Objects count only if they carry an OffScreenIndicatorPoint.
 * Those currently inside are kept in a list, which ShowTriggerEnemyMap walks to switch their
 * markers back on.
 */
using System;
using UnityEngine;

namespace Belderix.MiniMap
{
public class bl_PlayerTrigger : MonoBehaviour {

    /// <summary>
    /// Scratch references overwritten on every trigger callback; they carry no state between calls.
    /// </summary>
    private bl_MiniMapItem minMapItem;
    private OffScreenIndicatorPoint offScreenPoint;
    private System.Collections.Generic.List<GameObject> enemyTrigger = new System.Collections.Generic.List<GameObject>();

    private void OnTriggerEnter(Collider col)
    {
        print("Trigger Enter _" + col.gameObject.name);
        offScreenPoint = col.gameObject.GetComponent<OffScreenIndicatorPoint>();
        if (offScreenPoint != null)
        {
            // The Contains check keeps each object listed at most once, even if enter fires
            // repeatedly.
            if(!enemyTrigger.Contains(col.gameObject))
            {
                enemyTrigger.Add(col.gameObject);
            }
            offScreenPoint.enabled = true;
            minMapItem = col.GetComponent<bl_MiniMapItem>();
            if (minMapItem != null)
            {
                minMapItem.enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        print("Trigger Exit _" + col.gameObject.name);
        offScreenPoint = col.gameObject.GetComponent<OffScreenIndicatorPoint>();
        if (offScreenPoint != null)
        {
            if (enemyTrigger.Contains(col.gameObject))
            {
                enemyTrigger.Remove(col.gameObject);
            }
            offScreenPoint.enabled = false;
            minMapItem = col.GetComponent<bl_MiniMapItem>();
            if (minMapItem != null)
            {
                minMapItem.enabled = false;
            }
        }
    }
    public void ShowTriggerEnemyMap()
    {
      
        foreach(GameObject enemyObject in enemyTrigger)
        {
            // Unity's implicit bool makes destroyed objects test false, so entries destroyed while
            // still listed are skipped but not removed.
            if (enemyObject)
            {
                if(enemyObject.GetComponent<bl_MiniMapItem>())
                {
                    enemyObject.GetComponent<bl_MiniMapItem>().enabled = true;
                    enemyObject.GetComponent<OffScreenIndicatorPoint>().enabled = true;
                }

            }
        }

    }

}
}
