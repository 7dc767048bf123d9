using Belderix;
using UnityEngine;

/// <summary>
/// Health of a character (the player or an enemy). Damage lowers it unless Invincible; at zero the
/// character dies once. The player's health is shown on the HUD through its UIControl.
/// </summary>
public class Health : MonoBehaviour
{
	public float health = 1000f;
	public float maxHealth = 1000f;
	public bool alive = true;
	public bool Invincible;

	[SerializeField] private float hitBarTime = 1f;	// How long an enemy's head health bar stays on after a hit.

	Animator anim;
	UIControl UI;
	AIGUI aiGUI;

	void Awake()
	{
		anim = GetComponentInChildren<Animator>();
		UI = GetComponent<UIControl>();
		aiGUI = GetComponentInChildren<AIGUI>();
	}

	void Start()
	{
		ShowHealth();
	}

	[PunRPC]
	public void Takedamage(float damage)
	{
		if (!alive || Invincible) return;

		health -= damage;
		if (aiGUI)
		{
			aiGUI.TurnONGUI = true;
			CancelInvoke("HitBarOff");
			Invoke("HitBarOff", hitBarTime);
		}
		if (health <= 0)
		{
			health = 0;
			Die();
		}
		ShowHealth();
	}

	public void Takedamage(CharacterDB.Damage damage)
	{
		Takedamage(damage.value);
	}

	[PunRPC]
	public void TakedamageReact()
	{
		if (alive) anim.SetTrigger("Hit");
	}

	/// <summary>
	/// Adds the value, never above maxHealth.
	/// </summary>
	public void UpdateHealth(float value)
	{
		health = Mathf.Min(health + value, maxHealth);
		ShowHealth();
	}

	[PunRPC]
	public void HealthGenerate()
	{
		UpdateHealth(maxHealth);
	}

	public void Respawn()
	{
		alive = true;
		health = maxHealth;
		anim.SetTrigger("Respawn");
		ShowHealth();
	}

	void Die()
	{
		alive = false;
		anim.SetTrigger("Die");
	}

	void HitBarOff()
	{
		aiGUI.TurnONGUI = false;
	}

	void ShowHealth()
	{
		if (UI) UI.ShowHealth(health, maxHealth);
	}
}
