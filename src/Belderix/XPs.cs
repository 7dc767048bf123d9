/*
 * Keeps the player's XP and level in PlayerPrefs under "GameXP" and "GameLevel" and shows them in
 * the main menu. UpdateXps adds XP and plays a fly-in animation. When the animation ends,
 * UpdateLevel checks the XP against the current level's requirement and either levels up or fills
 * the progress bar. Both properties use a cached value of zero to mean "not loaded yet", and both
 * setters add to the current value rather than replacing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{

    public class XPs : MonoBehaviour
    {
        [Header(".......XPs......")]
        [SerializeField]
        private Text count, countUpdate;
        [SerializeField]
        private GameObject countParticle, updateAnimObj;
        private int cachedAmount;
        private Vector3 animStart, animEnd;

        [SerializeField, Range(0.1f, 2)]
        private float speed = 0.5f;
        [SerializeField]
        private int xpFactor = 124;

        [SerializeField, Header(".......Level......")]
        private Text noText;
        [SerializeField]
        private Image progressFiller;
        private int _level;

        // on start
        private void Start()
        {
            // Registers itself with the main menu controller, and records the counter animation's
            // end point from its starting position.
            MainMenuController.Instance._XPs = this;
            animEnd = updateAnimObj.transform.position;
            // Reading NO has the side effect of loading the level and writing it to noText.
            int countNumber = this.NO;

            count.text = Amount.ToString("00");
            // Passing 0 runs the animation and the level check without changing the XP.
            UpdateXps(0);


        }
        /// <summary>
        /// Add XP here
        /// </summary>
        public int Amount
        {
            get
            {
                // A cached zero triggers a reload from PlayerPrefs, which returns 5 if no XP was
                // ever saved.
                if (cachedAmount.Equals(0))
                {
                    cachedAmount = PlayerPrefs.GetInt("GameXP", 5); 
                }
                return cachedAmount;
            }
            set
            {
                // The setter adds value to the current amount. Assigning 5 raises XP by 5, and
                // assigning -Amount brings it to zero.
                cachedAmount = Amount + value;
                PlayerPrefs.SetInt("GameXP", cachedAmount);
            }
        }

        /// <summary>
        /// Update XPS after User Achive succesfully
        /// </summary>
        /// <param name="value"></param>
        public void UpdateXps(int value)
        {
            countUpdate.text = "+ " + value.ToString("00");
            // The pointer's screen position is converted to a world point through the main camera
            // at depth 0, and the gain badge flies from there.
            animStart = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            print("Postion " + animStart);
            this.Amount = value;
            // The coroutine is named by string, so it can be stopped by name and restarted
            // cleanly.
            StopCoroutine("UpdateXpAnimation");
            StartCoroutine("UpdateXpAnimation");
        }
        /// <summary>
        /// Reset to Zero
        /// </summary>
        public void Reset()
        {
            // Adds the negative of the current amount, which stores 0.
            Amount = -Amount;
            count.text = Amount.ToString("00");
        }
        private IEnumerator UpdateXpAnimation()
        {
            updateAnimObj.SetActive(true);
            updateAnimObj.transform.position = animStart;
            // The tween lasts speed seconds, matching the wait that follows.
            LeanTween.move(updateAnimObj, animEnd, speed);

            yield return new WaitForSeconds(speed);
            countUpdate.gameObject.SetActive(false);
            count.text = Amount.ToString("00");
            countParticle.SetActive(true);
            yield return new WaitForSeconds(1);
            countParticle.SetActive(false);
            UpdateLevel();
            StopCoroutine("UpdateXpAnimation");
        }
        /// <summary>
        /// Calculate XP
        /// </summary>
        /// <param name="levelNo"></param>
        /// <returns></returns>
        private int getXP(int levelNo)
        {
            // Level 0 needs 0 XP. Level n needs n times xpFactor plus 100, so with 124, level 1
            // needs 224 and level 3 needs 472.
            return levelNo > 0 ? (levelNo * xpFactor + 100) : 0;
        }
        private int getCumulativeXp()
        {
            int xp = 0;
            for (int i = 0; i < this.NO; i++) xp += this.getXP(i);
            return xp;
        }
        /// <summary>
        /// Level Property
        /// </summary>
        public int NO
        {
            get
            {
                // A zero level reloads from PlayerPrefs each time, with 0 as the default.
                if (_level.Equals(0))
                {
                    _level = PlayerPrefs.GetInt("GameLevel", 0); ;
                }
                noText.text = _level.ToString();
                return _level;
            }
            set
            {
                // Adds to the level instead of assigning it, so NO = 1 means one level up.
                _level += value;
                noText.text = _level.ToString();
                PlayerPrefs.SetInt("GameLevel", _level);
            }
        }
        /// <summary>
        /// Update Level no if user reach level
        /// </summary>
        public void UpdateLevel()
        {
            int requiredXp = this.getXP(this.NO);
            // At level 0 the requirement is 0, so the first check always levels the player up to
            // level 1.
            if (Amount >= requiredXp)
            {
                print("Update Level");
                // XP goes back to zero on a level-up, then the level increases by one.
                Reset();
                progressFiller.fillAmount = 0;
                NO = 1;
                print("Leader board");
            }
            else
            {
                // Shows progress toward the next level. For example, 112 of 224 fills half the
                // bar.
                progressFiller.fillAmount = (float)Amount / requiredXp;
                print("Update Xps");
            }
            // The level and XP are reported to the ads manager after every check, whether or not a
            // level-up happened.
            AdsManager.Instance.SetEventWithParam("Level", "NO", _level);
            AdsManager.Instance.SetEventWithParam("XP", "Count", Amount);
        }
    }
}
