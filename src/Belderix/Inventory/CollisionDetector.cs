/*
 * Turns trigger contacts into gameplay prompts and actions. Unity calls OnTriggerEnter and
 * OnTriggerExit, and both pass the other object to CollisionAction with an enter or exit flag.
 * CollisionAction then chooses what to do by that object's layer. On layer 11 the flag is passed
 * on, so each prompt shows on entry and hides on exit. On layers 4, 20 and 2 the component is
 * looked up only on entry, so leaving does nothing. The fields keep only the component found by
 * the latest lookup.
 */
using Belderix.Bomb;
using Belderix.Mission;
using Belderix.Missions;
using UnityEngine;

namespace Belderix.Inventory
{
    public class CollisionDetector : MonoBehaviour
    {
        PickUpItem pickUpScript;
        KeySystem keySytem;
        BombPlantingPoint bombPoint;
        PlantedBombBehaviour enemyBomb;
        HostageRescue rescueControl;

        void OnTriggerEnter(Collider col)
        {       
            if (col.gameObject != null)
            {
                CollisionAction(col.gameObject, true);
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.gameObject != null)
            {
                CollisionAction(col.gameObject, false);
            }
        }

        void CollisionAction(GameObject actionObject, bool isEnter)
        {
            print("trigger"+ actionObject.layer);
            switch (actionObject.layer)
            {
                // The checks run in a fixed order and stop at the first match, so an object
                // carrying both a PickUpItem and a KeySystem only drives the pick-up prompt.
                case 11://item bomb key
                    pickUpScript = actionObject.GetComponent<PickUpItem>();
                    if (pickUpScript)
                    {
                        pickUpScript.PickUpItemUI(isEnter);
                        return;
                    }
                    bombPoint = actionObject.GetComponent<BombPlantingPoint>();
                    if (bombPoint)
                    {
                        BombPlantingController.Instance.ShowBomb(bombPoint, isEnter);
                        return;
                    }

                    enemyBomb = actionObject.GetComponent<PlantedBombBehaviour>();
                    // A bomb that is already defused skips the defuse prompt and falls through to
                    // the KeySystem check.
                    if (enemyBomb && !enemyBomb.isDefuse)
                    {
                        BombPlantingController.Instance.ShowDefueBomb(enemyBomb, isEnter);
                        return;
                    }

                    keySytem = actionObject.GetComponent<KeySystem>();
                    if (keySytem)
                    {
                        keySytem.ShowButton(isEnter);
                        return;
                    }
                    break;
                case 4://trigger area

                    TriggerAction trigger = isEnter ? actionObject.GetComponent<TriggerAction>() : null;
                    if (trigger)
                    {
                        // The coroutine runs on this component, so it stops if this object is
                        // deactivated before it finishes.
                        StartCoroutine(trigger.Apply(0.5f));
                    }
                    break;
                case 20://Rescue
                    rescueControl = isEnter ? actionObject.GetComponent<HostageRescue>() : null;
                    if (rescueControl)
                    {
                        rescueControl.Rescue();
                        return;
                    }                  
                    break;
                case 2: //vehicle
                    // Searches up the hierarchy, so a collider on a child part of the vehicle
                    // still finds the component on a parent.
                    MissionRescueVehicle missionVehicle = isEnter ? actionObject.GetComponentInParent<MissionRescueVehicle>() : null;
                    if(missionVehicle)
                    {
                        missionVehicle.MissionComplete();
                        return;
                    }
                    break;
                default:
                    print("Default");
                    break;
            }
        }
    }
}
