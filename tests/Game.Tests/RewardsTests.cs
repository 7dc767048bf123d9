/*
 * Drives the game's reward features in a test host: each test builds only the objects it needs
 * through the helpers above its tests, invokes button click handlers, advances simulated time,
 * then checks inventory, cash, PlayerPrefs keys, the achievements JSON and rendered screen text.
 * Persistence is checked by calling Restart and rebuilding the same objects, so anything written
 * before a restart must be read back after it. Most tests call Menu before any feature builder,
 * then click and step time. Amounts are read before an action and compared to that baseline plus
 * the expected grant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belderix;
using Belderix.Achievements;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Statistics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Issue 6: daily bonus, daily spin, loot box, reward screen, achievements and statistics.</summary>
    public class RewardsTests : GameTest
    {
        /// <summary>The class's data folder is shared by its tests: each starts without a saved file.</summary>
        public RewardsTests() => File.Delete(AchievementsFile);

        // ---- scene parts

        static float Amount(InventoryType type) => Generic.Instance.ivDetail.getCurrentDetail(type).amount;

        /// <summary>A component whose object the scene saves inactive: built, but not yet woken.</summary>
        static T Closed<T>() where T : Component
        {
            var prefab = Host.Prefab<T>();
            // Instantiate copies the active state, so deactivating the prefab first makes the copy
            // start inactive; its Awake and OnEnable wait until the caller has set references and
            // calls SetActive(true).
            prefab.gameObject.SetActive(false);
            return Object.Instantiate(prefab);
        }

        /// <summary>
        /// Index i is the tile for day i + 1: day 1 pays Cash (the first-start test expects 100)
        /// and day 2 pays Grenade (the 24-hour test expects 3 more grenades).
        /// </summary>
        static readonly DailyBonusReward.RewardType[] BonusDays =
        {
            DailyBonusReward.RewardType.Cash, DailyBonusReward.RewardType.Grenade, DailyBonusReward.RewardType.EnergyDrink,
            DailyBonusReward.RewardType.Health, DailyBonusReward.RewardType.Pistol, DailyBonusReward.RewardType.DefuseKit,
            DailyBonusReward.RewardType.FreeSpin, DailyBonusReward.RewardType.Cash, DailyBonusReward.RewardType.Sniper
        };

        /// <summary>The daily bonus popup (saved hidden) with its nine day tiles, each tile's button
        /// collecting its day and closing, and the launch check that opens it.</summary>
        static List<DailyBonusReward> DailyBonus(MainMenuController menu)
        {
            var popup = Closed<DailyBonusUiController>();
            popup.gameObject.AddComponent<AudioSource>();
            // Tiles go into the popup's own rewardDays list in BonusDays order, so list index 0 is
            // day 1 and callers index the returned list the same way.
            var days = F<List<DailyBonusReward>>(popup, "rewardDays");
            var tilePrefab = Host.Prefab<DailyBonusReward>();
            for (int i = 0; i < BonusDays.Length; i++)
            {
                var tile = Object.Instantiate(tilePrefab, popup.transform);
                tile.rewardType = BonusDays[i];
                // The per-iteration local is required: a lambda capturing the for-loop variable i
                // would see its final value, so every tile would collect day 10 instead of its own
                // day.
                int day = i + 1;
                tile.button.onClick.AddListener(() => { popup.RewardCollected_Day(day); popup.ClosePress(); });
                days.Add(tile);
            }
            // Tests read the popup back through the menu's dailyBonusScreen field, so it is stored
            // there before the check wakes.
            Set(menu, "dailyBonusScreen", popup.gameObject);
            var check = Closed<CheckDailyBonuns>();
            // The reference is set while the check is still inactive, so it is in place before the
            // check's startup code runs on activation.
            check.DailyBonus = popup.gameObject;
            check.gameObject.SetActive(true);
            // Advancing 1.5 seconds lets the launch check open, or leave closed, the popup before
            // callers assert on it.
            Host.Run(1.5f);
            return days;
        }

        /// <summary>The spin screen with its buttons wired; only segment `only` can win.</summary>
        static DailySpinUIController Spin(int only)
        {
            // Tests later read isSpinAvailable from this manager and expect Play's interactable
            // state to agree with it.
            Host.Build<DailySpinManager>();
            var spin = Host.Build<DailySpinUIController>();
            spin.rewardPanel.SetActive(false);
            spin.playBtn.onClick.AddListener(() => spin.ButtonPressed("Play"));
            spin.buyspinBtn.onClick.AddListener(() => spin.ButtonPressed("buySpin"));
            // One item at 100 percent and the rest at 0 makes the draw deterministic: Spin(3)
            // lands on the grenade segment with the wheel at 90 degrees, Spin(1) on the 100-cash
            // segment.
            foreach (var item in spin.refBonus.bonusItems) item.ProbabilityPercent = item.ID == only ? 100 : 0;
            return spin;
        }

        /// <summary>The loot store with three days: 1 Grenade, 2 Health + Shield, 3 Bomb.</summary>
        static LootsStore Loots()
        {
            var store = Host.Build<LootsStore>("hintItem");
            // LootCard later takes a Button from each card under mainGroup; adding one to
            // mainItemPrefab supplies it.
            F<LootsItem>(F<object>(store, "loots"), "mainItemPrefab").gameObject.AddComponent<Button>();
            store.gameObject.AddComponent<Animator>();
            F<GameObject>(store, "lootsBox").AddComponent<Animator>();
            F<LootsItem>(store, "itemPrefab").gameObject.AddComponent<Animator>();
            // Collect starts hidden because tests wait for it to turn active as the sign that a
            // box has been opened and dealt.
            F<Button>(store, "Collect").gameObject.SetActive(false);
            var ends = F<List<GameObject>>(store, "endPoint");
            for (int i = 0; i < 3; i++) ends.Add(new GameObject("end" + i));
            var loots = F<object>(store, "loots");
            // The loot test's unpaid-purchase log line contains this SKU.
            Set(loots, "SKU", "loots_box");
            var days = F<IList>(loots, "days");
            var types = new[] { new[] { InventoryType.Grenade }, new[] { InventoryType.Health, InventoryType.Shield }, new[] { InventoryType.Bomb } };
            for (int i = 0; i < types.Length; i++)
            {
                // The entry type is read from the list's generic argument at run time, so entries
                // are built without naming that type here.
                var day = Activator.CreateInstance(days.GetType().GetGenericArguments()[0]);
                Set(day, "Name", "Box " + (i + 1));
                // NO is 1-based, matching the day numbers LootCard takes.
                Set(day, "NO", i + 1);
                Set(day, "types", types[i].ToList());
                days.Add(day);
            }
            // One frame lets the store build its cards under mainGroup before LootCard looks them
            // up.
            Host.Frame();
            return store;
        }

        /// <summary>
        /// day is 1-based: LootCard(store, 1) returns the Button of the card at index 0.
        /// </summary>
        static Button LootCard(LootsStore store, int day) =>
            F<CanvasRenderer>(F<object>(store, "loots"), "mainGroup").GetComponentsInChildren<LootsItem>()[day - 1].GetComponent<Button>();

        /// <summary>
        /// Rebuilt from the clock on each read, so it names today's entry; on day-of-year 45 it
        /// ends in _45. The loot test expects 0 after a bought box and 1 after today's box is
        /// collected.
        /// </summary>
        static string TodaysLoots => "Loots_" + DateTime.Now.Year + "_" + DateTime.Now.DayOfYear;

        static Button LootButton(LootsStore store, string name) => F<Button>(F<object>(store, "loots"), name);

        static AchievementsManager Achievements()
        {
            var manager = Host.Build<AchievementsManager>();
            // Matches AchievementsFile, the path the constructor deletes and the tests read, so
            // saves land where they are checked.
            Set(manager, "fileName", "achievements.json");
            // One frame lets the manager load any saved file before tests read its data.
            Host.Frame();
            return manager;
        }

        /// <summary>
        /// Single throws when the type has no entry or more than one, so a missing or doubled
        /// achievement fails the test.
        /// </summary>
        static ItemData Achievement(Belderix.Achievements.Type type) =>
            AchievementsManager.Instance.data.gameAchievements.Single(a => a.type == type);

        static string AchievementsFile => Path.Combine(Application.persistentDataPath, "achievements.json");

        static AchievementItem[] AchievementsScreen(MainMenuController menu)
        {
            var ui = F<AchievementsUI>(menu, "achievementsScreen");
            // Opening goes through the menu's button handler; one frame lets the screen fill
            // uiGroup with its rows.
            menu.OnAchievementsButtonClick();
            Host.Frame();
            return F<Transform>(ui, "uiGroup").GetComponentsInChildren<AchievementItem>();
        }

        /// <summary>
        /// Single fails when no row, or more than one, carries the title.
        /// </summary>
        static AchievementItem Row(AchievementItem[] rows, string title) => rows.Single(r => Text(r, "title") == title);

        // ---- jobs

        [Fact]
        public void DailyBonus_FirstStartOpensWithDayOneHighlighted_CollectGrantsCashAndCloses()
        {
            var menu = Menu();
            var days = DailyBonus(menu);
            var popup = F<GameObject>(menu, "dailyBonusScreen");

            // First start: the popup is open, day 1 is selected and clickable, and day 2 is locked
            // and not clickable.
            Assert.True(popup.activeSelf);
            Assert.True(days[0].selected.activeSelf);
            Assert.True(days[0].button.interactable);
            Assert.True(days[1].locked.activeSelf);
            Assert.False(days[1].button.interactable);

            // Day 1 is Cash: 100 is granted, shown in dollarsText, and the collected count stored
            // as 1.
            days[0].button.onClick.Invoke();
            Assert.Equal(100, Generic.Instance.Cash);
            Assert.Equal("100", Text(menu, "dollarsText"));
            Assert.True(days[0].unlocked.activeSelf);
            Assert.False(popup.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentGiftCollected"));
        }

        [Fact]
        public void DailySpin_FreeSpinTurnsWheelToSegment_GrantsAndShowsReward_ThenUsedUp()
        {
            Menu();
            var spin = Spin(3);
            var wheel = F<Transform>(spin.refBonus, "wheel");
            float grenades = Amount(InventoryType.Grenade);
            Assert.True(spin.playBtn.interactable);

            spin.playBtn.onClick.Invoke();
            Assert.False(spin.playBtn.interactable);
            // After one second the wheel has moved but the reward panel is still hidden, so the
            // reward waits for the spin to end.
            Host.Run(1f);
            Assert.NotEqual(0f, wheel.localEulerAngles.z);
            Assert.False(spin.rewardPanel.activeSelf);

            Assert.True(Host.RunUntil(() => spin.rewardPanel.activeSelf, 5f));
            // The last argument is a precision of one decimal place.
            Assert.Equal(90f, wheel.localEulerAngles.z, 1);
            Assert.Contains("rewardText: You have got 1 (One) Explosive Grenade", Host.Screen());
            Assert.Equal(grenades + 1, Amount(InventoryType.Grenade));
            Assert.False(spin.playBtn.interactable);
            Assert.True(spin.buyspinBtn.interactable);

            spin.rewardOK();
            // Toggling the object off and on reruns its enable-time setup; the panel stays hidden
            // and Play disabled, so reopening does not restore the used spin.
            spin.gameObject.SetActive(false);
            spin.gameObject.SetActive(true);
            Assert.False(spin.rewardPanel.activeSelf);
            Assert.False(spin.playBtn.interactable);
        }

        [Fact]
        public void LootBox_TodaysBoxDealsTodaysCards_CollectAddsPickAmounts_ThenLocked_BuyUnpaidChangesNothing()
        {
            Menu();
            // LootsDay is reset to 0 so the store starts from a known value whatever an earlier
            // run stored.
            PlayerPrefs.SetInt("LootsDay", 0);
            var store = Loots();
            float health = Amount(InventoryType.Health), shield = Amount(InventoryType.Shield), bomb = Amount(InventoryType.Bomb);

            // Another day's box, bought, leaves today's free box to be opened.
            InAppBilling.SetAnswer(true);
            LootCard(store, 1).onClick.Invoke();
            LootButton(store, "BuyButton").onClick.Invoke();
            var collect = F<Button>(store, "Collect");
            Assert.True(Host.RunUntil(() => collect.gameObject.activeSelf, 3f));
            collect.onClick.Invoke();
            Host.Run(2f);
            // A bought box leaves today's key at 0, so today's free open is still unused.
            Assert.Equal(0, PlayerPrefs.GetInt(TodaysLoots));
            InAppBilling.SetAnswer(false);

            // Open is offered again at once, day 1 still the card picked: it opens today's box.
            Assert.True(LootButton(store, "OpenButton").gameObject.activeSelf);
            LootButton(store, "OpenButton").onClick.Invoke();
            Assert.True(Host.RunUntil(() => collect.gameObject.activeSelf, 3f));
            var cards = F<CanvasRenderer>(store, "groupObject").GetComponentsInChildren<LootsItem>().Select(c => c.name);
            // Today's box deals the second day's types, Health and Shield, not the picked card's
            // Grenade.
            Assert.Equal(new[] { "Health", "Shield" }, cards);

            collect.onClick.Invoke();
            // Collect grants each dealt item's amount: 3 Health and 20 Shield for this box.
            Assert.Equal(health + 3, Amount(InventoryType.Health));
            Assert.Equal(shield + 20, Amount(InventoryType.Shield));
            Host.Run(2f);
            // Once today's box is collected, Open disappears, the next-time hint shows and today's
            // key becomes 1.
            Assert.False(LootButton(store, "OpenButton").gameObject.activeSelf);
            Assert.True(F<Text>(store, "NextTimeHint").gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt(TodaysLoots));

            Restart();
            Menu();
            store = Loots();
            LootCard(store, 2).onClick.Invoke();
            // After the restart, picking card 2 offers no Open, since today's box was already
            // collected.
            Assert.False(LootButton(store, "OpenButton").gameObject.activeSelf);
            LootCard(store, 3).onClick.Invoke();
            LootButton(store, "BuyButton").onClick.Invoke();
            Host.Run(2f);
            // With the billing answer false, Buy logs an unpaid purchase and nothing is dealt:
            // Bomb is unchanged and Health still holds the earlier +3 across the restart.
            Assert.Contains("InAppBilling: purchase loots_box unpaid", Host.Log);
            Assert.False(F<Button>(store, "Collect").gameObject.activeSelf);
            Assert.Equal(bomb, Amount(InventoryType.Bomb));
            Assert.Equal(health + 3, Amount(InventoryType.Health));
        }

        [Fact]
        public void RewardScreen_QueuedItemsPopInOneByOne_CloseRemovesThemAndHides()
        {
            var menu = Menu();
            var screen = F<RewardScreen>(menu, "rewardScreen");
            // The screen starts hidden so ShowStartReward's activation can be checked.
            screen.gameObject.SetActive(false);
            foreach (var (title, amount) in new[] { ("Grenade", 3), ("Cash", 500) })
            {
                var item = Host.Prefab<RewardItem>();
                item.details = new RewardDetails { title = title, amount = amount };
                screen.rewardItems.Add(item);
            }
            // includeInactive is true, so items are counted as soon as they are placed in
            // ItemsList, shown or not.
            Func<int> shown = () => screen.ItemsList.GetComponentsInChildren<RewardItem>(true).Length;

            menu.ShowStartReward();
            Assert.True(screen.gameObject.activeSelf);
            // The time steps trace the pop-in: none at 0.9 s, the first by 1.1 s, the second by
            // 1.5 s.
            Host.Run(0.9f);
            Assert.Equal(0, shown());
            Host.Run(0.2f);
            Assert.Equal(1, shown());
            Host.Run(0.4f);
            Assert.Equal(2, shown());
            Assert.Contains("title: Grenade", Host.Screen());
            Assert.Contains("amount: x500", Host.Screen());

            screen.Close();
            // The frame lets the removals made by Close take effect before counting.
            Host.Frame();
            Assert.Equal(0, shown());
            Assert.Empty(screen.rewardItems);
            Assert.False(screen.gameObject.activeSelf);
        }

        [Fact]
        public void Achievements_KillCompletesWithPopupAndSave_NewStartLoads_ScreenCounts_CollectGrantsCash_StaysCollected()
        {
            Menu();
            var manager = Achievements();
            // Soldier's goal is 50 kills: 49 single updates raise no popup and the 50th completes
            // it.
            for (int i = 0; i < 49; i++) manager.UpdateAchievements(Belderix.Achievements.Type.EnemyKill, 1);
            Assert.Null(Object.FindObjectOfType<UnlockMessage>());

            manager.UpdateAchievements(Belderix.Achievements.Type.EnemyKill, 1);
            Assert.NotNull(Object.FindObjectOfType<UnlockMessage>());
            Assert.Contains("title: Soldier", Host.Screen());
            Assert.Contains("messageType: Achievement Unlocked", Host.Screen());
            // After 5 seconds the popup has removed itself, and the saved JSON holds current 50.
            Host.Run(5f);
            Assert.Null(Object.FindObjectOfType<UnlockMessage>());
            Assert.Contains("\"current\":50", File.ReadAllText(AchievementsFile));

            Restart();
            var menu = Menu();
            Achievements();
            Assert.Equal(50, Achievement(Belderix.Achievements.Type.EnemyKill).values.current);
            var rows = AchievementsScreen(menu);
            Assert.Equal(14, rows.Length);
            var screen = Host.Screen();
            // ratioText counts collected rewards over all 14 (00 / 14), while completedCount shows
            // finished but uncollected ones (01).
            Assert.Contains("ratioText: 00 / 14", screen);
            Assert.Contains("completedCount: 01", screen);
            Assert.Contains("progressText: 50 / 50", screen);
            Assert.Contains("description: Kill 50 enemies", screen);

            var soldier = Row(rows, "Soldier");
            Assert.True(F<Button>(soldier, "collectButton").interactable);
            // Collecting pays 100 cash, moves the ratio to 01 / 14 and hides completedCounter,
            // since nothing is left to collect.
            F<Button>(soldier, "collectButton").onClick.Invoke();
            Assert.Equal(100, Generic.Instance.Cash);
            Assert.Contains("ratioText: 01 / 14", Host.Screen());
            Assert.False(F<GameObject>(F<AchievementsUI>(menu, "achievementsScreen"), "completedCounter").activeSelf);
            Assert.True(F<GameObject>(soldier, "collectedMark").activeSelf);

            Restart();
            menu = Menu();
            Achievements();
            // The collected flag is loaded after the restart, so the button stays disabled and
            // cash is not paid twice.
            Assert.True(Achievement(Belderix.Achievements.Type.EnemyKill).values.isRewadCollect);
            soldier = Row(AchievementsScreen(menu), "Soldier");
            Assert.False(F<Button>(soldier, "collectButton").interactable);
            Assert.True(F<GameObject>(soldier, "collectedMark").activeSelf);
            Assert.Contains("ratioText: 01 / 14", Host.Screen());
            Assert.Equal(100, Generic.Instance.Cash);

            // With no ads manager to hold the popup's canvas, a completion is still saved.
            AdsManager.Instance = null;
            AchievementsManager.Instance.UpdateAchievements(Belderix.Achievements.Type.Tutorial, 1);
            // Only the manager is rebuilt here, enough to read the saved file back.
            Restart();
            Achievements();
            Assert.Equal(1, Achievement(Belderix.Achievements.Type.Tutorial).values.current);
        }

        [Fact]
        public void Statistics_PlayAddsToStoredTotal_ScreenListsEachStat_TimeAsHoursMinutesSeconds()
        {
            // Only Generic is built: statistics are updated through its gameData and stored in
            // PlayerPrefs keys such as EnemyKills, checked right after the update.
            Host.Build<Generic>();
            Generic.Instance.gameData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 3);
            Generic.Instance.gameData.UpdateStatistics(Belderix.Statistics.Type.PlayTime, 3725);
            Assert.Equal(3, PlayerPrefs.GetInt("EnemyKills"));

            Restart();
            Host.Build<Generic>();
            // The stored 3 plus this 2 gives the 05 in the first row.
            Generic.Instance.gameData.UpdateStatistics(Belderix.Statistics.Type.EnemyKills, 2);
            var stats = Host.Build<GameStats>();
            Host.Frame();
            var rows = F<Transform>(stats, "uiGroup").GetComponentsInChildren<ItemStats>();
            Assert.Equal(5, rows.Length);
            // Play time 3725 seconds is 1 h (3600) + 2 min (120) + 5 s, shown as 01 : 02 : 05; the
            // three stats never updated show 00.
            Assert.Equal(new[] { "05", "00", "00", "00", "01 : 02 : 05" }, rows.Select(r => Text(r, "count")));
            Assert.Contains("title: Enemies Killed", Host.Screen());
            Assert.Contains("title: Play Time", Host.Screen());
        }

        // ---- rules

        [Fact]
        public void DailyBonus_24HourRule_NoPopupWithin24Hours_NextDayOfferedAfter()
        {
            var menu = Menu();
            DailyBonus(menu)[0].button.onClick.Invoke();

            // Hours 0 keeps the login time written by the collect; 23 moves it back 23 hours.
            // Neither opens the popup after a restart.
            foreach (var hours in new[] { 0, 23 })
            {
                if (hours > 0) PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-hours).ToString());
                Restart();
                menu = Menu();
                DailyBonus(menu);
                Assert.False(F<GameObject>(menu, "dailyBonusScreen").activeSelf);
            }

            // 25 hours back passes the rule: the popup opens with day 1 marked collected and day 2
            // selected.
            PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString());
            Restart();
            menu = Menu();
            var days = DailyBonus(menu);
            Assert.True(F<GameObject>(menu, "dailyBonusScreen").activeSelf);
            Assert.True(days[0].unlocked.activeSelf);
            Assert.True(days[1].selected.activeSelf);
            float grenades = Amount(InventoryType.Grenade);
            days[1].button.onClick.Invoke();
            // Day 2 is Grenade, granting 3, and the collected count becomes 2.
            Assert.Equal(grenades + 3, Amount(InventoryType.Grenade));
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentGiftCollected"));
        }

        [Fact]
        public void DailySpin_OnceADay_UsedSpinKeptAcrossRestart_BackAgainNextDay()
        {
            Menu();
            var spin = Spin(4);
            spin.playBtn.onClick.Invoke();
            Assert.True(Host.RunUntil(() => spin.rewardPanel.activeSelf, 5f));

            Restart();
            Menu();
            spin = Spin(4);
            // The used spin survives the restart: the manager reports no spin and Play is
            // disabled.
            Assert.False(Object.FindObjectOfType<DailySpinManager>().isSpinAvailable);
            Assert.False(spin.playBtn.interactable);

            // Moving SpinDayTime back a day makes the spin available again on the next start.
            PlayerPrefs.SetString("SpinDayTime", DateTime.Today.AddDays(-1).ToString());
            Restart();
            Menu();
            spin = Spin(4);
            Assert.True(spin.playBtn.interactable);
        }

        [Fact]
        public void DailySpin_BoughtSpinTakes200Cash_KeepsFreeSpin_WithLessCashOpensStore()
        {
            var menu = Menu(150);
            var spin = Spin(1);
            spin.buyspinBtn.onClick.Invoke();
            // With 150 cash, buy opens the store and leaves cash and the buy button unchanged.
            Assert.True(F<GameObject>(menu, "storeScreen").activeSelf);
            Assert.Equal(150, Generic.Instance.Cash);
            Assert.True(spin.buyspinBtn.interactable);

            Generic.Instance.Cash = 100;
            spin.buyspinBtn.onClick.Invoke();
            // With cash set to 100 the buy goes through: cash drops to 50 at once, then segment
            // 1's 100 cash brings it to 150.
            Assert.Equal(50, Generic.Instance.Cash);
            Assert.True(Host.RunUntil(() => spin.rewardPanel.activeSelf, 5f));
            Assert.Equal(150, Generic.Instance.Cash);
            Assert.Contains("rewardText: you have got 100 cash", Host.Screen());
            // A bought spin leaves the free one in place: the manager still reports a spin and
            // Play stays enabled.
            Assert.True(Object.FindObjectOfType<DailySpinManager>().isSpinAvailable);
            Assert.True(spin.playBtn.interactable);
        }

        [Fact]
        public void Achievements_CompleteOnlyAtMax_OnePopup_LaterUpdatesAndOtherTypesIgnored_UnfinishedNotCollectable()
        {
            var menu = Menu();
            var manager = Achievements();
            manager.UpdateAchievements(Belderix.Achievements.Type.SniperKills, 9);
            Assert.Null(Object.FindObjectOfType<UnlockMessage>());
            // 9 stays below the goal; adding 5 reaches 14 and completes it with exactly one popup.
            manager.UpdateAchievements(Belderix.Achievements.Type.SniperKills, 5);
            Assert.Single(Object.FindObjectsOfType<UnlockMessage>());
            // After completion further updates are ignored: the count stays 14 and no second popup
            // appears.
            manager.UpdateAchievements(Belderix.Achievements.Type.SniperKills, 1);
            Assert.Single(Object.FindObjectsOfType<UnlockMessage>());
            Assert.Equal(14, Achievement(Belderix.Achievements.Type.SniperKills).values.current);
            // Updating one type leaves others untouched.
            Assert.Equal(0, Achievement(Belderix.Achievements.Type.RpgKills).values.current);

            manager.UpdateAchievements(Belderix.Achievements.Type.RpgKills, 4);
            var rows = AchievementsScreen(menu);
            Assert.Contains("progressText: 10 / 10", Host.Screen());
            Assert.True(F<Button>(Row(rows, "Counter Sniper"), "collectButton").interactable);
            // Rocket Hunter at 4 is unfinished, so its collect button is disabled and only one
            // achievement counts as completed.
            Assert.False(F<Button>(Row(rows, "Rocket Hunter"), "collectButton").interactable);
            Assert.Contains("completedCount: 01", Host.Screen());
        }
    }
}
