/*
 * Exercises the main menu and its shop, upgrade, inventory, character, customization, vehicle,
 * mission-claim, XP and level-select screens end to end. Each test builds scene objects with
 * Host.Build or Host.Prefab and adds the UI components the scene would carry, such as buttons,
 * images and animators. It then advances frames or game time with Host.Frame, Host.Run and
 * Host.RunUntil. Results are checked through text read back with Text, the Host.Screen dump and
 * Host.Log. Menu(n) opens the menu with n cash, and Restart followed by a fresh build checks what
 * persists. Requests sent to billing or ads are expected to be logged as unpaid or not ready and
 * to grant nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 5: the main menu and its shop screens, built as the scene holds them.</summary>
    public class MainMenuTests : GameTest
    {
        // ---- scene parts

        static void Tap(object o, string button) => F<Button>(o, button).onClick.Invoke();
        /// <summary>
        /// Every call goes back to Generic.Instance, so a Generic must already be built. After
        /// Restart and a new build, the result reflects the reloaded state rather than a record
        /// fetched earlier.
        /// </summary>
        static Details Item(InventoryType type) => Generic.Instance.ivDetail.getCurrentDetail(type);

        /// <summary>
        /// Builds one store tab for the given group and supplies what the scene would. The tests
        /// reach the cash and in-app buy objects through GetComponent&lt;Button&gt;, so both get a
        /// Button here.
        /// </summary>
        static ItemGroupHandler StoreTab(InventoryStore store, InventoryGroup group)
        {
            var tab = Host.Build<ItemGroupHandler>("ivStore"); // the tab finds its store as its parent
            tab.ivGroup = group;
            tab.transform.SetParent(store.transform, false);
            tab.buyViaCash.AddComponent<Button>();
            tab.buyViaInApp.AddComponent<Button>();
            // The amount title sits on its own panel, which the tab hides for reusable items.
            var amountPanel = new GameObject("amountPanel");
            amountPanel.transform.SetParent(tab.transform, false);
            F<Text>(tab, "amountTitleText").transform.SetParent(amountPanel.transform, false);
            // The frame runs only after the buttons and the amount panel are attached, so whatever
            // the tab sets up on its first frame finds them.
            Host.Frame();
            return tab;
        }

        // ---- jobs

        [Fact]
        public void Store_TabListsItems_ShowsOne_BuysItOnceWithCash_AddsItems_InAppUnpaidChangesNothing()
        {
            // 1200 is chosen so the MP5 at 1000 leaves 200, and the grenade add then takes exactly
            // that 200, ending at 0.
            var menu = Menu(1200);
            var store = Host.Build<InventoryStore>();
            var model = new GameObject("MP5 model");
            // The preview model starts inactive, so the later assertion shows that selecting MP5
            // switches on the model registered for its group and type.
            model.SetActive(false);
            store.itemModels.groups.Add(new ItemModels.ModelGroup { groupType = InventoryGroup.Weapon, models = new List<ItemModels.Model> { new ItemModels.Model { type = InventoryType.MP5, model = model } } });
            var weapons = StoreTab(store, InventoryGroup.Weapon);

            // Nothing in this test adds weapons, so all 16 items come from the game's item data.
            Assert.Equal(16, weapons.Items.Count);
            weapons.Items.Single(i => i.name == "MP5").OnItemClick();
            var screen = Host.Screen();
            Assert.Contains("nameText: MP5", screen);
            Assert.Contains("detailText: Compact submachine gun", screen);
            Assert.Contains("cashPrice: 1000", screen);
            Assert.True(model.activeSelf);

            // One cash purchase is expected to do all of this: own the item, swap the buy button
            // for the selected marker, and update both the menu's dollarsText and the store's
            // cashText.
            weapons.buyViaCash.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(200, Generic.Instance.Cash);
            Assert.True(Item(InventoryType.MP5).purchased);
            Assert.True(weapons.selectedText.activeSelf);
            Assert.False(weapons.buyViaCash.activeSelf);
            Assert.Equal("200", Text(menu, "dollarsText"));
            Assert.Equal("200", Text(store, "cashText"));

            var survival = StoreTab(store, InventoryGroup.Survival);
            survival.Items.Single(i => i.name == "Grenade").OnItemClick();
            // The amount is read before the tap, so the check holds whatever the starting grenade
            // count is; one add grants 3.
            float grenades = Item(InventoryType.Grenade).amount;
            Tap(survival, "addItemButton");
            Assert.Equal(grenades + 3, Item(InventoryType.Grenade).amount);
            Assert.Equal(0, Generic.Instance.Cash);

            weapons.Items.Single(i => i.name == "AK47").OnItemClick();
            // The in-app request is logged as unpaid, so the AK47 stays unowned and its in-app
            // button stays visible.
            weapons.buyViaInApp.GetComponent<Button>().onClick.Invoke();
            Assert.Contains("InAppBilling: purchase ak47 unpaid", Host.Log);
            Assert.False(Item(InventoryType.AK47).purchased);
            Assert.True(weapons.buyViaInApp.activeSelf);
        }

        [Fact]
        public void Upgrade_WithCash_RaisesLevelAndValue_TakesPrice_CashShown_SurvivesRestart_AndArmsTheWeapon()
        {
            // 300 covers two pistol clip upgrades. The first costs 100 (300 to 200) and the second
            // 200 (200 to 0), while the shown value goes to 14 and then 18.
            var menu = Menu(300);
            var store = Host.Build<InventoryStore>();
            var row = Host.Build<InventoryUpgrade>();
            row.upgradeButton.gameObject.AddComponent<Image>();
            var clip = Item(InventoryType.Pistol).upgradeList[0];
            row.SetItem(clip, InventoryType.Pistol, null);

            // Tapping upgrade opens the menu's gameBox instead of upgrading at once. Only its
            // positive button spends cash and raises Index, and the box is expected to close
            // afterwards.
            row.upgradeButton.onClick.Invoke();
            Assert.True(menu.gameBox.gameObject.activeSelf);
            Tap(menu.gameBox, "positiveButton");
            Assert.Equal(200, Generic.Instance.Cash);
            Assert.Equal(1, clip.Index);
            Assert.Equal("14", Text(row, "_ValueText"));
            Assert.Equal("200", Text(menu, "dollarsText"));
            Assert.Equal("200", Text(store, "cashText"));
            Assert.False(menu.gameBox.gameObject.activeSelf);
            row.upgradeButton.onClick.Invoke();
            Tap(menu.gameBox, "positiveButton");
            Assert.Equal("18", Text(row, "_ValueText"));
            Assert.Equal("0", Text(menu, "dollarsText"));

            // After Restart only Generic is rebuilt, so level 2 and value 18 must come from stored
            // data. The clip is fetched again because the earlier reference belongs to the
            // discarded state.
            Restart();
            Host.Build<Generic>();
            clip = Item(InventoryType.Pistol).upgradeList[0];
            Assert.Equal(2, clip.Index);
            Assert.Equal(18f, clip.Value);
            // A WeaponDetail for the pistol with a WeaponInfo on the same object picks up the
            // upgrades after one frame. The clip value 18 becomes Totalammo, and Damage matches
            // the item's damage upgrade value.
            var weapon = Host.Build<WeaponDetail>();
            weapon.ivType = InventoryType.Pistol;
            var info = Host.Add<WeaponInfo>(weapon.gameObject);
            Host.Frame();
            Assert.Equal(18, info.Totalammo);
            Assert.Equal(Item(InventoryType.Pistol).getUpgardeValue(InventoryUpgradeType.Damage), info.Damage);
        }

        [Fact]
        public void InventoryPanel_SelectShows_EmptyItemOffersPurchase_DecliningWalksBranches_BuyWithCash_UnlockAllAsksBilling()
        {
            // 100 cash is what the second cash tap below spends, ending at 0.
            Menu(100);
            var system = Host.Build<InventorySystem>();
            // The item prefab and the popup get the Image, Button and Animator components the
            // scene would carry before the first frame builds the list.
            F<InventoryItem>(system, "itemPrefab").gameObject.AddComponent<Image>();
            F<InventoryItem>(system, "itemPrefab").gameObject.AddComponent<Button>();
            var offer = Host.Build<InstantPurchase>();
            var popup = F<InstantPurchaseItem>(offer, "instantItem");
            popup.gameObject.AddComponent<Animator>();
            Host.Frame();
            // After the first frame the panel shows the pistol as selected without any input.
            Assert.Equal("Pistol", Text(system.SelectedInventory, "title"));

            // An unowned item with a discount offer: in-app first, then the video, then closed.
            Item(InventoryType.Health).inventoryItem.Select();
            Host.Frame();
            Assert.Equal("Health Pack", Text(system.SelectedInventory, "title"));
            Assert.Equal("Purchase Health Pack", Text(popup, "title"));
            // On the purchase step the positive button goes to billing; the request stays unpaid
            // and Health stays unowned.
            popup.PositveButtonClick();
            Assert.Contains("InAppBilling: purchase health unpaid", Host.Log);
            Assert.False(Item(InventoryType.Health).purchased);
            // Declining the purchase step moves the popup to its collect step with a new title and
            // keeps it open.
            popup.NegativeButtonClick();
            Assert.Equal("Collect Health Pack", Text(popup, "title"));
            Assert.True(popup.gameObject.activeSelf);
            popup.PositveButtonClick();
            // With the ad network answering NotReady, the video step grants nothing and the Health
            // amount stays 0.
            Assert.Contains("AdNetwork: rewarded video NotReady", Host.Log);
            Assert.Equal(0f, Item(InventoryType.Health).amount);
            // Declining the second step closes the popup and leaves the panel's own cash buy
            // button showing.
            popup.NegativeButtonClick();
            Assert.False(popup.gameObject.activeSelf);
            var buyCash = F<Button>(system.SelectedInventory, "buyCashButton");
            Assert.True(buyCash.gameObject.activeSelf);
            Assert.Equal("Cash :200", Text(system.SelectedInventory, "buyCashText"));

            // The first tap is expected to show the refusal text. Cash is then set to 100 and the
            // second tap completes the purchase, leaving 0 and showing Health in the list.
            buyCash.onClick.Invoke();
            Assert.Equal("Not Enough Cash", Text(system.SelectedInventory, "buyCashText"));
            Generic.Instance.Cash = 100;
            buyCash.onClick.Invoke();
            Assert.Equal(0, Generic.Instance.Cash);
            Assert.True(Item(InventoryType.Health).purchased);
            Assert.True(Item(InventoryType.Health).inventoryItem.gameObject.activeSelf);
            // The inventory system's own totalCashText reflects the spend as well.
            Assert.Equal("0", Text(system, "totalCashText"));

            // Unlock-all is requested as the unlock_all product. Since it stays unpaid, a weapon
            // not otherwise touched, the M107, remains unowned.
            popup.PurchaseUnlockAll();
            Assert.Contains("InAppBilling: purchase unlock_all unpaid", Host.Log);
            Assert.False(Item(InventoryType.M107).purchased);
        }

        [Fact]
        public void DiscountOffers_CycleEveryTenSeconds_BuyAsksBilling()
        {
            Menu(0);
            var offer = Host.Build<DiscountOffer>();
            // The prefab gets a RectTransform before the first frame creates the discount items
            // from it.
            F<DiscountItem>(offer, "discountItemPrefab").gameObject.AddComponent<RectTransform>();
            Host.Frame();
            // Passing true includes inactive items. The four names and their order come from the
            // item data.
            var items = F<CanvasRenderer>(offer, "canvasParent").GetComponentsInChildren<DiscountItem>(true);
            Assert.Equal(new[] { "AK47", "M4", "AWP", "Health Pack" }, items.Select(i => i.myDetail.name));

            var shown = new HashSet<string>();
            // Twelve steps of 10 seconds cover two minutes. At every step exactly one item must be
            // active, and more than one name must appear across the steps, which shows the offer
            // rotates.
            for (int i = 0; i < 12; i++)
            {
                var active = items.Where(d => d.gameObject.activeSelf).ToArray();
                Assert.Single(active);
                shown.Add(active[0].myDetail.name);
                Host.Run(10f);
            }
            Assert.True(shown.Count > 1);

            var current = items.Single(d => d.gameObject.activeSelf);
            // The SKU in the log is read from whichever item is active when the loop ends, so the
            // check does not depend on where the rotation stopped.
            current.Buy();
            Assert.Contains("InAppBilling: purchase " + current.myDetail.discountSKU + " unpaid", Host.Log);
            Assert.False(current.myDetail.purchased);
        }

        [Fact]
        public void Characters_SwitchShowDetail_PropsToggle_ColourChanges_SelectOwned_PurchaseLockedAsksBilling()
        {
            var menu = Menu(0);
            // playerType starts as Gangster so the final select visibly changes it to Soldier.
            Generic.Instance.gameData.playerType = PlayerType.Gangster;
            var soldier = Host.Build<Character>();
            var props = F<CharacterProps>(soldier, "props");
            props.asset = Host.Asset<CharacterAsset>("Soldier"); // each character is given its own asset
            // The gangster reuses this item prefab below, so both characters build their item
            // buttons from the same prefab.
            props.asset.detail.itemPrefab = Host.Prefab<CharacterItem>();
            var armor = new GameObject("armor");
            armor.SetActive(false);
            // The single prop makes the Shield toggle the armor object, with Health as its
            // similarType. Its object lists are assigned through Set rather than directly.
            var prop = new CharacterProps.InventoryProps { type = InventoryType.Shield, similarType = InventoryType.Health };
            Set(prop, "enableObjects", new List<GameObject> { armor });
            Set(prop, "disableObjects", new List<GameObject>());
            props.list.Add(prop);
            // Red sits at index 0 and blue at index 1, so SetColor(1) is expected to turn
            // myMaterial blue.
            F<List<Material>>(soldier, "materialList").AddRange(new[] { new Material { color = Color.red }, new Material { color = Color.blue } });

            var gangster = Host.Build<Character>();
            // The gangster gets its own asset, which the item data leaves locked, and shares the
            // soldier's item prefab.
            var locked = F<CharacterProps>(gangster, "props").asset = Host.Asset<CharacterAsset>("Gangster");
            locked.detail.itemPrefab = props.asset.detail.itemPrefab;

            var selection = Host.Build<CharacterSelection>();
            F<List<Character>>(selection, "characters").AddRange(new[] { soldier, gangster });
            Host.Frame();
            // Index 0, the soldier, is shown first and is owned, so its button reads select.
            Assert.Contains("name: Soldier", Host.Screen());
            Assert.Contains("buttonText: select", Host.Screen());

            // Switching to index 1 shows the locked gangster with a priced purchase button and
            // hides the soldier. Selecting it asks billing for player_gangster, and because the
            // request is unpaid the label stays unchanged.
            selection.SetPlayer(1);
            Assert.Contains("name: Gangster", Host.Screen());
            Assert.Contains("buttonText: purchase $2.99", Host.Screen());
            Assert.False(soldier.gameObject.activeSelf);
            selection.OnSelectButtonClick();
            Assert.Contains("InAppBilling: purchase player_gangster unpaid", Host.Log);
            Assert.False(locked.detail.Purchase);
            Assert.Contains("buttonText: purchase $2.99", Host.Screen());

            selection.SetPlayer(0);
            // The Shield button is found by name in itemsPanel after switching back to the
            // soldier. Each click toggles both the armor object and the Shield entry in
            // selectedInventory.
            var armorButton = F<CanvasRenderer>(selection, "itemsPanel").GetComponentsInChildren<CharacterItem>().Single(i => i.name == "Shield");
            armorButton.OnItemClick();
            Assert.True(armor.activeSelf);
            Assert.Contains(InventoryType.Shield, props.asset.detail.selectedInventory);
            armorButton.OnItemClick();
            Assert.False(armor.activeSelf);
            Assert.Empty(props.asset.detail.selectedInventory);

            selection.SetColor(1);
            Assert.Equal(Color.blue, F<Material>(soldier, "myMaterial").color);

            // Selecting the owned soldier stores it as playerType and moves the menu from the main
            // screen to the inventory screen.
            selection.OnSelectButtonClick();
            Assert.Equal(PlayerType.Soldier, Generic.Instance.gameData.playerType);
            Assert.True(F<GameObject>(menu, "inventoryScreen").activeSelf);
            Assert.False(F<GameObject>(menu, "mainMenuScreen").activeSelf);
        }

        /// <summary>
        /// Groups are added in the order Face, Top, Attachment, so groups[0], [1] and [2] map to
        /// those. Each has a tab with a marker child, three items with Id 0 to 2, and an sku of the
        /// lower-cased type plus _pack. Only Face is unpurchased. Top1 to Top6 and Bottom1 to
        /// Bottom6 get a SkinnedMeshRenderer so their materials can be read back.
        /// </summary>
        static CustomCharacterUI Customization()
        {
            var ui = Host.Build<CustomCharacterUI>();
            F<CustomItem>(ui, "prefab").gameObject.AddComponent<Button>();
            var character = F<CustomCharacter>(ui, "character");
            foreach (var part in new[] { "Top", "Bottom" })
                for (int i = 1; i <= 6; i++)
                    F<GameObject>(character, part + i).AddComponent<SkinnedMeshRenderer>();
            var groups = F<CustomCharacterUI.Customization>(ui, "customization").groups;
            foreach (var type in new[] { CustomCharacterUI.Customization.GroupType.Face, CustomCharacterUI.Customization.GroupType.Top, CustomCharacterUI.Customization.GroupType.Attachment })
            {
                var tab = new GameObject(type + " tab", typeof(Button));
                new GameObject("marker").transform.SetParent(tab.transform, false);
                var items = Enumerable.Range(0, 3).Select(i => new CustomCharacterUI.Customization.Item { Name = type + " " + i, Id = i }).ToList();
                groups.Add(new CustomCharacterUI.Customization.Group { sku = type.ToString().ToLower() + "_pack", button = tab.GetComponent<Button>(), type = type, IsPurchased = type != CustomCharacterUI.Customization.GroupType.Face, items = items });
            }
            return ui;
        }

        /// <summary>
        /// Lists a group's items by name prefix, inactive ones included, so visibility can be
        /// checked per group; indexes follow child order.
        /// </summary>
        static CustomItem[] CustomItems(CustomCharacterUI ui, string group) =>
            F<CanvasRenderer>(ui, "prefabCanvas").GetComponentsInChildren<CustomItem>(true).Where(i => i.name.StartsWith(group)).ToArray();

        [Fact]
        public void Customization_ChangesModelAndStoresIt_NewStartShowsIt_LockedGroupAsksBilling()
        {
            Menu(0);
            var ui = Customization();
            Host.Frame();
            var character = F<CustomCharacter>(ui, "character");
            var groups = F<CustomCharacterUI.Customization>(ui, "customization").groups;

            // Opening the Top tab shows only Top items. Item 1 maps to the Top2 object because
            // item ids start at 0 and object names at 1. ChangeColor(7) is expected to give it the
            // T2Red material.
            groups[1].button.onClick.Invoke();
            Assert.True(CustomItems(ui, "Top").All(i => i.gameObject.activeSelf));
            Assert.DoesNotContain(CustomItems(ui, "Face"), i => i.gameObject.activeSelf);
            CustomItems(ui, "Top")[1].ItemButton.onClick.Invoke();
            ui.ChangeColor(7);
            Assert.True(character.Top2.activeSelf);
            Assert.False(character.Top4.activeSelf);
            Assert.Equal("T2Red", character.Top2.GetComponent<SkinnedMeshRenderer>().materials[0].name);
            groups[2].button.onClick.Invoke();
            // Attachment item 2 shows the Holster. The three PlayerPrefs reads use -1 as fallback,
            // so matching values prove each choice was stored.
            CustomItems(ui, "Attachment")[2].ItemButton.onClick.Invoke();
            Assert.True(character.Holster.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("TopIndex", -1));
            Assert.Equal(7, PlayerPrefs.GetInt("TopColorIndex", -1));
            Assert.Equal(2, PlayerPrefs.GetInt("AttachmentIndex", -1));

            // The face group is locked: a face is previewed but not stored, and buying asks billing.
            groups[0].button.onClick.Invoke();
            // Face item 2 shows Face3. FaceIndex reads 0 rather than the -1 fallback, so a face
            // value is stored, but it is not the previewed 2.
            CustomItems(ui, "Face")[2].ItemButton.onClick.Invoke();
            Assert.True(character.Face3.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("FaceIndex", -1));
            Tap(ui, "buyButton");
            Assert.Contains("InAppBilling: purchase face_pack unpaid", Host.Log);
            Assert.False(groups[0].IsPurchased);

            // After restart the rebuilt UI restores Top2 with its colour and the Holster from
            // storage. It shows Face1, the stored face 0, instead of the previewed Face3.
            Restart();
            Menu(0);
            ui = Customization();
            Host.Frame();
            character = F<CustomCharacter>(ui, "character");
            Assert.True(character.Top2.activeSelf);
            Assert.Equal("T2Red", character.Top2.GetComponent<SkinnedMeshRenderer>().materials[0].name);
            Assert.True(character.Holster.activeSelf);
            Assert.True(character.Face1.activeSelf);
        }

        [Fact]
        public void Vehicles_ListShowsLocks_SelectShowsDetailAndSlidesIn_BuyAsksBilling_VideoCountsOnlyWhenFinished()
        {
            Menu(0);
            // Setting the Jeep key to 1 before the selection exists marks it owned, so its row
            // shows unlocked while the Truck's shows locked.
            PlayerPrefs.SetInt("Jeep", 1);
            var prefab = Host.Prefab<VehicleSelection>();
            var vehicles = new[] { ("Jeep", VehicleType.Jeep), ("Truck", VehicleType.Truck) }.Select(v =>
            {
                var vehicle = Host.Build<Vehicle>();
                // Each vehicle gets one Speed spec, a 2.99 price and video watching enabled. It
                // also gets a target at z 5 to slide to, and it starts inactive.
                vehicle.vDetail = new Vehicle.Detail { name = v.Item1, description = v.Item1 + " for the desert", type = v.Item2, sku = v.Item1.ToLower(), price = "2.99", hasWatchVdieo = true, specs = new List<Vehicle.Detail.Specificaton> { new Vehicle.Detail.Specificaton { title = "Speed", minValue = 30, maxValue = 120 } } };
                F<Transform>(vehicle, "target").position = new Vector3(0, 0, 5);
                vehicle.gameObject.SetActive(false);
                return vehicle;
            }).ToList();
            F<List<Vehicle>>(prefab, "vehicles").AddRange(vehicles);
            F<List<ProgressUI>>(prefab, "vSpecs").Add(Host.Build<ProgressUI>());
            // No frame runs after Instantiate, so vItemsList must already be filled when the copy
            // is created.
            var selection = Object.Instantiate(prefab);
            var list = F<List<vItem>>(selection, "vItemsList");
            Assert.True(F<GameObject>(list[0], "unlocked").activeSelf);
            Assert.True(F<GameObject>(list[1], "locked").activeSelf);

            // Showing the Truck fills the title, description, price and videos-left label. The
            // vehicle must reach its target within 3 seconds of game time.
            list[1].Show();
            Assert.Equal("Truck", Text(selection, "vTitle"));
            Assert.Equal("Truck for the desert", Text(selection, "vDescription"));
            Assert.Contains("count: 25", Host.Screen());
            Assert.Equal("$ 2.99", Text(selection, "vPrice"));
            Assert.Equal("3 more", Text(selection, "vWatchVidoeCount"));
            Assert.True(Host.RunUntil(() => vehicles[1].transform.position == new Vector3(0, 0, 5), 3f));

            Tap(selection, "vBuyButton");
            Assert.Contains("InAppBilling: purchase truck unpaid", Host.Log);
            Assert.False(vehicles[1].vDetail.Purchased);
            // The first video tap uses the default ad answer and leaves 3 more. Only after the
            // answer is set to Finished does a tap lower the count to 2 more.
            Tap(selection, "vWatchVideoButton");
            Assert.Equal("3 more", Text(selection, "vWatchVidoeCount"));
            AdNetwork.SetRewardedVideoAnswer(AdNetwork.VideoResult.Finished);
            Tap(selection, "vWatchVideoButton");
            Assert.Equal("2 more", Text(selection, "vWatchVidoeCount"));
        }

        /// <summary>The menu with the reward of mission 1 (an M4) to claim, and the weapon tutorial of
        /// mission 1 (a Famas).</summary>
        static MissionClaimInventory MenuWithClaim()
        {
            // The claim panel is switched off here, so its being active in the test comes from the
            // menu's claim check.
            Host.Build<Generic>();
            Host.Build<AdsManager>();
            Host.Build<SoundController>();
            var claim = F<MissionClaimInventory>(Host.Build<MainMenuController>(), "missionClaim");
            claim.gameObject.SetActive(false);
            F<InventoryUpgrade>(claim, "upgradePrefab").upgradeButton.gameObject.AddComponent<Image>();
            F<List<MissionClaimInventory.ClaimInventory>>(claim, "claimInventories").Add(new MissionClaimInventory.ClaimInventory { type = InventoryType.M4, missionNo = 1 });
            // The tutorial prefab is set to the Famas and mission 1 before instantiating, and by
            // the first frame it has granted the Famas.
            var tutorial = Host.Prefab<WeaponPurchaseTutorial>();
            F<WeaponPurchaseTutorial.TutorialUI>(tutorial, "tutorialUI").type = InventoryType.Famas;
            Set(tutorial, "mission", 1);
            Object.Instantiate(tutorial);
            Host.Frame();
            return claim;
        }

        [Fact]
        public void MissionClaim_ShowsOnce_ClaimOwnsAfterRestart_WeaponTutorialGrantsItsWeapon()
        {
            var claim = MenuWithClaim();
            Assert.True(claim.gameObject.activeSelf);
            Assert.Contains("name: M4", Host.Screen());
            // The M4 reward shows four upgrade rows.
            Assert.Equal(4, F<CanvasRenderer>(claim, "upgradeGroup").GetComponentsInChildren<InventoryUpgrade>().Length);
            Assert.True(Item(InventoryType.Famas).purchased);

            claim.OnClaimButton();
            Assert.False(claim.gameObject.activeSelf);
            Assert.True(Item(InventoryType.M4).purchased);
            // A second reward shows its own upgrade rows only.
            F<List<MissionClaimInventory.ClaimInventory>>(claim, "claimInventories").Add(new MissionClaimInventory.ClaimInventory { type = InventoryType.AK47, missionNo = 1 });
            claim.CheckClaimInventory();
            Host.Frame();
            Assert.Contains("name: AK47", Host.Screen());
            Assert.Equal(4, F<CanvasRenderer>(claim, "upgradeGroup").GetComponentsInChildren<InventoryUpgrade>().Length);
            claim.OnClaimButton();
            // With level 1 current, LoadGamePlay picks the mission titled Training and stores the
            // weapon tutorial key for mission 1 as 1.
            Globals.currentLevelNumber = 1;
            Host.Build<MissionSelection>().LoadGamePlay();
            Assert.Equal("Training", Generic.Instance.gameData.SelectedMission.Title);
            Assert.Equal(1, PlayerPrefs.GetInt("WeaponTutorail1", 0));

            // After restart the claimed reward is not offered again, and both the claimed M4 and
            // the tutorial Famas stay owned.
            Restart();
            claim = MenuWithClaim();
            Assert.False(claim.gameObject.activeSelf);
            Assert.True(Item(InventoryType.M4).purchased);
            Assert.True(Item(InventoryType.Famas).purchased);
        }

        /// <summary>
        /// Builds a Camera and the XPs display, then runs two seconds so the starting level and
        /// count are shown before any reads.
        /// </summary>
        static XPs Xps()
        {
            Host.Build<Camera>();
            var xps = Host.Build<XPs>();
            Host.Run(2f);
            return xps;
        }

        [Fact]
        public void Xp_GainAnimatesCount_LevelsUpAtThreshold_ExcessDropped_BothSurviveRestart()
        {
            Menu(0);
            var xps = Xps();
            Assert.Equal("1", Text(xps, "noText"));
            Assert.Equal("00", Text(xps, "count"));

            // A gain shows + 100 with its animation, and after two seconds the count reads 100.
            // The bar is 100 / 224 full, 224 being the level 1 threshold the assertions rely on.
            xps.UpdateXps(100);
            Assert.Equal("+ 100", Text(xps, "countUpdate"));
            Assert.True(F<GameObject>(xps, "updateAnimObj").activeSelf);
            Host.Run(2f);
            Assert.Equal("100", Text(xps, "count"));
            Assert.Equal(100f / 224f, F<Image>(xps, "progressFiller").fillAmount, 3);

            // 100 + 123 = 223 is still below 224, so the level stays 1.
            xps.UpdateXps(123);
            Host.Run(2f);
            Assert.Equal("1", Text(xps, "noText"));
            xps.UpdateXps(10); // 233 of 224: level 2, the excess dropped
            Host.Run(2f);
            Assert.Equal("2", Text(xps, "noText"));
            // At level up both Amount and the progress bar go back to 0.
            Assert.Equal(0, xps.Amount);
            Assert.Equal(0f, F<Image>(xps, "progressFiller").fillAmount);

            // 30 gained at level 2 is stored together with the level and shown again after
            // restart.
            xps.UpdateXps(30);
            Host.Run(2f);
            Restart();
            Menu(0);
            xps = Xps();
            Assert.Equal("2", Text(xps, "noText"));
            Assert.Equal("30", Text(xps, "count"));
        }

        [Fact]
        public void LevelButtons_AfterAWin_ShowItCompleted_SelectTheNext_WhichIsPlayed_ReplayUnlocksNothing()
        {
            for (int run = 0; run < 2; run++) // mission 1 won, then won again
            {
                Host.Build<Generic>();
                Host.Build<AdsManager>();
                // Each run completes mission 1 and restarts, so the second win is a replay of an
                // already completed mission.
                Host.Build<GameController>().OnMissionCompleted();
                Restart();
            }
            Menu(0);
            var selection = Host.Build<MissionSelection>();
            Globals.currentLevelNumber = 1;
            // Builds buttons for levels 1 to 3, each prefab given Image, Button and the animation
            // controller before instantiating.
            var buttons = Enumerable.Range(1, 3).Select(n =>
            {
                var prefab = Host.Prefab<LevelBtnController>();
                prefab.gameObject.AddComponent<Image>();
                prefab.gameObject.AddComponent<Button>();
                prefab.gameObject.AddComponent<LevelBtnAnimationController>();
                prefab.levelNumber = n;
                return Object.Instantiate(prefab);
            }).ToArray();

            // Level 1 shows completed and level 2 is selected and playable. Level 3 stays locked
            // despite two wins, so the replay unlocked nothing.
            Assert.True(buttons[0].completed.activeSelf);
            Assert.False(buttons[0].selectedCircle.activeSelf);
            Assert.True(buttons[1].selectedCircle.activeSelf);
            Assert.False(buttons[1].completed.activeSelf);
            Assert.True(buttons[1].GetComponent<Button>().interactable);
            Assert.False(buttons[2].GetComponent<Button>().interactable);
            Assert.True(buttons[2].lockImage.activeSelf);
            // The selected button's alpha pulses: it must reach 0.3 and then return to 1, each
            // within a second.
            var image = buttons[1].GetComponent<Image>();
            Assert.True(Host.RunUntil(() => image.color.a == 0.3f, 1f));
            Assert.True(Host.RunUntil(() => image.color.a == 1f, 1f));

            // LoadGamePlay starts the selected next level, mission 2.
            selection.LoadGamePlay();
            Assert.Equal(2, Generic.Instance.gameData.SelectedMission.No);
        }

        [Fact]
        public void MenuScreens_OneAtATime_CashShown_AchievementsOpenWithCounts()
        {
            // Each button is expected to show its screen and hide the previous one, so only one
            // menu screen is active at a time.
            var menu = Menu(750);
            Assert.Contains("dollarsText: 750", Host.Screen());
            Assert.True(F<GameObject>(menu, "mainMenuScreen").activeSelf);
            Assert.False(F<GameObject>(menu, "storeScreen").activeSelf);

            menu.OnStoreButtonClick();
            Assert.True(F<GameObject>(menu, "storeScreen").activeSelf);
            Assert.False(F<GameObject>(menu, "mainMenuScreen").activeSelf);
            menu.OnInfoChangeClcik(true);
            Assert.True(F<GameObject>(menu, "customizationScreen").activeSelf);
            // Opening customization this way also sets the static IsPlayButton.
            Assert.True(MainMenuController.IsPlayButton);
            menu.OnInventoryButtonClick(true);
            Assert.True(F<GameObject>(menu, "inventoryScreen").activeSelf);
            Assert.False(F<GameObject>(menu, "customizationScreen").activeSelf);
            menu.OnBackToMainMenu();
            Assert.True(F<GameObject>(menu, "mainMenuScreen").activeSelf);

            // The achievements manager gets a frame before the screen opens, so the ratio text
            // starts at 00 /.
            Host.Build<Belderix.Achievements.AchievementsManager>();
            Host.Frame();
            var achievements = F<Belderix.Achievements.AchievementsUI>(menu, "achievementsScreen");
            menu.OnAchievementsButtonClick();
            Assert.True(achievements.gameObject.activeSelf);
            Assert.Contains("ratioText: 00 / ", Host.Screen());
            menu.OnExitButtonClicked();
            Assert.False(achievements.gameObject.activeSelf);
            Assert.True(F<GameObject>(menu, "mainMenuScreen").activeSelf);

            menu.OnDailyBonusButtonClick();
            Assert.True(F<GameObject>(menu, "dailyBonusScreen").activeSelf);
        }

        // ---- rules

        [Fact]
        public void CashRefused_StoreInventoryAndUpgrade_KeepCashAndItem()
        {
            // 100 cash is below every price tried here: the M107 in the store, the RPG in the
            // inventory panel, and an M4 upgrade whose initial price is set to 500.
            var menu = Menu(100);
            var store = Host.Build<InventoryStore>();
            var weapons = StoreTab(store, InventoryGroup.Weapon);
            weapons.Items.Single(i => i.name == "M107").OnItemClick();
            // A refused cash purchase shows noCashPanel and hides the item models.
            weapons.PurchaseViaCash();
            Assert.True(store.noCashPanel.activeSelf);
            Assert.False(store.itemModels.gameObject.activeSelf);

            var inventory = Host.Build<InventorySystem>();
            Host.Frame();
            inventory.SelectedInventory.Select(Item(InventoryType.RPG));
            inventory.SelectedInventory.BuyCashButton(true);
            Tap(inventory.SelectedInventory, "buyCashButton");
            Assert.Equal("Not Enough Cash", Text(inventory.SelectedInventory, "buyCashText"));

            var row = Host.Build<InventoryUpgrade>();
            row.upgradeButton.gameObject.AddComponent<Image>();
            var upgrade = Item(InventoryType.M4).upgradeList[2];
            upgrade.InitialPrice = 500;
            row.SetItem(upgrade, InventoryType.M4, null);
            row.upgradeButton.onClick.Invoke();
            Tap(menu.gameBox, "positiveButton");
            // The refusal message includes the player's current cash, and the upgrade Index stays
            // 0.
            Assert.Contains("not enough cash", Text(menu.gameBox, "detailText"));
            Assert.Contains("your cash =100", Text(menu.gameBox, "detailText"));
            Assert.Equal(0, upgrade.Index);
            Tap(menu.gameBox, "exitButton");

            // After all three refusals, the cash is unchanged and neither item is owned.
            Assert.Equal(100, Generic.Instance.Cash);
            Assert.False(Item(InventoryType.M107).purchased || Item(InventoryType.RPG).purchased);
        }

        [Fact]
        public void UpgradePriceAndValue_RiseWithEachLevel()
        {
            Host.Build<Generic>();
            // The MP5 damage upgrade starts at price 100 and value 18 with a step of 5. One Next
            // raises the value to 23 and the price to 200, stores level 1 under MP5Damage, and the
            // item reports the new damage.
            var damage = Item(InventoryType.MP5).upgradeList[2];
            Assert.Equal(100, damage.getUpgradePrice);
            Assert.Equal(18f + 5f, damage.NextValue);
            damage.Next(InventoryType.MP5);
            Assert.Equal(23f, damage.Value);
            Assert.Equal(200, damage.getUpgradePrice);
            Assert.Equal(1, PlayerPrefs.GetInt("MP5Damage", 0));
            Assert.Equal(23f, Item(InventoryType.MP5).getUpgardeValue(InventoryUpgradeType.Damage));
        }

        [Fact]
        public void Purchases_AndAddedAmounts_SurviveRestart()
        {
            // 5000 - 2500 for the Famas - 100 for one energy drink add = 2400 left after restart,
            // and that add grants 20 drinks.
            Menu(5000);
            var store = Host.Build<InventoryStore>();
            var weapons = StoreTab(store, InventoryGroup.Weapon);
            weapons.Items.Single(i => i.name == "Famas").OnItemClick();
            weapons.PurchaseViaCash();
            var survival = StoreTab(store, InventoryGroup.Survival);
            survival.Items.Single(i => i.name == "Energy Drink").OnItemClick();
            float drinks = Item(InventoryType.Drinks).amount;
            Tap(survival, "addItemButton");

            Restart();
            Host.Build<Generic>();
            Assert.True(Item(InventoryType.Famas).purchased);
            Assert.False(Item(InventoryType.AWP).purchased);
            Assert.Equal(drinks + 20, Item(InventoryType.Drinks).amount);
            Assert.Equal(5000 - 2500 - 100, Generic.Instance.Cash);
        }
    }
}
