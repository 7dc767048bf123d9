/*
 * Animates a showroom vehicle in and out and holds its catalog data. Show moves it from the start
 * point to the target and Hide moves it from the target to the end point, each through a coroutine
 * that steps it every frame and triggers the selection screen's particle effect on arrival. The
 * nested Detail persists ownership in PlayerPrefs, counts remaining reward videos and refreshes
 * its linked list item when either changes.
 */
using Belderix.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Inventory
{
    public class Vehicle : MonoBehaviour
    {
        public Detail vDetail;
        [SerializeField] Transform start;
        [SerializeField] Transform end;
        [SerializeField] Transform target;

        [HideInInspector]
        public Transform cameraLook;
        Vector3 startPos;
        Vector3 endPos;
        public void Show()
        {
            gameObject.SetActive(true);
            startPos = start.position;
            endPos = target.position;
            // Stopping any running move first keeps an unfinished Show or Hide from fighting this
            // one over the position.
            StopAllCoroutines();
            StartCoroutine(Move());
        }

        public void Hide()
        {
            startPos = target.position;
            endPos = end.position;
            StopAllCoroutines();
            StartCoroutine(Move());
        }

        IEnumerator Move()
        {
            transform.position = startPos;
            // WaitUntil calls IsReached once per frame, so the predicate itself drives the motion.
            yield return new WaitUntil(() => IsReached ());


            VehicleSelection.Instance.ShowParticle();

            StopCoroutine("Move");
        }

        bool IsReached()
        {
            // Dividing by the remaining distance makes the step about 15 units per second; with
            // deltaTime 0.02 it moves 0.3 units. Once less than one step remains, t exceeds 1 and
            // Lerp clamps, placing the vehicle exactly on endPos so the equality below holds.
            transform.position = Vector3.Lerp(transform.position, endPos, 15 * Time.deltaTime / Vector3.Distance(transform.position,endPos));
            if (transform.position == endPos)
            {
                return true;
            }
            return false;
        }


        [System.Serializable]
        public class Detail
        {
            public string name;

            [TextArea(2, 5)]
            public string description;

            public VehicleType type;
            public Sprite icon;

            public List<Specificaton> specs;
            public string sku;
            public string price;

            [SerializeField]
            private bool isPurchased;
            public bool hasWatchVdieo;

            [SerializeField]
            int maxWatchVido = 3;
            int watchCount = -1;
            internal vItem item;

            public bool Purchased
            {
                get
                {
                    // Only a false flag is re-read from PlayerPrefs under the vehicle's name; once
                    // it is true it is returned without a lookup.
                    if (!isPurchased)
                    {
                        isPurchased = PlayerPrefs.GetInt(name, 0) == 0 ? false : true;
                    }

                    return isPurchased;
                }
                set
                {
                    isPurchased = value;
                    PlayerPrefs.SetInt(name, isPurchased == true ? 1 : 0);
                    if (item != null)
                    {
                        item.UpdateValue();
                    }
                }
            }
            public int watchVideo
            {
                get
                {
                    if (watchCount < 0)
                    {
                        watchCount = maxWatchVido;
                    }
                    return watchCount;
                }
                set
                {
                    // Assigning subtracts rather than sets: with maxWatchVido 3, three assignments
                    // of 1 bring the count to 0, which marks the vehicle purchased.
                    watchCount -= value;
                    Purchased = watchCount <= 0 ? true : isPurchased;
                    if (item != null)
                    {
                        item.UpdateValue();
                    }
                }
            }
            [System.Serializable]
            public class Specificaton
            {
                public string title;
                public float maxValue;
                public float minValue;
            }
        }
    }
}
