/*
 * Shows queued reward items: AddItem fills rewardItems, and ShowRewardItems waits one second
 * before spawning each one into ItemsList with a scale pop. Close empties the list and destroys
 * the spawned objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : MonoBehaviour
{
    public List<RewardItem> rewardItems;
    internal List<RewardDetails> rewardDetails;

    public RectTransform ItemsList;
    public void ShowRewardItems()
    {
        StartCoroutine(Showing());
    }
    IEnumerator Showing()
    {
        yield return new WaitForSeconds(1f);
        for (int i=0;i< rewardItems.Count;i++)
        {            
            // Each copy scales to 1.2 and back, 0.3 seconds each way. Three items take about 1 + 3
            // × 0.3 = 1.9 seconds to appear.
            RewardItem item = Instantiate(rewardItems[i] ,ItemsList);
            LeanTween.scale(item.GetComponent<RectTransform>(), Vector3.one * 1.2f, 0.3f).setEase(LeanTweenType.easeInCubic);
            yield return new WaitForSeconds(.3f);
            LeanTween.scale(item.GetComponent<RectTransform>(), Vector3.one, 0.3f).setEase(LeanTweenType.easeInCubic);
        }
    }

    internal void AddItem(RewardItem rewardItem)
    {
        rewardItems.Add(rewardItem);
    }

    public void Close()
    {
        // Clearing the list keeps the next showing from repeating old rewards.
        rewardItems.Clear();
        // Spawned items are found by their Image components, so any Image-bearing object under
        // ItemsList is destroyed.
        var items = ItemsList.GetComponentsInChildren<Image>();
        for (int i=0;i< items.Length; i++)
        {
            Destroy(items[i].gameObject);
        }
        gameObject.SetActive(false);
    }
}
