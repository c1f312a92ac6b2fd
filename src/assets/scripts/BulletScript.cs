using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hit-scan bullet: a long collider tagged "Bullet" laid ahead of the gun for a moment. Enemies it
/// touches register themselves; the nearest of them to the player takes the shot.
/// </summary>
public class BulletScript : MonoBehaviour
{
	public static BulletScript Instance;

	private const float BulletLength = 968.0f;
	private const float BulletHeight = 200.0f;

	public BoxCollider m_BoxCollider;

	private List<EnemySpriteCharController> m_Controllers = new List<EnemySpriteCharController>();
	private float m_Damage;
	private int m_FramesLive = 0;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Initialize()
	{
		gameObject.tag = "Bullet";
		m_BoxCollider = gameObject.AddComponent<BoxCollider>();
		m_BoxCollider.size = new Vector3(BulletLength, BulletHeight, 10000.0f);
		m_BoxCollider.enabled = false;
	}

	public void Shoot(float damage, bool continuous, Vector3 pos)
	{
		m_Damage = damage;
		m_Controllers.Clear();
		transform.position = pos;
		m_BoxCollider.enabled = true;
		m_FramesLive = 2;
	}

	public void AddController(EnemySpriteCharController controller)
	{
		if (controller != null && !m_Controllers.Contains(controller))
		{
			m_Controllers.Add(controller);
		}
	}

	void Update()
	{
		if (m_FramesLive <= 0)
		{
			return;
		}
		if (--m_FramesLive > 0 && m_Controllers.Count == 0)
		{
			return;
		}

		// The dead are moved back to z -1000 and are no target
		EnemySpriteCharController target = null;
		float nearest = float.MaxValue;
		Vector3 from = PlayerSpriteCharController.PLAYER != null ? PlayerSpriteCharController.PLAYER.transform.position : transform.position;
		foreach (EnemySpriteCharController controller in m_Controllers)
		{
			if (controller == null || controller.Health <= 0 || controller.transform.position.z <= -1000)
			{
				continue;
			}
			float distance = Mathf.Abs(controller.transform.position.x - from.x);
			if (distance < nearest)
			{
				nearest = distance;
				target = controller;
			}
		}
		if (target != null)
		{
			target.TakeDamage(m_Damage);
			target.Knockback(from.x < target.transform.position.x, EquipmentManager.CurrentRangedWeapon.Knockback);
		}
		m_Controllers.Clear();
		m_BoxCollider.enabled = false;
		m_FramesLive = 0;
	}
}
