/*
 * Sets a level button's look from the saved LevelsCleared count. For example, with 2 levels
 * cleared, levels 1 and 2 show as completed, level 3 is selected and becomes
 * Globals.currentLevelNumber, and level 4 and later are locked and not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBtnController : MonoBehaviour {
    public int levelNumber;
    public GameObject selectedCircle;
    public GameObject lockImage;
    public GameObject completed;
    void OnEnable()
    {
        // The lock is reset on every enable and shown again only for locked levels.
        lockImage.SetActive(false);
       
        // Locked buttons return early, so selectedCircle and completed keep whatever state they
        // had before.
        if(PlayerPrefs.GetInt("LevelsCleared", 0)+1<levelNumber) 
        {
            gameObject.GetComponent<Button>().interactable = false;
            lockImage.SetActive(true);
            return;
        }
        else
            if (PlayerPrefs.GetInt("LevelsCleared", 0) == levelNumber - 1)// selected level
        {
            selectedCircle.SetActive(true);
            Globals.currentLevelNumber = levelNumber;
        }
        else
        {
            selectedCircle.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelsCleared", 0) + 1 > levelNumber)//completed levels
        {
            completed.SetActive(true);
        }
        else
        {
            completed.SetActive(false);
        }

        
    }

}
