using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// The RPG enemy's rocket: flies along its forward axis and damages the Health it reaches.
    /// </summary>
    public class StaticEnemyBullet : MonoBehaviour
    {
        public float damage = 100f;

        [SerializeField]
        private float speed = 20f;
        [SerializeField]
        private float lifeTime = 5f;
        [SerializeField]
        private GameObject blastEffectPrefab;

        private bool isHit;

        private void Start()
        {
            // A rocket that reaches nothing is removed after lifeTime seconds.
            Destroy(gameObject, lifeTime);
        }

        private void Update()
        {
            if (!isHit)
            {
                transform.position += transform.forward * Time.deltaTime * speed;
            }
        }

        private void OnCollisionEnter(Collision col)
        {
            if (isHit) return;
            isHit = true;
            // The damage goes to the Health on the root of what was hit, as the sniper's shot does.
            Health health = col.gameObject.transform.root.GetComponent<Health>();
            if (health)
            {
                health.Takedamage(damage);
            }
            Instantiate(blastEffectPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
