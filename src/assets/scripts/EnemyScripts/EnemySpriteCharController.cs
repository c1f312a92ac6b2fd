/*
 * Drives one pooled enemy character on top of the shared sprite-character base. Start waits for
 * the animation controller and its RightArm layer, then builds the fist collider, the damager and
 * a hidden shock sprite. Update does its work only while IsAvailable is false: it handles death
 * fading, shock, flame and prop visibility, then hands movement to the base while EnemyActive is
 * set. Trigger callbacks turn player melee, bullets, projectiles and elemental weapons into
 * TakeDamage calls, knockback and status effects. Kill pays out money, souls and statistics once
 * per life, and the fade path ends in Reset, which parks the enemy off screen for reuse.
 */
using UnityEngine;
using System.Collections;

public class EnemySpriteCharController : SpriteCharController
{
	/// <summary>
	/// Multiplier on the fixed crawl speed used when the enemy is outside OffscreenRect, so a
	/// stranded enemy moves 3 × 2 = 6 units per fixed-step-equivalent frame whatever its own speed
	/// is.
	/// </summary>
	private const float OffscreenSpeedIncrease = 2.0f;

	/// <summary>
	/// Copied into DamageComponent.damage every Update, so a change here takes effect on the fist
	/// damager the next frame.
	/// </summary>
	public int damage;
	
	/// <summary>
	/// Screen-space rectangle reaching 100 pixels past each side of the screen. Screen size is read
	/// once, when the component is created, so a later resolution change does not move these
	/// bounds.
	/// </summary>
	private Rect OffscreenRect = new Rect(-100, 0, Screen.width + 200, Screen.height);

	/// <summary>
	/// Guards the money, soul and statistics payout in Kill so it happens at most once per life.
	/// Reset clears it.
	/// </summary>
	private bool m_GivenMoney;

	// melee variables
	private BoxCollider m_MeleeFistCollider;

	// enemy variables
	private bool _IsAvailable = true;
	/// <summary>
	/// Per-frame logic in Update only runs while this is false. Reset sets it back to true.
	/// </summary>
	public bool IsAvailable
	{
	    get { return _IsAvailable; }
        set { _IsAvailable = value; }
	}
	/// <summary>
	/// While false, Update skips base.Update, and MoveLeft, MoveRight and MeleeAttack do nothing.
	/// </summary>
	public bool EnemyActive = false;

	/// <summary>
	/// Set by SetExplosive. Makes MeleeAttack self-destruct and Kill spawn an explosion. Cleared
	/// once the explosion has fired.
	/// </summary>
	private bool m_ExplodeOnDeath = false;
	public bool HasBeenHit = false;
	/// <summary>
	/// When false, the death path never calls FadeOut, so the body stays and OnKillEnemy/Reset are
	/// not reached through fading.
	/// </summary>
	private bool DestroyOnDeath = true;
	/// <summary>
	/// Seconds FadeOut waits before alphaFade starts dropping.
	/// </summary>
	private float deathTimer = 3;
	private float alphaFade = 1;
	/// <summary>
	/// Alpha lost per second once deathTimer has run out. For example, 1 at 0.5 per second takes 2
	/// seconds.
	/// </summary>
	private float alphaDecrement = 0.5f;
    public bool IsShocked = false;
	/// <summary>
	/// Created in Start and kept parked far off screen. Update shows it and plays it while
	/// IsShocked is true.
	/// </summary>
	private OTAnimatingSprite m_ShockEffect = null;
	private GameObject shockScaler;

	// different sprites or a way to apply specific sprite animations from the animation library upon special effect
	private bool m_OverridesSaved = false;
	/// <summary>
	/// Body-layer overrides saved on the first flame hit of a life, and written back when
	/// m_FlameCountdown expires. A value of -1 is the head layer's "no override" value seen in
	/// SetAngryFace.
	/// </summary>
	private int m_FlameHeadOverride = -1;
	private int m_FlameLeftOverride = -1;
	private int m_FlameRightOverride = -1;
	private int m_FlameBodyOverride = -1;
	private float m_FlameCountdown;

    // Damager component
    public EnemyDamager DamageComponent;

	/// <summary>
	/// Every lightning hit resets this to LightningCooldownMaxTime. Update counts it down and
	/// clears IsShocked when it reaches 0, so the shock lasts 0.3 s after the last hit.
	/// </summary>
	private float LightningCooldown;
	private float LightningCooldownMaxTime = 0.3f;
	/// <summary>
	/// Makes Kill run once per life even if several hits report a kill. Reset clears it.
	/// </summary>
	private bool m_HasBeenKilled;
	public EnemyBehaviour behaviour;

	public float HeightToDigTo = -50f;
	public float DigSpeed = 500f;

