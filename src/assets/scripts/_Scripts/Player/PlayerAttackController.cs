/*
 * Drives the player's attacks on top of SpriteCharController: it builds the weapon sprites,
 * colliders and effects, decides when an attack may start, and then fires bullets, thrown objects,
 * rockets or beams. MeleeAttack and RangedAttack are the entry points. They check CanAttackMelee
 * or CanAttackRanged, arm a cooldown from the equipped weapon's TimeBetweenUses, and then swap
 * which weapon is on show through ShowMeleeWeapon or ShowRangedWeapon. Most choices read the
 * static EquipmentManager current weapons and the PlayerData ammo and stats, so changing the
 * equipped weapon alters what every method here does. One shared animating sprite carries all four
 * continuous beams; its animation is swapped per beam and it is positioned by
 * UpdateSpecialWeaponPosition.
 */
using UnityEngine;
using System;

public class PlayerAttackController : SpriteCharController
{
	/// <summary>
	/// Copied into m_LightningVisibleTimer on every RangedAttack call while a continuous beam
	/// weapon is equipped.
	/// </summary>
	protected float m_LightningVisibleAddition = 0.1f;
	/// <summary>
	/// Edge length of the cube-shaped fist collider set up in ConstructMeleeWeapon; FireRocket also
	/// reuses it as the rocket's blast radius.
	/// </summary>
	private const float m_MeleeFistColliderSizeMod = 1.2f;
	/// <summary>
	/// X and Y size of the fist collider while the Power Gauntlet is shown; Z is set to 10000
	/// beside it.
	/// </summary>
	private const float PowerFistSize = 2.5f;
	
	/// <summary>
	/// Value m_ShootAnimationTime is set to on every accepted ranged attack.
	/// </summary>
	protected const float m_ShootAnimationAddition = 0.6f;
	/// <summary>
	/// Value the melee script's AnimationTimer is set to when the frame-11 chainsaw case fires.
	/// </summary>
	protected const float ChainsawAnimationTime = 3.1f;
	
	/// <summary>
	/// Pivot of the power fist effect; the X value is negated when applied. The Y value is also
	/// passed as the last argument to every projectile Initialize call.
	/// </summary>
	protected const float m_PowerFistXPivot = 0.00f;
	protected const float m_PowerFistYPivot = 0.2f;

	// Melee Objects
	protected MeleeWeaponScript		m_MeleeWeaponScript;
	/// <summary>
	/// Box collider on the right arm sprite. It is enabled only during fist and Power Gauntlet
	/// attacks and disabled again by ShowRangedWeapon, DisableMeleeWeapon and SetRangedWeapon.
	/// </summary>
	protected BoxCollider			m_MeleeFistCollider;
	
	// Ranged Objects
	protected RangedWeaponScript	m_RangedWeaponScript;
	/// <summary>
	/// Ranged weapon component added to this object by ConstructRangedWeapon. Null until then, and
	/// reset to null if its Initialize fails.
	/// </summary>
	protected WeaponScript			m_RangedWeapon;
	
	/// <summary>
	/// Single reusable bullet, created on first use by CreateBullet and fired again for each
	/// non-continuous shot.
	/// </summary>
	protected BulletScript			m_RangedBulletScript;
	
	// Handle projectile firing rates here!
	protected float timeTillNextShoot = 0.0f;
	/// <summary>
	/// Melee cooldown set from TimeBetweenUses. CanAttackMelee and CanShoot refuse while it is
	/// above zero.
	/// </summary>
	protected float timeTillNextMelee = 0.0f;
	
	// For playing the animation
	protected float m_ShootAnimationTime = 0.0f;
	
	// MUZZLE FLASH
	public GameObject MuzzleFlashProto;
	/// <summary>
	/// Added to this object only when the "effect_Explosion" container exists, so ShootBullet
	/// checks it for null.
	/// </summary>
	protected MuzzleFlashScript m_MuzzleFlashScript;
	/// <summary>
	/// Exposed in the inspector. InitMuzzleFlash looks its container up by name instead of using
	/// this field.
	/// </summary>
	public OTSpriteAtlasCocos2D m_MuzzleFlashContainer;
	
	// BULLET CASINGS
	public GameObject BulletCasingEmitterObject;
	/// <summary>
	/// Filled either from BulletCasingEmitterObject by FindBulletCasingEmitter or from a loaded
	/// prefab by ConstructBulletCasingParticles.
	/// </summary>
	protected BulletCasingEmitter m_BulletCasingScript;

	// MELEE WEAPON BLUR
	protected MeleeWeaponTrail m_WeaponBlur = null;
	
	// Continuous Weapon Beams
	protected OTAnimation m_LightningAnimation;
	/// <summary>
	/// The four beam animations are stored separately so UpdateSpecialWeaponPosition can tell which
	/// beam is active by comparing m_SpecialWeaponEffect.animation against them.
	/// </summary>
	protected OTAnimation m_FlamethrowerAnimation;
	/// <summary>
	/// Single sprite shared by the flamethrower, ice, sun and lightning beams; RangedAttack swaps
	/// its animation to match the equipped effect.
	/// </summary>
	protected OTAnimatingSprite m_SpecialWeaponEffect;
	/// <summary>
	/// Collider of the shared beam sprite. It is kept disabled until a continuous attack is
	/// accepted.
	/// </summary>
	protected BoxCollider m_SpecialWeaponCollider;
	
	// Lightning Bolt Upon Continuous Beam
	protected float m_LightningVisibleTimer = 0;
	
	/// <summary>
	/// Loaded by InitIcebeam and InitSunbeam; left null if those have not run.
	/// </summary>
	protected OTAnimation m_IceAnimation;
	protected OTAnimation m_SunAnimation;
	
	// PowerFist Effect
	protected OTAnimatingSprite m_PowerfistEffect;
	
	/// <summary>
	/// Melee and ranged attacks block each other: CanAttackRanged refuses while AttackingMelee is
	/// true, and CanAttackMelee refuses while AttackingRanged is true.
	/// </summary>
	public bool AttackingMelee;
	public bool AttackingRanged;

	/// <summary>
	/// Counts down the first ten calls to UpdateSpecialWeaponPosition that find a beam sprite.
	/// </summary>
	private int m_FlameDirtyUpdates = 10;

	// INITIALIZE ***********************************************************************
	protected void InitWeapons()
	{
		// InitPowerFist and InitFlamethrower create sprites and parent them. The other Init calls
		// only look animations up by name.
		InitPowerFist();
		InitFlamethrower();
		InitIcebeam();
		InitSunbeam();
		InitLightningBolt();

		InitLightningBeam();
		UpdateLightningBoltPosition();
	}

	
	protected void InitPowerFist()
	{
		// The effect is parked far off screen, hidden and stopped until ShowMeleeWeapon shows and
		// plays it.
		m_PowerfistEffect = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
		m_PowerfistEffect.gameObject.name = "Powerfist Electric Effect";
		m_PowerfistEffect.animation = OT.AnimationByName("effect_Electricity");
		m_PowerfistEffect.pivotPoint = new Vector2(-m_PowerFistXPivot,m_PowerFistYPivot);
		m_PowerfistEffect.position = new Vector2(-10000.0f,-10000.0f);
		m_PowerfistEffect.visible = false;
		m_PowerfistEffect.Stop();
		// On the shop screen the whole effect object is deactivated, not just hidden.
		if(Application.loadedLevelName == "ShopScreen")
		{
			m_PowerfistEffect.gameObject.SetActiveRecursively(false);	
		}
		AddGameObjectToParent(m_PowerfistEffect.gameObject);
	}
	
