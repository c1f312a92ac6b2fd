/*
 * Creates a weapon sprite from an atlas and keeps it on a parent sprite, at the parent's depth
 * plus an offset. Initialize builds the sprite, applies the weapon's frame and size, attaches the
 * parent and leaves it facing right; it returns false and changes nothing if any argument is null.
 * Update places the sprite at the parent position plus the weapon offset and sets rotation from
 * the weapon and parent rotations, with signs chosen by flip and the thrown flag. SetWeapon and
 * SetParent mark the script dirty, and the next two Updates re-apply facing and pivot through
 * DirtyUpdate.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
	private OTSpriteAtlasCocos2D m_Container;
	private OTSprite m_ParentSprite;
	public OTSprite m_WeaponSprite;
	private EquipmentManager.Weapon m_Weapon;
	private GameObject m_WeaponObject;
	
	private bool thrown = false;
	
	public Vector2 GetPosition()
	{
		return m_WeaponSprite.position;
	}
	
	public Vector2 GetSize()
	{
		return m_WeaponSprite.size;
	}
	
	/// <summary>
	/// The x offset follows the flip: position (5, 2), width 4 gives (9, 2) facing right and (1, 2)
	/// flipped.
	/// </summary>
	public Vector2 GetCentreRightPosition()
	{
		return new Vector2(
			m_WeaponSprite.position.x + (m_WeaponSprite.flipHorizontal ? -m_WeaponSprite.size.x : m_WeaponSprite.size.x),
			m_WeaponSprite.position.y);
	}
	
	/// <summary>
	/// Counts the Updates that still have to re-apply facing; SetDirty sets it to two.
	/// </summary>
	private int m_DirtyUpdates = 0;
	// Update is called once per frame
	void Update()
	{
		if (m_DirtyUpdates > 0)
		{
			DirtyUpdate();
			--m_DirtyUpdates;
		}
		
		if(m_ParentSprite != null && m_WeaponSprite != null)
		{
			// Weapon position and rotation depending on flip
			if (m_WeaponSprite.flipHorizontal)
			{
				m_WeaponSprite.position = new Vector2(m_ParentSprite.position.x + m_Weapon.XOffset, m_ParentSprite.position.y + m_Weapon.YOffset);
				// Flipped: thrown adds the parent rotation, otherwise it is subtracted; weapon 30
				// and parent 10 give -20 thrown and -40 not thrown.
				m_WeaponSprite.rotation = -m_Weapon.Rotation + (thrown ? m_ParentSprite.rotation : -m_ParentSprite.rotation);
			}
			else
			{
				m_WeaponSprite.position = new Vector2(m_ParentSprite.position.x + m_Weapon.XOffset, m_ParentSprite.position.y + m_Weapon.YOffset);
				// Not flipped: thrown gives weapon plus parent rotation; otherwise thrown is
				// false, so the other branch gives minus both.
				if (thrown)
					m_WeaponSprite.rotation = m_Weapon.Rotation + m_ParentSprite.rotation;
				else
					m_WeaponSprite.rotation = -m_Weapon.Rotation + ( thrown ? m_ParentSprite.rotation : -m_ParentSprite.rotation );
			}
		}
	}
	
	public bool
	Initialize(OTSpriteAtlasCocos2D container, EquipmentManager.Weapon weapon, OTSprite parent, int depthOffset)
	{
		// Check params
		if (container != null && parent != null && weapon != null)
		{
			m_Container = container;
			m_Weapon = weapon;
			
			m_WeaponObject = OT.CreateObject(OTObjectType.Sprite).gameObject;
			m_WeaponObject.name = weapon.WeaponName + " (Weapon Script)";
			
			m_WeaponSprite = m_WeaponObject.GetComponent(typeof(OTSprite)) as OTSprite;
			m_WeaponSprite.spriteContainer = m_Container;
			m_WeaponSprite.materialReference = "alpha";
			
			SetWeapon(m_Weapon);
			SetParent(parent, depthOffset);
			// Left then right always ends facing right with the right-facing pivot set, as each
			// call acts only on a change.
			SetFacingLeft(false);
			SetFacingRight(false);
			
			return true;
		}
		else
		{
			return false;
		}
		
	}
	
	public void SetVisible(bool flag)
	{
		if (m_WeaponSprite != null  && m_WeaponSprite.visible != flag)
		{
			m_WeaponSprite.visible = flag;
		}
	}
	
	public void SetAlpha( float alpha )
	{
		if ( m_WeaponSprite != null && m_WeaponSprite.alpha != alpha )
		{
			m_WeaponSprite.alpha = alpha;
		}
	}
	
	/// <summary>
	/// thrown is stored even when the flip state is already left, so Update's rotation can change
	/// without a flip.
	/// </summary>
	public void SetFacingLeft(bool thrown)
	{
		this.thrown = thrown;
		if (m_WeaponSprite != null && !m_WeaponSprite.flipHorizontal)
		{
			m_WeaponSprite.pivotPoint = new Vector2(-m_Weapon.XPivot, m_Weapon.YPivot);
			m_WeaponSprite.flipHorizontal = true;
		}
	}
	
	public void SetFacingRight(bool thrown)
	{
		this.thrown = thrown;
		if (m_WeaponSprite != null && m_WeaponSprite.flipHorizontal)
		{
			m_WeaponSprite.pivotPoint = new Vector2(m_Weapon.XPivot, m_Weapon.YPivot);
			m_WeaponSprite.flipHorizontal = false;
		}
	}
	
	public void SetDepth(int depth)
	{
		if (m_WeaponSprite != null)
		{
			m_WeaponSprite.depth = depth;
		}
		else
		{
			Debug.LogWarning("WeaponScript: SetDepth(" + depth + ") - * parent == null *");
		}
	}
	
	public void SetParent(OTSprite parent, int depthOffset)
	{
		if (parent != null)
		{
			m_ParentSprite = parent;
			// Depth follows the parent only at the moment this is called, not later parent depth
			// changes.
			SetDepth(m_ParentSprite.depth + depthOffset);
			SetDirty();
		}
		else
		{
			Debug.LogWarning("WeaponScript: SetParent() - * parent == null *");
		}
	}
	
	public void SetWeapon(EquipmentManager.Weapon weapon)
	{
		if (weapon != null)
		{
			m_Weapon = weapon;
			
			if (m_WeaponSprite != null)
			{
				m_WeaponSprite.frameIndex = m_Weapon.FrameNumber;
				m_WeaponSprite.size = new Vector2(m_Weapon.SpriteWidthX, m_Weapon.SpriteWidthY);
				
				SetDirty();
			}
			else
			{
				Debug.LogWarning("WeaponScript: SetWeapon() - * m_WeaponSprite == null *");
			}
		}
		else
		{
			Debug.LogWarning("WeaponScript: SetWeapon() - * weapon == null *");
		}
	}

	public void SetDirty()
	{
		m_DirtyUpdates = 2;
	}

	void DirtyUpdate()
	{
		// The thrown flag comes from the current ranged weapon, not from this script's weapon.
		bool thrownCopy = EquipmentManager.CurrentRangedWeapon.Thrown;

		// Flipping away and back leaves the same facing but re-applies the pivot of the current
		// weapon and refreshes thrown; when flipped this ends with pivot (-XPivot, YPivot).
		if (m_WeaponSprite.flipHorizontal)
		{
			SetFacingRight(thrownCopy);
			SetFacingLeft(thrownCopy);
		}
		else
		{
			SetFacingLeft(thrownCopy);
			SetFacingRight(thrownCopy);
		}
	}
}
