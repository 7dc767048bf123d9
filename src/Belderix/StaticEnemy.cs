using Belderix.Achievements;
using UnityEngine;

namespace Belderix {
    //This class is for the Enemy Scrip it will add enemy on a level
    //This class will handle who will be target of enemy and attack him based on ray cast.
    public class StaticEnemy : MonoBehaviour {
        //its a enum for enemy types - sniper and rpg so you wiil be able to tell the type of the weapon
        public enum Type {
            Sniper, RPG
        }

        //field for getting enemy type 
        public Type enemyType;
        //A layer in which we can add any number of colliders
        [SerializeField]
        private LayerMask hitLayer;
        //Transform will return u the component and the specified point like now for bullet it return the bullet point
        //Transform return u a lot of inbuilt function we can use this to translate rotate any gameobject we want.
        [SerializeField]
        private Transform bulletPoint;
        //Bullet Prefab field handle the prefab of Bullet just for a reference.
        [SerializeField]
        private StaticEnemyBullet bulletPrefab;
        //LineRender component field for setting up a lineRender
        [SerializeField]
        private LineRenderer lineRender;
        //This is a circle which willl be the observing ring for Enemy
        [SerializeField]
        private GameObject alertRing;
        //Fire Rate is the rate by which a weapon will fiire after a particular time 
        [SerializeField]
        private float fireRate = 1f;
        //This is the damage a weapon will deal
        [SerializeField]
        private float damage = 100f;

        //handling a bool for knowing enemy are they alert or not
        public bool IsAlert;
        /// <summary>
        /// Cleared only in Death. After that, Update returns at once and the enemy stops aiming and
        /// drawing.
        /// </summary>
        private bool IsAlive = true;

        //decalring a Transform for handling the target for the enemy
        internal Transform Target;
        //Animator for handling the animation only 
        internal Animator anim;

        //Range to handling the range of the target
        internal float range;
        //We Use Quaternion like a 3 axis value handler for rotating and geetting and using euler angle
        private Quaternion rotation;
        private Vector3 eularAnagles;
        //lineEndPosition will handle the end position for drawing the alert line
        private Vector3 lineEndPosition;
        /// <summary>
        /// Earliest Time.time at which the next shot may fire. It starts at 0, so the first shot
        /// after the countdown is immediate.
        /// </summary>
        private float fireTime;
        /// <summary>
        /// Seconds the player must stay in the ray before shooting starts.
        /// </summary>
        private float maxHitTime = 5f;
        private Ray ray;
        private RaycastHit hit;
        private OffScreenIndicatorPoint point;
        private bool isTimerEnd;
        private bool isTimerStart;
        private float hitTime;

        //These times the start method of unity will be called once in time so you can handle a object stating with any default setup
        private void Start() {
            anim = GetComponent<Animator>();
            point = GetComponent<OffScreenIndicatorPoint>();
            // Enum GetHashCode gives the underlying value, so Sniper sends 0 and RPG sends 1.
            // Reordering Type changes what the Animator receives.
            anim.SetInteger("StaticType", enemyType.GetHashCode());
        }

        //These time the update method of unity will be called one in each frame so you can handle a object there with any logic

        private void Update() {
            //if this enemy is not alive means has died checking with boolean
            if (!IsAlive) return;
            //if it is alert means being alive and alert to a player staring his observation
            if (IsAlert) {
                //Rotate To Target call to the player to get his rotation for Observing
                RotateToTarget();
                //attack to a target or player if had get in in his shooting range 
                Attack();
            } //if not lets work for other things 
            else {
                // With no target, the line points straight ahead, as long as the alert trigger's
                // radius.
                lineEndPosition = lineRender.transform.position + lineRender.transform.forward * range;
            }

            DrawAlertLine();
        }
        //attack method will handle all the set process and logic which is required to setup for attacking to target which is Player in our case 
        private void Attack() {
            //getting access to the ray for the bullet points
            ray = new Ray(bulletPoint.transform.position, bulletPoint.transform.forward);
            //raycasting for the hitting target by the previously handled ray
            if (Physics.Raycast(ray, out hit, range, hitLayer)) {
                //if the root of the hit collider is tagged Player
                if (hit.collider.transform.root.gameObject.tag == "Player") {
                    //moving the alert ring to the position of the player
                    alertRing.transform.position = hit.collider.transform.root.position;
                    // The line stops exactly where the ray meets the player.
                    lineEndPosition = hit.point;
                    //acitvating the alert ring 
                    alertRing.SetActive(true);
                    //changing the animation for the target alert 
                    anim.SetBool("Alert", true);
                    //if timer has ended then it is time to fire a bullet on his target 
                    if (isTimerEnd) {
                        // Once the countdown has ended it stays ended while sight holds, so later
                        // shots are limited only by fireRate.
                        Fire(hit.collider.transform);
                    }
                    else HitTimer();
                    //rotating it's head to the target
                    if (lineRender != null) {
                        lineRender.transform.LookAt(Target.position + Target.up);
                    }
                }
                else {
                    //deactivating the alert ring and reseting the line as well as timer to continue to track again
                    alertRing.SetActive(false);
                    anim.SetBool("Alert", false);
                    // Losing sight clears the countdown, so the next sighting starts again from
                    // zero.
                    ResetTimer();
                    // The idle sniper line is raised one unit along the line renderer's up axis.
                    if (enemyType == Type.Sniper)
                        lineEndPosition = lineRender.transform.position + lineRender.transform.forward * range + lineRender.transform.up;
                }
            }
        }