	protected void UpdatePowerFistEffect()
	{
		// The effect follows the arm only while the melee weapon's frame number is 15 and the fist
		// collider is on. It sits 40 units ahead of the arm on the facing side, 30 below and 10
		// behind, and takes the arm's Z rotation.
		if(EquipmentManager.CurrentMeleeWeapon.FrameNumber == 15 && m_MeleeFistCollider.enabled)
		{
			m_PowerfistEffect.transform.position = m_MotionLayerRightArm.transform.position + new Vector3((m_FacingLeft ? -40 : 40),-30,10);
			m_PowerfistEffect.rotation = m_MotionLayerRightArm.transform.rotation.eulerAngles.z; 
		}
	}
	
	protected void InitFlamethrower()
	{
		m_FlamethrowerAnimation = OT.AnimationByName("effect_Flamethrower");	
		
		// This sprite is the one shared by every beam; it starts on the flamethrower animation.
		m_SpecialWeaponEffect = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
		m_SpecialWeaponEffect.gameObject.name = "Flamethrower Animation";
		m_SpecialWeaponEffect.animation = m_FlamethrowerAnimation;
		AddGameObjectToParent(m_SpecialWeaponEffect.gameObject);
		m_SpecialWeaponEffect.visible = false;	
		m_SpecialWeaponEffect.collidable = true;
		// Tagged "SpecialWeapon" and given a BoxCollider, added if the sprite lacks one. The
		// collider starts disabled so the hidden beam cannot hit anything.
		m_SpecialWeaponEffect.collisionSize = 10000.0f;
		m_SpecialWeaponEffect.collisionDepth = -4500;
		m_SpecialWeaponEffect.gameObject.tag = "SpecialWeapon";
		m_SpecialWeaponCollider = m_SpecialWeaponEffect.GetComponent<BoxCollider>();
		if(m_SpecialWeaponCollider == null)
			m_SpecialWeaponCollider = m_SpecialWeaponEffect.gameObject.AddComponent<BoxCollider>();
		m_SpecialWeaponCollider.enabled = false;
		m_SpecialWeaponEffect.Stop();
	}
	
	protected void InitIcebeam()
	{
		m_IceAnimation = OT.AnimationByName("effect_Icebeam");
	}
	
	protected void InitSunbeam()
	{
		m_SunAnimation = OT.AnimationByName("effect_Sunbeam");
	}
	
	protected void InitLightningBeam()
	{
		m_LightningAnimation = OT.AnimationByName("effect_Lightning");
	}
	
	protected void UpdateSpecialWeaponPosition()
	{
		// Defaults to the optimised path, which skips the update while the beam sprite is hidden.
		UpdateSpecialWeaponPosition(false); 
	}
	/// <summary>
	/// Places the shared beam sprite in front of the ranged weapon, using a hand-set offset for
	/// each beam animation. The horizontal offset is 0.75 of the weapon width plus a constant on
	/// the facing side. Flamethrower facing right, weapon at (100,200) and sized 40x20: x = 100 +
	/// 30 + 285 = 415 and y = 200 - 10 - 5 = 185, at z -500.
	/// </summary>
	protected void UpdateSpecialWeaponPosition(bool overrideOptimisation)
	{
		if(m_SpecialWeaponEffect != null)
		{
			if(m_FlameDirtyUpdates > 0)
			{
				// Setting the flip flag twice leaves its value unchanged. This is done only on the
				// first ten calls, as counted by m_FlameDirtyUpdates.
				m_SpecialWeaponEffect.flipHorizontal = !m_SpecialWeaponEffect.flipHorizontal;
				m_SpecialWeaponEffect.flipHorizontal = !m_SpecialWeaponEffect.flipHorizontal;
				m_FlameDirtyUpdates -= 1;
			}
			// RangedAttack passes true so the beam is placed before it becomes visible; other
			// callers skip all work while it is hidden.
			if(!(overrideOptimisation))
			{
				if(!m_SpecialWeaponEffect.visible)
					return;
			}
		}
		// Recreates the collider lookup if the field was lost, again leaving it disabled.
		if(m_SpecialWeaponCollider == null)
		{
			m_SpecialWeaponCollider = m_SpecialWeaponEffect.GetComponent<BoxCollider>();
			if(m_SpecialWeaponCollider == null)
				m_SpecialWeaponCollider = m_SpecialWeaponEffect.gameObject.AddComponent<BoxCollider>();
			m_SpecialWeaponCollider.enabled = false;
		}
		// Mirrors the beam to match the facing direction, writing the flag only when it differs.
		if(m_FacingLeft && !m_SpecialWeaponEffect.flipHorizontal)
		{
			m_SpecialWeaponEffect.flipHorizontal = true;
		}
		if(!m_FacingLeft && m_SpecialWeaponEffect.flipHorizontal)
		{
			m_SpecialWeaponEffect.flipHorizontal = false;
		}
		if(m_SpecialWeaponEffect.animation == m_FlamethrowerAnimation)
		{
			// transform.position and the sprite's own position are both written so the two agree.
			// Only the flamethrower branch also sets depth.
			Vector2 specialPosition = new Vector2(m_RangedWeapon.GetPosition().x + ((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f)-285 : (m_RangedWeapon.GetSize().x * 0.75f)+285),m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f-5);
			m_SpecialWeaponEffect.transform.position =new Vector3(specialPosition.x,specialPosition.y,-500); 
			
			m_SpecialWeaponEffect.position = new Vector2(specialPosition.x,specialPosition.y);
			m_SpecialWeaponEffect.depth = -500;
		}
		
		if(m_SpecialWeaponEffect.animation == m_IceAnimation)
		{
			// Ice uses different offsets on each side (-250 left, +210 right) and sits 10 above
			// the weapon's half-height line.
			Vector2 specialPosition = new Vector2(m_RangedWeapon.GetPosition().x + ((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f)-250 : (m_RangedWeapon.GetSize().x * 0.75f)+210),m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f+10);
			m_SpecialWeaponEffect.transform.position =new Vector3(specialPosition.x,specialPosition.y,-500); 	
			m_SpecialWeaponEffect.position = new Vector2(specialPosition.x,specialPosition.y);
		}
		if(m_SpecialWeaponEffect.animation == m_SunAnimation)
		{
			// Sun sits 60 above that line, with offsets -200 left and +195 right.
			Vector2 specialPosition = new Vector2(m_RangedWeapon.GetPosition().x + ((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f)-200 : (m_RangedWeapon.GetSize().x * 0.75f)+195),m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f+60);
			m_SpecialWeaponEffect.transform.position =new Vector3(specialPosition.x,specialPosition.y,-500); 	
			m_SpecialWeaponEffect.position = new Vector2(specialPosition.x,specialPosition.y);
		}
		
		if(m_SpecialWeaponEffect.animation == m_LightningAnimation)
		{
			// Lightning uses offsets -220 left and +230 right, and 10 above the line.
			Vector2 specialPosition = new Vector2(m_RangedWeapon.GetPosition().x + ((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f)-220 : (m_RangedWeapon.GetSize().x * 0.75f)+230),m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f+10);
			m_SpecialWeaponEffect.transform.position =new Vector3(specialPosition.x,specialPosition.y,-500); 	
			m_SpecialWeaponEffect.position = new Vector2(specialPosition.x,specialPosition.y);
		}
		
	}
	
