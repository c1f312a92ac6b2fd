/*
 * Keeps a ranged weapon sprite on a parent sprite, taking frame, pivot, offset and rotation from
 * EquipmentManager.CurrentRangedWeapon at Start. Update moves nothing until SetParentTransform has
 * been given a non-null sprite; then each frame the sprite sits at the parent position plus the
 * weapon offset, rotated by weapon plus parent rotation, both negated when flipped. The setters
 * write only on a change and skip a null sprite, except Hide.
 */
using UnityEngine;

public class RangedWeaponScript : MonoBehaviour
{
	private OTSprite m_ParentTransform;
	
	public OTSprite sprite;
	public EquipmentManager.RangedWeapon weapon;
	private Transform m_Transform;
	
	// Use this for initialization
	private void 
	Start()
	{
		sprite = GetComponent(typeof(OTSprite)) as OTSprite;
		weapon = EquipmentManager.CurrentRangedWeapon;
		sprite.frameIndex = weapon.FrameNumber;
		
		m_Transform = gameObject.transform;
		
		// Each facing call acts only when the flip state differs, so this pair always ends facing
		// right with the right-facing pivot applied, whatever the start state.
		SetFacingLeft();
		SetFacingRight();
		
		weapon = EquipmentManager.CurrentRangedWeapon;
		sprite.frameIndex = weapon.FrameNumber;
		
		sprite.collidable = false;
	}
	
	public void SetParentTransform(OTSprite trans)
	{
		if (trans != null)
		{
			m_ParentTransform = trans;
		}
		else
		{
			Debug.LogWarning("RangedWeaponScript: SetParentTransform() - * trans == null *");
		}
	}
	
	public void Show()
	{
		if(sprite != null){
			sprite.visible = true;
		}
	}
	
	public void Hide()
	{
		sprite.visible = false;
	}
	
	public void SetFacingLeft()
	{
		if (sprite != null && !sprite.flipHorizontal)
		{
			// Flipping negates the pivot's x so the pivot mirrors with the sprite.
			sprite.pivotPoint = new Vector2(-weapon.XPivot, weapon.YPivot);
			sprite.flipHorizontal = true;
		}
	}
	
	public void SetFacingRight()
	{
		if (sprite != null && sprite.flipHorizontal)
		{
			sprite.pivotPoint = new Vector2(weapon.XPivot, weapon.YPivot);
			sprite.flipHorizontal = false;
		}
	}
	
	public void SetDepth(int depth)
	{
		if (sprite != null && sprite.depth != depth)
		{
			sprite.depth = depth;
		}
	}
	
	public void SetFrameIndex(int frame)
	{
		if (sprite != null && sprite.frameIndex != frame)
		{
			sprite.frameIndex = frame;
		}
	}
	
	/// <summary>
	/// Returns a zero vector until Start has cached the transform.
	/// </summary>
	public Vector2 GetPosition()
	{
		if (m_Transform != null)
			return new Vector2(m_Transform.position.x,m_Transform.position.y);
		else
			return new Vector2();
	}
	
	public void SetAlpha( float alpha )
	{
		if ( sprite != null && sprite.alpha != alpha )
		{
			sprite.alpha = alpha;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(m_ParentTransform != null && sprite != null){
			
			// Weapon position and rotation depending on flip
			if (sprite.flipHorizontal)
			{
				sprite.position = new Vector2(m_ParentTransform.position.x + weapon.XOffset, m_ParentTransform.position.y + weapon.YOffset);
				// Example: weapon rotation 20 and parent rotation 5 give 25 facing right and -25
				// when flipped.
				sprite.rotation = -weapon.Rotation + -m_ParentTransform.rotation;
			}
			else
			{
				sprite.position = new Vector2(m_ParentTransform.position.x + weapon.XOffset, m_ParentTransform.position.y + weapon.YOffset);
				sprite.rotation = weapon.Rotation + m_ParentTransform.rotation;
			}
		}
	}
}