	// Use this for initialization
	private IEnumerator Start ()
	{
		// wait until OT has finished initialising before doing anything
		while (animationController == null || animationController.Initialized == false)
		{
			// Polls once per frame until the controller reports initialised. Anything below needs
			// its layers.
			yield return new WaitForEndOfFrame();
		}

		// wait for the animation layers to have been intialised
		while (m_MotionLayerRightArm == null)
		{
			// The lookup is retried every frame because the layer may not exist yet. The loop also
			// caches the result in the base field that FindAnimationLayers fills.
			m_MotionLayerRightArm = animationController.GetLayerByName("RightArm");
			yield return new WaitForEndOfFrame();
		}

		// wait for the layer sprite to have been initialised
		while (m_MotionLayerRightArm.GetSprite() == null)
		{
			yield return new WaitForEndOfFrame();
		}

		OTSprite rightArmSprite = m_MotionLayerRightArm.GetSprite();
		// The collision setup is applied here and again after the collider and rigidbody are added
		// further down.
		rightArmSprite.collidable = true;
		rightArmSprite.collisionDepth = -4500;
		rightArmSprite.collisionSize = 10000;

		FindFramesets();

		// Applies the body-persistence setting for the first life. Reset applies it again on every
		// later life.
		ApplyPersistantBodies();

		// create the melee collider
		m_MeleeFistCollider = rightArmSprite.gameObject.GetComponent<BoxCollider>();
		if(m_MeleeFistCollider == null)
		{
			m_MeleeFistCollider = rightArmSprite.gameObject.AddComponent<BoxCollider>();
		}

        // The damager sits on the same arm object as the fist collider. Update keeps its damage
        // equal to this enemy's damage field.
        DamageComponent = rightArmSprite.gameObject.AddComponent<EnemyDamager>();
        Rigidbody rBody = rightArmSprite.gameObject.GetComponent<Rigidbody>();
        if (rBody == null)
        {
            rBody = rightArmSprite.gameObject.AddComponent<Rigidbody>();
        }
	    if (rBody != null)
	    {
	        // Keeps the arm rigidbody from falling away under gravity, since the arm should follow
	        // the sprite.
	        rBody.useGravity = false;
	    }

		// The fist only hits while MeleeAttack has it enabled. OnAnimatedActionFinish turns it off
		// again.
		m_MeleeFistCollider.enabled = false;
		m_MeleeFistCollider.tag = "eme";
		rightArmSprite.collisionDepth = -4500;
		rightArmSprite.collisionSize = 10000;
		
		m_ShockEffect = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
		shockScaler = AVUtility.CreateNewGameObject("Enemy Shock Effect Scaler");
		// The shock sprite hangs under a separate scaler object that shares this enemy's parent.
		// It moves with that parent but not with this transform, which is why its position is
		// written each frame.
		shockScaler.transform.parent = transform.parent;
		m_ShockEffect.gameObject.name = "Enemy Shock Effect";
		m_ShockEffect.transform.position = new Vector3(-10000, 0, 0);
		m_ShockEffect.transform.parent = shockScaler.transform;
		m_ShockEffect.animation = OT.AnimationByName("enemy_Shock");
		m_ShockEffect.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		// Uses the first frameset's texture so the new alpha-blended material draws the shock
		// animation's frames.
		m_ShockEffect.material.SetTexture("_MainTex", m_ShockEffect.animation.framesets[0].container.GetTexture());
		m_ShockEffect.Stop();
		// Stays stopped and inactive until Update sees IsShocked.
		m_ShockEffect.gameObject.SetActiveRecursively(false);
	}

	// sets the head sprite to OVR faces
	public override void SetAngryFace(float time)
	{
		// find the animation layers if not found
		if(m_MotionLayerHead == null)
		{
			FindAnimationLayers();
		}

		if(m_MotionLayerHead != null)
		{
			// UpdateAngryFace counts this down each frame and restores the plain face when it
			// reaches zero.
			m_AngryFaceTime = time;

			// Maps the current head override to its angry counterpart: -1→39, 45→46, 34→37, 40→43.
			// Any other index, including one already angry, is left as it is, and only the timer
			// is refreshed.
			int currentSpriteFrameIndex = m_MotionLayerHead.GetOverrideIndex();
			switch(currentSpriteFrameIndex)
			{
			case -1:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(39);
				break;

			case 45:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(46);
				break;
			
			case 34:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(37);
				break;

			case 40:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(43);
				break;
			}
		}
	}

	// return the head sprite to its normal face
	protected override void UpdateAngryFace()
	{
		// only return to normal face if not already set to it
		if(IsAvailable == false && m_MotionLayerHead != null)
		{
			// Restores the face only once, on the frame the timer crosses zero. For example, 0.5 s
			// after SetAngryFace(0.5f), override 39 goes back to -1.
			if(m_AngryFaceTime > 0)
			{
				m_AngryFaceTime -= Time.deltaTime;

				if(m_AngryFaceTime <= 0)
				{
					// Reverses the map in SetAngryFace: 39→-1, 46→45, 37→34, 43→40. Index 38 and
					// any other value are left alone.
					int currentSpriteFrameIndex = m_MotionLayerHead.GetOverrideIndex();
					switch(currentSpriteFrameIndex)
					{
						case 38:
							break;

						case 39:
							m_MotionLayerHead.SetSpriteFrameIndexOverride(-1);
							break;
						
						case 46:
							m_MotionLayerHead.SetSpriteFrameIndexOverride(45);
							break;
						
						case 37:
							m_MotionLayerHead.SetSpriteFrameIndexOverride(34);
							break;
						
						case 43:
							m_MotionLayerHead.SetSpriteFrameIndexOverride(40);
							break;
                        default:
                            break;
					}
				}
			}
		}
	}

	// sets the head sprite to OVR confused face
	public void SetConfusedFace()
	{
		// find the animation layers if not found
		if(m_MotionLayerHead == null)
		{
			FindAnimationLayers();
		}

		// Plain and angry variants map to the same confused index: -1 and 39→77, 45 and 46→80, 34
		// and 37→79, 40 and 43→78. SetNormalFace therefore returns an angry enemy to the plain
		// face, not the angry one. For example, 46→80→45.
		var currentSpriteFrameIndex = m_MotionLayerHead.GetOverrideIndex();
		switch(currentSpriteFrameIndex)
		{
		case -1:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(77);
			break;

		case 45:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(80);
			break;
		
		case 34:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(79);
			break;
		
		case 40:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(78);
			break;

		case 39:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(77);
			break;
		
		case 46:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(80);
			break;
		
		case 37:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(79);
			break;
		
		case 43:
			m_MotionLayerHead.SetSpriteFrameIndexOverride(78);
			break;

		default:
			break;
		}
	}

	// sets the head sprite to normal face
	public void SetNormalFace()
	{
		// only return to normal face if not already set to it
		if(IsAvailable == false && m_MotionLayerHead != null)
		{
			// Undoes SetConfusedFace: 77→-1, 80→45, 79→34, 78→40. Only runs for an enemy in use
			// with a known head layer.
			var currentSpriteFrameIndex = m_MotionLayerHead.GetOverrideIndex();
			switch(currentSpriteFrameIndex)
			{
			case 77:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(-1);
				break;

			case 80:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(45);
				break;
			
			case 79:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(34);
				break;
			
			case 78:
				m_MotionLayerHead.SetSpriteFrameIndexOverride(40);
				break;
			}
		}
	}

	public void SetParachute()
	{
		SetBackObject((int)SpriteSheetLookUp.Parachute);
		// Movement and animation read IsParachuting to pick the parachute frameset, the shadow is
		// hidden, and Update shows the back object.
		IsParachuting = true;
	}

	public override void SetJetpack()
	{
		IsJetpack = true;
		base.SetJetpack();
		// A jetpack enemy is also flagged as parachuting, so it shares the parachute walk frameset
		// and shadow hiding. The base call comes after IsJetpack is set.
		IsParachuting = true;
	}

