/*
 * Runs one battle round. StartBattle places the player and camera, shows the active enemy group
 * and pickups, and replaces each starting enemy slot with a random enemy taken from the pool. Each
 * kill updates the counters and, while backup spawns remain, pulls another random pool enemy to a
 * backup location. The round ends when alive reaches zero. ShowEnemyMap toggles minimap markers
 * and freezes time while the map is shown.
 */
using Belderix.MiniMap;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Missions
{
    public class BattleMission : MonoBehaviour
    {
        [Space, SerializeField, Header("----------------Player-------------")]
        Transform playerStartTransform;
        public bl_PlayerTrigger playerTrigger;

        [Space, SerializeField, Header("----------------Enemy-------------")]
        GameObject enemy; // activeenemy
        [SerializeField]
        GameObject backupEnemies; // for inactive
        [SerializeField]
        GameObject backupList; // backup location
        [SerializeField]
        GameObject pickupList; //pickup Locations
        [SerializeField]
        int pvpKilled, pvpAlive, pvpTotalEnemies, playerKill, bakupCount;

        /// <summary>
        /// Moves both the player and the camera rig to the start pose. The camera's first child is
        /// then repositioned separately.
        /// </summary>
        private void SetPlayer(Transform player, Transform camera)
        {
            player.position = playerStartTransform.position;
            player.localRotation = playerStartTransform.localRotation;
            camera.position = playerStartTransform.position;
            camera.localRotation = playerStartTransform.localRotation;
            // Saves the child's world pose and zeroes the rig's local rotation, then puts the pose
            // back. The child keeps the start orientation while the rig itself has no rotation.
            var camPosition = camera.GetChild(0).position;
            var camRotation = camera.GetChild(0).rotation;
            camera.transform.localEulerAngles = Vector3.zero;
            camera.GetChild(0).position = camPosition;
            camera.GetChild(0).rotation = camRotation;
        }
        public void StartBattle()
        {
            enemy.SetActive(true);
            backupEnemies.SetActive(false);
            backupList.gameObject.SetActive(false);
            pickupList.gameObject.SetActive(true);
            playerTrigger.gameObject.SetActive(true);
            // One backup spawn is allowed per backup location. The count is taken now, before any
            // enemy is killed.
            bakupCount = backupList.transform.childCount;
            GameController.Instance.IsAlertEnemy = true;
            SetPlayer(GameController.Instance.mainPlayer.transform, GameController.Instance.mainCamera.transform);
            ShowKillandAlive();
            GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Player);
            ShowStartEnemy();
        }
        /// <summary>
        /// Counts the active enemy slots plus the backup locations, for example 5 + 3 = 8. This
        /// getter is the only place that recomputes pvpTotalEnemies.
        /// </summary>
        public int TotalEnemy
        {
            get
            {
                pvpTotalEnemies = enemy.transform.childCount + backupList.transform.childCount;
                return pvpTotalEnemies;
            }
        }
        public void EnemyKiled(bool isPlayer = false)
        {
            // Every kill counts toward pvpKilled, but playerKill only grows when the player made
            // the kill.
            playerKill += isPlayer ? 1 : 0;
            pvpKilled++;
            ShowKillandAlive();
            ShowBackupEnemy();
        }
        void ShowKillandAlive()
        {
            // pvpTotalEnemies holds whatever TotalEnemy last computed, or the serialized value if
            // TotalEnemy has not been read.
            pvpAlive = pvpTotalEnemies - pvpKilled;
            GameController.Instance.gameplayUI.ShowKilledAndAlive(playerKill, pvpAlive);
            // Reaching exactly zero alive pauses input, shows the end screen and reports a win.
            if (pvpAlive == 0)
            {
                GameController.Instance.inputControl.ControlsPaused();
                GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.GameEnd);
                AdsManager.Instance.SetBattleRoyalEvent("Win");
            }
        }
        private void ShowStartEnemy()
        {
            // Each original child is moved to the pickup list and a random pool enemy takes its
            // place at the front. The unprocessed children therefore stay at index i and beyond.
            // With children [A,B,C], the steps give [R1,B,C], then [R2,R1,C], then [R3,R2,R1]. The
            // pool needs at least one child per slot, because picked enemies leave the pool.
            int enemyCount = enemy.transform.childCount;
            for (int i = 0; i < enemyCount; i++)
            {
                // The integer form of Random.Range excludes its upper bound, so any pool child can
                // be picked.
                Transform randomEnemy = backupEnemies.transform.GetChild(Random.Range(0, backupEnemies.transform.childCount));
                randomEnemy.transform.position = enemy.transform.GetChild(i).position;
                enemy.transform.GetChild(i).SetParent(pickupList.transform);
                randomEnemy.SetParent(enemy.transform);
                randomEnemy.SetAsFirstSibling();
            }
        }
        private void ShowBackupEnemy()
        {
            // Backup locations are used from the last index down to the first. With 3 locations,
            // kills use indexes 2, 1 and then 0.
            if (bakupCount > 0)
            {
                bakupCount--;
                Transform randomEnemy = backupEnemies.transform.GetChild(Random.Range(0, backupEnemies.transform.childCount));
                // The index check keeps GetChild in range if the location list has fewer children
                // than the counter.
                if (bakupCount < backupList.transform.childCount)
                    randomEnemy.transform.position = backupList.transform.GetChild(bakupCount).position;
                // Moving the enemy under the active enemy group makes it active in the hierarchy,
                // provided the enemy itself is active.
                randomEnemy.SetParent(enemy.transform);
            }
        }
        public void ShowEnemyMap(bool isActive)
        {
            for (int i = 0; i < enemy.transform.childCount; i++)
            {
                if (enemy.transform.GetChild(i).GetComponent<bl_MiniMapItem>())
                {
                    enemy.transform.GetChild(i).GetComponent<bl_MiniMapItem>().enabled = isActive;
                }
            }
            for (int i = 0; i < pickupList.transform.childCount; i++)
            {
                if (pickupList.transform.GetChild(i).GetComponent<bl_MiniMapItem>())
                {
                    pickupList.transform.GetChild(i).GetComponent<bl_MiniMapItem>().enabled = isActive;
                }
            }
            // When the map closes, the player trigger gets to show the enemies it tracks.
            if (!isActive)
            {
                playerTrigger.ShowTriggerEnemyMap();
            }
            if (isActive)
            {
                // Invoke counts scaled time, so the game keeps running for one more second before
                // it freezes.
                Invoke("TimeScaleZero", 1);
            }
            else
            {
                // Cancels a pending freeze that has not fired yet and restores normal time.
                CancelInvoke("TimeScaleZero");
                Time.timeScale = 1;
            }
        }
        /// <summary>
        /// Cancelling here also drops any other pending calls, so the freeze happens once per
        /// scheduling.
        /// </summary>
        private void TimeScaleZero()
        {
            CancelInvoke("TimeScaleZero");
            Time.timeScale = 0;
        }
    }
}
