/*
 * Keeps a weapon sprite fixed to a parent transform, normally the arm, and owns a box collider
 * tagged "PlayerMelee". The collider stays off until Activate turns it on, and Hide turns off both
 * the collider and the sprite. Awake takes the current melee weapon from EquipmentManager and
 * starts hidden. Each Update copies the parent's horizontal flip and rotation and places the
 * sprite at the weapon's offset from the parent, with the x offset negated when facing left.
 */
using UnityEngine;

/// <summary>
/// The melee weapon held in the right hand: a sprite of the character atlas that follows the arm, and
/// the "PlayerMelee" collider that hurts enemies during a swing.
/// </summary>
public class MeleeWeaponScript : MonoBehaviour
{
	public Transform ParentTransform;
	public EquipmentManager.MeleeWeapon weapon;
	public OTSprite sprite;
	public bool isChainsaw = false;
	public float AnimationTimer = 0.0f;
	public Collider m_Collider;

	private OTSprite m_ParentSprite;

	void Awake()
	{
		sprite = GetComponent<OTSprite>();
		weapon = EquipmentManager.CurrentMeleeWeapon;
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		box.enabled = false;
		m_Collider = box;
		gameObject.tag = "PlayerMelee";
		Hide();
	}

	public void UpdateWeapon()
	{
		if (sprite == null || weapon == null)
		{
			return;
		}
		sprite.frameIndex = weapon.FrameNumber;
		// The x pivot follows the flip: an XPivot of 0.2 becomes -0.2 while the sprite faces left.
		sprite.pivotPoint = new Vector2(sprite.flipHorizontal ? -weapon.XPivot : weapon.XPivot, weapon.YPivot);
	}

	public void Activate()
	{
		m_Collider.enabled = true;
	}

	public void Show()
	{
		sprite.visible = true;
	}

	public void Hide()
	{
		sprite.visible = false;
		m_Collider.enabled = false;
	}

	public void SetDepth(int depth)
	{
		if (sprite.depth != depth)
		{
			sprite.depth = depth;
		}
	}

	void Update()
	{
		// The chainsaw timer only counts down here, and it keeps counting even when no parent or
		// weapon is set.
		if (isChainsaw && AnimationTimer > 0)
		{
			AnimationTimer -= Time.deltaTime;
		}
		if (ParentTransform == null || weapon == null)
		{
			return;
		}
		if (m_ParentSprite == null)
		{
			m_ParentSprite = ParentTransform.GetComponent<OTSprite>();
		}
		float parentRotation = m_ParentSprite != null ? m_ParentSprite.rotation : 0.0f;
		bool left = m_ParentSprite != null && m_ParentSprite.flipHorizontal;
		// Frame and pivot are refreshed only when the facing changes. A new weapon assigned to the
		// field shows its frame only after UpdateWeapon is called or the parent turns.
		if (sprite.flipHorizontal != left)
		{
			sprite.flipHorizontal = left;
			UpdateWeapon();
		}
		sprite.position = new Vector2(ParentTransform.position.x + (left ? -weapon.XOffset : weapon.XOffset), ParentTransform.position.y + weapon.YOffset);
		sprite.rotation = left ? -weapon.Rotation + parentRotation : weapon.Rotation + parentRotation;
	}
}