	public void SetExplosive()
	{
		SetHeldObject(53);
		// Update keeps the held object shown while this flag is set and the enemy is not in its
		// death animation.
		m_ExplodeOnDeath = true;
	}

	private void Explode()
	{
		// create a small explosion
		GameObject explosionObject = AVUtility.CreateNewGameObject("Explosion");
        ExplosionScript es = explosionObject.AddComponent<ExplosionScript>();
		// An enemy that explodes after its health is gone gets a blast radius of 0.5 instead of
		// the script's default.
		if (Health <= 0)
		{
            Debug.Log("Blast radius reduced for dead kamikaze");
			es.BlastRadius = 0.5f;
		}
		es.tag = "eex";
		// Places the explosion at the enemy's x and y with z forced to 0.
		es.ParentPosition = new Vector3(m_Transform.position.x, m_Transform.position.y, 0);
		es.SetTimer(0);
		es.Activate();

		// Clearing the flag makes the explosion happen once even if Explode is reached again.
		m_ExplodeOnDeath = false;
	}

	public void SetNormal()
	{
		// Passing -1 clears both the held and back objects, and explosive mode is dropped with
		// them.
		SetHeldObject(-1);
		SetBackObject(-1);
		m_ExplodeOnDeath = false;
	}

	public void SetZombieShield()
	{
	}

	public void ForceShockEffectUpdate()
	{
		if(m_ShockEffect != null)
		{
			// set the side that the animation should be playing at
			if(m_FacingLeft == true)
			{
				// Sets the shock sprite's facing and position at once, so it matches this enemy in
				// the same frame as the hit instead of waiting for Update.
				m_ShockEffect.flipHorizontal = true;
			}
			else
			{
				m_ShockEffect.flipHorizontal = false;
			}
			m_ShockEffect.transform.position = new Vector3(transform.position.x, transform.position.y, -900);
		}
	}

	// Update is called once per frame
    protected override void Update()
	{
        //Updates the damage dependent on the weapons damage value.
        if (DamageComponent != null)
        {
            // Keeps the fist damager in step with the public damage value, which may be changed
            // after Start.
            DamageComponent.damage = damage;
        }
		
		if (PlayerSpriteCharController.PLAYER != null)
		{
			if (PlayerSpriteCharController.PLAYER.HasLevelFinished())
			{
				// Once the player's level is over, collisions between layers 9 and 8 are ignored,
				// and this enemy is pinned to the player's height at 200 units less z. Both calls
				// are reversed while the level is running.
				Physics.IgnoreLayerCollision(9, 8, true);
				Physics.IgnoreLayerCollision(8, 9, true);
				transform.position = new Vector3(transform.position.x, PlayerSpriteCharController.PLAYER.transform.position.y, PlayerSpriteCharController.PLAYER.transform.position.z - 200);
			}
			else
			{
				Physics.IgnoreLayerCollision(9, 8, false);
				Physics.IgnoreLayerCollision(8, 9, false);
			}
		}

		if(IsAvailable == false)
		{
            // Runs before the shock check, so the LightningCooldown it zeroes clears IsShocked at
            // this frame's cooldown test.
            DeathUpdate();

			#region ShockLogic

			// The shock visual only runs at Medium quality or above. Below that, IsShocked still
			// changes but nothing is drawn.
			if ((DeviceQuality.Platform)QualityManager.GetDeviceQuality() >= DeviceQuality.Platform.Medium)
			{
				if (IsShocked == true)
				{
					if (m_ShockEffect != null)
					{
						// While shocked, the enemy's own sprite is hidden and the shock sprite
						// takes its place at z -900.
						m_ShockEffect.gameObject.SetActiveRecursively(true);
						// set the side that the animation should be playing at
						if (m_FacingLeft == true)
						{
							if (m_ShockEffect.flipHorizontal == false)
							{
								m_ShockEffect.flipHorizontal = true;
							}
						}
						else
						{
							if (m_ShockEffect.flipHorizontal == true)
							{
								m_ShockEffect.flipHorizontal = false;
							}
						}
						m_ShockEffect.transform.position = new Vector3(transform.position.x, transform.position.y, -900);
						// Checking visible means Play is called only when the shock starts, not on
						// every frame.
						if (m_ShockEffect.visible == false)
						{
							m_ShockEffect.visible = true;
							m_ShockEffect.Play();
						}
						animationController.Hide();
					}
				}
				else // stop the shock effect
				{
					if (m_ShockEffect != null)
					{
						// Only acts on the frame the shock ends: it shows the enemy sprite again,
						// then hides, deactivates and stops the effect.
						if (m_ShockEffect.visible == true)
						{
							animationController.Show();
							m_ShockEffect.visible = false;
							m_ShockEffect.gameObject.SetActiveRecursively(false);
							m_ShockEffect.Stop();
						}
					}
				}
			}
			#endregion

		    // The flame restore runs at Low quality or higher.
		    if (DeviceQuality.Platform.Low <= (DeviceQuality.Platform)QualityManager.GetDeviceQuality())
		    {
		        #region Flame Logic
		        if (m_FlameCountdown > 0)
		        {
		            m_FlameCountdown -= Time.deltaTime;
		            // Restores the overrides saved on the first flame hit on the frame the
		            // countdown crosses zero. OnTriggerStay keeps resetting the countdown to 0.1
		            // while the flame overlaps. If the death animation has started, nothing is
		            // restored.
		            if (m_FlameCountdown <= 0)
		            {
		                // replace the overrides
		                if (DeathAnimation == false)
		                {
		                    m_MotionLayerBody.SetSpriteFrameIndexOverride(m_FlameBodyOverride);
		                    m_MotionLayerLeftArm.SetSpriteFrameIndexOverride(m_FlameLeftOverride);
		                    m_MotionLayerRightArm.SetSpriteFrameIndexOverride(m_FlameRightOverride);
		                    m_MotionLayerHead.SetSpriteFrameIndexOverride(m_FlameHeadOverride);
		                }
		            }
		        }
            #endregion
            }

			#region Explosive Logic
			if (m_ExplodeOnDeath == true)
			{
				// show the explosive
				if (DeathAnimation == false)
				{
					// Shows the explosive while alive. If no held sprite exists yet, SetExplosive
					// is called again to create it, once a frame until it does.
					if (m_HeldObjectSprite)
					{
						m_HeldObjectSprite.visible = true;
					}
					else
					{
						SetExplosive();
					}
				}
			}
			else
			{
				if (m_HeldObjectSprite)
				{
					m_HeldObjectSprite.visible = false;
				}
			}
			#endregion

			if (m_BackObjectSprite)
			{
				// The back object, a parachute or jetpack, shows only while alive, in use and not
				// dying. In every other case it is hidden.
				if (DeathAnimation == false && IsAvailable == false)
				{
					if (IsParachuting == true || IsJetpack == true)
					{
						m_BackObjectSprite.visible = true;
					}
					else
					{
						m_BackObjectSprite.visible = false;
					}
				}
				else
				{
					m_BackObjectSprite.visible = false;
				}
			}

			// lightning logic
			LightningCooldown -= Time.deltaTime;
			// With a cooldown of 0.3 and 60 frames per second, the shock clears about 18 frames
			// after the last lightning hit.
			if (LightningCooldown <= 0)
			{
				IsShocked = false;
			}

			// if on map, call the base update
			if(EnemyActive == true)
			{	
				// Only an enemy placed on the map gets base movement and animation. An inactive
				// one just updates its blood splatter.
				base.Update();
			}
			else
			{
				UpdateBloodSplatter();
			}
		}
		else
		{
			HideHeldObject();
		}
	}

