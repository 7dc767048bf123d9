using System.Collections.Generic;
using Belderix.Enum;
using Belderix.Missions;
using UnityEngine;
using UnityEngine.AI;

namespace Belderix.BattleRoyal
{
    /// <summary>
    /// A battle-royale bot: joins under a name and flag of its own, hunts the nearest fighter in
    /// range (the player or another bot), shoots it with its AIWeapon, and when it dies reports the
    /// kill to the kill feed and the battle and drops its weapon.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(NavMeshAgent))]
    public class AI : MonoBehaviour
    {
        public Transform Target;

        [SerializeField] private float maxHealth = 100f;
        [SerializeField] private AIWeapon weapon;
        [SerializeField] private AIBullet bulletPrefab;
        [SerializeField] private AIFlag flag;
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private float sightRange = 40f;

        internal CharacterDB.Info info;
        private float health;
        private bool IsAlive = true;
        private Animator anim;
        private NavMeshAgent agent;
        private CharacterDB characterDB;
        private BattleMission battleMission;

        private void Awake()
        {
            anim = GetComponent<Animator>();
            agent = GetComponent<NavMeshAgent>();
            weapon.GunUser = gameObject;
            health = maxHealth;
        }

        /// <summary>
        /// A bot joins each time it is brought into the battle; its name and flag are drawn once.
        /// </summary>
        private void OnEnable()
        {
            if (info == null)
            {
                characterDB = FindObjectOfType<CharacterDB>();
                battleMission = FindObjectOfType<BattleMission>();
                info = characterDB.getRandomInfo;
                flag.SetInfo(info.flag, info.name);
            }
            if (IsAlive)
            {
                flag.OnJoined();
            }
        }

        private void Update()
        {
            // Bots hold fire while the battle has not started or the player is going down.
            if (!IsAlive || !GameController.Instance.IsAlertEnemy) return;
            FindTarget();
            if (Target)
            {
                agent.isStopped = Vector3.Distance(transform.position, Target.position) < weapon.range * 0.5f;
                agent.SetDestination(Target.position);
                Fire();
            }
        }

        /// <summary>
        /// The nearest living fighter within sightRange: the player or another bot.
        /// </summary>
        private void FindTarget()
        {
            Target = null;
            float nearest = sightRange;
            GameObject player = GameController.Instance.mainPlayer;
            if (player.activeInHierarchy && player.GetComponent<Health>().alive)
            {
                nearest = Check(player.transform, nearest);
            }
            foreach (AI other in FindObjectsOfType<AI>())
            {
                if (other != this && other.IsAlive)
                {
                    nearest = Check(other.transform, nearest);
                }
            }
        }

        private float Check(Transform other, float nearest)
        {
            float distance = Vector3.Distance(transform.position, other.position);
            if (distance < nearest)
            {
                Target = other;
                return distance;
            }
            return nearest;
        }

        private void Fire()
        {
            if (Time.time < weapon.nextFire || weapon.AmmoLeft <= 0) return;
            weapon.nextFire = Time.time + weapon.fireRate;
            weapon.AmmoLeft--;
            weapon.BulletSpray();
            AIBullet bullet = Instantiate(bulletPrefab, weapon.bulletspawn.position, weapon.bulletspawn.rotation);
            bullet.damage = new CharacterDB.Damage()
            {
                value = weapon.Damage,
                info = info,
                weapon = weapon.ivType,
                enemy = this
            };
            bullet.gameObject.SetActive(true);
            audioSource.PlayOneShot(weapon.gunShot);
        }

        /// <summary>
        /// A hit from another bot carries that bot in enemy; the player's hits carry none. The bot
        /// turns on whoever hit it.
        /// </summary>
        public void TakeDamage(CharacterDB.Damage damage)
        {
            if (!IsAlive) return;
            health -= damage.value;
            flag.UpdateHealthBar(maxHealth, health);
            Target = damage.enemy ? damage.enemy.transform : GameController.Instance.mainPlayer.transform;
            if (health <= 0)
            {
                Death(damage);
            }
        }

        private void Death(CharacterDB.Damage damage)
        {
            IsAlive = false;
            Target = null;
            anim.SetTrigger("Die");
            agent.isStopped = true;
            bool isPlayer = damage.enemy == null;
            characterDB.ShowKill(isPlayer ? Generic.Instance.gameData.playerInfo : damage.info, info, damage.weapon);
            if (isPlayer && Achievements.AchievementsManager.Instance)
            {
                Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.BattleKills, 1);
            }
            // The bot's weapon is left on the ground for whoever comes by.
            characterDB.GetPickUpItem(transform.position, new List<InventoryType>() { weapon.ivType });
            battleMission.EnemyKiled(isPlayer);
            Destroy(gameObject, 5f);
        }
    }
}
