/*
 * Runs a daily loot box store. A saved counter picks which day's box is free today, and a per-date
 * flag records whether that box was opened. Start checks this state, builds the day cards and hint
 * cards, and selects the first day. Opening a box, for free or after a purchase, plays the box
 * animation and deals one card for each inventory type of the chosen day. Collect credits those
 * cards, which are then tweened away, and Check runs again so the cards and buttons show the new
 * state.
 */
using Belderix.Enum;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class LootsStore : MonoBehaviour
    {

        /// <summary>
        /// Holds the day list, its cards, the hint cards and the Open and Buy buttons; the outer
        /// store's Check sets IsAvailable and CurrentIndex.
        /// </summary>
        [Serializable]
        class Loots
        {
            internal bool IsAvailable;
            internal int CurrentIndex;

            public Button OpenButton;
            public Button BuyButton;

            /// <summary>
            /// Zero-based index of the last clicked day card, used to pick which day a purchase
            /// opens.
            /// </summary>
            internal int mainClickID = 0;
            public LootsItem mainItemPrefab;
            public CanvasRenderer mainGroup;
            internal List<LootsItem> mainItemsList;


            public LootsItem hintItem;
            public CanvasRenderer hintGroup;
            List<LootsItem> hintItemsList;
            public int hintMax = 5;


            public string SKU;
            public List<Day> days;

            /// <summary>
            /// One day of the cycle; NO is its 1-based number, and OnMainItemClick turns it back
            /// into a list index.
            /// </summary>
            [Serializable]
            public class Day
            {
                public string Name;
                public int NO;
                public Sprite mainIcon;
                public bool isCollected;
                public List<InventoryType> types;
                internal LootsItem mainItem;

            }

            /// <summary>
            /// Builds a fresh card list on each call. Cards of uncollected days get a click
            /// listener carrying that day's NO, while collected days get the overlay and are made
            /// non-interactive.
            /// </summary>
            public void ShowMainItem()
            {
                LootsItem card = null;
                mainItemsList = new List<LootsItem>();

                foreach (var item in days)
                {
                    card = Instantiate(mainItemPrefab, mainGroup.transform);
                    card.name = item.Name;
                    card.transform.localScale = Vector3.one;
                    card.gameObject.SetActive(true);
                    card.ShowDetail(item.isCollected ? "Collected" : item.Name, "Day " + item.NO.ToString(), item.mainIcon);
                    mainItemsList.Add(card);
                    item.mainItem = card;

                    Button itemButton = card.GetComponent<Button>();
                    if (!item.isCollected)
                    {
                        itemButton.onClick.RemoveAllListeners();
                        itemButton.onClick.AddListener(() => { OnMainItemClick(item.NO); });
                    }
                    else
                    {
                        card.Collected();
                        itemButton.interactable = false;
                    }
                }
            }

            public void ShowHintsItem()
            {
                hintItemsList = new List<LootsItem>();
                LootsItem hint = null;
                // Makes one hidden card per detail in the shared inventory list; OnMainItemClick
                // decides which of them are shown.
                foreach (var item in Generic.Instance.ivDetail.ivList)
                {
                    hint = Instantiate(hintItem, hintGroup.transform);
                    hint.name = item.name;
                    hint.transform.localScale = Vector3.one;
                    hint.gameObject.SetActive(false);
                    hint.ShowDetail(item.name, item.amountTitle + " : " + item.pickAmount.ToString("00"), item.ivSprite);
                    hintItemsList.Add(hint);
                }
            }

            public void OnMainItemClick(int _index)
            {
                mainClickID = _index - 1;

                // Open is shown only when the clicked day is today's and today's box is still
                // available, and every other case shows Buy. With CurrentIndex 2 and the box
                // unopened, clicking day 3 (mainClickID 2) shows Open, and clicking day 4 shows
                // Buy.
                BuyButton.gameObject.SetActive(mainClickID == CurrentIndex && IsAvailable ? false : true);
                OpenButton.gameObject.SetActive(mainClickID == CurrentIndex && IsAvailable ? true : false);


                foreach (var item in hintItemsList)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        item.gameObject.SetActive(false);
                    }
                }

                // Show Hints
                var i = 0;
                // A random pick that lands on an already visible card is rolled again without
                // counting, so exactly hintMax distinct cards end up shown. The loop needs at
                // least hintMax hint cards to finish.
                while (i < hintMax)
                {
                    GameObject roll = hintItemsList[UnityEngine.Random.Range(0, hintItemsList.Count)].gameObject;
                    if (!roll.activeInHierarchy)
                    {
                        roll.SetActive(true);
                        i++;
                    }
                }
            }
        }

        [Space]
        [SerializeField, Header("............Main Screen............")] Loots loots;

        /// <summary>
        /// The day whose box Show opens. Check sets it to today's free box, and a purchase sets it
        /// to the clicked day.
        /// </summary>
        Loots.Day currentDay;

        [SerializeField] GameObject lootsBox;
        [SerializeField] LootsItem itemPrefab;

        [SerializeField] CanvasRenderer groupObject;
        [SerializeField] Button Collect;

        [SerializeField] Text NextTimeHint;
        [SerializeField] Text timer;


        [SerializeField, Header(".........Animation.............")] GameObject startPoint;
        [SerializeField] List<GameObject> endPoint;

        Animator boxAnimator;

        TimeSpan timeSpan;
        DateTime dateTime;

        const string lootDayString = "LootsDay";
        string lootsString;

        List<LootsItem> itemsList;

        Animator storeAnimator;

        /// <summary>
        /// Order matters here. Check fills isCollected and CurrentIndex before ShowMainItem reads
        /// them, and the hint cards must exist before OnMainItemClick picks from them.
        /// </summary>
        void Start()
        {
            Check();
            loots.ShowMainItem();
            loots.ShowHintsItem();
            loots.OnMainItemClick(1);
            Generic.Instance.AddSKU(loots.SKU);
        }

        void OnEnable()
        {
            lootsBox.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            lootsBox.gameObject.SetActive(false);
        }

        void Update()
        {
            if (!loots.IsAvailable)
            {
                dateTime = DateTime.Now;
                timeSpan = dateTime.TimeOfDay;
                timer.text = timeSpan.Hours.ToString("00") + " : " + timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
            }
        }

        /// <summary>
        /// Listeners are cleared before adding because Check, and so this method, runs again after
        /// every reset; without the clearing, each click would fire once more per reset.
        /// </summary>
        void References()
        {
            loots.OpenButton.onClick.RemoveAllListeners();
            loots.OpenButton.onClick.AddListener(() => { Open(); });

            loots.BuyButton.onClick.RemoveAllListeners();
            loots.BuyButton.onClick.AddListener(() => { Buy(); });

            Collect.onClick.RemoveAllListeners();
            Collect.onClick.AddListener(() => { CollectItems(); });

            storeAnimator = GetComponent<Animator>();
            boxAnimator = lootsBox.GetComponent<Animator>();
        }

        /// <summary>
        /// Works out whether today's box can be opened. The key holds the year and the day of the
        /// year, so each calendar day gets its own flag: 0 means unopened and 1 means opened.
        /// </summary>
        public void Check()
        {
            References();

            loots.IsAvailable = false;
            dateTime = DateTime.Now;
            lootsString = "Loots_" + dateTime.Year.ToString() + "_" + dateTime.DayOfYear.ToString();

            print(lootsString);

            // The first call on a new date stores the flag as 0 and advances the counter. With no
            // saved counter, the default of -1 makes the first day index 0.
            if (!PlayerPrefs.HasKey(lootsString))
            {
                PlayerPrefs.SetInt(lootsString, 0);
                PlayerPrefs.SetInt(lootDayString, PlayerPrefs.GetInt(lootDayString, -1) + 1);
            }

            loots.CurrentIndex = PlayerPrefs.GetInt(lootDayString, 0);

            int lootData = PlayerPrefs.GetInt(lootsString, 0);

            if (lootData != 1)
            {
                loots.IsAvailable = true;
                currentDay = TodaysDay;
            }

            for (int i = 0; i < loots.days.Count; i++)
            {
                // Days before CurrentIndex count as collected, and so does CurrentIndex itself
                // once today's box is opened, while later days stay uncollected. With CurrentIndex
                // 2 and the box unopened, days 0 and 1 are collected and day 2 onward are not.
                loots.days[i].isCollected = loots.IsAvailable && i == loots.CurrentIndex ? false : i > loots.CurrentIndex ? false : true;

                // On the first call from Start no cards exist yet, so this takes effect only on
                // later calls, such as the one at the end of ResetLoots.
                if (loots.days[i].isCollected && loots.mainItemsList != null && loots.mainItemsList.Count > i && loots.mainItemsList[i] != null)
                {
                    loots.mainItemsList[i].Collected();
                    loots.mainItemsList[i].GetComponent<Button>().interactable = false;
                }
            }

            loots.OpenButton.gameObject.SetActive(loots.IsAvailable);
            NextTimeHint.gameObject.SetActive(!loots.IsAvailable);
        }

        /// <summary>
        /// The day whose box is today's free one. If CurrentIndex reaches the day count, the code
        /// falls back to the first day.
        /// </summary>
        Loots.Day TodaysDay => loots.days[loots.CurrentIndex >= loots.days.Count ? 0 : loots.CurrentIndex];

        void Open()
        {
            if (loots.IsAvailable)
            {
                boxAnimator.SetTrigger("Ready");
                storeAnimator.SetBool("Out", true);
                // Show runs 1.5 seconds after the box and store animators are triggered.
                Invoke("Show", 1.5f);
            }
        }

        void Buy()
        {
            if (AdsManager.Instance)
            {
                // One handler at a time, however often the button is tapped; OnDestroy removes it.
                AdsManager.Instance.OnItemPurchased -= AdsManager_OnInappItemPurchase;
                AdsManager.Instance.OnItemPurchased += AdsManager_OnInappItemPurchase;
                AdsManager.Instance.PurchaseProduct(loots.SKU);
            }
        }

        void OnDestroy()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnItemPurchased -= AdsManager_OnInappItemPurchase;
            }
        }

        void AdsManager_OnInappItemPurchase(bool result, string sku)
        {
            // A successful purchase of this SKU opens the box of the last clicked day, not
            // today's, while other SKUs and failed results are ignored.
            if (result && sku == loots.SKU)
            {
                currentDay = loots.days[loots.mainClickID];
                loots.IsAvailable = true;
                NextTimeHint.gameObject.SetActive(false);
                Open();
            }
        }

        void Show()
        {
            if (currentDay != null)
            {
                // Clearing IsAvailable here makes Open do nothing while the cards are being dealt.
                loots.IsAvailable = false;
                boxAnimator.SetTrigger("Open");
                // Marks today's box as opened before the cards animate, so a restart cannot reopen
                // it. A bought box of another day leaves today's free box as it was.
                if (currentDay == TodaysDay)
                {
                    PlayerPrefs.SetInt(lootsString, 1);
                }
                StartCoroutine(CardAnimation());
            }
            CancelInvoke("Show");
        }

        /// <summary>
        /// Destroys the previous round's cards first. Then, for each inventory type of currentDay,
        /// it makes a half-size card at startPoint and tweens it to the matching endPoint over 0.25
        /// seconds, so endPoint needs at least as many entries as the day has types.
        /// </summary>
        IEnumerator CardAnimation()
        {
            if (itemsList != null && itemsList.Count > 0)
            {
                for (int i = 0; i < itemsList.Count; i++)
                {
                    Destroy(itemsList[i].gameObject);
                }
            }

            itemsList = new List<LootsItem>();
            itemsList.Clear();

            LootsItem card;
            int index = 0;

            foreach (var item in currentDay.types)
            {
                card = Instantiate(itemPrefab, groupObject.transform.parent);
                card.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                card.transform.position = startPoint.transform.position;
                card.gameObject.SetActive(true);
                card.name = item.ToString();
                card.ShowDetail(item);
                LeanTween.move(card.gameObject, endPoint[index].transform, 0.25f);
                LeanTween.scale(card.gameObject, Vector3.one, 0.25f);
                yield return new WaitForSeconds(0.25f);
                // The card was made under the group's parent and joins the group only after its
                // 0.25 second tween.
                card.transform.SetParent(groupObject.transform);
                card.transform.localScale = Vector3.one;
                itemsList.Add(card);
                index++;
            }

            Collect.gameObject.SetActive(true);
            StopCoroutine("CardAnimation");
        }

        /// <summary>
        /// Credits each dealt card's pickAmount to its inventory detail and enables its animator,
        /// then hides Collect so these cards are not credited again from that button.
        /// </summary>
        void CollectItems()
        {
            foreach (var item in itemsList)
            {
                item.OnButtonClick();
            }

            Collect.gameObject.SetActive(false);
            StartCoroutine(ResetLoots());
        }

        /// <summary>
        /// After a one second pause, each card in turn is detached, shrunk back to startPoint and
        /// hidden. The animators are then reset, and Check rereads the saved state, which marks
        /// today's card collected if its box was opened.
        /// </summary>
        IEnumerator ResetLoots()
        {
            yield return new WaitForSeconds(1);

            foreach (var item in itemsList)
            {
                item.transform.SetParent(transform);
                LeanTween.move(item.gameObject, startPoint.transform, 0.25f);
                LeanTween.scale(item.gameObject, Vector3.zero, 0.25f);
                yield return new WaitForSeconds(0.25f);
                item.gameObject.SetActive(false);
            }

            boxAnimator.SetTrigger("Start");
            storeAnimator.SetBool("Out", false);
            Check();
            StopCoroutine("ResetLoots");
        }
    }
}