	#region DeathLogic

	public void DeathUpdate()
	{
        if (DeathAnimation)
        {
            if (IsSurfing)
            {
                // Per second this moves (-2304, 495) / 2 = (-1152, 247.5) units, independent of
                // the character controller.
                transform.position += new Vector3(-2304 * Time.deltaTime, 495 * Time.deltaTime, 0) / 2;
            }

            LightningCooldown = 0;

            if (IsParachuting)
            {
                // Scaled by deltaTime / fixedDeltaTime, so when both are 0.02 a parachuting corpse
                // drops by the full Physics.gravity vector each frame.
                characterController.Move(Physics.gravity / Time.fixedDeltaTime * Time.deltaTime);
            }

            if (m_FlashAnimation != null)
            {
                // Fading starts once the flash animation has played its frameset at least once or
                // was already hidden. From then on it is hidden each frame and FadeOut advances.
                if (m_FlashAnimation.TimesFramesetPlayed > 0 || m_FlashAnimation.Visible == false)
                {
                    m_FlashAnimation.Visible = false;

                    if (DestroyOnDeath)
                        FadeOut();
                }
            }
        }
	}
	protected void FadeOut()
	{
		// Counts deathTimer down first and then alphaFade. For example, with Med bodies (timer 3,
		// alpha 1, decrement 1), OnKillEnemy runs about 4 s after fading starts.
		if (deathTimer >= 0)
		{
			deathTimer -= Time.deltaTime;
		}
		else
		{
			alphaFade -= alphaDecrement * Time.deltaTime;

			if (alphaFade <= 0)
			{
				// Ends the life: OnKillEnemy hides the shadow and calls Reset, which returns the
				// enemy to the pool.
				OnKillEnemy();
			}
		}
	}
    #endregion

	#region MovementLogic
	public override void MoveLeft()
	{
		// Blocked while frozen, inactive, in a melee animation or under a disable timer. Facing
		// and animation are not updated in those cases either.
		if(IsFrozen == false && EnemyActive == true && m_InAnimatedAction == false && m_DisableTime <= 0)
		{
			// set the facing state
			m_FacingLeft = true;

			// move the enemy
			if(characterController.enabled == true)
			if (m_Transform.position.y < 30)
			{
				// Berlin level lets zombies go faster - 50% faster
				if (Application.loadedLevelName == "BerlinLevelA")
				{
					// Dividing by fixedDeltaTime and multiplying by deltaTime gives speed per
					// fixed step, scaled to this frame. With speed 3 and both steps at 0.02, that
					// is -3 units per frame, or -4.5 on this level.
					MovementVector += new Vector3(-speed / Time.fixedDeltaTime * Time.deltaTime * 1.5f, 0, 0);
				}
				else if (OffscreenRect.Contains(Camera.main.WorldToScreenPoint(m_Transform.position)))
				{
					// Inside the extended screen rectangle the normal speed is used, halved while
					// a flame countdown is running.
					MovementVector += new Vector3((-speed / Time.fixedDeltaTime) * Time.deltaTime * (m_FlameCountdown > 0 ? .5f : 1f), 0, 0);
				}
				else
				{
					// added this as enemies got stuck at the edges, this gives them a chance to drag themselves back onto screen
					MovementVector += new Vector3((-3.0f / Time.fixedDeltaTime) * Time.deltaTime * (m_FlameCountdown > 0 ? .5f : 1f) * OffscreenSpeedIncrease, 0, 0);
				}
			}

			// check the spritelayer was found
			if(animationController != null)
			{
				// if visible, play the walk frameset
				if(animationController.Visible == true)
				{
					if(IsParachuting == false)
					{
						// Walk playback rate follows movement speed. For example, speed 3 plays at
						// 12 fps.
						m_FramesetWalkRanged.BaseFPS = 4.0f * speed;
						animationController.SetFrameset(m_FramesetWalkRanged);
					}
					else
					{
						animationController.SetFrameset(m_FramesetParachute);
					}
					
					// play the facing left tag
					animationController.SetFacingLeft();
				}
			}
		}
	}
	
