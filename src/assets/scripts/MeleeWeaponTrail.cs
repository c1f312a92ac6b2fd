/*
 * While active, the trail copies the weapon sprite's position, rotation and flip each frame and
 * sits one depth step past it. Initialize must run before Activate, because Activate uses the
 * sprite that Initialize fetches.
 */
using UnityEngine;

/// <summary>
/// The swipe blur ("effect_Swipe") that follows the melee weapon during a swing.
/// </summary>
public class MeleeWeaponTrail : MonoBehaviour
{
	private OTSprite m_Sprite;
	private OTSprite m_Weapon;
	private bool m_Active = false;

	public void Initialize(OTSprite weapon)
	{
		m_Sprite = GetComponent<OTSprite>();
		m_Weapon = weapon;
		Deactivate();
	}

	public void Activate()
	{
		m_Active = true;
		m_Sprite.visible = true;
	}

	public void Deactivate()
	{
		m_Active = false;
		if (m_Sprite != null)
		{
			m_Sprite.visible = false;
		}
	}

	void Update()
	{
		if (m_Active && m_Weapon != null)
		{
			m_Sprite.position = m_Weapon.position;
			m_Sprite.rotation = m_Weapon.rotation;
			m_Sprite.flipHorizontal = m_Weapon.flipHorizontal;
			m_Sprite.depth = m_Weapon.depth + 1;
		}
	}
}