	protected void InitLightningBolt()
	{
	
	}
	
	protected void UpdateLightningBoltPosition()
	{
		
	}
	
	protected void InitMuzzleFlash()
	{
		// Without the "effect_Explosion" container no muzzle flash is created, and ShootBullet
		// then skips the flash.
		OTSpriteAtlasCocos2D container = OT.ContainerByName("effect_Explosion") as OTSpriteAtlasCocos2D;
		if(container != null)
		{
			m_MuzzleFlashScript = this.gameObject.AddComponent(typeof(MuzzleFlashScript)) as MuzzleFlashScript;
			
			m_MuzzleFlashScript.Container = container;
			m_MuzzleFlashScript.FrameIndex = 1;
			// Frame 1 of the container is drawn at 206x197.
			m_MuzzleFlashScript.SpriteDimensions = new Vector2(206.0f, 197.0f);
			m_MuzzleFlashScript.Initialize();
			
			AddGameObjectToParent(m_MuzzleFlashScript.gameObject);
		}
	}
	
	protected void FindBulletCasingEmitter()
	{
		// Only runs when QualityManager.CanUse(2) passes and the inspector object is assigned. A
		// missing component only logs a warning.
		if(QualityManager.CanUse(2) && BulletCasingEmitterObject!=null)
		{
			m_BulletCasingScript = BulletCasingEmitterObject.GetComponent(typeof(BulletCasingEmitter)) as BulletCasingEmitter;
			if(m_BulletCasingScript == null)
			{
				Debug.LogWarning("PlayerSpriteCharController: FindBulletCasingEmitter() - * m_BulletCasingScript == null *");
			}
			else
			{
				AddGameObjectToParent(m_BulletCasingScript.gameObject);
			}
		}
	}
	
	protected void SpawnBulletCasing()
	{		
		// Emits one casing per call, under the same quality check used to find the emitter.
		if(QualityManager.CanUse(2) && m_BulletCasingScript!=null)
		{
			m_BulletCasingScript.Shoot(1);
		}
	}
	
	protected void UpdateBulletCasingEmitterPosition()
	{
		// Places the emitter 25 units below the player's transform. A warning is logged when no
		// ranged weapon exists yet.
		if(QualityManager.CanUse(2) && m_BulletCasingScript != null)
		{
			if(m_RangedWeapon != null)
			{
				if(m_Transform!=null)
					m_BulletCasingScript.SetPosition(m_Transform.position + new Vector3( 0.0f , -25.0f, 0.0f));
			}
			else
			{
				Debug.LogWarning("PlayerSpriteCharController: UpdateBulletCasingEmitterPosition() - * m_RangedWeaponScript == null *");
			}
		}	
	}
	
	/// <summary>
	/// Builds the ranged weapon once; later calls return true at once. Thrown weapons are parented
	/// to the right arm with side 1, all others to the left arm with side -1. If Initialize fails,
	/// the component is destroyed and the field cleared, so the next call tries again. On the shop
	/// screen the weapon is hidden and the building call returns false, which keeps
	/// ShowRangedWeapon from showing it.
	/// </summary>
	protected bool ConstructRangedWeapon()
	{
		if(m_RangedWeapon != null)
			return true;
		// Requires the left arm even when a thrown weapon will be parented to the right arm.
		if(m_MotionLayerLeftArm != null)
		{	
			m_RangedWeapon = this.gameObject.AddComponent(typeof(WeaponScript)) as WeaponScript;
			bool result = false;
			if(EquipmentManager.CurrentRangedWeapon.Thrown)
			{
				result = m_RangedWeapon.Initialize(this.Container as OTSpriteAtlasCocos2D,
					EquipmentManager.CurrentRangedWeapon,m_MotionLayerRightArm.GetSprite(),1);
			}
			else
			{
				result = m_RangedWeapon.Initialize(this.Container as OTSpriteAtlasCocos2D,
					EquipmentManager.CurrentRangedWeapon,m_MotionLayerLeftArm.GetSprite(),-1);
			}
			if(result == false)
			{
				DestroyObject(m_RangedWeapon);
				m_RangedWeapon = null;
				return result;
			}
			if(Application.loadedLevelName.CompareTo("ShopScreen")==0)
				m_RangedWeapon.SetVisible(false);
				
			// SetBackObject gets 66 for the Flamethrower and -1 for every other weapon.
			// ShowRangedWeapon and SetRangedWeapon repeat this choice.
			if(EquipmentManager.CurrentRangedWeapon.WeaponName.CompareTo("Flamethrower")==0)
			{
				SetBackObject(66);	
			
			}
			else
			{
				SetBackObject(-1);
			}
			
			AddGameObjectToParent(m_RangedWeapon.gameObject);
			return Application.loadedLevelName.CompareTo("ShopScreen")!=0;
		}
		return false;
	}
	
	protected void ConstructBulletCasingParticles()
	{
		if(QualityManager.CanUse(2))
		{
			// Alternative to FindBulletCasingEmitter that loads the emitter from the
			// "BulletCasingParticles" prefab instead of using the inspector object.
			GameObject particleSystemsLeft = AVUtility.LoadPrefab("BulletCasingParticles");
			m_BulletCasingScript = particleSystemsLeft.AddComponent(typeof(BulletCasingEmitter)) as BulletCasingEmitter;
			m_BulletCasingScript.Initialize();
		}
	}
	
	protected void ConstructMeleeWeapon()
	{
		// Create the Sprite Knife
		if(m_MeleeWeaponScript == null && m_MotionLayerRightArm != null)
		{
			// Builds the melee weapon only once, and only once the right arm exists. The new
			// sprite uses this character's container with the "alpha" material and follows the
			// right arm's transform.
			OTSprite sprite = OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite)) as OTSprite;
			sprite.name = "Player Melee Weapon";
			sprite.spriteContainer = this.Container;
			sprite.materialReference = "alpha";
			
			m_MeleeWeaponScript = sprite.gameObject.AddComponent(typeof(MeleeWeaponScript)) as MeleeWeaponScript;
			if(m_MeleeWeaponScript != null)
			{
				m_MeleeWeaponScript.ParentTransform = m_MotionLayerRightArm.transform;
			}
			
