using UnityEngine;

namespace Belderix {
    public class StaticEnemyAlert : MonoBehaviour {
        [SerializeField]
        private StaticEnemy enemy;
        [SerializeField]
        private float range = 50f;

        private SphereCollider spCollider;
        //This method will be called initially one time so you can setup all the data you required there
        void Start() {
            //getting the sphere collider field 
            spCollider = GetComponent<SphereCollider>();
            //changing and setting up the radius for the sphere collider 
            spCollider.radius = range;
            //setting up the trritory when you get in a sphere which we observe with the trigger 
            spCollider.isTrigger = true;
            // Shares the range with the enemy so its idle line matches the trigger size.
            enemy.range = range;
        }
        //this will handle the trigger setup like it will do aggression when player get in our trigger and give our class Enemy a target as well 
        private void Trigger(bool value, Collider col) {
            // The tag is checked on the collider's own object, unlike Attack, which checks the
            // root.
            if (col.gameObject.tag == "Player") {
                enemy.IsAlert = value;
                enemy.anim.SetBool("Alert", value);
                if (enemy.IsAlert) {
                    enemy.Target = col.transform;
                }
                else {
                    // Target is cleared together with IsAlert, and the enemy only reads Target
                    // while alert.
                    enemy.Target = null;
                }
            }
        }
        //these methods will handle when player get in the trigger and then call the Trigger to handle the Enemy logic 
        private void OnTriggerEnter(Collider col) {
            Trigger(true, col);
        }
         //these methods will handle when player get out the trigger and then call the Trigger to handle the Enemy logic 
        private void OnTriggerExit(Collider col) {
            Trigger(false, col);
        }
    }
}
