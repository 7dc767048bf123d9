/*
 * Builds a rotating more-games showcase for the main menu. When MoreGameData is ready, Start
 * creates one hidden MoreGamesList item per game whose icon has already downloaded. ShowItems then
 * runs a coroutine that shows one random item at a time, slides it in, and after swipeTime seconds
 * starts the next pick. Create uses currentGame while building items, and ShowItem uses it for the
 * item on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Belderix
{
    public class MoreGames_MainMenu : MonoBehaviour
    {
        [System.Serializable]
        public class Data
        {
            public string name;
            public Sprite sprite;
            public string path;
        }

        [Header("---UI---"), SerializeField, Space]
        MoreGamesList itemPrefab;
        [SerializeField] CanvasRenderer itemsParent;

        [Header("---Game List---"), Space, Space(2)]
        public List<MoreGamesList> gamesList;
        MoreGamesList currentGame;

        [SerializeField, Range(1, 20)] float swipeTime = 10;

        IEnumerator Start()
        {
            if (MoreGameData.Instance)
            {
                yield return new WaitUntil(()=> MoreGameData.Instance.IsReady);
                gamesList = new List<MoreGamesList>();
                for (int i = 0; i < MoreGameData.Instance.ElementLength; i++)
                {
                    // Icons arrive asynchronously, so a game whose icon is still null at this
                    // moment gets no item and is not added later.
                    if (MoreGameData.Instance.Icons[i] != null)
                        Create(MoreGameData.Instance.GameName[i], MoreGameData.Instance.Icons[i], MoreGameData.Instance.PlayStoreLink[i]);
                }
                ShowItems();
            }
            yield return null;
        }
     

        void Create(string Name, Texture2D Icon, string Link)
        {
            // The prefab's serialized myData object must exist, because its fields are written
            // directly below.
            currentGame = Instantiate(itemPrefab, itemsParent.transform);
            currentGame.transform.localScale = Vector3.one;
            currentGame.myData.name = Name;
            Debug.Log( Icon);
            currentGame.myData.sprite = Sprite.Create(Icon, new Rect(0, 0, Icon.width, Icon.height), new Vector2(0, 0), 100);
            currentGame.myData.path = Link;
            currentGame.SetDetail();
            currentGame.name = Name;
            currentGame.gameObject.SetActive(false);
            gamesList.Add(currentGame);
        }

        void ShowItems()
        {
            if (gamesList.Count > 0)
            {
                StopCoroutine("ShowItem");
                StartCoroutine(ShowItem());
            }
            else
            {
                print("Games Not Available");
            }
        }

        IEnumerator ShowItem()
        {
            if (currentGame)
            {
                currentGame.gameObject.SetActive(false);
            }
            // The integer Random.Range excludes its upper bound, so any index from 0 to Count−1
            // can come up, including the item that was just hidden.
            currentGame = gamesList[UnityEngine.Random.Range(0, gamesList.Count)];
            if (currentGame)
            {
                currentGame.gameObject.SetActive(true);
                // Each item starts at local x −500 and eases to the parent's origin over 0.5
                // seconds, overshooting slightly before it settles.
                currentGame.transform.localPosition = new Vector3(-500, 0, 0);
                LeanTween.move(currentGame.gameObject.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack);
            }

            yield return new WaitForSeconds(swipeTime);
            StopCoroutine("ShowItem");
            StartCoroutine(ShowItem());
        }
    }
}
