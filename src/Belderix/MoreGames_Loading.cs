/*
 * Fills a loading-screen promo card from MoreGameData. Start wires the download button, waits for
 * the shared data, picks a game, waits for that game's images, then copies its account, title,
 * icon, splash and rating into the UI. Without a MoreGameData instance the UI stays as authored,
 * and the button opens a fixed fallback link.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{ 
    public class MoreGames_Loading : MonoBehaviour
    {
        [System.Serializable]
        public class Data
        {
            public string account;
            public string title;

            public Sprite icon;
            public Sprite splash;

            public float rateValue = 1;
            public string downnloadLink;
        }
        Data myData;

        [SerializeField] Text account;
        [SerializeField] Text title;

        [SerializeField] Image icon;
        [SerializeField] Image splash;
        [SerializeField] Image stars;
        [SerializeField] Button download;

        // Use this for initialization

        IEnumerator Start()
        {
            download.onClick.RemoveAllListeners();
            download.onClick.AddListener(() => { OnDownloadButtonClick(); });

            if (MoreGameData.Instance)
            {
                // gameIndex starts at 0, so this first wait covers index 0. SetGameIndex then
                // moves to another index whose icon and screenshot may still be downloading, so
                // the second wait is needed before LoadingData reads them.
                yield return new WaitUntil(()=> MoreGameData.Instance.IsReady);
                MoreGameData.Instance.SetGameIndex();
                yield return new WaitUntil(() => MoreGameData.Instance.IsReady);

                myData = MoreGameData.Instance.LoadingData;
                account.text = myData.account;
                title.text = myData.title;
                icon.overrideSprite = myData.icon;
                splash.overrideSprite = myData.splash;
                stars.fillAmount = myData.rateValue;
            }

            yield return null;
        }

        void OnDownloadButtonClick()
        {
            Application.OpenURL(myData!=null?myData.downnloadLink: "http://moregames.example/store");
        }
    }
}
