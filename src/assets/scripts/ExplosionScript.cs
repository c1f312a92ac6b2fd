using UnityEngine;

/// <summary>
/// A blast ("pex" from the player's projectiles, "eex" from kamikaze zombies): after its delay it shows
/// the explosion and holds a collider of its blast radius for a moment, then goes.
/// </summary>
public class ExplosionScript : MonoBehaviour
{
	private const float BlastSize = 300.0f;
	private const float BlastTime = 0.1f;

	public float BlastRadius = 1.0f;
	public Vector3 ParentPosition = Vector3.zero;

	private float m_Timer = 0.0f;
	private bool m_Activated = false;
	private bool m_Exploded = false;
	private float m_BlastTimer = 0.0f;
	private BoxCollider m_Collider;
	private OTSprite m_Blast;

	public void SetTimer(float delay)
	{
		m_Timer = delay;
	}

	public void Activate()
	{
		m_Activated = true;
	}

	void Update()
	{
		if (!m_Activated)
		{
			return;
		}
		if (!m_Exploded)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0)
			{
				Explode();
			}
			return;
		}
		m_BlastTimer -= Time.deltaTime;
		if (m_BlastTimer <= 0)
		{
			DestroyObject(gameObject);
			if (m_Blast != null)
			{
				DestroyObject(m_Blast.gameObject);
			}
		}
	}

	private void Explode()
	{
		m_Exploded = true;
		m_BlastTimer = BlastTime;
		if (ParentPosition != Vector3.zero)
		{
			transform.position = ParentPosition;
		}
		m_Collider = gameObject.AddComponent<BoxCollider>();
		m_Collider.size = new Vector3(BlastSize * BlastRadius, BlastSize * BlastRadius, 10000.0f);

		OTSpriteAtlasCocos2D container = OT.ContainerByName("effect_Explosion") as OTSpriteAtlasCocos2D;
		if (container != null)
		{
			m_Blast = AVUtility.ConstructSprite(container, 0);
			if (m_Blast != null)
			{
				m_Blast.position = transform.position;
				m_Blast.size = new Vector2(BlastSize * BlastRadius, BlastSize * BlastRadius);
			}
		}
		AVAudioManager.PlaySound("audio_rpg");
	}
}
