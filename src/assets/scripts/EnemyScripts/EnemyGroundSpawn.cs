using UnityEngine;

/// <summary>
/// The dig hole an enemy climbs out of: plays its animation once at the point, then goes.
/// </summary>
public class EnemyGroundSpawn : MonoBehaviour
{
	private OTAnimatingSprite m_Sprite;

	public void Initialize(Vector3 pos)
	{
		transform.position = pos;
		m_Sprite = GetComponent<OTAnimatingSprite>();
		if (m_Sprite != null)
		{
			m_Sprite.looping = false;
			m_Sprite.Play();
		}
	}

	void Update()
	{
		if (m_Sprite == null || !m_Sprite.isPlaying)
		{
			DestroyObject(gameObject);
		}
	}
}
