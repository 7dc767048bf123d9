/*
 * Runs a planted bomb's countdown: SetDetail records the plant time and starts a coroutine that
 * polls IsEnd every frame until time runs out or the bomb is defused. Each poll refreshes either
 * the shared gameplay timer or the local 3D text, and plays a beep no more than once per
 * intervalTime seconds, switching clips in the last six seconds. If the countdown ends undefused,
 * the controller is told of the blast and BlastBomb damages each Health in range before disabling
 * the object. DefuseBomb sets isDefuse, which ends the wait without a blast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Bomb
{
    public class PlantedBombBehaviour : MonoBehaviour
    {
        [SerializeField] float bombExplosionTime = 15;
        [SerializeField] bool canvasTime = true;
        public bool isPlanted;
        [SerializeField] public bool isDefuse;

        [SerializeField] GameObject blastEffect;
        [SerializeField] GameObject blastIndicator;
        [SerializeField] Text showDigit;
        [SerializeField] TextMesh reminderText;

        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip beepSound;
        [SerializeField] AudioClip fastBeepSound;
        [SerializeField] LayerMask hitMask;

        [SerializeField] float hitRadius;
        [SerializeField] bool IsEnemyBomb;

        private float currentTime, plantTime, remainingTime, nextBeepTime;
        private float intervalTime = 3;

        private void OnEnable()
        {
            // Enemy bombs arm themselves whenever enabled, using the serialized explosion time,
            // and report Planted with the player flag false.
            if (IsEnemyBomb)
            {
                SetDetail("2354912584", bombExplosionTime,Vector3.zero, true);
                BombPlantingController.Instance.OnBombAction(State.Planted, !IsEnemyBomb);
            }
        }

        /// <summary>
        /// _canvasTime picks where the countdown is shown: true uses the gameplay UI timer, false
        /// shows reminderText instead. A showPoint of Vector3.zero leaves the bomb where it already
        /// is.
        /// </summary>
        public void SetDetail(string bombDigits, float blastTime,Vector3 showPoint , bool _canvasTime = true)
        {
            canvasTime = _canvasTime;
            reminderText.gameObject.SetActive(!_canvasTime);
            if (showDigit)
            {
                showDigit.text = bombDigits;
            }

            if (showPoint != Vector3.zero)
            {
                transform.position = showPoint; 
            }
            
            bombExplosionTime = blastTime;
            blastIndicator.SetActive(true);
            plantTime = Time.time;
            isPlanted = true;
            audioSource.mute = false;
            StopCoroutine(BombCounter());
            StartCoroutine(BombCounter());
        }

        /// <summary>
        /// WaitUntil evaluates IsEnd once per frame, so the timer display and the beeps are driven
        /// by that getter's side effects.
        /// </summary>
        IEnumerator BombCounter()
        {
            yield return new WaitUntil(() => IsEnd);
            print("Here as well");
            // A defused bomb skips the blast; in both cases the shared timer is reset to 0.
            if (!isDefuse)
            {
                BombPlantingController.Instance.OnBombAction(State.Blast, !IsEnemyBomb);
                BlastBomb();
            }

            GameController.Instance.gameplayUI.ShowTimerText(0);
            StopCoroutine("BombCounter");
        }

        bool IsEnd
        {
            get
            {
                // Elapsed time counts from plantTime, so calling SetDetail again restarts
                // the countdown.
                currentTime = Time.time - plantTime;
                remainingTime = bombExplosionTime - currentTime;
                if (canvasTime)
                {
                    GameController.Instance.gameplayUI.ShowTimerText(remainingTime);
                }
                else
                {
                    // The "00" format rounds, so 7.6 seconds left shows "08 sec".
                    reminderText.text = remainingTime.ToString("00") + " sec";
                }
                // Both branches use the same 3 second spacing and differ only in the clip. With
                // 5.2 seconds left the fast clip plays.
                if (remainingTime < 6)
                {
                    if (Time.time > nextBeepTime)
                    {
                        nextBeepTime = Time.time + intervalTime;
                        if (audioSource)
                        { audioSource.PlayOneShot(fastBeepSound); }
                    }
                }
                else
                {
                    if (Time.time > nextBeepTime)
                    {
                        nextBeepTime = Time.time + intervalTime;
                        if (audioSource)
                        { audioSource.PlayOneShot(beepSound); }
                    }
                }
                // Returning true on isDefuse lets DefuseBomb end the countdown early.
                return currentTime >= bombExplosionTime || isDefuse;
            }
        }

        void BlastBomb()
        {
            isPlanted = false;
            Instantiate(blastEffect, transform.position, Quaternion.identity);
            // Only colliders on hitMask within hitRadius are considered, and those without a
            // Health component are ignored.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, hitRadius,hitMask);
            if (hitColliders.Length > 0)
            {
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    Health health = hitColliders[i].GetComponent<Health>();
                    if (health)
                    {
                        print("Damage Name :" + health.gameObject.name);
                        // Damage falls off with distance: with hitRadius 4, a target 2 units away
                        // takes 4*50/2 = 100 and one 8 units away takes 25.
                        health.Takedamage(hitRadius * 50/Vector3.Distance(transform.position, health.transform.position));
                    }
                }
            }
            gameObject.SetActive(false);
        }

        public void DefuseBomb()
        {
            // Calling this on a bomb that is not planted, or has already exploded or been defused,
            // does nothing, so a repeated call reports no second Defuse.
            if (isPlanted)
            {
                isDefuse = true;
                audioSource.mute = true;
                audioSource.Pause();
                isPlanted = false;
                blastIndicator.SetActive(false);
                BombPlantingController.Instance.OnBombAction(State.Defuse, true);
            }
        }

        /// <summary>
        /// Starts a countdown at the bomb's current position, shown on the gameplay UI timer.
        /// </summary>
        public void PlantingMission(float explosionTime)
        {
            SetDetail("235491258", explosionTime,Vector3.zero ,true);
        }
    }

}
