using UnityEngine;

/// <summary>
/// An icon (the "?" over a confused enemy) that pops in at a point, follows it and hides.
/// </summary>
public class IconAppearScript : MonoBehaviour
{
	private const float AppearTime = 0.25f;

	private OTSprite m_Sprite;
	private Vector2 m_Size;
	private float m_AppearTimer = 0.0f;

	void Awake()
	{
		m_Sprite = GetComponent<OTSprite>();
		m_Size = m_Sprite.size;
	}

	public void Appear(Vector3 position)
	{
		m_Sprite.position = position;
		m_Sprite.depth = (int)position.z;
		m_Sprite.visible = true;
		m_AppearTimer = AppearTime;
		m_Sprite.size = new Vector2(0, 0);
	}

	public void Hide()
	{
		m_Sprite.visible = false;
		m_AppearTimer = 0.0f;
		m_Sprite.position = new Vector2(-10000.0f, -10000.0f);
	}

	public void SetPosition(Vector2 position)
	{
		if (m_Sprite.visible)
		{
			m_Sprite.position = position;
		}
	}

	void Update()
	{
		if (m_AppearTimer > 0)
		{
			m_AppearTimer = Mathf.Max(0.0f, m_AppearTimer - Time.deltaTime);
			m_Sprite.size = m_Size * (1.0f - m_AppearTimer / AppearTime);
		}
	}
}
