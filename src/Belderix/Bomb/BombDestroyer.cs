/*
 * Destroys its object after LifeTimeObject seconds and plays one random clip from Sounds at its
 * position.
 */
using UnityEngine;

namespace Belderix.Bomb
{
	public class BombDestroyer : MonoBehaviour 
	{
		public AudioClip[] Sounds;
		public float LifeTimeObject = 2f;

		void Start () 
		{
			Destroy(gameObject,LifeTimeObject);
			if (Sounds.Length > 0) 
			{
				AudioSource.PlayClipAtPoint (Sounds [Random.Range (0, Sounds.Length)], transform.position);
			}
		}
	}
}
