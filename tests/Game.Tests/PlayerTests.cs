/*
 * Drives the player and the enemy AI through frame-by-frame scenarios. Player() builds the player
 * from the Gameplay scene's components, and Enemy() builds an enemy with optional patrol
 * waypoints. Each test then sets cross-platform input axes and buttons, runs frames through Host,
 * or sends trigger and animation messages directly. It checks animator parameters, HUD texts,
 * health, ammo and inventory counts. Whole jobs come first, then single rules. The player's
 * maximum health is 1000, and the HUD shows health as a percent of it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 8: the player (Health, WeaponControl, WeaponInfo, CameraRig), its weapons and
    /// the enemy AI (TDKAI_Brain).</summary>
    public class PlayerTests : GameTest, System.IDisposable
    {
        /// <summary>No script may have thrown on the way (the engine only logs such exceptions).
        /// The scene is then unloaded, as when the program ends, so its objects get OnDisable.</summary>
        public void Dispose()
        {
            // Each logged exception is cut to its first two lines joined by a space, so a failing
            // assert lists them compactly.
            var thrown = Host.Log.Where(l => l.StartsWith("Exception")).Select(l => string.Join(" ", l.Split('\n').Take(2)));
            // Loading the scene in finally means it still happens when the assert throws, so this
            // test's objects do not carry into the next one.
            try { Assert.Empty(thrown); }
            finally { Host.LoadScene("Closed"); }
        }

        /// <summary>
        /// Passing false keeps the given position local to the parent. A null parent gives a root
        /// object.
        /// </summary>
        static GameObject Child(Transform parent, string name, Vector3 position, params System.Type[] types)
        {
            var go = new GameObject(name, types);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        static Animator Anim(Component c) => c.GetComponent<Animator>();
        static Health Life(Component c) => c.GetComponent<Health>();
        static WeaponControl Weapons(Component c) => c.GetComponent<WeaponControl>();
        /// <summary>
        /// Reads the named HUD field of the object's UIControl.
        /// </summary>
        static string Screen(Component c, string field) => Text(c.GetComponent<UIControl>(), field);

        /// <summary>The Gameplay scene's services and controller, then the player as the scene holds
        /// it: its scripts on one object, a knife (slot 0) and a pistol, the camera rig following it
        /// with the main camera at the player's position, looking along +z.</summary>
        static InputControl Player()
        {
            Host.Build<Generic>();
            Host.Build<SoundController>();
            // Three grenades and three health packs are the starting stock. The tests read them
            // back on the buttons as "03".
            Generic.Instance.gameData.gameType = GameType.BattleRoyal;
            Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Grenade).amount = 3;
            Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Health).amount = 3;
            var game = Host.Build<GameController>();
            game.missionHandler = null;

            var rig = Host.Build<CameraRig>();
            // The camera sits at the pivot's origin under the rig.
            var camera = Child(F<Transform>(rig, "pivot"), "Main Camera", Vector3.zero, typeof(Camera));
            camera.tag = "MainCamera";
            Host.Add<CamReposition>(rig.gameObject);
            game.mainCamera = rig.gameObject;

            var p = game.mainPlayer;
            p.tag = "Player";
            // The player stays inactive while its components are added, so their Awake and
            // OnEnable run only once, on activation below, after every reference is set.
            p.SetActive(false);
            Host.Add<Animator>(p);
            Host.Add<CharacterController>(p);
            var vars = Host.Add<GlobalVars>(p);
            vars.cam = rig.gameObject;
            vars.Mcamera = camera.GetComponent<Camera>();
            Host.Add<Health>(p);
            // The player's hit receiver forwards hits to its own Health.
            Host.Add<Hitmark>(p).HealthScript = p.GetComponent<Health>();
            Host.Add<ParkourDetecter>(p);
            Host.Add<AnimStates>(p);
            Host.Add<CoverSystemControl>(p);
            Host.Add<LadderControl>(p);
            Host.Add<Limiter>(p);
            var grenade = Host.Add<ThrowGrenade>(p);
            // The grenade and health-pack buttons each get a child Text, which shows their
            // two-digit counts.
            Child(F<Button>(grenade, "throwButton").transform, "grenades", Vector3.zero, typeof(Text));
            // The knife is listed first, so it is slot 0 and the starting weapon. The pistol, slot
            // 1, is the only one given a WeaponInfo and a UI scope.
            var knife = Host.Add<WeaponDetail>(Child(p.transform, "Knife", Vector3.zero));
            var pistol = Host.Add<WeaponDetail>(Child(p.transform, "Pistol", Vector3.zero));
            Host.Add<WeaponInfo>(pistol.gameObject);
            pistol.ivType = InventoryType.Pistol;
            pistol.HasUIScope = true;
            Set(Host.Add<WeaponControl>(p), "weapons", new List<WeaponDetail> { knife, pistol });
            Host.Add<UIControl>(p);
            var input = Host.Add<InputControl>(p);
            Child(F<Button>(input, "HealthPackButton").transform, "packs", Vector3.zero, typeof(Text));
            Host.Add<PlayerInventoryAction>(p);
            rig.target = p.transform;
            p.SetActive(true);
            // Input is switched on only once the player is active. The frame after lets the
            // scripts start before any test step.
            input.AssignInput = true;
            Host.Frame();
            return input;
        }

        static void Press(string button)
        {
            // The button reads as down for exactly one frame, and the release is only seen from
            // the next frame on.
            CrossPlatformInputManager.SetButtonDown(button);
            Host.Frame();
            CrossPlatformInputManager.SetButtonUp(button);
        }

        /// <summary>An enemy as its prefab holds it: brain, agent, health and ragdoll on the root, the
        /// model with its Animator and bones, the sight trigger and the head health bar.</summary>
        static TDKAI_Brain Enemy(Vector3 position, params Vector3[] waypoints)
        {
            var go = new GameObject("Enemy");
            // Kept inactive while assembled, like the player, so its scripts wake with all their
            // references in place.
            go.SetActive(false);
            go.transform.position = position;
            var brain = Host.Add<TDKAI_Brain>(go);
            brain.Target = null;
            // The model that the brain holds gets the Animator, the animation states, and a bone
            // with a Rigidbody and Collider. That bone is the part the ragdoll test later expects
            // to see freed.
            var model = brain.Player;
            Host.Add<Animator>(model);
            model.AddComponent<AIAnimStates>().UserIP_Script = brain;
            Child(model.transform, "bone", Vector3.up, typeof(Rigidbody), typeof(Collider));
            Host.Add<Collider>(go);
            var health = Host.Add<Health>(go);
            // 100 health makes the damage steps traced in the tests easy to follow.
            health.health = health.maxHealth = 100;
            Host.Add<Rigidbody>(go);
            Host.Add<RagdollManager>(go).Ragdoll = true;
            var sight = Child(go.transform, "Sight", Vector3.zero, typeof(SphereCollider)).AddComponent<AISight>();
            // Layer 2 is Unity's built-in Ignore Raycast layer, so the sight sphere does not block
            // raycast shots.
            sight.gameObject.layer = 2;
            sight.TDK_BMain = brain;
            var gui = go.AddComponent<AIGUI>();
            gui.health = health;
            gui.HeadGUI = Child(go.transform, "HeadGUI", Vector3.up * 2).transform;
            gui.healthbar = Child(gui.HeadGUI, "healthbar", Vector3.zero, typeof(Slider)).GetComponent<Slider>();
            brain.waypointParent = new GameObject("waypoints").transform;
            foreach (var w in waypoints) Child(brain.waypointParent, "waypoint", w);
            // The first waypoint is the starting destination. With no waypoints, the enemy has
            // none.
            brain.waypoint = waypoints.Length > 0 ? brain.waypointParent.GetChild(0) : null;
            go.SetActive(true);
            return brain;
        }

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void MovingAimingFiringMeleeZoomAndSwitching()
        {
            var player = Player();
            var anim = Anim(player);
            // The knife is selected at the start, so the ammo field is empty.
            Assert.Equal("", Screen(player, "Ammo"));

            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(0.5f);
            // Half a second of full forward input reaches top speed, with sprint on.
            Assert.Equal(1f, anim.GetFloat("SPD"));
            Assert.True(anim.GetBool("Sprint"));
            CrossPlatformInputManager.SetAxis("Vertical", 0f);

            // Held over four frames, the toggle turns run mode on once.
            CrossPlatformInputManager.SetButtonDown("ToggleMovement");
            for (int i = 0; i < 4; i++) Host.Frame();
            CrossPlatformInputManager.SetButtonUp("ToggleMovement");
            Assert.True(player.GetComponent<AnimStates>().ToggleRun);

            // NextWeapon moves from the knife to the pistol and activates it. Its ammo text, 12,
            // appears a frame later.
            Press("NextWeapon");
            Assert.Equal(1, Weapons(player).WeaponIndex);
            Assert.True(Weapons(player).CurrentWeapon.gameObject.activeSelf);
            Host.Frame();
            Assert.Equal("12", Screen(player, "Ammo"));

            // Holding fire raises Aim first, and Fire only comes on a later frame. One shot takes
            // the count from 12 to 11.
            CrossPlatformInputManager.SetButtonDown("Fire1");
            Host.RunUntil(() => anim.GetBool("Aim"), 1f);
            Assert.False(anim.GetBool("Fire"));
            Host.RunUntil(() => anim.GetBool("Fire"), 1f);
            Host.Frame();
            Assert.Equal("11", Screen(player, "Ammo"));
            CrossPlatformInputManager.SetButtonUp("Fire1");
            // Aim clears within two frames of releasing fire.
            Host.Frame();
            Host.Frame();
            Assert.False(anim.GetBool("Aim"));

            // Zooming on a weapon with HasUIScope shows its scope overlay and hides the crosshair.
            // The second press comes after the check.
            Press("Zoom");
            Host.Frame();
            Assert.True(F<GameObject>(Weapons(player).CurrentWeapon, "UIScope").activeSelf);
            Assert.False(player.GetComponent<UIControl>().Crosshair.gameObject.activeSelf);
            Press("Zoom");

            // Holding Melee for two frames sets the Melee flag and returns to the knife, slot 0.
            CrossPlatformInputManager.SetButtonDown("Melee");
            Host.Frame();
            Host.Frame();
            Assert.True(anim.GetBool("Melee"));
            Assert.Equal(0, Weapons(player).WeaponIndex);
        }

        [Fact]
        public void RunningDrainsStaminaAndAHealthPackHeals()
        {
            var player = Player();
            // The bar is reached through the player's private stamina object.
            var bar = F<ProgressUI>(F<object>(player, "stamina"), "ui");
            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(10f);
            Assert.Equal("90", Text(bar, "count"));

            var pack = F<Button>(player, "HealthPackButton");
            Assert.Equal("03", pack.GetComponentInChildren<Text>().text);
            // 300 damage leaves 700. One pack restores 250, giving 950, which the HUD shows as 95,
            // and the pack count drops from 03 to 02.
            Life(player).Takedamage(300);
            pack.onClick.Invoke();
            Assert.Equal(950f, Life(player).health);
            Assert.Equal("02", pack.GetComponentInChildren<Text>().text);
            Assert.Contains("One Health Pack Add", Host.Screen());
            Assert.Equal("95", Text(F<ProgressUI>(player.GetComponent<UIControl>(), "healthUI"), "count"));
        }

        [Fact]
        public void CoverParkourAndLadders()
        {
            var player = Player();
            var anim = Anim(player);
            // Raycasts are switched on for cover and parkour detection. The wall stands 0.6 ahead,
            // and all three cover detectors are raised to y 1 so they hit it.
            Host.Raycasts = true;
            var cover = player.GetComponent<CoverSystemControl>();
            cover.CastLayer = 1;
            var wall = new GameObject("wall", typeof(Collider));
            wall.transform.position = new Vector3(0, 1, 0.6f);
            wall.transform.localScale = new Vector3(4, 2, 0.4f);
            foreach (var d in new[] { cover.CoverDetector, cover.CoverDetectorLeft, cover.CoverDetectorRight }) d.localPosition = new Vector3(0, 1, 0);
            Host.Frame();
            Host.Frame();
            Assert.True(cover.Cover);
            Assert.True(anim.GetBool("InCover"));
            Assert.True(anim.GetBool("StartCover"));
            // Pushing left while in cover moves the camera to the left shoulder and clears RHS.
            CrossPlatformInputManager.SetAxis("Horizontal", -1f);
            Host.Frame();
            Host.Frame();
            Assert.Equal(CameraRig.Shoulder.Left, GameController.Instance.mainCamera.GetComponent<CameraRig>().shoulder);
            Assert.False(anim.GetBool("RHS"));
            CrossPlatformInputManager.SetAxis("Horizontal", 0f);
            Object.Destroy(wall);

            // The tagged block's top is at y 1. The lower detector at 0.7 hits it and the top one
            // at 2 passes over it, which calls for a vault, not a climb.
            var block = new GameObject("low wall", typeof(Collider)) { tag = "Parkour" };
            block.transform.position = new Vector3(0, 0.5f, 0.3f);
            block.transform.localScale = new Vector3(2, 1, 0.2f);
            F<Transform>(player.GetComponent<ParkourDetecter>(), "ParkourDetector").localPosition = new Vector3(0, 0.7f, 0);
            F<Transform>(player.GetComponent<ParkourDetecter>(), "ParkourDetectorTop").localPosition = new Vector3(0, 2, 0);
            Press("Climb");
            Assert.True(anim.GetBool("Vault"));
            Assert.False(anim.GetBool("Climb"));
            Object.Destroy(block);

            // Only the bottom trigger is a Starter with a LadderPos. The top trigger is a plain
            // one.
            var bottom = new GameObject("ladder bottom", typeof(LaddeTriggers)).GetComponent<LaddeTriggers>();
            bottom.Starter = true;
            bottom.LadderPos = Child(null, "ladder", new Vector3(3, 0, 3)).transform;
            var top = new GameObject("ladder top", typeof(LaddeTriggers));
            CrossPlatformInputManager.SetButtonDown("Interact");
            Host.Frame();
            Host.Frame(); // the press was seen in a frame that ran no physics step
            // Staying in the start trigger while Interact is held starts the climb and moves the
            // player to the ladder's x of 3. Entering the top trigger then ends it.
            bottom.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
            Host.Frame();
            var ladder = player.GetComponent<LadderControl>();
            Assert.True(ladder.isClimbing);
            Assert.True(anim.GetBool("LadderStart"));
            Assert.Equal(3f, player.transform.position.x);
            top.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Assert.False(ladder.isClimbing);
            Assert.True(anim.GetBool("LadderExit"));
        }

        [Fact]
        public void GrenadesAndExplosions()
        {
            var player = Player();
            // The prefab gets the PlayerGrenade script so the thrown copy can be found by type.
            Host.Add<PlayerGrenade>(F<Rigidbody>(player.GetComponent<ThrowGrenade>(), "prefab").gameObject);
            var grenadeButton = F<Button>(player.GetComponent<ThrowGrenade>(), "throwButton");
            Assert.Equal("03", grenadeButton.GetComponentInChildren<Text>().text);
            grenadeButton.onClick.Invoke();
            Assert.True(Weapons(player).IsThrow);
            Assert.True(Anim(player).GetBool("Throw"));
            // The animation events are sent by hand. Together they release one grenade (03 to 02)
            // and clear IsThrow.
            player.SendMessage("AnimationEvents", "Throw");
            player.SendMessage("AnimationEvents", "End");
            Assert.False(Weapons(player).IsThrow);
            Assert.Equal("02", grenadeButton.GetComponentInChildren<Text>().text);
            var thrown = Object.FindObjectOfType<PlayerGrenade>();
            // The grenade is moved to z 15 with a mask covering every layer. An enemy 2 units away
            // loses 50 of its 100 health within 3.1 s.
            thrown.detail.maskLayer = ~0;
            thrown.transform.position = new Vector3(0, 0, 15);
            var enemy = Enemy(thrown.transform.position + new Vector3(2, 0, 0));
            Host.Run(3.1f);
            Assert.Equal(50f, Life(enemy).health, 1);

            var barrel = Host.Build<ExplosiveItem>();
            Host.Add<ObjectHealth>(barrel.gameObject);
            barrel.gameObject.AddComponent<Rigidbody>();
            barrel.gameObject.AddComponent<MeshRenderer>();
            Set(barrel, "effectMask", (LayerMask)~0);
            barrel.transform.position = enemy.transform.position + new Vector3(0, 0, 10);
            // A static enemy with no health of its own, caught first, is passed over.
            var guard = Host.Build<StaticEnemy>();
            guard.gameObject.AddComponent<Animator>();
            guard.gameObject.AddComponent<Collider>();
            guard.transform.position = barrel.transform.position + Vector3.right;
            var health = barrel.GetComponent<ObjectHealth>();
            // Three 60-point RPG hits set off the barrel. Its blast is logged once, and it
            // finishes the enemy 10 units away, leaving 0 health and not alive.
            health.TakeDamage(new Damage { value = 60, weapon = InventoryType.RPG });
            health.TakeDamage(new Damage { value = 60, weapon = InventoryType.RPG });
            health.TakeDamage(new Damage { value = 60, weapon = InventoryType.RPG });
            Assert.Equal(1, Host.Log.Count(l => l.StartsWith("Death Function")));
            Assert.Equal(0f, Life(enemy).health, 1);
            Assert.False(Life(enemy).alive);

            var car = Host.Build<CarHealth>("Emission");
            // At 100 health, 60 damage sets the car burning but leaves it whole. Another 60
            // explodes it, and the burnt skin shows a frame later.
            car.health = 100;
            car.Takedamage(60);
            Host.Frame();
            Assert.True(car.Fire.activeSelf);
            Assert.False(car.Exploded);
            car.Takedamage(60);
            Host.Frame();
            Assert.True(car.Exploded);
            Host.Frame();
            Assert.True(car.BurntSkin.gameObject.activeSelf);

            var blast = Host.Build<ExplosionDeath>();
            // Entering the explosion trigger takes the player from 1000 to 500.
            blast.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Assert.Equal(500f, Life(player).health);
        }

        [Fact]
        public void FistHitsAndRestockPoints()
        {
            var player = Player();
            var enemy = Enemy(new Vector3(0, 0, 1));
            // The chest hitbox doubles damage: the fist's 20 becomes 40, leaving 60 of 100, and
            // the model plays Hit.
            var part = Host.Add<Hitmark>(Child(enemy.transform, "chest", Vector3.up, typeof(Collider)));
            part.HealthScript = Life(enemy);
            part.DamageMultiplier = 2;
            var fist = Host.Build<FistDamage>("bloodfx");
            fist.plyahealth = Life(player);
            fist.damage = 20;
            fist.SendMessage("OnTriggerEnter", part.GetComponent<Collider>());
            Assert.Equal(60f, Life(enemy).health);
            Assert.True(Anim(enemy.Player.transform).GetBool("Hit"));

            // With the knife there is nothing to restock: the box stays.
            var ammoBox = new GameObject("ammo", typeof(Restocker)).GetComponent<Restocker>();
            Press("Interact");
            ammoBox.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
            Assert.True(ammoBox.gameObject.activeSelf);

            Press("NextWeapon");
            var info = Weapons(player).CurrentWeapon.weaponInfo;
            // With 2 rounds loaded and no spare clips, the box refills the pistol to 12 with 3
            // clips, then deactivates.
            info.AmmoLeft = 2;
            info.megazine = 0;
            CrossPlatformInputManager.SetButtonDown("Interact");
            Host.Frame();
            ammoBox.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
            Assert.Equal(12, info.AmmoLeft);
            Assert.Equal(3, info.megazine);
            Assert.False(ammoBox.gameObject.activeSelf);

            // At 600 health, the medic box restores the full 1000.
            Life(player).Takedamage(400);
            var medic = new GameObject("medic", typeof(Restocker)).GetComponent<Restocker>();
            medic.TypeOfRestalk = Restocker.TypeStock.Health;
            medic.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
            Assert.Equal(1000f, Life(player).health);

            // Networked, the pack heals through its RPC once and is gone too.
            Host.Add<PhotonView>(player.gameObject);
            Life(player).Takedamage(400);
            medic = new GameObject("medic", typeof(Restocker)).GetComponent<Restocker>();
            medic.TypeOfRestalk = Restocker.TypeStock.Health;
            medic.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
            Assert.Equal(1000f, Life(player).health);
            Assert.False(medic.gameObject.activeSelf);
        }

        [Fact]
        public void ItemsUsedInPlayReachThePlayer()
        {
            var player = Player();
            Host.Build<InventorySystem>();
            Host.Frame();
            Press("NextWeapon");
            Host.Frame(); // the weapon shown starts before its first Update
            var info = Weapons(player).CurrentWeapon.weaponInfo;
            // Using 30 pistol rounds from the inventory adds them to the 12 loaded, giving 42.
            InventorySystem.Instance.OnInventoryItemUse(InventoryType.Pistol, 30);
            Assert.Equal(42, info.AmmoLeft);

            var grenades = Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Grenade);
            // The button shows the stored count, 05, not 5 minus the 2 used.
            grenades.amount = 5;
            InventorySystem.Instance.OnInventoryItemUse(InventoryType.Grenade, 2);
            Assert.Equal("05", F<Button>(player.GetComponent<ThrowGrenade>(), "throwButton").GetComponentInChildren<Text>().text);

            var stamina = F<object>(player, "stamina");
            // A 20-point drink raises stamina from 40 to 60.
            Set(stamina, "current", 40f);
            InventorySystem.Instance.OnInventoryItemUse(InventoryType.Drinks, 20);
            Assert.Equal(60f, F<float>(stamina, "current"));

            Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Health).amount = 7;
            InventorySystem.Instance.OnInventoryItemUse(InventoryType.Health, 1);
            // As with grenades, the pack button shows the stored count of 7.
            Assert.Equal("07", F<Button>(player, "HealthPackButton").GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void EnemiesPatrolSeeFireAndFallAsRagdolls()
        {
            var player = Player();
            // The enemy starts at z 20 with waypoints at (0,0,30) and (10,0,30). After a second it
            // moves faster than 3, and within five seconds it heads for the second waypoint.
            var enemy = Enemy(new Vector3(0, 0, 20), new Vector3(0, 0, 30), new Vector3(10, 0, 30));
            var model = Anim(enemy.Player.transform);
            Host.Run(1f);
            Assert.True(model.GetFloat("Speed") > 3f);
            Assert.True(Host.RunUntil(() => enemy.waypoint == enemy.waypointParent.GetChild(1), 5f));

            var sight = enemy.GetComponentInChildren<AISight>();
            // The waypoint is cleared first, so only the sight can set it. Once the player is
            // seen, the brain targets the player, aims, fires and hurts them.
            enemy.waypoint = null;
            sight.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Host.Run(2f);
            Assert.Equal(player.transform, enemy.Target);
            Assert.Equal(player.transform, enemy.waypoint);
            Assert.True(model.GetBool("Aim"));
            Assert.True(model.GetBool("Fire"));
            Assert.True(Life(player).health < 1000f);
            // The player gets away: the patrol takes over from the player's position.
            sight.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
            Assert.Equal(enemy.waypointParent, enemy.waypoint.parent);

            var bar = F<Transform>(enemy.GetComponent<AIGUI>(), "HeadGUI");
            // After four seconds the head bar is hidden. A 30-point hit shows it again.
            Host.Run(4f);
            Assert.False(bar.gameObject.activeSelf);
            Life(enemy).Takedamage(30);
            Host.Frame();
            Assert.True(bar.gameObject.activeSelf);
            // 100 more damage kills the enemy. The model's Animator turns off, the bone's
            // Rigidbody is no longer kinematic, and Fire is cleared.
            Life(enemy).Takedamage(100);
            Host.Frame();
            Assert.False(model.enabled);
            Assert.False(model.GetComponentInChildren<Rigidbody>().isKinematic);
            Assert.False(model.GetBool("Fire"));
        }

        [Fact]
        public void TheOfflineNetworkPlayerKeepsItsControls_SyncsAStream_SwitchesWeaponsAsOffline()
        {
            var player = Player();
            var p = player.gameObject;
            Host.Add<PhotonView>(p);
            // Added to an offline player, the network control turns the disabled cover script back
            // on within one frame.
            var net = p.AddComponent<PlayerNetworkControl>();
            net.AS_Scripts = p.GetComponent<AnimStates>();
            player.GetComponent<CoverSystemControl>().enabled = false;
            Host.Frame();
            Assert.True(player.GetComponent<CoverSystemControl>().enabled);
            Press("NextWeapon");
            Assert.Equal(1, Weapons(player).WeaponIndex);

            // The serialize method is private, so it is called by reflection. It writes one stream
            // and reads it back into a copy, showing that slot 1 and the fire permission make the
            // round trip.
            var send = new PhotonStream(true, null);
            var serialize = typeof(PlayerNetworkControl).GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.NonPublic);
            serialize.Invoke(net, new object[] { send, default(PhotonMessageInfo) });
            var copy = Object.Instantiate(p).GetComponent<PlayerNetworkControl>();
            serialize.Invoke(copy, new object[] { new PhotonStream(false, send.ToArray()), default(PhotonMessageInfo) });
            Assert.Equal(1, F<int>(copy, "slot"));
            Assert.True(F<bool>(copy, "SycAllowFire"));
            Object.Destroy(copy.gameObject);

            // Over the RPC, switching lands where the offline path does.
            var weapons = Weapons(player);
            // A third weapon makes the cycle wrap: 1 to 2, then 0, then 1.
            F<List<WeaponDetail>>(weapons, "weapons").Add(Host.Add<WeaponDetail>(Child(p.transform, "AK47", Vector3.zero)));
            var seen = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                Press("NextWeapon");
                seen.Add(weapons.WeaponIndex);
            }
            Assert.Equal(new[] { 2, 0, 1 }, seen);
            // A scroll-down is faked through Input's private static Axes table for one frame. It
            // steps back from 1 to 0, and clearing the table stops the next frames from seeing it.
            var axes = (Dictionary<string, float>)typeof(Input).GetField("Axes", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            axes["Mouse ScrollWheel"] = -1;
            Host.Frame();
            axes.Clear();
            Assert.Equal(0, weapons.WeaponIndex);
            // From the pistol, Melee returns to slot 0.
            Press("NextWeapon");
            CrossPlatformInputManager.SetButtonDown("Melee");
            Host.Frame();
            CrossPlatformInputManager.SetButtonUp("Melee");
            Assert.Equal(0, weapons.WeaponIndex);
        }

        [Fact]
        public void IkAndDragBehavioursFollowTheirInputs()
        {
            var player = Player();
            var rig = GameController.Instance.mainCamera.transform;
            var pad = Host.Build<UI_Aim>();
            // A 100-pixel drag turns the rig 10 degrees, i.e. 0.1 per pixel. Ending the drag keeps
            // that angle, and the rig stays on the player.
            pad.OnBeginDrag(new PointerEventData(null) { delta = new Vector2(100, 0) });
            Host.Frame();
            Assert.Equal(10f, rig.eulerAngles.y, 1);
            pad.OnEndDrag(new PointerEventData(null) { delta = Vector2.zero });
            Host.Frame();
            Host.Frame();
            Assert.Equal(10f, rig.eulerAngles.y, 1);
            Assert.Equal(player.transform.position, rig.position);

            var ik = Host.Build<IKControl>();
            // With IK on, the right hand is placed on the grip at (1,2,3) at full weight.
            ik.ikActive = true;
            ik.rightHandObj = Child(null, "grip", new Vector3(1, 2, 3)).transform;
            Host.Frame();
            ik.SendMessage("OnAnimatorIK", 0);
            Assert.Equal(new Vector3(1, 2, 3), ik.GetComponent<Animator>().GetIKPosition(AvatarIKGoal.RightHand));
            Assert.Equal(1f, ik.GetComponent<Animator>().GetIKPositionWeight(AvatarIKGoal.RightHand));

            var turntable = Host.Build<UIBaseRotation>();
            Set(turntable, "direction", Vector3.up);
            Host.Frame();
            // With direction up, a 30-pixel drag turns the rotation object 1 degree about y.
            turntable.OnBeginDrag(new PointerEventData(null) { delta = new Vector2(30, 0) });
            Host.Frame();
            Assert.Equal(1f, F<GameObject>(turntable, "rotationObject").transform.localEulerAngles.y, 1);

            var arms = Host.Build<Belderix.Inventory.WeaponIK>();
            // The lower left arm bone takes the given local angle, 30 about z.
            Set(arms, "leftLowerArm", new Vector3(0, 0, 30));
            Host.Frame();
            Assert.Equal(30f, F<Animator>(arms, "anim").GetBoneTransform(HumanBodyBones.LeftLowerArm).localEulerAngles.z, 1);

            var hand = Host.Build<IKScript>();
            // The left-hand IK weight follows the animator's LHandWeight float.
            Host.Add<Animator>(hand.gameObject).SetFloat("LHandWeight", 0.5f);
            Host.Frame();
            hand.SendMessage("OnAnimatorIK", 0);
            Assert.Equal(0.5f, hand.animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        }

        // ---------------------------------------------------------------- rules

        [Fact]
        public void DamageLowersHealthOnTheHudAndKillsOnce()
        {
            var player = Player();
            var health = Life(player);
            var hud = F<Text>(F<ProgressUI>(player.GetComponent<UIControl>(), "healthUI"), "count");
            // While invincible, damage is ignored. Afterwards, 600 damage leaves 400, shown as 40.
            health.Invincible = true;
            health.Takedamage(500);
            Assert.Equal(1000f, health.health);
            health.Invincible = false;
            health.Takedamage(new CharacterDB.Damage { value = 600 });
            Assert.Equal("40", hud.text);

            // 500 more clamps health at 0 rather than going below. It kills the player and fires
            // Die once; a later hit does not fire it again, and forward input no longer moves the
            // dead player.
            health.Takedamage(500);
            Assert.False(health.alive);
            Assert.Equal(0f, health.health);
            Assert.True(Anim(player).GetBool("Die"));
            Anim(player).ResetTrigger("Die");
            health.Takedamage(100);
            Assert.False(Anim(player).GetBool("Die"));
            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(0.5f);
            Assert.Equal(0f, Anim(player).GetFloat("SPD"));

            // Respawn restores full health and 100 on the HUD, and healing 50 on top stays capped
            // at 1000.
            health.Respawn();
            Assert.True(health.alive);
            Assert.Equal("100", hud.text);
            health.UpdateHealth(50);
            Assert.Equal(1000f, health.health);
        }

        [Fact]
        public void AWeaponFiresAtItsRateAlongTheAimAndReloadsFromItsClips()
        {
            var player = Player();
            Host.Raycasts = true;
            var target = Enemy(new Vector3(0, 0, 10));
            // The target is scaled large and placed 10 ahead so the raycast shots hit it.
            target.transform.localScale = new Vector3(4, 20, 1);
            Press("NextWeapon");
            Host.Frame(); // the weapon shown starts before its first Update
            var info = Weapons(player).CurrentWeapon.weaponInfo;
            Assert.Equal(0.7f, info.fireRate, 3);

            // With a 0.7 s rate, two seconds of holding fire gives three shots: the magazine goes
            // from 12 to 9, and three hits of 20 leave the target at 40.
            CrossPlatformInputManager.SetButtonDown("Fire1");
            Host.Run(2f);
            Assert.Equal(9, info.AmmoLeft);
            Assert.Equal(40f, Life(target).health);

            // Firing the last round starts a reload. After 2.6 s the magazine is back to 12 with 2
            // clips shown, and that shot brought the target to 20.
            info.AmmoLeft = 1;
            Host.RunUntil(() => info.AmmoLeft == 0, 1f);
            CrossPlatformInputManager.SetButtonUp("Fire1");
            Assert.True(Anim(player).GetBool("Reload"));
            Host.Run(2.6f);
            Assert.Equal(12, info.AmmoLeft);
            Assert.Equal("2", Screen(player, "Magazine"));
            Assert.Equal(20f, Life(target).health);

            // With no rounds or clips left, holding fire neither reloads nor shoots.
            info.AmmoLeft = 0;
            info.megazine = 0;
            Anim(player).ResetTrigger("Reload");
            CrossPlatformInputManager.SetButtonDown("Fire1");
            Host.Run(3f);
            Assert.Equal(0, info.AmmoLeft);
            Assert.False(Anim(player).GetBool("Reload"));
            Assert.Equal(20f, Life(target).health);
        }

        [Fact]
        public void AnEmptyStaminaBarPausesTheControlsAndOffersDrinksUntilItRefills()
        {
            var player = Player();
            Host.Add<Animator>(F<InstantPurchaseItem>(Host.Build<InstantPurchase>(), "instantItem").gameObject);
            var stamina = F<object>(player, "stamina");
            // Stamina starts at 1 with auto refill on. Running empties it within 1.2 s, which
            // takes input away, stops the player and offers the Energy Drink.
            Set(stamina, "current", 1f);
            Set(stamina, "autoUpdate", true);
            CrossPlatformInputManager.SetAxis("Vertical", 1f);
            Host.Run(1.2f);
            Assert.False(player.AssignInput);
            Assert.Equal(0f, Anim(player).GetFloat("SPD"));
            Assert.Contains("Energy Drink", Host.Screen());

            // Input returns once stamina has refilled to at least 50, and running resumes at full
            // speed.
            Assert.True(Host.RunUntil(() => player.AssignInput, 2f));
            Assert.True(F<float>(stamina, "current") >= 50f);
            Host.Run(0.2f);
            Assert.Equal(1f, Anim(player).GetFloat("SPD"));
        }

        [Fact]
        public void AHealthPackIsSpentOnlyWhenAWholePackIsMissing()
        {
            var player = Player();
            var health = Life(player);
            var pack = F<Button>(player, "HealthPackButton");
            // At 751, only 249 is missing, less than a pack's 250, so the pack is refused and the
            // count stays 03. One more point makes 250 missing, and the pack fills to 1000.
            health.Takedamage(249);
            pack.onClick.Invoke();
            Assert.Equal(751f, health.health);
            Assert.Contains("Health Pack Greater than Consume Health", Host.Screen());
            Assert.Equal("03", pack.GetComponentInChildren<Text>().text);
            health.Takedamage(1);
            pack.onClick.Invoke();
            Assert.Equal(1000f, health.health);

            // With no packs left, the button opens the Health Pack purchase and pauses time.
            Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Health).amount = 0;
            player.ShowHealthPack();
            pack.onClick.Invoke();
            Assert.Equal("Health Pack", Text(GameController.Instance.cPurchase, "Name"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1000f, health.health);
        }
    }
}