	public override void MoveRight()
	{
		// Same guards as MoveLeft. Only an enemy that is active, free to act and not frozen turns
		// and moves.
		if(IsFrozen == false && EnemyActive == true && m_InAnimatedAction == false && m_DisableTime <= 0)
		{
			// set the facing state
			m_FacingLeft = false;

			// move the enemy
			if(characterController.enabled == true)
				if (m_Transform.position.y < 30)
				{
					// Berlin level lets zombies go faster - 50% faster
					if (Application.loadedLevelName == "BerlinLevelA")
					{
						MovementVector += new Vector3(speed / Time.fixedDeltaTime * Time.deltaTime * 1.5f, 0, 0);
					}
					else if (OffscreenRect.Contains(Camera.main.WorldToScreenPoint(m_Transform.position)))
					{
						// Uses the same fixed-step scaling as MoveLeft.
						MovementVector += new Vector3((speed / Time.fixedDeltaTime) * Time.deltaTime, 0, 0);
					}
					else
					{
						// added this as enemies got stuck at the edges, this gives them a chance to drag themselves back onto screen
						MovementVector += new Vector3((3.0f / Time.fixedDeltaTime) * Time.deltaTime * OffscreenSpeedIncrease, 0, 0);
					}
				}

			// check the spritelayer was found
			if(animationController != null)
			{
				// if visible, play the walk frameset
				if(animationController.Visible == true)
				{
					if(IsParachuting == false)
					{
						m_FramesetWalkRanged.BaseFPS = 4.0f * speed;
						animationController.SetFrameset(m_FramesetWalkRanged);
					}
					else
					{
						animationController.SetFrameset(m_FramesetParachute);
					}

					// play the facing right tag
					animationController.SetFacingRight();
				}
			}
		}
	}
	#endregion

	#region MeleeLogic
	public override void MeleeAttack()
	{
		// A dead enemy never attacks, even if other flags still allow it.
		if(Health <= 0)
		{
			return;
		}
		
		if(IsFrozen == false && EnemyActive == true && m_InAnimatedAction == false)
		{
			// make them look angry
			SetAngryFace(0.5f);

			// different functionallity if explosive kamikaze
			if(m_ExplodeOnDeath == true)
			{
                // An explosive enemy attacks by dealing itself overwhelming damage, which takes it
                // through the death path where Kill fires the explosion.
                TakeDamage(9999999.0f);
            }
			// normal melee zombie
			else
			{
				// for now, cheaply assume that the animationController is the OT animation
				if(animationController != null)
				{
					// play melee animation
					animationController.SetFrameset(m_FramesetSwipe);

					// activate melee collider
					if(m_MeleeFistCollider != null)
					{
						// activate melee collider
						m_MeleeFistCollider.enabled = true;						
					}
					else
					{
						Debug.LogWarning("melee collider is null");
					}

					// freeze the enemy until animation finished
					m_InAnimatedAction = true;
				}
				else
				{
					Debug.LogWarning("EnemySpriteCharController: MeleeAttack() - * animationController == null *");
				}
			}
		}
	}

	protected override void OnAnimatedActionFinish()
	{
		// Turns the fist off before the base finishes the action, so the swipe cannot hit after
		// its animation ends.
		if(m_MeleeFistCollider != null)
		{
			// deactivate melee collider
			m_MeleeFistCollider.enabled = false;
		}

		base.OnAnimatedActionFinish();
	}
	#endregion