        private void Fire(Transform hitTransform) {
            // Allows at most one shot per fireRate seconds. With fireRate 1, shots land about one
            // second apart.
            if (Time.time > fireTime) {
                // Returns before fireTime moves, so no cooldown is spent once the game has ended.
                if (GameController.Instance.IsGameEnd) return;
                fireTime = Time.time + fireRate;

                if (enemyType == Type.RPG) {
                    var bullet = Instantiate(bulletPrefab, bulletPoint.transform.position, Quaternion.identity);
                    bullet.transform.LookAt(hitTransform);
                    bullet.damage = damage;
                    // Damage is assigned before SetActive, so the bullet already carries it when
                    // it is enabled.
                    bullet.gameObject.SetActive(true);
                }
                else {
                    // Sniper damage is instant. The root of the hit object must carry a Health
                    // component.
                    hitTransform.root.GetComponent<Health>().Takedamage(damage);
                }
                print("Fire");
            }
        }
        //HitTimer counts how long the player stays in sight and marks the timer as ended after maxHitTime so the enemy starts shooting
        private void HitTimer() {
            if (!isTimerStart) {
                isTimerStart = true;
                hitTime = 0;
            }

            hitTime += Time.deltaTime;

            // The UI shows the time left. With maxHitTime 5 and 2 seconds in sight, it shows 3.
            GameController.Instance.gameplayUI.ShowTimerText(maxHitTime - hitTime);

            if (hitTime >= maxHitTime) {
                isTimerEnd = true;
            }
        }
       //reseting the timer that will handle case and recall the timer 
        private void ResetTimer() {
            // The guard clears the UI once per break in sight, not on every frame the player is
            // hidden.
            if (isTimerStart) {
                isTimerStart = false;
                isTimerEnd = false;
                GameController.Instance.gameplayUI.ShowTimerText(0);
            }
        }
       //Rotate method will handle the target observing y axis of his target by rotating a player face to that position 
        private void RotateToTarget() {
            rotation = Quaternion.LookRotation(Target.position - transform.position);
            // Each frame closes a fraction deltaTime*20 of the remaining angle. At 60 fps that is
            // about a third, which gives an ease-in turn rather than a fixed speed.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20f);
            eularAnagles = transform.eulerAngles;
            // Pitch is dropped so the body only turns about Y. Vertical aim is left to
            // bulletPoint.
            eularAnagles.x = 0f;
            transform.eulerAngles = eularAnagles;
            // Attack casts its ray along bulletPoint's forward, so this aim point, 1.2 units above
            // the target's pivot, decides what the ray hits.
            bulletPoint.LookAt(Target.position + Target.up * 1.2f);
        }
       //DrawLine will handle the Observing line between the target 
        private void DrawAlertLine() {
            // Both points are world positions, so the LineRenderer is expected to use world space.
            lineRender.SetPosition(0, lineRender.transform.position);
            lineRender.SetPosition(1, lineEndPosition);
        }

        /// <summary>
        /// The timer is reset first, while the enemy still counts as alive, so the countdown text
        /// is cleared.
        /// </summary>
        private void Death() {
            //reseting the timer 
            ResetTimer();
            //Making Is Alive false for making the other process stop for that specified target
            IsAlive = false;
            //here with the use of trigger we can change the animation using trigger which will set the animation for enemy death
            anim.SetTrigger("Die");

            lineRender.gameObject.SetActive(false);
            alertRing.SetActive(false);

            GameController.Instance.missionHandler.EnemyKilled();

            //adding rigidyBody so it will fall 
            gameObject.AddComponent<Rigidbody>();
            // Moves the body to the Default layer, off whatever layer it had while alive.
            gameObject.layer = 0;
            //handling achievemenst 
            if (AchievementsManager.Instance) {
                AchievementsManager.Instance.UpdateAchievements(enemyType == Type.Sniper ? Belderix.Achievements.Type.SniperKills : Belderix.Achievements.Type.RpgKills, 1);
            }
            //if point is not null then destroy it 
            if (point != null) {
                // Removes only the indicator component, so the off-screen marker stops at once
                // while the body stays.
                Destroy(point);
            }
            //destroy the game game object 
            Destroy(gameObject, 5f);
        }
    }
}
