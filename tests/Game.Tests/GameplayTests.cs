/*
 * Drives the Gameplay scene through its mission modes and checks what the HUD, the saved counters,
 * the achievements and the log show afterwards. Scene builds the kept services and a
 * GameController. Helpers then attach the player, the waves, the characters and the battle parts,
 * and each scenario calls StartGame before running time with Host.Run or Host.RunUntil. Waves are
 * appended to MissionHandler's private list before StartGame, and touches are delivered by sending
 * OnTriggerEnter to a CollisionDetector. Scenarios that check two runs call NextRun, which closes
 * the scene so its objects tear down before the restart; Dispose does the same after every
 * scenario.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belderix;
using Belderix.Achievements;
using Belderix.BattleRoyal;
using Belderix.SkyDiver;
using Belderix.Bomb;
using Belderix.Enum;
using Belderix.GamePlay;
using Belderix.Inventory;
using Belderix.Mission;
using Belderix.Missions;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Wave = Belderix.Missions.MissionHandler.Wave;
using WaveType = Belderix.Missions.MissionHandler.WaveType;
using AI = Belderix.BattleRoyal.AI;
using Step = Belderix.GameTutorial.StepType;
using Input = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
using Ach = Belderix.Achievements.Type;

namespace Game.Tests
{
    // Issue 7: the Gameplay scene (GameController, GamePlayUI) and its mission modes.
    public class GameplayTests : GameTest, IDisposable
    {
        // ---- scene parts

        static bool Shown(object o, string field) => F<object>(o, field) is Component c ? c.gameObject.activeSelf : F<GameObject>(o, field).activeSelf;
        /// <summary>
        /// The HUD, the mission handler and the game data are all read from the current singletons,
        /// so they follow each new Scene.
        /// </summary>
        static GamePlayUI UI => GameController.Instance.gameplayUI;
        static MissionHandler Missions => GameController.Instance.missionHandler;
        static GameData Data => Generic.Instance.gameData;

        // The Gameplay scene: the kept services, the fader, the game controller with its HUD,
        // mission handler, battle and popups.
        static GameController Scene(GameType type = GameType.Mission, bool tutorialDone = true)
        {
            // The game type and the tutorial flag are written into GameData before GameController
            // is built, which is the last step.
            Host.Build<Generic>();
            Host.Build<AdsManager>();
            Host.Build<SoundController>();
            Host.Build<ScreenFader>();
            Data.gameType = type;
            Data.IsTutorialCompleted = tutorialDone;
            return Host.Build<GameController>();
        }

        static void Achievements() => Set(Host.Build<AchievementsManager>(), "fileName", "achievements.json");

        /// <summary>
        /// Returns the current count for one achievement type; First throws if that type is missing
        /// from the data.
        /// </summary>
        static int Achievement(Ach type) =>
            AchievementsManager.Instance.data.gameAchievements.First(a => a.type == type).values.current;

        // The player: its scripts on one object, with a body collider at chest height.
        static InputControl Player()
        {
            var p = GameController.Instance.mainPlayer;
            // The player is detached from its parent and hidden while its parts are added, so none
            // of them wakes before the whole set is present.
            p.transform.SetParent(null);
            p.tag = "Player";
            p.SetActive(false);
            Host.Add<Animator>(p);
            Host.Add<GlobalVars>(p);
            Host.Add<Health>(p);
            Host.Add<AnimStates>(p);
            Host.Add<WeaponControl>(p);
            Host.Add<CoverSystemControl>(p);
            var input = Host.Add<InputControl>(p);
            p.AddComponent<Collider>();
            Point("body", new Vector3(0, 1.2f, 0)).AddComponent<Collider>().transform.SetParent(p.transform);
            p.SetActive(true);
            // Standing still: moving and shooting are no part of these jobs.
            p.GetComponent<AnimStates>().enabled = false;
            p.GetComponent<WeaponControl>().enabled = false;
            input.enabled = false;
            return input;
        }

        static Transform Loose(Transform t, Vector3 position)
        {
            // Detaching first makes the position a world position instead of one relative to the
            // former parent.
            t.SetParent(null);
            t.position = position;
            return t;
        }

        static GameObject Point(string name, Vector3 position) => new GameObject(name) { transform = { position = position } };

        static Wave AddWave(WaveType type, int enemies, GameObject enemy = null)
        {
            // Each wave gets its indicator mark at (0,0,30) and its own waypoint parent at the
            // origin.
            var wave = new Wave { currentType = type, waveEnemies = new List<Transform>(), indicatorPoint = Point("mark", new Vector3(0, 0, 30)).transform, wayPointParent = Point("way", Vector3.zero).transform, enemyPrefab = enemy };
            // Only a Simple wave without a given prefab gets the default Enemy prefab with Health
            // and Animator. Other wave types keep the object passed as enemy, which may be null.
            if (type == WaveType.Simple && enemy == null)
            {
                wave.enemyPrefab = Host.Prefab<TDKAI_Brain>("Enemy").gameObject;
                Host.Add<Health>(wave.enemyPrefab);
                Host.Add<Animator>(wave.enemyPrefab);
            }
            // Spawn points line up 3 apart on x at z 20, each with a waypoint 5 further on at z
            // 25. For 2 enemies, the spawns are at x 0 and x 3. A count of 0 adds none, for waves
            // whose target the caller places.
            for (int i = 0; i < enemies; i++)
            {
                wave.waveEnemies.Add(Point("spawn", new Vector3(i * 3, 0, 20)).transform);
                Point("waypoint", new Vector3(i * 3, 0, 25)).transform.SetParent(wave.wayPointParent);
            }
            // Waves must be appended before StartGame, and the order of these calls is the order
            // in which the waves run.
            F<List<Wave>>(Missions, "waves").Add(wave);
            return wave;
        }

        /// <summary>
        /// Only living enemies are counted, so bodies left in the world are ignored.
        /// </summary>
        static TDKAI_Brain[] Enemies => Object.FindObjectsOfType<TDKAI_Brain>().Where(e => e.GetComponent<Health>().alive).ToArray();

        static void KillEnemies()
        {
            // Each living enemy takes 10000 damage. The frame then lets the mission handler react
            // to the kills before anything is read.
            foreach (var e in Enemies) e.GetComponent<Health>().Takedamage(10000);
            Host.Frame();
        }

        // What the player's trigger collider reports on touching an object.
        static Collider Touch(GameObject target, int layer)
        {
            // The layer decides how the detector treats the touch. The scenarios use 11 for
            // pickups, keys and bomb points, 2 for the rescue vehicle's door, and 20 for a
            // hostage.
            target.layer = layer;
            var col = target.GetComponent<Collider>() ?? target.AddComponent<Collider>();
            (Object.FindObjectOfType<CollisionDetector>() ?? Host.Build<CollisionDetector>()).SendMessage("OnTriggerEnter", col);
            return col;
        }

        void NextRun()
        {
            // Closing the scene first gives its objects their OnDisable and OnDestroy calls before
            // Restart empties the world.
            Dispose();
            Restart();
        }

        static PlantedBombBehaviour EnemyBomb()
        {
            // The bomb stays hidden until its defuse wave shows it. As an enemy bomb with a radius
            // of 5 and a mask covering every layer, its blast reaches anything within 5, such as a
            // player standing 2.5 away.
            var bomb = Host.Build<PlantedBombBehaviour>();
            bomb.gameObject.SetActive(false);
            Set(bomb, "IsEnemyBomb", true);
            Set(bomb, "hitRadius", 5f);
            Set(bomb, "hitMask", (LayerMask)~0);
            return bomb;
        }

        // The scene is unloaded when the program ends, so its objects get OnDisable/OnDestroy.
        public void Dispose() => Host.LoadScene("Closed");

        // ---- jobs

        [Fact]
        public void MissionStart_IntroFliesFades_ShowsMission_StartTapBegins()
        {
            var gc = Scene();
            AddWave(WaveType.Simple, 2);
            var intro = Host.Build<StartCamera>();
            // The end point at z 20 sets where the intro flight stops.
            F<Transform>(intro, "endPoint").position = new Vector3(0, 0, 20);
            var message = F<StartMessage>(intro, "startMessage");
            Host.Frame();

            var demo = F<GameObject>(intro, "demoCamera").transform;
            Assert.True(demo.gameObject.activeSelf);
            // Two seconds in, the intro camera is partway along, strictly between its start and
            // its end point.
            Host.Run(2);
            Assert.InRange(demo.position.z, 1f, 19f);

            // Once the flight ends, the start message shows the selected mission's title and
            // detail, and the demo camera is off.
            Assert.True(Host.RunUntil(() => Text(message, "title") == "Training", 20));
            Assert.Equal(Data.SelectedMission.Detail, Text(message, "detail"));
            Assert.False(demo.gameObject.activeSelf);

            // Starting shows the player HUD, hides the message, shows kills over total for the
            // wave's 2 enemies, and counts one played mission in PlayerPrefs.
            message.StartMission();
            Host.Run(1);
            Assert.True(Shown(UI, "playerUI"));
            Assert.False(message.gameObject.activeSelf);
            Assert.Equal("00/02", Text(UI, "enemyKillText"));
            Assert.Equal(1, PlayerPrefs.GetInt("MissionsPlayed"));
        }

        [Fact]
        public void Waves_KillsStartNextWave_RescueVehicleCompletes_NextMissionStaysUnlocked()
        {
            var gc = Scene();
            Achievements();
            Player();
            AddWave(WaveType.Simple, 2);
            var second = AddWave(WaveType.Simple, 1);
            var vehicle = F<MissionRescueVehicle>(Missions, "rescueVehicle");
            // The vehicle gets navigation parts and stays hidden until the waves are done.
            vehicle.gameObject.AddComponent<NavMeshAgent>();
            vehicle.gameObject.AddComponent<NavMeshObstacle>();
            vehicle.gameObject.SetActive(false);
            F<Transform>(Missions, "vehicleStartPoint").position = new Vector3(40, 0, 0);
            F<Transform>(Missions, "vehicleCompletePoint").position = new Vector3(5, 0, 0);
            var indicator = F<GameObject>(Missions, "indicator");
            var marker = Host.Add<Indicator>(indicator);
            gc.StartGame();
            Host.Frame();
            // The indicator stays hidden while the first wave is being fought.
            Assert.False(indicator.activeSelf);

            KillEnemies();
            // Killing the first wave makes 2 of 3 total kills. The second wave then starts with
            // its one enemy, and the indicator points at that wave's mark.
            Assert.Equal("02/03", Text(UI, "enemyKillText"));
            Assert.Single(Enemies);
            Assert.Equal("move to target point", Text(UI, "messageText"));
            Assert.True(indicator.activeSelf);
            Assert.Equal(second.indicatorPoint.position, indicator.transform.position);
            Host.Run(0.1f);
            // The player stands at the origin and the mark is at z 30, so the marker reads 30 m.
            Assert.Equal("30 m", F<TextMesh>(marker, "distanceText").text);

            KillEnemies();
            // With the last wave cleared, the mission says Well Done, and within 5 s the rescue
            // vehicle shows its indicator point. The game still goes on until the vehicle is
            // reached.
            Assert.Equal("Well Done ", Text(UI, "messageTitle"));
            Assert.True(Host.RunUntil(() => F<GameObject>(vehicle, "indicatorPoint").activeSelf, 5));
            Assert.False(gc.IsGameEnd);

            var door = new GameObject("door");
            door.transform.SetParent(vehicle.transform, false);
            // Touching a child of the vehicle on layer 2 completes the mission. Mission 2 is
            // unlocked, and the 3 kills are saved and counted in both achievements.
            Touch(door, 2);
            Assert.True(gc.IsGameEnd);
            Assert.Equal(2, Data.UnlockedMission);
            Assert.Equal(3, PlayerPrefs.GetInt("EnemyKills"));
            Assert.Equal(3, Achievement(Ach.EnemyKill));
            Assert.Equal(1, Achievement(Ach.MissionCompleted));

            // After a restart, the unlocked mission is loaded from storage.
            NextRun();
            Host.Build<Generic>();
            Assert.Equal(2, Data.UnlockedMission);
        }

        [Fact]
        public void BombPlant_ButtonAtPoint_HoldPlants_WaveMovesOn()
        {
            var gc = Scene();
            var controller = Host.Build<BombPlantingController>();
            var planting = F<BombPlantingUI>(controller, "plantingUI");
            var point = Host.Build<BombPlantingPoint>();
            point.transform.position = new Vector3(0, 0, 10);
            point.gameObject.SetActive(false);
            // The planting point is this wave's object. The Simple wave after it begins once the
            // bomb is planted.
            AddWave(WaveType.BombPlant, 0, point.gameObject);
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            Host.Frame();
            // The plant wave shows its point with an off-screen indicator, names itself in the
            // game box, and starts a 60 s timer.
            Assert.True(point.gameObject.activeSelf);
            Assert.True(gc.offScreenIndicator.HasIndicator(point.transform));
            Assert.Equal("Bomb Plant", Text(gc.gameBox, "topBarText"));
            Assert.Equal("01:00", Text(UI, "timerText"));

            // Touching the point on layer 11 offers the plant button.
            Touch(point.gameObject, 11);
            Assert.True(Shown(planting, "plantButton"));
            planting.OnPlantingButtonClick(true);
            Host.Run(2);
            // Holding for 2 s fills about 0.4 of the bar, which matches a 5 s hold. Releasing
            // resets progress to 0 %, and no bomb appears even after 5 more seconds.
            Assert.InRange(F<Image>(planting, "filler").fillAmount, 0.35f, 0.45f);
            planting.OnPlantingButtonClick(false);
            Assert.Equal("00 %", Text(planting, "percentage"));
            Host.Run(5);
            Assert.Empty(Object.FindObjectsOfType<PlantedBombBehaviour>());

            // An unbroken 5.1 s hold plants the bomb, hides the point and its indicator, stops the
            // timer, and spawns the next wave's enemy.
            planting.OnPlantingButtonClick(true);
            Host.Run(5.1f);
            var bomb = Object.FindObjectsOfType<PlantedBombBehaviour>().Single();
            Assert.True(bomb.isPlanted);
            Assert.False(point.gameObject.activeSelf);
            Assert.False(gc.offScreenIndicator.HasIndicator(point.transform));
            Assert.Single(Enemies);
            Assert.False(Shown(UI, "timerText"));

            // The player's own bomb goes off later; that is what it was planted for.
            Host.Run(11);
            Assert.False(bomb.gameObject.activeSelf);
            Assert.False(gc.IsGameEnd);
        }

        [Fact]
        public void EnemyBomb_CountsDown_DefuseMovesOn_BlastDamagesAndFails()
        {
            var gc = Scene();
            var controller = Host.Build<BombPlantingController>();
            var bomb = EnemyBomb();
            AddWave(WaveType.BombDefuse, 0, bomb.gameObject);
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            Host.Run(1);
            // One second in, the timer reads 00:14, so the defuse countdown is 15 s.
            Assert.Equal("00:14", Text(UI, "timerText"));
            Assert.Equal("Defuse Enemy Bomb", Text(gc.gameBox, "topBarText"));

            Touch(bomb.gameObject, 11);
            var planting = F<BombPlantingUI>(controller, "plantingUI");
            Assert.True(Shown(planting, "plantButton"));
            // Defusing takes the same 5 s hold as planting. After it, the next wave begins and the
            // countdown no longer ends the game.
            planting.OnPlantingButtonClick(true);
            Host.Run(5.1f);
            Assert.True(bomb.isDefuse);
            Assert.Single(Enemies);
            Host.Run(10);
            Assert.False(gc.IsGameEnd);

            NextRun();
            gc = Scene();
            Host.Build<BombPlantingController>();
            var player = Player().GetComponent<Health>();
            // In the second run nobody defuses. The player stands 2.5 from the bomb, inside its
            // radius of 5.
            player.transform.position = new Vector3(2.5f, 0, 0);
            bomb = EnemyBomb();
            AddWave(WaveType.BombDefuse, 0, bomb.gameObject);
            gc.StartGame();
            // At 14.5 s the game is still on. By 15.5 s the bomb has gone off, taking 100 of the
            // player's 1000 health and failing the mission.
            Host.Run(14.5f);
            Assert.False(gc.IsGameEnd);
            Host.Run(1);
            Assert.False(bomb.gameObject.activeSelf);
            Assert.Equal(900, player.health);
            Assert.True(gc.IsGameEnd);
            Assert.True(Shown(UI, "missionFailedUI"));
        }

        static T Character<T>(Vector3 position, params System.Type[] parts) where T : Component
        {
            // The object is built inactive with the listed parts, and T is added while it is still
            // inactive, so nothing wakes until the caller activates it after setup.
            var go = new GameObject(typeof(T).Name);
            go.transform.position = position;
            go.SetActive(false);
            foreach (var part in parts) go.AddComponent(part);
            return Host.Add<T>(go);
        }

        [Fact]
        public void Hostage_RescueCompletes_TimeOutFails()
        {
            HostageRescue Hostage()
            {
                var h = Character<HostageRescue>(Vector3.zero, typeof(Animator), typeof(NavMeshAgent));
                // With a 10 s rescue time, the timer reads 00:07 after 3 s.
                Set(h, "rescueTime", 10f);
                h.gameObject.SetActive(true);
                return h;
            }
            var gc = Scene();
            var hostage = Hostage();
            Host.Run(3);
            Assert.Equal("00:07", Text(UI, "timerText"));

            // Touching the hostage on layer 20 rescues it and completes the mission at once.
            Touch(hostage.gameObject, 20);
            Assert.Equal("Rescue", Text(UI, "messageTitle"));
            Assert.True(gc.IsGameEnd);
            Assert.True(Shown(UI, "gameEndUI"));

            NextRun();
            gc = Scene();
            Hostage();
            // Left untouched, the mission is still on at 9.5 s and has failed by 10.5 s.
            Host.Run(9.5f);
            Assert.False(gc.IsGameEnd);
            Host.Run(1);
            Assert.True(Shown(UI, "missionFailedUI"));
        }

        static EnemyEscape Escaping()
        {
            // The helicopter waits at (20,0,0), at the end of the walk route, with its target
            // detached at (20,10,30).
            var heli = Character<HelicopterRemoter>(new Vector3(20, 0, 0), typeof(Animator), typeof(ObjectHealth), typeof(Rigidbody));
            Loose(F<Transform>(heli, "target"), new Vector3(20, 10, 30));
            heli.gameObject.SetActive(true);
            var target = Character<EnemyEscape>(Vector3.zero, typeof(Animator), typeof(NavMeshAgent), typeof(ObjectHealth));
            // Two routes: run to cover at z 4 and wait there 1 s, then walk to the helicopter's
            // position.
            F<List<EnemyEscape.Route>>(target, "routes").AddRange(new[]
            {
                new EnemyEscape.Route { target = Point("cover", new Vector3(0, 0, 4)).transform, movementType = EnemyEscape.MovementType.Run, waitType = EnemyEscape.WaitType.Cover, time = 1 },
                new EnemyEscape.Route { target = Point("pad", new Vector3(20, 0, 0)).transform, movementType = EnemyEscape.MovementType.Walk, time = 0.5f },
            });
            // The helicopter that came with the target is destroyed, and the one built here is put
            // into its field.
            Object.DestroyImmediate(F<HelicopterRemoter>(target, "helicopter").gameObject);
            Set(target, "helicopter", heli);
            target.gameObject.SetActive(true);
            return target;
        }

        [Fact]
        public void Escape_FollowsRoutes_HelicopterEscapeFails_KillCompletes()
        {
            var gc = Scene();
            var target = Escaping();
            var heli = F<HelicopterRemoter>(target, "helicopter");
            var anim = target.GetComponent<Animator>();
            // Reaching cover sets the Cover flag with the target about 4 along z. Walking on sets
            // Horizontal to 1.
            Assert.True(Host.RunUntil(() => anim.GetBool("Cover"), 5));
            Assert.InRange(target.transform.position.z, 3.8f, 4f);
            Assert.True(Host.RunUntil(() => anim.GetFloat("Horizontal") == 1, 3));

            // Boarding makes the target the pilot and hides it. The helicopter then ends at its
            // target point, and the mission fails.
            Assert.True(Host.RunUntil(() => heli.pilot == target.gameObject, 15));
            Assert.False(target.gameObject.activeSelf);
            Assert.True(Host.RunUntil(() => gc.IsGameEnd, 20));
            Assert.True(Shown(UI, "missionFailedUI"));
            Assert.Equal(new Vector3(20, 10, 30), heli.transform.position);

            NextRun();
            gc = Scene();
            var health = Escaping().GetComponent<ObjectHealth>();
            Host.Frame();
            // In the second run, the first 500 damage does not end the game. Once godMode reads
            // false, a second 500 kills the target and completes the mission.
            health.TakeDamage(new Damage { value = 500, weapon = InventoryType.AWP });
            Assert.False(gc.IsGameEnd);
            Assert.True(Host.RunUntil(() => !F<bool>(health, "godMode"), 10));
            health.TakeDamage(new Damage { value = 500, weapon = InventoryType.AWP });
            Assert.True(gc.IsGameEnd);
            Assert.True(Shown(UI, "gameEndUI"));
        }

        [Fact]
        public void Friend_WalksToEachWavesRoute()
        {
            var gc = Scene();
            var friend = Character<PlayerFriend>(Vector3.zero, typeof(Animator), typeof(NavMeshAgent));
            F<List<PlayerFriend.Route>>(friend, "routes").AddRange(new[]
            {
                new PlayerFriend.Route { target = Point("first", new Vector3(0, 0, 6)).transform, waitType = PlayerFriend.WaitType.Cover },
                new PlayerFriend.Route { target = Point("second", new Vector3(6, 0, 6)).transform, movementType = PlayerFriend.MovementType.Run },
                new PlayerFriend.Route { target = Point("third", new Vector3(6, 0, 12)).transform },
            });
            friend.gameObject.SetActive(true);
            AddWave(WaveType.Simple, 1);
            AddWave(WaveType.Simple, 1);
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            // When the game starts, the first route takes the friend into cover at (0,0,6).
            Assert.True(Host.RunUntil(() => friend.GetComponent<Animator>().GetBool("Cover"), 5));
            Assert.InRange(Vector3.Distance(friend.transform.position, new Vector3(0, 0, 6)), 0f, 0.2f);

            // Each cleared wave sends the friend along its next route. A Run route sets Horizontal
            // to 2, and the friend arrives at (6,0,6).
            KillEnemies();
            Host.Run(0.5f);
            Assert.Equal(2f, friend.GetComponent<Animator>().GetFloat("Horizontal"));
            Assert.True(Host.RunUntil(() => Vector3.Distance(friend.transform.position, new Vector3(6, 0, 6)) < 0.2f, 5));

            // A dead friend stays where it fell when the next wave starts.
            friend.TakeDamage(100);
            // The third wave then starts, but the friend must stay within 0.2 of (6,0,6).
            KillEnemies();
            Host.Run(1);
            Assert.InRange(Vector3.Distance(friend.transform.position, new Vector3(6, 0, 6)), 0f, 0.2f);
        }

        [Fact]
        public void StaticSniper_Alerted_CountsDownFires_DiesCountingAKill()
        {
            var gc = Scene();
            var player = Player();
            var health = player.GetComponent<Health>();
            Host.Raycasts = true;
            var alert = Character<StaticEnemyAlert>(new Vector3(0, 0, 30), typeof(SphereCollider));
            var sniper = F<StaticEnemy>(alert, "enemy");
            // A hit mask covering every layer lets the sniper's shots reach the player.
            Set(sniper, "hitLayer", (LayerMask)~0);
            sniper.gameObject.AddComponent<Animator>();
            var body = sniper.gameObject.AddComponent<ObjectHealth>();
            // The alert trigger itself is the Sniper wave's enemy entry.
            AddWave(WaveType.Sniper, 0).waveEnemies.Add(alert.transform);
            gc.StartGame();
            Host.Frame();
            Assert.Equal("Sniper", Text(UI, "messageTitle"));

            // The player entering the alert trigger alerts the sniper and starts its countdown.
            // After 2 s the timer reads 00:04, and no damage has been taken yet.
            alert.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Assert.True(sniper.IsAlert);
            Host.Run(2);
            Assert.Equal("00:04", Text(UI, "timerText"));
            Assert.Equal(1000, health.health);
            // The first shot lands by 5.2 s for 100 of the player's 1000 health, and the next one
            // within another second.
            Host.Run(3.2f);
            Assert.Equal(900, health.health);
            Host.Run(1);
            Assert.Equal(800, health.health);

            // 100 AWP damage kills the sniper, stops the timer, and records 01/01.
            body.TakeDamage(new Damage { value = 100, weapon = InventoryType.AWP });
            Assert.False(Shown(UI, "timerText"));
            Assert.Equal("01/01", Text(UI, "enemyKillText"));
        }

        [Fact]
        public void Rocket_FliesForward_DamagesHealthItReaches()
        {
            Scene();
            var player = Player().GetComponent<Health>();
            var rocket = Host.Build<StaticEnemyBullet>();
            rocket.damage = 250;
            // The rocket is aimed down z. Half a second later it is near z 10, roughly 20 per
            // second.
            rocket.transform.LookAt(new Vector3(0, 0, 10));
            Host.Run(0.5f);
            Assert.InRange(rocket.transform.position.z, 9f, 11f);
            // A collision with the player deals its 250 damage and destroys the rocket, so Unity's
            // bool check on the rocket is false.
            rocket.SendMessage("OnCollisionEnter", new Collision(player.gameObject));
            Host.Frame();
            Assert.Equal(750, player.health);
            Assert.False(rocket);
        }

        [Fact]
        public void Pause_FreezesTime_ResumeRestoresAndSetsSensitivity_ReplayLoads()
        {
            var gc = Scene();
            // A CameraRig on the main camera is what receives the sensitivity on resume.
            var rig = Host.Add<CameraRig>(gc.mainCamera);
            UI.ActiveUI(GamePlayUI.Type.Player);
            var paused = F<Paused>(UI, "pausedUI");
            // Pausing shows the panel and stops time; the time scale is still 0 after half a
            // second.
            F<Button>(UI, "pauseButton").onClick.Invoke();
            Assert.True(paused.gameObject.activeSelf);
            Host.Run(0.5f);
            Assert.Equal(0, Time.timeScale);

            F<Slider>(paused, "sensitivitySlider").value = 0.8f;
            // Resuming restores time scale 1, shows the player HUD, and passes the slider's 0.8 to
            // the rig.
            paused.OnSensitivityValueChanged();
            F<Button>(paused, "resumeButton").onClick.Invoke();
            Assert.Equal(1, Time.timeScale);
            Assert.True(Shown(UI, "playerUI"));
            Assert.Equal(0.8f, F<float>(rig, "sensitivity"));

            F<Button>(UI, "pauseButton").onClick.Invoke();
            // Replay shows exactly one interstitial tagged ReplayButton and reloads Gameplay,
            // which destroys this controller.
            F<Button>(paused, "replayButton").onClick.Invoke();
            Assert.Single(Host.Log, "AdNetwork: interstitial ReplayButton");
            Host.Frame();
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
            Assert.False(gc);
        }

        [Fact]
        public void Death_ReviveCountdownFails_FailedPanelCountsUp_HomeLoads_VideoRevives()
        {
            var gc = Scene();
            var health = Player().GetComponent<Health>();
            // A Hostage wave with no enemies keeps the mission running while the player dies.
            AddWave(WaveType.Hostage, 0);
            gc.StartGame();
            Host.Run(3);
            // Lethal damage opens the revive panel. Its counter reads 9 after 1 s, so it counts
            // down from 10.
            health.Takedamage(5000);
            Host.Frame();
            var revive = F<GoingToDie>(UI, "goingToDieUI");
            Assert.True(revive.gameObject.activeSelf);
            Host.Run(1);
            Assert.Equal("9", Text(revive, "Timer"));
            // With no video ready the countdown runs on. At 9.5 s the game is not over, and by
            // 10.5 s the failed panel is shown.
            F<Button>(revive, "watchVideo").onClick.Invoke();
            Host.Run(8.5f);
            Assert.False(gc.IsGameEnd);
            Host.Run(1);
            var failed = F<MissionFailed>(UI, "missionFailedUI");
            Assert.True(failed.gameObject.activeSelf);
            // The failed panel counts its numbers up: 5 enemies, a 05:00 limit, and a completion
            // time of 13 to 16 s, made of the 3 s before death plus the countdown and the
            // counting.
            Assert.True(Host.RunUntil(() => Text(failed, "totalEnemies") == "05", 3));
            Host.Frame();
            Assert.Equal("05:00", Text(failed, "time"));
            Assert.Matches("^00:1[3-6]$", Text(failed, "completionTime"));
            // The home button loads the main menu.
            F<Button>(failed, "homeButton").onClick.Invoke();
            Host.Frame();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

            NextRun();
            gc = Scene();
            health = Player().GetComponent<Health>();
            // In the second run, a finished video revives the player at once and brings the HUD
            // back, and the game is still on 11 s later.
            AdNetwork.SetRewardedVideoAnswer(AdNetwork.VideoResult.Finished);
            health.Takedamage(5000);
            Host.Frame();
            F<Button>(F<GoingToDie>(UI, "goingToDieUI"), "watchVideo").onClick.Invoke();
            Host.Frame();
            Assert.True(health.alive);
            Assert.True(Shown(UI, "playerUI"));
            Host.Run(11);
            Assert.False(gc.IsGameEnd);
        }

        static GameTutorial Tutorial()
        {
            // Three steps, Zoom, Fire and Next, each with a marker object and a hint object, plus
            // one HUD object that the tutorial hides while it runs.
            var tutorial = Host.Build<GameTutorial>();
            foreach (var type in new[] { Step.Zoom, Step.Fire, Step.Next })
                F<List<GameTutorial.Step>>(tutorial, "steps").Add(new GameTutorial.Step { Object = Point(type + " step", Vector3.zero), hintObject = Point(type + " hint", Vector3.zero), type = type });
            F<List<GameObject>>(tutorial, "initialList").Add(Point("hud", Vector3.zero));
            return tutorial;
        }

        [Fact]
        public void Tutorial_StepsAdvanceOnOwnAction_CompletionStored_SkipEnds()
        {
            var gc = Scene(tutorialDone: false);
            var tutorial = Tutorial();
            var hud = F<List<GameObject>>(tutorial, "initialList")[0];
            AddWave(WaveType.Simple, 1);
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            Assert.False(hud.activeSelf);
            Assert.True(Shown(tutorial, "tutorialGroup"));
            // A step completes only through its own action. Reporting Fire while Zoom is current
            // changes nothing, and Zoom moves the tutorial on to Fire.
            gc.TutorialCompleted(Step.Fire);
            Assert.Equal(Step.Zoom, F<Step>(tutorial, "currentType"));
            tutorial.Zoom();
            Assert.Equal(Step.Fire, F<Step>(tutorial, "currentType"));

            // Clearing the wave advances the tutorial to Next and asks the player to move, but the
            // second wave waits for ReachedOnPoint.
            KillEnemies();
            Assert.Equal(Step.Next, F<Step>(tutorial, "currentType"));
            Assert.Equal("move to target point", Text(UI, "messageText"));
            Assert.Empty(Enemies);
            // Reaching the point finishes the tutorial, restores the HUD, and spawns the next
            // wave's enemy.
            Missions.ReachedOnPoint();
            Assert.True(gc.IsTutorialCompleted);
            Assert.False(Shown(tutorial, "tutorialGroup"));
            Assert.True(hud.activeSelf);
            Assert.Single(Enemies);

            NextRun();
            // Completion is stored, so the next run reports the tutorial as done even though Scene
            // passed false.
            Assert.True(Scene(tutorialDone: false).IsTutorialCompleted);

            NextRun();
            // Clearing PlayerPrefs forgets that completion, for a run with a single wave.
            PlayerPrefs.DeleteAll();
            gc = Scene(tutorialDone: false);
            Achievements();
            tutorial = Tutorial();
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            // The tutorial's last wave cleared: the mission ends, there is no point to move to.
            KillEnemies();
            Assert.Equal("Well Done ", Text(UI, "messageTitle"));
            // Skip ends the tutorial, marks it completed, and counts the Tutorial achievement
            // once.
            F<Button>(tutorial, "skipButton").onClick.Invoke();
            Assert.False(Shown(tutorial, "tutorialGroup"));
            Assert.True(gc.IsTutorialCompleted);
            Assert.Equal(1, Achievement(Ach.Tutorial));
        }

        /// <summary>
        /// A 1x1 sprite whose texture carries the given name.
        /// </summary>
        static Sprite Art(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero, 100);
        static string Name(AI bot) => Text(F<AIFlag>(bot, "flag"), "Name");
        /// <summary>
        /// With no attacker, enemy and info are left null, and the kill feed then names Player as
        /// the killer.
        /// </summary>
        static CharacterDB.Damage Shot(float value, InventoryType weapon, AI from = null) =>
            new CharacterDB.Damage { value = value, weapon = weapon, enemy = from, info = from ? F<CharacterDB.Info>(from, "info") : null };

        // The battle's parts: the player, two start slots, one backup location, three pooled bots.
        static Transform BattleSlots(GameController gc)
        {
            Player();
            Point("view", Vector3.zero).transform.SetParent(gc.mainCamera.transform);
            var db = Host.Build<CharacterDB>();
            F<List<Sprite>>(db, "flags").AddRange(new[] { Art("flag1"), Art("flag2") });
            var battle = F<BattleMission>(gc, "battleMission");
            var slots = F<GameObject>(battle, "enemy").transform;
            // The start slots at x 10 and x -10 take two of the three pooled characters, and the
            // backup location is at z 10.
            Point("slot1", new Vector3(10, 0, 0)).transform.SetParent(slots);
            Point("slot2", new Vector3(-10, 0, 0)).transform.SetParent(slots);
            Point("backup", new Vector3(0, 0, 10)).transform.SetParent(F<GameObject>(battle, "backupList").transform);
            for (int i = 0; i < 3; i++)
            {
                var bot = Host.Build<AI>();
                F<AIWeapon>(bot, "weapon").ivType = InventoryType.AK47;
                bot.transform.SetParent(F<GameObject>(battle, "backupEnemies").transform);
            }
            return slots;
        }

        [Fact]
        public void BattleButton_LoadsGameplayAsABattle_ALevelAfterItIsAMission()
        {
            // The menu's battle button loads Gameplay and sets the game type that Scene then
            // reuses.
            Menu().OnBattleRoyalButtonClick();
            Host.Frame();
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
            var gc = Scene(Data.gameType); // the type the menu set
            var slots = BattleSlots(gc);
            gc.StartGame();
            Host.Frame();
            // The alive count is the player plus the 2 slotted characters.
            Assert.Equal("3", Text(UI, "aliveText"));
            Assert.Equal(2, slots.GetComponentsInChildren<AI>().Length);
            Assert.EndsWith(" joined", Text(UI, "joinedText"));

            // Choosing a mission from the menu afterwards switches the type back to mission mode.
            Host.LoadScene("MainMenu");
            Host.Build<MainMenuController>();
            Host.Build<MissionSelection>().LoadGamePlay();
            Host.Frame();
            Assert.True(Scene(Data.gameType).IsMissionMode);
        }

        [Fact]
        public void Battle_BotsOwnNames_KillFeedWeaponIcon_Counts_LastKillWins()
        {
            var gc = Scene(GameType.BattleRoyal);
            var slots = BattleSlots(gc);
            // The AK47 icon is replaced so the kill feed's weapon image can be matched by
            // reference.
            var icon = Generic.Instance.ivDetail.getCurrentDetail(InventoryType.AK47).ivSprite = Art("ak47");
            gc.StartGame();
            Host.Frame();
            Assert.Equal("3", Text(UI, "aliveText"));
            var bots = slots.GetComponentsInChildren<AI>();
            Assert.Equal(2, bots.Length);
            // Each slotted character carries a different name, and the joined text names the first
            // one.
            Assert.NotEqual(Name(bots[0]), Name(bots[1]));
            Assert.Equal(Name(bots[0]) + " joined", Text(UI, "joinedText"));

            var first = Name(bots[0]);
            // A kill by the player adds one feed row naming Player and the victim with the AK47
            // icon. It sets killed to 1 and alive to 2, and leaves a pickup holding only the
            // victim's AK47.
            bots[0].TakeDamage(Shot(1000, InventoryType.AK47));
            pvpKilled[] Feed() => F<Transform>(UI, "killFeedList").GetComponentsInChildren<pvpKilled>();
            var row = Feed().Single();
            Assert.Equal("Player", Text(row, "killer"));
            Assert.Equal(first, Text(row, "killed"));
            Assert.Same(icon, F<Image>(row, "weapon").sprite);
            Assert.Equal("1", Text(UI, "killedText"));
            Assert.Equal("2", Text(UI, "aliveText"));
            Assert.Contains(Object.FindObjectsOfType<PickUpItem>(), p => F<List<InventoryType>>(p, "items").SequenceEqual(new[] { InventoryType.AK47 }));

            // With the dead character left out, two characters remain under the slots.
            bots = slots.GetComponentsInChildren<AI>().Where(b => b != bots[0]).ToArray();
            Assert.Equal(2, bots.Length);
            // One character killing another adds a feed row with the killer's name but leaves the
            // player's kill count at 1, and alive drops to 1.
            bots[1].TakeDamage(Shot(1000, InventoryType.M4, bots[0]));
            Assert.Equal(Name(bots[0]), Text(Feed().Last(), "killer"));
            Assert.Equal("1", Text(UI, "killedText"));
            Assert.Equal("1", Text(UI, "aliveText"));

            // Killing the last one brings alive to 0, shows the end screen, takes input away, and
            // logs a battle win.
            bots[0].TakeDamage(Shot(1000, InventoryType.AK47));
            Assert.Equal("0", Text(UI, "aliveText"));
            Assert.True(Shown(UI, "gameEndUI"));
            Assert.False(gc.inputControl.AssignInput);
            Assert.Contains("Analytics: battle royal Win", Host.Log);
        }

        [Fact]
        public void SkyDive_ForcedJump_SliderSetsFall_ParachuteSlows_LandingStartsGame()
        {
            var gc = Scene();
            AddWave(WaveType.Simple, 1);
            var dive = Host.Build<Belderix.SkyDiver.SkyDiver>();
            var plane = Host.Build<AirplaneController>();
            // The plane flies at height 100 from z -60 to z 0 at speed 20, so the pass takes 3 s.
            Loose(F<Transform>(plane, "startPoint"), new Vector3(0, 100, -60));
            Loose(F<Transform>(plane, "targetPoint"), new Vector3(0, 100, 0));
            Set(plane, "speed", 20f);
            for (int i = 0; i < 2; i++) Point("end", Vector3.zero).transform.SetParent(F<LineRenderer>(plane, "lineRenderer").transform);
            var ui = Host.Build<SkyDiverUI>();
            var screen = F<SkyDiverUI.UIElements>(ui, "uiElements");
            for (int i = 0; i < 3; i++) screen.inputControls.Add(Point("input" + i, Vector3.zero));
            // All dive controls start hidden, so the appearance of each one can be checked.
            foreach (var hidden in screen.inputControls.Concat(new[] { screen.jumpButton, screen.parachuteButton, screen.updownSlider, screen.perfectLanding })) hidden.SetActive(false);
            Host.Frame();
            var diver = F<Transform>(dive, "diver");
            // Starting a mission that has a SkyDiver shows the jump button first.
            gc.StartGame();
            Assert.True(screen.jumpButton.activeSelf);

            // Without a tap, the diver is made to jump within 5 s, at a z between -10 and -8, and
            // the parachute button appears.
            Assert.True(Host.RunUntil(() => diver.gameObject.activeSelf, 5));
            Assert.InRange(diver.position.z, -10f, -8f);
            Assert.True(screen.parachuteButton.activeSelf);
            // With the slider at 40, the diver falls about 40 in one second.
            screen.gravitySlider.value = 40;
            ui.OnSliderValueChange();
            float y = diver.position.y;
            Host.Run(1);
            Assert.InRange(y - diver.position.y, 38f, 42f);

            // After the parachute opens and 1.1 s pass, the steering controls show and the fall
            // slows to about 10 per second.
            ui.OnParachuteButtonClick();
            Host.Run(1.1f);
            Assert.True(screen.updownSlider.activeSelf);
            Assert.True(screen.inputControls[0].activeSelf);
            y = diver.position.y;
            Host.Run(1);
            Assert.InRange(y - diver.position.y, 9f, 11f);
            // Holding Vertical moves the diver forward until it passes z 0.
            Input.SetAxis("Vertical", 1);
            Host.RunUntil(() => diver.position.z > 0, 3);
            Input.SetAxis("Vertical", 0);
            // On landing, perfect landing is shown, analytics are logged, the player is at ground
            // height 0, the main camera is on, and the wave's one enemy spawns.
            Assert.True(Host.RunUntil(() => dive.IsLanded, 10));
            Assert.True(screen.perfectLanding.activeSelf);
            Assert.Contains("Analytics: SkyDiver / Ground / 0", Host.Log);
            Assert.Equal(0, gc.mainPlayer.transform.position.y, 3);
            Assert.True(gc.mainCamera.activeSelf);
            Assert.Single(Enemies);
        }

        // ---- rules

        [Fact]
        public void Waves_OnlyKillWavesRaiseThreshold_LastWaveEndsOnItsOwn()
        {
            var gc = Scene();
            AddWave(WaveType.Simple, 2);
            var rockets = Point("rpg", Vector3.zero);
            rockets.SetActive(false);
            AddWave(WaveType.RPG, 0).waveEnemies.Add(rockets.transform);
            AddWave(WaveType.Simple, 1);
            gc.StartGame();
            // Killing one of the first wave's two enemies does not yet start the RPG wave.
            Enemies[0].GetComponent<Health>().Takedamage(10000);
            Host.Frame();
            Assert.False(rockets.activeSelf);
            // Clearing the wave shows the RPG object and its Rocket title but spawns no enemies.
            // That wave ends only through EnemyKilled, which starts the last wave.
            KillEnemies();
            Assert.True(rockets.activeSelf);
            Assert.Equal("Rocket", Text(UI, "messageTitle"));
            Assert.Empty(Enemies);
            Missions.EnemyKilled();
            Assert.Single(Enemies);
            KillEnemies();
            // The count comes to 04/04: 2 from the first wave, 1 for the rockets, and 1 from the
            // last wave.
            Assert.Equal("04/04", Text(UI, "enemyKillText"));
            // After the last wave, the game ends on its own between 5.5 and 6.5 s, with 4 kills
            // saved.
            Host.Run(5.5f);
            Assert.False(gc.IsGameEnd);
            Host.Run(1);
            Assert.True(gc.IsGameEnd);
            Assert.Equal(4, PlayerPrefs.GetInt("EnemyKills"));
        }

        [Fact]
        public void Timer_CompletesOnceAtZero_StopAndNextHalt_PlantTimeOutFails()
        {
            var gc = Scene();
            var heard = new List<GamePlayUI.TimerState>();
            // TimerEvent is static, so the handler is removed once the timer checks are done.
            GamePlayUI.TimerEvent += heard.Add;
            UI.StartTimer(65);
            Assert.Equal("01:05", Text(UI, "timerText"));
            // A 65 s timer shows 01:05. With half a second left it still reads 00:01, and at zero
            // it fires Completed once and hides.
            Host.Run(64.5f);
            Assert.Equal("00:01", Text(UI, "timerText"));
            Host.Run(2);
            Assert.Equal(new[] { GamePlayUI.TimerState.Completed }, heard);
            Assert.False(Shown(UI, "timerText"));

            UI.StartTimer(3);
            // StopTimer with no argument reports Stop, and with Next it reports Next. Neither 3 s
            // timer completes afterwards.
            UI.StopTimer();
            UI.StartTimer(3);
            UI.StopTimer(GamePlayUI.TimerState.Next);
            Host.Run(4);
            Assert.Equal(new[] { GamePlayUI.TimerState.Completed, GamePlayUI.TimerState.Stop, GamePlayUI.TimerState.Next }, heard);
            GamePlayUI.TimerEvent -= heard.Add;

            var point = Point("plant here", Vector3.zero);
            point.SetActive(false);
            // This plant wave's point is never reached: the game is still running at 59.5 s and
            // has failed by 60.5 s, with the reason logged.
            AddWave(WaveType.BombPlant, 0, point);
            gc.StartGame();
            Host.Run(59.5f);
            Assert.False(gc.IsGameEnd);
            Host.Run(1);
            Assert.True(Shown(UI, "missionFailedUI"));
            Assert.Contains("Analytics: mission 1 failed: Bomb Planting Time Over", Host.Log);
        }

        [Fact]
        public void GameEnds_OnlyOnce()
        {
            var gc = Scene();
            AddWave(WaveType.Hostage, 0);
            gc.StartGame();
            // The first outcome wins and later calls are ignored, so mission 2 unlocks once, one
            // completion is counted, and no failure is counted.
            gc.OnMissionCompleted();
            gc.OnMissionFailed();
            gc.OnMissionCompleted();
            Assert.True(Shown(UI, "gameEndUI"));
            Assert.False(Shown(UI, "missionFailedUI"));
            Assert.Equal(2, Data.UnlockedMission);
            Assert.Equal(1, PlayerPrefs.GetInt("MissionsCompleted"));
            Assert.Equal(0, PlayerPrefs.GetInt("MissionsFailed"));
        }

        [Fact]
        public void Pickups_ButtonAtItem_PickingAddsItems_KeyShowsButton()
        {
            Scene();
            var grenades = Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Grenade);
            float before = grenades.amount;
            var item = Host.Build<PickUpItem>();
            item.SetPickUpItem(new List<InventoryType> { InventoryType.Grenade }, PickUpItem.ModelType.None);
            Assert.False(Shown(item, "pickUpButton"));
            // The pick-up button shows only once the player touches the item on layer 11.
            Touch(item.gameObject, 11);
            Assert.True(Shown(item, "pickUpButton"));
            // Picking adds the grenade's pickAmount to its amount and destroys the item.
            F<Button>(item, "pickUpButton").onClick.Invoke();
            Host.Frame();
            Assert.Equal(before + grenades.pickAmount, grenades.amount);
            Assert.False(item);

            var key = Host.Build<KeySystem>();
            var col = Touch(key.gameObject, 11);
            Assert.True(Shown(key, "actionButton"));
            // The key's action button shows on enter and hides again when the detector reports
            // exit.
            Object.FindObjectOfType<CollisionDetector>().SendMessage("OnTriggerExit", col);
            Assert.False(Shown(key, "actionButton"));
        }
    }
}