	public override void Kill()
	{
	    // Kills before the behaviour reports a spawn are ignored completely: no payout, no
	    // explosion and no base.Kill.
	    if (!behaviour.HasSpawned)
	    {
	        return;
	    }

		// make sure someone hasn't tried to kill the enemy before this
		if (m_HasBeenKilled == true)
		{
			return;
		}
		m_HasBeenKilled = true;

		// if transform hasn't been found, do so
		if(m_Transform == null)
		{
			m_Transform = transform;
		}

		// set the z to -1000 so the bullet can come into contact with the next enemy and not be checked for collision with this one again
		m_Transform.position = new Vector3(m_Transform.position.x, m_Transform.position.y, -1000);

		// Give the player some money
        if (!m_GivenMoney)
		{
			PlayDeathSound();

		    // if playerdata sould has reached the beserk cap (# beserks bought + 1 * pickapackrequired then don't add beserksouls
		    // else add
			if(PlayerData.StoryMode)
			{
			    // Souls are capped at (base + bought) × needed. For example, 1 base, 2 bought and
			    // 10 needed stop the count at 30.
			    if (PlayerData.StoryBeserkSouls < ((PlayerData.BeserksBaseNum + PlayerData.BeserksBought) * PlayerData.BeserkSoulsNeeded))
			    {
			        PlayerData.StoryBeserkSouls++;
			    }
			}
			else
			{
                if (PlayerData.OnslaughtBeserkSouls < ((PlayerData.BeserksBaseNum + PlayerData.BeserksBought) * PlayerData.BeserkSoulsNeeded))
				    PlayerData.OnslaughtBeserkSouls++;
			}

            if (PlayerData.StoryMode)
            {
                PlayerData.Monies += MoneyValue;
                PlayerData.MoneyAccumulated += MoneyValue;
            }
            else
            {
                // Outside story mode an enemy pays half its MoneyValue.
                PlayerData.Monies += MoneyValue/2;
                PlayerData.MoneyAccumulated += MoneyValue/2;
            }
		    
			CoinParticleScript.Emit(new Vector2(transform.position.x, transform.position.y));

			m_GivenMoney = true;

			PlayerData.TotalZombiesKilled++;
            PlayerData.KillsAccumulated++;

			// special effect statistics
			if (EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Lightning && PlayerSpriteCharController.PLAYER.AttackingRanged == true)
				PlayerData.ZombiesZapped++;

			// special effect statistics
			if (EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Flame && PlayerSpriteCharController.PLAYER.AttackingRanged == true)
				PlayerData.ZombiesMelted++;

			// special effect statistics
			if (EquipmentManager.CurrentRangedWeapon.Effect == EquipmentManager.WeaponEffect.Sun && PlayerSpriteCharController.PLAYER.AttackingRanged == true)
				PlayerData.ZombiesBBQd++;

			// react to the weapon type used
			if (PlayerSpriteCharController.PLAYER.AttackingMelee == true)
				PlayerData.ZombiesBeaten += 1;
			
			// update the achievements for zombies killed
			if(PlayerData.TotalZombiesKilled >= 10)
			{
				// These calls repeat on every later kill once a threshold is passed. The Monies
				// checks below use the balance after this kill's payout.
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_BABY_STEPS);
			}
			if(PlayerData.TotalZombiesKilled >= 50)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_ZOMBIE_HARMER);
			}
			if(PlayerData.TotalZombiesKilled >= 100)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_ZOMBIE_KILLER);
			}
			if(PlayerData.TotalZombiesKilled >= 1000)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_ZOMBIE_DOMINATOR);
			}
			if(PlayerData.TotalZombiesKilled >= 10000)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_ZOMBIE_GENOCIDE);
			}

			// update the achievements for money collected
			if(PlayerData.Monies >= 10000)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_PIGGY_BANK);
			}
			if(PlayerData.Monies >= 50000)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_CURRENT_ACCOUNT);
			}
			if(PlayerData.Monies >= 100000)
			{
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_RICH_LIST);
			}
        }

		// special death modes
		if(m_ExplodeOnDeath == true)
		{
			// explode
			Explode();
			// Explode has already cleared the flag, so this line is a repeat of that reset.
			m_ExplodeOnDeath = false;
		}

		// reset the sprite to default
		SetNormal();

		// destroy the enemy gameobject when death animation has finished
		base.Kill();
	}

	#region ZombieUpdates

	protected override void UpdateShadow()
	{
		// Only at Medium quality or above, and only for a shadow that is visible. Airborne enemies
		// park their shadow far off screen.
		if (QualityManager.CanUse(DeviceQuality.Platform.Medium) && m_ShadowSprite.visible)
		{
			if (IsJetpack || IsParachuting)
			{
				m_ShadowSprite.transform.position = new Vector3(10000, 10000, 0.0f);
			}
			else
			{
				// The shadow sits 20 units behind the facing direction and 90 below the feet, or
				// at a fixed y of -127 inside an elevator.
				m_ShadowSprite.transform.position = new Vector3(m_Transform.position.x + (m_FacingLeft ? 20 : -20), IsInElevator ? -127 : m_Transform.position.y - 90, 50.0f);
			}
		}
	}
	#endregion


	// called when the enemy has finished playing the death animation
	private void OnKillEnemy()
	{
        HideShadow();
		Reset();
	}
	#region ResetLogic 
	public void Reset()
	{
        // Clears every per-life guard so the pooled enemy can be killed, paid out and exploded
        // again in its next life.
        m_HasBeenKilled = false;
		Killed = false;
		m_OverridesSaved = false;

	    if (m_BloodSplatter != null )
	    {
	        m_BloodSplatter.visible = false;
	    }

		IsAvailable = true;
        m_GivenMoney = false;
		EnemyActive = false;
		DestroyOnDeath = true;
		// Both are zeroed before ApplyPersistantBodies. Only the Med setting puts them back to a 3
		// s wait and a 1 s fade, so with Low a reused body is cleared within about two frames of
		// fading starting.
		alphaFade = 0.0f;
		deathTimer = 0.0f;
		alphaDecrement = 0.5f;
		ApplyPersistantBodies();
		HasBeenHit = false;
		IsShocked = false;
		m_IsHiding = false;
		IsBeserk = false;
        DrawingGizmo = true;

		m_GroundObjectCollisions = 0;

		m_InAnimatedAction = false;
		PreviousBulletEntity = null;
		DeathAnimation = false;
		// Every life starts with 100 health and a MoneyValue of 3, whatever values were set
		// before.
		Health = 100;
		MoneyValue = 3;

		// special things
		m_ExplodeOnDeath = false;

		// set moving sprites
		if(m_FacingLeft == true)
		{
			// EnemyActive was set false a few lines up, so the movement guard stops these calls
			// from doing anything here.
			MoveRight();
		}
		else
		{
			MoveLeft();
		}

		// return to idle
		SetIdle();
		
		// clear velocity
		KnockbackVelocity = new Vector2();

		// move the sprite off screen
		m_Transform.position = new Vector3(-10000, 0, 0);

		// prepare enemy to play animations
		characterController.enabled = true;
		animationController.enabled = true;
		m_FlashAnimation.Visible = false;

		// make the sprite return to gray
		animationController.SetTintColour(Color.gray);

		// sync the layers
		animationController.UpdateLayerPositions();

		HideShadow();

		Unfreeze();
	}
	#endregion ResetLogic

	// Whether a body vanishes, fades after a while or stays: on every life of a pooled enemy
	private void ApplyPersistantBodies()
	{
		// Low removes the fade delay, Med uses a 3 s wait and then fades at 1 per second, and High
		// keeps bodies by turning off DestroyOnDeath. Any other value keeps the current fields.
		switch (SettingsData.PersistantBodies)
		{
			case SettingsData.BasicSettings.Low:
			    alphaFade = 0;
			    deathTimer = 0;
				break;
			case SettingsData.BasicSettings.Med:
			    alphaFade = 1;
			    alphaDecrement = 1;
			    deathTimer = 3;
				break;
			case SettingsData.BasicSettings.High:
                DestroyOnDeath = false;
                break;
			default:
				break;
		}
	}

	private void DestroyEnemyObject()
	{
		Object.DestroyObject(this);
	}

	private void FindFramesets()
	{
		// find the animation in the SpriteLayer
		if(m_FlashAnimation == null)
		{
			// Every lookup below depends on this FlashAnimation. Each frameset is fetched by name
			// once and then kept.
			m_FlashAnimation = GetComponent(typeof(FlashAnimation)) as FlashAnimation;
		}
		if(m_FramesetIdle == null)
		{
			m_FramesetIdle = m_FlashAnimation.GetFrameset("Idle");
		}
		if(m_FramesetWalkMelee == null)
		{
			m_FramesetWalkMelee = m_FlashAnimation.GetFrameset("Walking");
		}
		if(m_FramesetWalkRanged == null)
		{
			// Melee and ranged walking both use the "Walking" frameset. MoveLeft and MoveRight
			// change its BaseFPS.
			m_FramesetWalkRanged = m_FlashAnimation.GetFrameset("Walking");
		}
		if(m_FramesetSwipe == null)
		{
			m_FramesetSwipe = m_FlashAnimation.GetFrameset("Attacking");
		}
		if(m_FramesetShoot == null)
		{
			m_FramesetShoot = m_FlashAnimation.GetFrameset("Shoot");
		}
		if(m_FramesetThrow == null)
		{
			m_FramesetThrow = m_FlashAnimation.GetFrameset("Throw");
		}
		if(m_FramesetFists == null)
		{
			m_FramesetFists = m_FlashAnimation.GetFrameset("Fists");
		}
		if(m_FramesetHit == null)
		{
			m_FramesetHit = m_FlashAnimation.GetFrameset("Hit");
		}
		if(m_FramesetDeath == null)
		{
			m_FramesetDeath = m_FlashAnimation.GetFrameset("Dying");
		}
		if(m_FramesetParachute == null)
		{
			m_FramesetParachute = m_FlashAnimation.GetFrameset("Parachute");
		}
	}

	public override void TakeDamage(float damage)
	{
        // Looks the behaviour up on first use if no reference was assigned.
        if (!behaviour)
            behaviour = GetComponent<EnemyBehaviour>();

        if (behaviour)
        {
            // While resetting or digging, damage goes straight to Health with health bar and blood
            // feedback, and the method returns. This skips the damage > 0 check, gib spray, the
            // frozen doubling and base.TakeDamage.
            if (behaviour.Pattern == EnemyBehaviour.BehaviourPattern.Resetting ||
                behaviour.Pattern == EnemyBehaviour.BehaviourPattern.Digging)
            {
                Health -= damage;
                UpdateHealthBarSize();
                ShowHealthBar();
                SprayBlood();

                // Blood particles only appear above Medium quality and when the shared particle
                // script exists.
                if (QualityManager.CanUse(DeviceQuality.Platform.HigherThanMedium) &&
                    BloodParticleScript.Instance != null)
                {
                    BloodParticleScript.Instance.EmitAtPosition(new Vector2(m_Transform.position.x,
                                                                                m_Transform.position.y));
                }
                return;
            }
        }

		// check that the damage is not falling damage
		if(damage > 0)
		{
			HasBeenHit = true;
			
			// only play the gib spray when damaged by a weapon
			if(GibSprayController != null)
			{
				// ensure the arm layeris available
				if(m_MotionLayerRightArm == null)
				{
					FindAnimationLayers();
				}

				// get the direction the arm is facing, invert the boolean, then use it to spray the blood from a point on the arm
				GibSprayController.Spray(0.2f, !m_MotionLayerRightArm.GetSprite().flipHorizontal);
			}
			else
			{
				// GibSprayController == null
			}
			
			// reduce health by * 2 when frozen
			if(IsFrozen == true)
			{
				// Frozen enemies take double damage, so a 10-point hit removes 20.
				base.TakeDamage(damage * 2);
			}
			else
			{
				base.TakeDamage(damage);
			}
		}
	}

	#region SoundLogic
	private void PlayMeleeSliceSound()
	{
		// Random.Range with integer bounds excludes the upper bound, so 0–2 picks one of three
		// clips with equal chance.
		int randSound = Random.Range(0, 3);
		switch (randSound)
		{
		case 0:
			AVAudioManager.PlaySound("audio_meleeslice_a");
			break;

		case 1:
			AVAudioManager.PlaySound("audio_meleeslice_b");
			break;
			
		case 2:
			AVAudioManager.PlaySound("audio_meleeslice_c");
			break;
		}		
	}

	private void PlayMeleeHitSound()
	{
		int randSound = Random.Range(0, 3);
		switch (randSound)
		{
		case 0:
			AVAudioManager.PlaySound("audio_meleehit_a");
			break;
			
		case 1:
			AVAudioManager.PlaySound("audio_meleehit_b");
			break;
			
		case 2:
			AVAudioManager.PlaySound("audio_meleehit_d");
			break;
		}
	}

	private void PlayPunchSound()
	{
		// Only two punch clips, so the range is 0–1.
		int randSound = Random.Range(0, 2);
		switch (randSound)
		{
		case 0:
			AVAudioManager.PlaySound("audio_punch_a");
			break;
			
		case 1:
			AVAudioManager.PlaySound("audio_punch_b");
			break;
		}		
	}

	private void PlayDeathSound()
	{
		int randSound = Random.Range(0, 3);
		switch (randSound)
		{
		case 0:
			AVAudioManager.PlaySound("audio_zombiedie_a");
			break;
			
		case 1:
			AVAudioManager.PlaySound("audio_zombiedie_b");
			break;
			
		case 2:
			AVAudioManager.PlaySound("audio_zombiedie_c");
			break;
		}		
	}
	#endregion

	#region DamagingLogic
	public override void OnTriggerEnter(Collider other)
	{
		// A body in its death animation ignores every hit.
		if (DeathAnimation == false)
		{
			// Only counts while the player is actually mid-swing. The clip is chosen by the
			// equipped melee weapon's frame number.
			if (other.tag == "PlayerMelee" && PlayerSpriteCharController.PLAYER.AttackingMelee == true)
			{
				switch (EquipmentManager.CurrentMeleeWeapon.FrameNumber)
				{
				case 0:
					PlayPunchSound();
					break;
					
				case 13: // katana only
				case 17: // katana only
				case 9: // double-ender only
				case 11: // double-ender only
					PlayMeleeSliceSound();
					break;
					
				case 10: // mug and tankard only
					AVAudioManager.PlaySound("audio_tankard");
					break;

				case 16: // Staff of Magnus
					AVAudioManager.PlaySound("audio_meleehit_c");
					break;
					
				default:
					PlayMeleeHitSound();
					break;
				}
                // Damage = weapon damage × 2 when the player is berserk × 1.2 with the horn. For
                // example, 10 becomes 24 with both.
                TakeDamage(EquipmentManager.CurrentMeleeWeapon.Damage *
                    (PlayerSpriteCharController.PLAYER.IsBeserk ? 2 : 1) *
                    (PlayerData.UsingHorn ? 1.2f : 1f));

                // set knock back
			    if (PlayerSpriteCharController.PLAYER.transform.position.x < transform.position.x)
			    {
			        KnockbackVelocity = new Vector2(
			            BaseKnockbackDistance*EquipmentManager.CurrentMeleeWeapon.Knockback, 500*EquipmentManager.CurrentMeleeWeapon.Knockback);
			    }
			    else
			    {
			        KnockbackVelocity = new Vector2(
			            -BaseKnockbackDistance*EquipmentManager.CurrentMeleeWeapon.Knockback,
			            500*EquipmentManager.CurrentMeleeWeapon.Knockback);
			    }
			}

            // BULLETS
            if (other.tag == "Bullet")
            {
                // add this zombie to the bullet managers list
                BulletScript.Instance.AddController(this);
            }

			if (other.tag == "prp") 
			{
				// PreviousBulletEntity stops a single "prp" object from damaging this enemy twice.
				// The object is destroyed here whether or not it did damage.
				if(PreviousBulletEntity == null || other.gameObject != PreviousBulletEntity)
				{
					// update reference
					PreviousBulletEntity = other.gameObject;

					// reduce health
					TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);

			        // set knock back value
			        if (PlayerSpriteCharController.PLAYER.transform.position.x < transform.position.x)
			        {
			            KnockbackVelocity = new Vector2(
			                BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback,
			                500 * EquipmentManager.CurrentRangedWeapon.Knockback);
			        }
			        else
			        {
			            KnockbackVelocity = new Vector2(-BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback,
			                500 * EquipmentManager.CurrentRangedWeapon.Knockback);
			        }
				}

				//the prp objects are destroyed from EnemySpriteCharacterController
				Object.DestroyObject(other.gameObject);
			}

            if (other.tag == "pex")
            {
                // Same one-hit-per-object rule as "prp", but the "pex" object is left in place.
                if (PreviousBulletEntity == null || other.gameObject != PreviousBulletEntity)
                {
                    // update reference
                    PreviousBulletEntity = other.gameObject;

                    // reduce health
                    TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);

                    // set knock back value
                    if (PlayerSpriteCharController.PLAYER.transform.position.x < transform.position.x)
                    {
                        KnockbackVelocity = new Vector2(
                            BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback,
                            500 * EquipmentManager.CurrentRangedWeapon.Knockback);
                    }
                    else
                    {
                        KnockbackVelocity = new Vector2(
                            -BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback,
                            500 * EquipmentManager.CurrentRangedWeapon.Knockback);
                    }
                }

            }

			if (other.tag == "pep") 
			{
                ProjectileScript projectileScript = other.GetComponent<ProjectileScript>();
                if (projectileScript != null)
                {
                    // The explosive projectile is ended through its own script when one is
                    // present. Otherwise the object is just destroyed, with a warning.
                    projectileScript.Destroy(true);
                }
                else
                {
			        Debug.LogWarning("EnemySpriteCharController: OnTriggerEnter() - * Explosive projectile script not found *");
                    Object.DestroyObject(other.gameObject);
                }
			}

            if (other.tag == "SoulProjectile")
            {
                // reduce health
                TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);

                // set knock back value
                if (PlayerSpriteCharController.PLAYER.transform.position.x < transform.position.x)
                {
                    // Soul projectiles shove the enemy sideways at once through the character
                    // controller. There is no knockback velocity and no vertical part.
                    characterController.Move(new Vector3(BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback, 0, 0));
                }
                else
                {
                    characterController.Move(new Vector3(-BaseKnockbackDistance * EquipmentManager.CurrentRangedWeapon.Knockback, 0, 0));
                }
            }

			if (other.tag == "SpecialWeapon" && PlayerSpriteCharController.PLAYER.AttackingRanged == true)
			{
				// react to different elements
				switch(EquipmentManager.CurrentRangedWeapon.Effect)
				{
				case EquipmentManager.WeaponEffect.Flame:
					// Elemental hits use the three-argument TakeDamage overload from the base, not
					// this class's TakeDamage(float) override.
					TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, false, false);

					// ensure the graphics layers were found
					if(m_MotionLayerBody == null)
					{
						FindAnimationLayers();
					}

					// Saves the pre-flame overrides only once per life, so repeated flame hits
					// never save the flame frames themselves. Update puts the saved values back
					// when the countdown expires.
					if(m_OverridesSaved == false)
					{
						// get the current overrides
						m_FlameBodyOverride = m_MotionLayerBody.GetOverrideIndex();
						m_FlameLeftOverride = m_MotionLayerLeftArm.GetOverrideIndex();
						m_FlameRightOverride = m_MotionLayerRightArm.GetOverrideIndex();
						m_FlameHeadOverride = m_MotionLayerHead.GetOverrideIndex();
						
						// mark the overrides stored
						m_OverridesSaved = true;
					}

                    // and set flaming body
                    m_MotionLayerBody.SetSpriteFrameIndexOverride(23);
                    m_MotionLayerLeftArm.SetSpriteFrameIndexOverride(5);
                    m_MotionLayerRightArm.SetSpriteFrameIndexOverride(69);
                    m_MotionLayerHead.SetSpriteFrameIndexOverride(49);

					// reset the flame
					m_FlameCountdown = 0.2f;
					break;
					
				case EquipmentManager.WeaponEffect.Ice:
					Freeze(3);
					break;
					
				case EquipmentManager.WeaponEffect.Lightning:
					TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, true, false);
					// Puts the shock sprite in place before Update makes it visible.
					ForceShockEffectUpdate();
					LightningCooldown = LightningCooldownMaxTime;
					IsShocked = true;
					break;
					
				case EquipmentManager.WeaponEffect.Sun:
					TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, true, false);
					break;

				default:
					break;
				}
			}
		}
	}

    // Zombies die oddly if doing this in the OnTrigger method.
	private void OnTriggerStay(Collider other)
	{
		if (DeathAnimation == false)
		{
			// Continuous contact only matters while the player is attacking. Each physics step of
			// overlap reapplies the elemental effect.
			if(PlayerSpriteCharController.PLAYER.AttackingMelee || PlayerSpriteCharController.PLAYER.AttackingRanged)
			{
                // special weapon highlevel checkpoints
				if (other.tag == "SpecialWeapon" && PlayerSpriteCharController.PLAYER.AttackingRanged == true)
				{
					// react to different elements
					switch(EquipmentManager.CurrentRangedWeapon.Effect)
					{
					case EquipmentManager.WeaponEffect.Flame:
						TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, false, false);
						// Holds the flame frames that OnTriggerEnter set for 0.1 s past this step
						// and emits burning particles 50 units below the enemy's origin.
						m_FlameCountdown = 0.1f;
						ZombieBurningScript.Emit(new Vector2(m_Transform.position.x, m_Transform.position.y - 50));
						break;
						
					case EquipmentManager.WeaponEffect.Ice:
						Freeze(3);
						break;
						
					case EquipmentManager.WeaponEffect.Lightning:
						TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, true, false);
						// Keeps the shock alive for 0.3 s past the latest overlapping step.
						IsShocked = true;
						LightningCooldown = LightningCooldownMaxTime;
						break;
						
					case EquipmentManager.WeaponEffect.Sun:
						TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage, true, false);
						break;
					default:
						break;
					}
				}
			}
		}
	}
	#endregion
}