			// The swipe trail is built only when QualityManager.CanUse(1) passes. Every later use
			// of m_WeaponBlur repeats this check along with a null check.
			if(QualityManager.CanUse(1))
			{
				OTSpriteAtlasCocos2D quad = OT.ContainerByName("effect_Swipe") as OTSpriteAtlasCocos2D;
				OTSprite trail = AVUtility.ConstructSprite(quad,0);
				if(trail != null)
				{	
					m_WeaponBlur = trail.gameObject.AddComponent(typeof(MeleeWeaponTrail)) as MeleeWeaponTrail;
					m_WeaponBlur.Initialize(sprite);
					
					AddGameObjectToParent(trail.gameObject);
				}
			}

			AddGameObjectToParent(m_MeleeWeaponScript.gameObject);
			// Get the collider (for fists-only dammit)
			OTSprite arm = m_MotionLayerRightArm.GetSprite();
			if(arm != null)
			{
				arm.collidable = true;
				arm.collisionDepth = -4500;
				arm.collisionSize = 10000.0f;
				
				m_MeleeFistCollider = arm.GetComponent<BoxCollider>();
				if(m_MeleeFistCollider == null)
					m_MeleeFistCollider = arm.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
				if(m_MeleeFistCollider != null)
				{
					m_MeleeFistCollider.size = new Vector3(m_MeleeFistColliderSizeMod,m_MeleeFistColliderSizeMod,m_MeleeFistColliderSizeMod);
					m_MeleeFistCollider.enabled = false;
					m_MeleeFistCollider.tag = "PlayerMelee";
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a melee attack. AttackingMelee is set so ranged attacks are refused, and
	/// m_DisableTime = 0.5 makes CanAttack refuse any attack while it stays above zero. The melee
	/// cooldown is set from the weapon. Fists enable the arm collider, the Power Gauntlet plays its
	/// effect, and other weapons activate the trail and the weapon script.
	/// </summary>
	public override void MeleeAttack()
	{
		if(CanAttackMelee() == true)
		{
			// Reset the shoot timer so the player can't shoot and attack at the same time
			m_ShootAnimationTime = 0.0f;
			AttackingMelee = true;
			m_DisableTime = 0.5f;
			timeTillNextMelee = EquipmentManager.CurrentMeleeWeapon.TimeBetweenUses;
			SetAngryFace(0.5f);
			
			if(IsUsingFists())
			{
				if(m_MeleeFistCollider != null)
					m_MeleeFistCollider.enabled = true;
				SetAnimationFists();
			}
			else
			{
				// The Power Gauntlet skips the trail and the weapon script; ShowMeleeWeapon
				// enables its enlarged collider instead.
				if(EquipmentManager.CurrentMeleeWeapon.WeaponName != "Power Gauntlet")
				{
					if(QualityManager.CanUse(1) && m_WeaponBlur!=null)
					{
						m_WeaponBlur.Activate();
					}
					if(m_MeleeWeaponScript != null)
					{
						m_MeleeWeaponScript.Activate();
					}
					
					// Special case for chainsaw
					if(EquipmentManager.CurrentMeleeWeapon.FrameNumber == 11 && m_MeleeWeaponScript!=null)
					{
						// For frame number 11 the melee script runs in chainsaw mode for 3.1
						// seconds, and both chainsaw sounds start together.
						m_MeleeWeaponScript.isChainsaw = true;
						m_MeleeWeaponScript.AnimationTimer = ChainsawAnimationTime;
						
						AVAudioManager.PlaySound("audio_chainsaw");
						AVAudioManager.PlaySound("audio_chainsaw_idle");
					}
				} else
				{
					if(m_PowerfistEffect!=null)
						m_PowerfistEffect.Play();
				}
				
				SetAnimationMelee();
			}	

			ShowMeleeWeapon();
		}
	}
	
	/// <summary>
	/// Shared gate for both attack kinds: refuses while dying, hiding or while m_DisableTime is
	/// above zero.
	/// </summary>
	protected bool CanAttack()
	{
		if(DeathAnimation == true)
			return false;
		if(m_IsHiding)
			return false;
		// Check death timer
		if(m_DisableTime > 0)
		{
			return false;	
		}
		// If we have any attack, we can't check the other
		return true;
	}
	
	/// <summary>
	/// Ranged checks run in order: the shared gate, ammo for the current ammo slot, the shot
	/// cooldown, and no melee attack in progress.
	/// </summary>
	protected bool CanAttackRanged()
	{
		if(CanAttack()==false)
			return false;
		// Check enough ammo
		if(GetAmmoCount() <= 0)
		{
			return false;
		}
		if(timeTillNextShoot > 0)
		{
			return false;
		}
		if(AttackingMelee == true)
		{
			return false;
		}
		return true;	
	}
	
	/// <summary>
	/// Melee needs no ammo. It is refused during its cooldown and while AttackingRanged is set.
	/// </summary>
	protected bool CanAttackMelee()
	{
		if(CanAttack()==false)
			return false;
		if(timeTillNextMelee > 0)
		{
			return false;
		}
		if(AttackingRanged == true)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Exact ordinal match on "Fists"; a name in other casing does not count.
	/// </summary>
	protected bool IsUsingFists()
	{
		return (EquipmentManager.CurrentMeleeWeapon.WeaponName.CompareTo("Fists")==0); 
	}
	
	protected void SwingWeapon()
	{
	}
	
	protected void Punch()
	{
		
	}
	
	/// <summary>
	/// Expects the ranged weapon, both arm layers and the melee script to exist, since they are
	/// used without null checks. The ranged weapon is hidden first. The Power Gauntlet then hides
	/// the right arm and shows the electric effect. Other weapons clear any right-arm frame
	/// override and show the weapon sprite unless fists are used. The melee sprite is always drawn
	/// one depth above the right arm.
	/// </summary>
	protected void ShowMeleeWeapon()
	{
		// Hide the ranged first!
		m_RangedWeapon.SetVisible(false);
		m_MotionLayerLeftArm.Show();
		m_MotionLayerRightArm.Show();
		
		if(EquipmentManager.CurrentMeleeWeapon.WeaponName == "Power Gauntlet")
		{
			m_MotionLayerRightArm.Hide();
			m_PowerfistEffect.visible = true;
			m_PowerfistEffect.Play();				
			// With no cached collider, this looks one up on the arm layer. If none is found, only
			// the arm sprite's collision settings are set. The found collider is given the Power
			// Gauntlet size but is not enabled here.
			if(m_MeleeFistCollider == null)
			{
				m_MeleeFistCollider = m_MotionLayerRightArm.GetComponent<BoxCollider>();
				if(m_MeleeFistCollider == null)
				{
					m_MotionLayerRightArm.GetSprite().collidable = true;
					m_MotionLayerRightArm.GetSprite().collisionDepth = -4500;
					m_MotionLayerRightArm.GetSprite().collisionSize = 10000.0f;					
				}
				else
				{
					m_MeleeFistCollider.size = new Vector3(PowerFistSize,PowerFistSize,10000);
				}
			}
			else
			{
				m_MeleeFistCollider.enabled = true;	
				m_MeleeFistCollider.size = new Vector3(PowerFistSize,PowerFistSize,10000);
			}
		
			m_MeleeWeaponScript.Show();
		} else {
			if(m_MotionLayerRightArm.m_IsSpriteOverriden)
				m_MotionLayerRightArm.SetSpriteFrameIndexOverride(-1);
				
			if(!IsUsingFists())
			{
				// Show the melee weapon
				m_MeleeWeaponScript.Show();
			}
		}
		m_MeleeWeaponScript.SetDepth(m_MotionLayerRightArm.GetDepth()+1);
	}
	
	/// <summary>
	/// Ends any melee state: clears AttackingMelee, stops the trail, disables the fist collider,
	/// hides the melee weapon and resets the power fist effect and right-arm override. The ranged
	/// weapon is then built if needed and shown. Non-thrown weapons hide the left arm, and every
	/// one except "Pistol" overrides the right arm to frame 67 when it is not already overridden.
	/// </summary>
	protected void ShowRangedWeapon()
	{
		AttackingMelee = false;
		m_MotionLayerRightArm.Clean();
		// Quite the final animation and swing!
		if(QualityManager.CanUse(1) && m_WeaponBlur!=null)
		{
			m_WeaponBlur.Deactivate();
		}
		if(m_MeleeFistCollider == null)
		{
			m_MeleeFistCollider = m_MotionLayerRightArm.GetComponent<BoxCollider>();
			if(m_MeleeFistCollider == null)
			{
				m_MotionLayerRightArm.GetSprite().collidable = true;
				m_MotionLayerRightArm.GetSprite().collisionDepth = -4500;
				m_MotionLayerRightArm.GetSprite().collisionSize = 10000.0f;
			}
		}
		else
		{
			m_MeleeFistCollider.enabled = false;
		}
		// Hide the melee weapon
		if(m_MeleeWeaponScript!=null)
			m_MeleeWeaponScript.Hide();
		
		
		// Uses Unity's object truth test, so a destroyed effect is skipped as well as a null one.
		if(m_PowerfistEffect)
		{
			m_PowerfistEffect.visible = false;
			m_PowerfistEffect.Stop();
			m_MotionLayerRightArm.Show();
			m_MotionLayerRightArm.SetSpriteFrameIndexOverride(-1);
			m_MotionLayerRightArm.Clean();
		}
		
		
		// Construct the ranged weapon
		if(ConstructRangedWeapon())
		{
			m_MeleeWeaponScript.Hide();
			m_RangedWeapon.SetVisible(true);
			if(EquipmentManager.CurrentRangedWeapon.Thrown)
			{
				// Undoing COD style NG
				m_MotionLayerLeftArm.Show();
				m_MotionLayerRightArm.Show();
				
				if(m_MotionLayerRightArm.m_IsSpriteOverriden)
					m_MotionLayerRightArm.SetSpriteFrameIndexOverride(-1);
			}
			else
			{
				m_MotionLayerLeftArm.Hide();
				if(EquipmentManager.CurrentRangedWeapon.WeaponName != "Pistol" && !m_MotionLayerRightArm.m_IsSpriteOverriden)
				{
					m_MotionLayerRightArm.Show();
					m_MotionLayerRightArm.SetSpriteFrameIndexOverride(67);
					m_MotionLayerRightArm.Clean();
				}
				// While hiding, the back object is cleared even for the Flamethrower.
				if(EquipmentManager.CurrentRangedWeapon.WeaponName.CompareTo("Flamethrower")==0 
					&& !m_IsHiding)
				{
					SetBackObject(66);	
				
				}
				else
				{
					SetBackObject(-1);
				}
			}
		}
	
	}
	
	public void SetRangedWeapon(EquipmentManager.RangedWeapon weapon)
	{
		SetRangedWeapon(weapon,false);
	}
	
	/// <summary>
	/// With aesthetic true, only the weapon sprite is swapped: parent, back object, fist collider
	/// and EquipmentManager.CurrentRangedWeapon stay as they are. Both paths end in
	/// ShowRangedWeapon. Expects m_RangedWeapon, and on the non-aesthetic path m_MeleeFistCollider,
	/// to exist already.
	/// </summary>
	public void SetRangedWeapon(EquipmentManager.RangedWeapon weapon, bool aesthetic)
	{
		m_RangedWeapon.SetDirty();
		m_RangedWeapon.SetWeapon(weapon);
		if(!aesthetic)
		{
			m_MeleeFistCollider.enabled = false;
			
			if(weapon.Thrown)
			{
				m_RangedWeapon.SetParent(m_MotionLayerRightArm.GetSprite(),1);
			}
			else
			{
				m_RangedWeapon.SetParent(m_MotionLayerLeftArm.GetSprite(),-1);
			}
			if(weapon.WeaponName.CompareTo("Flamethrower")==0)
			{
				SetBackObject(66);	
			}
			else
			{
				SetBackObject(-1);
			}
				
			// Set the current weapon
			EquipmentManager.CurrentRangedWeapon = weapon;
		}
		ShowRangedWeapon();
	}
	
	
	public void SetMeleeWeapon(EquipmentManager.Weapon weapon)
	{
		// A weapon with frame number 15 returns here without refreshing the melee sprite.
		if(weapon.FrameNumber==15)
			return;

		UpdateMeleeWeapon();
	}
	
	/// <summary>
	/// If a melee attack is still flagged while the left arm plays neither the swipe nor the fists
	/// frameset, the attack state is cleared first. The melee script is then pointed at the current
	/// weapon and refreshed.
	/// </summary>
	public void UpdateMeleeWeapon()
	{
		// Make sure we are not able to attack via another method
		if(m_MotionLayerLeftArm.ani_frameset != m_FramesetSwipe
			&& m_MotionLayerLeftArm.ani_frameset != m_FramesetFists
			&& AttackingMelee == true)
		{
			DisableMeleeWeapon();
		}
		
		
		// Update Melee Weapon to cocos sprites
		m_MeleeWeaponScript.weapon = EquipmentManager.CurrentMeleeWeapon;
		m_MeleeWeaponScript.UpdateWeapon();
	}
	
	/// <summary>
	/// Clears the melee attack state without touching the ranged weapon. It stops the trail,
	/// disables the fist collider (or sets the arm sprite's collision settings if none is found),
	/// and disables the melee weapon's own collider.
	/// </summary>
	public void DisableMeleeWeapon()
	{
		AttackingMelee = false;
		m_MotionLayerRightArm.Clean();
		// Quite the final animation and swing!
		if(QualityManager.CanUse(1) && m_WeaponBlur!=null)
		{
			m_WeaponBlur.Deactivate();
		}
		if(m_MeleeFistCollider == null)
		{
			m_MeleeFistCollider = m_MotionLayerRightArm.GetComponent<BoxCollider>();
			if(m_MeleeFistCollider == null)
			{
				m_MotionLayerRightArm.GetSprite().collidable = true;
				m_MotionLayerRightArm.GetSprite().collisionDepth = -4500;
				m_MotionLayerRightArm.GetSprite().collisionSize = 10000.0f;
			}
		}
		else
		{
			m_MeleeFistCollider.enabled = false;
		}
		
		if( m_MeleeWeaponScript != null && m_MeleeWeaponScript.m_Collider != null ) {
			m_MeleeWeaponScript.m_Collider.enabled = false;
		}
	}
	
	protected void CreateBullet()
	{
		// Creates the bullet only on first use; every later shot reuses the same object.
		if(m_RangedBulletScript==null)
		{
			GameObject bulletObject = AVUtility.CreateNewGameObject("My shiny new efficient bullet");
			m_RangedBulletScript = bulletObject.AddComponent(typeof(BulletScript)) as BulletScript;
			m_RangedBulletScript.Initialize();
		}
	}
	
	// Change ranges weapons in game (only use this logic in-game)
	public void ChangeRangedWeapon(int index)
	{
		// Index 0 is mapped to 1 before the comparison, so asking for 0 while 1 is equipped does
		// nothing.
		if(index == 0)
			index = 1;
		
		// Re-selecting the equipped weapon returns before any sound or state change.
		if(PlayerData.EquippedRangedWeapon == index)
		{
			return;
		}
		AVAudioManager.PlaySound("audio_reload_a");
		// Update the sprite
		GetComponent<PlayerControls>().SetRangedWeaponIcon(index);
		
		// Update the weapon model with the weapons description
		EquipmentManager.CurrentRangedWeapon = EquipmentManager.RangedWeapons[index];
		// Update its persistence
		PlayerData.EquippedRangedWeapon = index;
		// Make sure its swapped
		SetRangedWeapon(EquipmentManager.CurrentRangedWeapon);
	}
	
	// Control handlers
	public override void RangedAttack()
	{
		// Melee(ShootBullet) weapons go here (just shooting right now)
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.None && CanAttackRanged()==true)
		{
			m_ShootAnimationTime = m_ShootAnimationAddition;
			timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
			ReduceAmmoCount();
			SetAngryFace(1.0f);
			
			if(IsCurrentWeaponThrown())
			{
				ThrowProjectile();
			}
			else
			{
				// ShootBullet(bool muzzleFlash, bool bulletCasing, bool continuous)
				ShootBullet(true,true,false);
			}
		}
		
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Dynamite &&
			CanAttackRanged()==true)
		{
			m_ShootAnimationTime = m_ShootAnimationAddition;
			timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
			ReduceAmmoCount();
			SetAngryFace(1.0f);
			ThrowDynamite();
		}
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Bazooka && 
			CanAttackRanged()==true)
		{
			m_ShootAnimationTime = m_ShootAnimationAddition;
			timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
			ReduceAmmoCount();
			SetAngryFace(1.0f);
			FireRocket();
		}
		// Continuous weapons must charge to zero before they can stop, so caching the energy used are stored in a single
		// reference
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Lightning)
		{
			if(CanAttackRanged()==true)
			{
				UpdateSpecialWeaponPosition(true);
				m_ShootAnimationTime = m_ShootAnimationAddition;
				AttackingRanged = true;
				if(m_SpecialWeaponEffect.animation != m_LightningAnimation)
				{
					m_SpecialWeaponEffect.animation = m_LightningAnimation;
				}
				m_SpecialWeaponEffect.visible = true;		
				m_SpecialWeaponCollider.enabled = true;
				if(!m_SpecialWeaponEffect.isPlaying)
					m_SpecialWeaponEffect.Play();
				
				AVAudioManager.PlayLoopedSound("audio_electricity");
				
				timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
				ReduceAmmoCount();
				SetAngryFace(1.0f);
				ShootBullet(false,false,true);
			}
			
			// Refreshed on every call while a beam weapon is equipped, even when cooldown or ammo
			// refused the attack.
			m_LightningVisibleTimer = m_LightningVisibleAddition;
		}
		
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Flame)
		{
			if(CanAttackRanged()==true)
			{
				UpdateSpecialWeaponPosition(true);
				m_ShootAnimationTime = m_ShootAnimationAddition;
				AttackingRanged = true;
				if(m_SpecialWeaponEffect.animation != m_FlamethrowerAnimation)
				{
					m_SpecialWeaponEffect.animation = m_FlamethrowerAnimation;
				}
				m_SpecialWeaponEffect.visible = true;	
				m_SpecialWeaponCollider.enabled = true;
				
				if(!m_SpecialWeaponEffect.isPlaying)
					m_SpecialWeaponEffect.Play();
				
				AVAudioManager.PlayLoopedSound("audio_flamethrower");
				timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
				
				ReduceAmmoCount();
				SetAngryFace(1.0f);
				ShootBullet(false,false,true);
			}
			
			m_LightningVisibleTimer = m_LightningVisibleAddition;
		}
		
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Ice)
		{
			if(CanAttackRanged()==true)
			{
				UpdateSpecialWeaponPosition(true);
				m_ShootAnimationTime = m_ShootAnimationAddition;
				AttackingRanged = true;
				if(m_SpecialWeaponEffect.animation != m_IceAnimation)
				{
					m_SpecialWeaponEffect.animation = m_IceAnimation;
				}
				m_SpecialWeaponEffect.visible = true;	
				m_SpecialWeaponCollider.enabled = true;
				if(!m_SpecialWeaponEffect.isPlaying)
				 {
					m_SpecialWeaponEffect.Play();
					// Only the ice beam sets looping, and only when it is started.
					m_SpecialWeaponEffect.looping = true;
				 }
				
				AVAudioManager.PlayLoopedSound("audio_lazer");
				timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
				
				ReduceAmmoCount();
				SetAngryFace(1.0f);
				ShootBullet(false,false,true);
			}

			m_LightningVisibleTimer = m_LightningVisibleAddition;
		}
		
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Sun)
		{
			if(CanAttackRanged()==true)
			{
				UpdateSpecialWeaponPosition(true);
				m_ShootAnimationTime = m_ShootAnimationAddition;
				AttackingRanged = true;
				if(m_SpecialWeaponEffect.animation != m_SunAnimation)
				{
					m_SpecialWeaponEffect.animation = m_SunAnimation;
				}
				m_SpecialWeaponEffect.visible = true;	
				m_SpecialWeaponCollider.enabled = true;
				if(!m_SpecialWeaponEffect.isPlaying)
					m_SpecialWeaponEffect.Play();
				
				AVAudioManager.PlayLoopedSound("audio_lazer");
				timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
				
				ReduceAmmoCount();
				SetAngryFace(1.0f);
				ShootBullet(false,false,true);
			}
			m_LightningVisibleTimer = m_LightningVisibleAddition;
		}
		
		// Melee objects
		if(EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Ghost &&
			CanAttackRanged()==true)
		{
			// Ghost
			m_ShootAnimationTime = m_ShootAnimationAddition;
			timeTillNextShoot = EquipmentManager.CurrentRangedWeapon.TimeBetweenUses;
			AVAudioManager.PlaySound("");
			ReduceAmmoCount();
			SetAngryFace(1.0f);
			FireSoul();
		}
		
	}
	
	// Different firing effects depending ATM on the weapon type
	protected void ShootBullet(bool muzzleFlash, bool bulletCasing, bool continuous)
	{
		PlayerData.BulletsFired++;
		// Show the ranged weapon
		SetAnimationShoot();	
		if(m_MeleeWeaponScript.sprite.visible == true
			|| !m_RangedWeapon.m_WeaponSprite.visible)
		{
			ShowRangedWeapon();
		}
		// Lets create the sprite in C#! We have shortened the draw calls needed by using a sprite atlas,
		// and by creating sprites, we can collide with them!
		Vector2 position = new Vector2(m_RangedWeapon.GetPosition().x  +
			((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f): (m_RangedWeapon.GetSize().x * 0.75f)), 
			m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f);
		Vector2 velocity = new Vector2();
				
		// Nice positioning trick
		if(m_FacingLeft)
		{
			position += new Vector2(50,0);
			// The velocity is used only to offset the muzzle flash, not the bullet. Left gives -50
			// and right +60, with 30 more in the facing direction while moving.
			velocity = new Vector2(-50,0);
			if(IsMoving)
				velocity.x -= 30;
		}
		else
		{
			position += new Vector2(-50,0);
			velocity = new Vector2(60,0);
			if(IsMoving)
				velocity.x += 30;
		}
		
		if(muzzleFlash)
		{
			// For frame number 24, the flash moves 5 forward and 20 up; the bullet's start point
			// moves with it.
			if(EquipmentManager.CurrentRangedWeapon.FrameNumber==24)
			{
				position += new Vector2((m_FacingLeft ? -5 : 5),20);
			}
			if(m_MuzzleFlashScript!=null)m_MuzzleFlashScript.Flash(new Vector3(position.x + velocity.x,position.y + velocity.y + 10,-1000),
				0.500f,0.1f,0.85f);
		}
		
		if(bulletCasing)
		{
			SpawnBulletCasing();
		}		
		// Create the bullet, and give it velocity this way! (this particular line moves the bullet leftor right
		// depending on the direction its facing, using the height of the screen
		Vector3 bPos = new Vector3(position.x + (m_FacingLeft ? -484 : 484), position.y,-4500.000f);
		// For frame number 70, the bullet starts 50 units closer to the player.
		if(EquipmentManager.CurrentRangedWeapon.FrameNumber==70)
		{
			bPos += new Vector3((m_FacingLeft ? 50 : -50),0,0);
		}
		// Continuous beams spawn no bullet; their hits come from the beam sprite's collider
		// enabled in RangedAttack.
		if(!continuous)
		{
			CreateBullet();
			if(m_RangedBulletScript!=null)
			{
				// Shifts the start up by half the bullet collider's height minus 100.
				bPos.y+=m_RangedBulletScript.m_BoxCollider.size.y/2-100;
				m_RangedBulletScript.Shoot(EquipmentManager.CurrentRangedWeapon.Damage,
					continuous,bPos);
			}
		}
		
		// HERE: It is CRUCIAL this matches the Online options for each soundPlay
		switch(EquipmentManager.CurrentRangedWeapon.FrameNumber) 
   		{
   			case 24:
				AVAudioManager.PlaySound("audio_pistol_a");
   				break;
   			case 25:
				AVAudioManager.PlaySound("audio_rifle_a");
   				break;
   			case 22:
				AVAudioManager.PlaySound("audio_mp40_a");
   				break;
   			case 23:
				AVAudioManager.PlaySound("audio_mp44_a");
   				break;
   			case 26:
				AVAudioManager.PlaySound("audio_shotgun");
   				break;
			case 69:
				AVAudioManager.PlaySound("audio_mp40_a");
				break;
			case 70:
				AVAudioManager.PlaySound("audio_mp40_a");
				break;   		
   			// Frame numbers not listed play no firing sound.
   			default:
   				break;
   		}
		
	}
	/// <summary>
	/// Stricter than CanAttackRanged: it also refuses while berserk and during the melee cooldown,
	/// but it does not look at the attack flags or m_DisableTime.
	/// </summary>
	protected bool CanShoot()
	{
		// Dead don't shoot
		if(DeathAnimation == true)
			return false;
		if(m_IsHiding)
			return false;
		
		if(IsBeserk) return false;

		
		if(timeTillNextShoot > 0)
		{
			return false;
		}
		if(timeTillNextMelee > 0)
		{
			return false;
		}
		if(GetAmmoCount() <= 0)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Several weapon slots share one ammo pool. Slots 3, 4, 5, 14 and 15 draw from slot 2, and 11
	/// from slot 10; all others use their own index. For example, equipped weapon 4 reads and
	/// spends StoryAmmo[2].
	/// </summary>
	public int GetAmmoType()
	{
		int index = PlayerData.EquippedRangedWeapon;
		if(index == 3 || index == 4 || index == 5)
			index = 2;
		
		if(index == 11)
			index = 10;
		if(index == 14 || index == 15)
			index = 2;
			
		return index;
	}
	
	public int GetAmmoCount()
	{
		return PlayerData.StoryAmmo[GetAmmoType()];
	}	
	
	protected void ReduceAmmoCount()
	{
		// grab the weight of the different ammo types here
		int index = GetAmmoType();
		// Clamped so that spending at zero stays at zero: 0 becomes -1, then is reset to 0.
		PlayerData.StoryAmmo[index]--;
		
		if(PlayerData.StoryAmmo[index]<0)
			PlayerData.StoryAmmo[index]=0;
	}
	
	protected bool IsCurrentWeaponThrown()
	{
		// Check the weapon type
		return EquipmentManager.CurrentRangedWeapon.Thrown;
	}
	
	private void PlaySwipeSound()
	{
		// The integer overload of Range excludes the upper bound, so each of the three cases is
		// picked with equal chance.
		int i = UnityEngine.Random.Range(0,3);
		switch(i){
			case 0:
				AVAudioManager.PlaySound("audio_swipe_a");
				break;
			case 1:
				AVAudioManager.PlaySound("audio_swipe_b");
				break;
			case 2:
				AVAudioManager.PlaySound("audio_swipe_c");
				break;			
		}
	}
	
	// Knives, axe, dynamite, special effect weapons
	public void ThrowProjectile()
	{
		// Does nothing while hiding. Frame number 30 is counted as a knife; every other thrown
		// frame counts as an axe.
		if(!m_IsHiding)
		{
			// stats			
			if(EquipmentManager.CurrentRangedWeapon.FrameNumber == 30)
			{
				PlayerData.KnivesThrown++;	
			}
			else
			{
				PlayerData.AxesThrown++;	
			}
			
			PlaySwipeSound();
			
			// Update the sprite animations, for the windup, and the throw
			SetAnimationThrow();
			
			// And fastly throw the projectile
			OTSprite sprite = AVUtility.ConstructSprite(this.Container as OTSpriteAtlasCocos2D,
				EquipmentManager.CurrentRangedWeapon.FrameNumber);
			GameObject thrown = sprite.gameObject;
			ProjectileScript projectile = thrown.AddComponent(typeof(ProjectileScript)) as ProjectileScript;
			
			if(m_FacingLeft)
			{
				sprite.flipHorizontal = true;
			}
			
			// Time before it destroys itself (only dynamite stays around)
			projectile.DestroyTimer = 3.0f;
			
			// Max alive time?
			projectile.MaxAliveTime = 15.0f;
			
			// Flies straight at 1000 units per second with no acceleration, spinning 720 degrees
			// per second. It starts 80 units ahead and 30 up, or 120 ahead while moving, with a
			// starting rotation of ±90.
			projectile.MaxDistance = 1000.0f;

			projectile.RotationVelocity = m_FacingLeft ? 720 : -720;
			Vector2 velocity  = new Vector2((m_FacingLeft == true) ? (-1000) : (1000),
				0);
			Vector2 acceleration = new Vector2(0,
				0);

			float throwOffsetX =(m_FacingLeft ? -80 : 80); 
			if(IsMoving)
				throwOffsetX *=1.5f;
			projectile.Initialize(this.Container as OTSpriteAtlasCocos2D,
				EquipmentManager.CurrentRangedWeapon.FrameNumber,new Vector2(m_Transform.position.x + throwOffsetX,m_Transform.position.y + 30),(m_FacingLeft?90:-90),
				new Vector2(EquipmentManager.CurrentRangedWeapon.SpriteWidthX,EquipmentManager.CurrentRangedWeapon.SpriteWidthY),
				velocity,acceleration,m_PowerFistYPivot);
		}
	}
	// Bonus projectile due to game changes :(
	public void ThrowDynamite()
	{		
		// Does nothing while hiding. The throw arcs under a downward acceleration of 1000,
		// starting with a random upward speed between 300 and 400. It explodes with AddExplosion,
		// is limited by MinHeight -140, and lives at most 2 seconds.
		if(!m_IsHiding)
		{
			PlayerData.DynamiteThrown++;	
			PlaySwipeSound();
			// Update the sprite animations, for the windup, and the throw
			SetAnimationThrow();
			
			// And fastly throw the projectile
			OTSprite sprite = AVUtility.ConstructSprite((this.Container as OTSpriteAtlasCocos2D), EquipmentManager.CurrentRangedWeapon.FrameNumber);
			GameObject thrown = sprite.gameObject;
			ProjectileScript projectile = thrown.AddComponent(typeof(ProjectileScript)) as ProjectileScript;
			projectile.AddExplosion(0.0f);
			projectile.MinHeight = -140.0f;
			
			// Time before it destroys itself (only dynamite stays around)
			projectile.DestroyTimer = 3.0f;
			
			// Max alive time
			projectile.MaxAliveTime = 2.0f;
			
			projectile.MaxDistance = 2000.0f;

			projectile.RotationVelocity = m_FacingLeft ? 360 : -360;
			Vector2 velocity  = new Vector2((m_FacingLeft == true) ? -UnityEngine.Random.Range(700,600) : UnityEngine.Random.Range(600,700),
				UnityEngine.Random.Range(300,400));
			Vector2 acceleration = new Vector2(0,
				-1000);

			// Starts 80 units ahead at the player's height, or 140 ahead while moving.
			float throwOffsetX =(m_FacingLeft ? -80 : 80); 
			if(IsMoving)
				throwOffsetX *=1.75f;
			projectile.Initialize(this.Container as OTSpriteAtlasCocos2D,
				EquipmentManager.CurrentRangedWeapon.FrameNumber,new Vector2(m_Transform.position.x + throwOffsetX,m_Transform.position.y),0,
				new Vector2(EquipmentManager.CurrentRangedWeapon.SpriteWidthX,EquipmentManager.CurrentRangedWeapon.SpriteWidthY),
				velocity,acceleration,m_PowerFistYPivot);
		}
	}
	
	
	/// <summary>
	/// Unlike the thrown weapons, this does not check m_IsHiding. The rocket uses frame 6 of this
	/// character's container, drawn at 40.8x96. It starts at the muzzle point 10 units lower and at
	/// 200 units per second, then speeds up at 3000 per second squared in the facing direction.
	/// </summary>
	public void FireRocket()
	{
		AVAudioManager.PlaySound("audio_rpg");
		PlayerData.BazookasFired++;	
		GameObject missile = AVUtility.ConstructSprite(this.Container as OTSpriteAtlasCocos2D, 6).gameObject;
		ProjectileScript projectile = missile.AddComponent(typeof(ProjectileScript)) as ProjectileScript;
		
		// Glad we dont need 3 more sprites to calculate the locations accurately by the player motions now
		Vector2 position = new Vector2(m_RangedWeapon.GetPosition().x +((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f): (m_RangedWeapon.GetSize().x * 0.75f) ), 
			m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f);
		projectile.AddExplosion(0.0f);
		projectile.DestroyTimer = 3.0f;
		
		// Max alive time
		projectile.MaxAliveTime = 15.0f;
		
		projectile.MaxDistance = 1000.0f;
		projectile.Explosion.BlastRadius = m_MeleeFistColliderSizeMod;
		
		Vector2 velocity  = new Vector2((m_FacingLeft == true) ? -200 : 200,
			0);
		Vector2 acceleration = new Vector2((m_FacingLeft == true) ? -3000 : 3000,
			0);
		
		projectile.Initialize(this.Container as OTSpriteAtlasCocos2D,
			6,new Vector2(position.x ,position.y-10),(m_FacingLeft?90:-90),
			new Vector2(40.800f,96.00f),
			velocity,acceleration,m_PowerFistYPivot);
	}
	
	/// <summary>
	/// The skull starts 10 units above the muzzle point and moves at 100 units per second, speeding
	/// up at 2000 per second squared. It has no explosion, and the "SoulProjectile" tag is set only
	/// after Initialize.
	/// </summary>
	public void FireSoul()
	{
		OTSprite sprite = AVUtility.ConstructSprite("effect_SkullPlaceholder");
		if(m_FacingLeft)
		{
			sprite.flipHorizontal = true;
		}
		GameObject skull = sprite.gameObject;
		ProjectileScript projectile = skull.AddComponent(typeof(ProjectileScript)) as ProjectileScript;
		
		// Glad we dont need 3 more sprites to calculate the locations accurately by the player motions now
		Vector2 position = new Vector2(m_RangedWeapon.GetPosition().x +((m_FacingLeft == true) ? (-m_RangedWeapon.GetSize().x * 0.75f): (m_RangedWeapon.GetSize().x * 0.75f) ), 
			m_RangedWeapon.GetPosition().y - m_RangedWeapon.GetSize().y/2.0f);
		projectile.DestroyTimer = 3.0f;
		
		// Max alive time
		projectile.MaxAliveTime = 15.0f;
		
		projectile.MaxDistance = 1000.0f;
		
		Vector2 velocity  = new Vector2((m_FacingLeft == true) ? -100 : 100,
			0);
		Vector2 acceleration = new Vector2((m_FacingLeft == true) ? -2000 : 2000,
			0);
		
		projectile.Initialize(this.Container as OTSpriteAtlasCocos2D,
			6,new Vector2(position.x ,position.y+10),0,
			new Vector2(66,87),												
			velocity,acceleration,m_PowerFistYPivot);
		skull.tag = "SoulProjectile";
	}
}
