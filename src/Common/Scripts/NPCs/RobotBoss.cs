/*
 * Runs a giant robot boss on top of JAnimation as a timed state machine: it idles on the ground,
 * flies up, hovers above the player's x position, drops to crush, then launches its fist twice
 * before idling again. Each frame, Update refreshes the health bar, moves the fist and its flame
 * sprite, and advances the shared m_Timer before BehaviourUpdate dispatches on behaviour. Every
 * state method compares m_Timer with m_ActionLength and resets the timer when it switches state.
 * Damage arrives through trigger callbacks keyed on the collider tag and goes through TakeDamage,
 * which lowers two counters: Health drives the bar and m_Health drives death. The three-sprite
 * health bar (back, volume, highlight) is built lazily, sized in proportion to Health and hidden
 * again shortly after each hit.
 */
using UnityEngine;

public class RobotBoss : JAnimation
{
	// Enums
	public enum BossBehaviour
	{
		/// <summary>
		/// BehaviourUpdate switches on these values. The normal cycle is IDLE, FLYING, IDLE_AIR,
		/// DROPPING, FIRE_A, IDLE_FIREA, FIRE_B and back to IDLE; only TakeDamage enters DEATH.
		/// </summary>
		IDLE=0,
		FLYING=1,
		DROPPING=2,
		IDLE_AIR=3,
		DEATH=4,
		FIRE_A=5,
		IDLE_FIREA=6,
		FIRE_B=7
	};
	
	/// <summary>
	/// Full width of the green bar at maximum health; UpdateHealthBarSize scales the volume sprite
	/// against it.
	/// </summary>
	protected const float m_HealthBarWidth  = 180.0f;
	
	protected const float m_HealthBarHeight = 16.0f;
	protected const float m_HealthBarYOffset = -300.0f;
	
	/// <summary>
	/// Current width of the green volume sprite. UpdateHealthBarPosition uses it to shift the
	/// shortened bar sideways.
	/// </summary>
	protected float m_HealthBarGreenSize;
	/// <summary>
	/// True while the volume is tinted green and false while red, so the tint is set only when
	/// health crosses the 30% threshold.
	/// </summary>
	protected bool m_HealthBarColour;
	
	/// <summary>
	/// Optional emitter, null-checked before use: 30 particles burst on landing and emission turns
	/// on during death.
	/// </summary>
	public ParticleEmitter DustEmitter;
	
	// Internal
	private Transform m_Transform = null;
	
	/// <summary>
	/// The fist is the boss's projectile: it slides horizontally every frame and sinks until it
	/// reaches y = -60.
	/// </summary>
	private OTSprite m_RobotFist = null;
	private OTSprite m_RobotFistFlame = null;
	private OTSprite m_Shadow = null;

	// Health bars
	private OTSprite m_HealthBarSpriteBack 		 = null;
	private OTSprite m_HealthBarSpriteVolume 	 = null;
	private OTSprite m_HealthBarSpriteHighlight  = null;
	
	private float Speed = 30.0f;
	private float FlySpeed = 300.0f;
	private float DropSpeed = 1000.0f;

	/// <summary>
	/// FlyingUp switches state at this y, 247 is the landing height, and the crush check applies
	/// below 300.
	/// </summary>
	private float m_FlightHeight = 1500.0f;
	private float m_DropHeight = 247.0f;
	private float m_CrushHeight = 300.0f;
	private float m_ShadowHeight = -200.0f;

	/// <summary>
	/// Starting at -2 against an action length of 2 makes the first ground idle last about four
	/// seconds.
	/// </summary>
	private float m_Timer = -2.0f;
	private float m_ActionLength = 2.0f;
	private float m_DeathTime = 4.5f;

	private float m_FistSpeed = 700.0f;
	/// <summary>
	/// m_Health decides death and Health feeds the bar; TakeDamage lowers both by the same amount.
	/// </summary>
	private float m_Health = 1000.0f;

	private float Health = 1000.0f;
	private float MaxHealth = 1000.0f;
	/// <summary>
	/// Countdown for bar visibility: ShowHealthBar sets it to 2 and UpdateHealthBarAlpha lowers it
	/// by 2 per second.
	/// </summary>
	protected float m_HealthBarAlpha = 1.0f;
	protected float m_HealthBarAlphaPrev = 1.0f;


	public BossBehaviour behaviour;
	
	private float m_Depth = -50.0f;

	private BoxCollider m_FistCollider = null;
	
	public static float FistDamage = 25.0f;
	public static float DropDamage = 1000.0f;

	/// <summary>
	/// Limits crush damage to one hit per drop; it is re-armed when the boss reaches flight height.
	/// </summary>
	private bool CanHitPlayer = true;

		
	// Use this for initialization
	protected override void Start () 
	{
		m_Transform = transform;

		m_Scale = 3.3333333f;

		// Starts on frame 1, the pose FiringA also falls back to.
		SetFrameBounds(1, 1);

		// Setup fist
		m_RobotFist = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
		m_RobotFist.spriteContainer = m_Container;
		m_RobotFist.frameIndex = 4;
		m_RobotFist.size = new Vector2(65.0f, 96.0f); 
		m_RobotFist.collidable = true;
		m_RobotFist.tag = "rbf";

		// Setup fist
		m_RobotFistFlame = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
		m_RobotFistFlame.spriteContainer = m_Container;
		m_RobotFistFlame.frameIndex = 23;
		// Placeholder position; Update repositions the flame next to the fist every frame.
		m_RobotFistFlame.transform.position = new Vector3(90.0f, 0.0f, 0.0f);
		
		// Setup shadow
		m_Shadow = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
		m_Shadow.spriteContainer = m_Container;
		m_Shadow.frameIndex = 17;
		m_Shadow.size = new Vector2(373, 64);
		m_Shadow.gameObject.name = "Robot Shadow";

		// Shifts the offset left by half of the shadow sprite's 373-unit width.
		Offset = new Vector2(-373.0f / 2, 0.0f);

		// The stats entry replaces the default of 1000, and the next call copies it into MaxHealth
		// and Health.
		m_Health = EnemyData.GetEnemyStats(EnemyData.EnemyType.GiantRobot).health;

		UpdateHealthBarAmounts(m_Health, m_Health);
		CheckHealthBarSprites();

		base.Start();
	}
	
	// Public function that updates the amounts used for the current enemies health
	public void UpdateHealthBarAmounts(float currentHealth, float maxHealth)
	{	
		// The sprites must exist before UpdateHealthBarSize resizes the volume sprite.
		CheckHealthBarSprites();
		
		if(MaxHealth != maxHealth)
			MaxHealth = maxHealth;
		
		if(Health != currentHealth)
			Health = currentHealth;
				
		UpdateHealthBarSize();
	}

	/* DETECT NULL REFERENCES TO HEALTH BAR */
	
	bool IsHealthValid()
	{
		// The 'MaxHealth' will not be determined until the 'UpdateHealthBarAmounts()' method is called from the Enemy generator
		// The 'MaxHealth' will be checked before the rest to avoid any null references		
		if(MaxHealth <= 0)
			return false;
		
		// Zero or negative health makes every bar method a no-op, so a dead boss never resizes or
		// shows the bar.
		if(Health <= 0)
			return false;
		
		if(Health > MaxHealth)
			return false;
		
		if(m_HealthBarSpriteBack == null)
			return false;
		
		return true;
	}
	

	/* CONSTRUCT ALL HEALTH BAR SPRITES IF THEY ARE NULL */
	
	void CheckHealthBarSprites()
	{
		// IF BACK IS NULL
		if(m_HealthBarSpriteBack == null)
		{
			// Default sprite
			m_HealthBarSpriteBack = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteBack.gameObject.name = "HealthBar (Back)";
			// The back is 2 units larger on each axis than the volume, which leaves a 1-unit black
			// border around it.
			m_HealthBarSpriteBack.size = new Vector2(m_HealthBarWidth + 2.0f, m_HealthBarHeight + 2.0f);	
			m_HealthBarSpriteBack.depth = -500;
			m_HealthBarSpriteBack.tintColor = Color.black;
			// Built off-screen and invisible; only ShowHealthBar makes the sprites visible.
			m_HealthBarSpriteBack.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteBack.visible = false;
		}
		// IF VOLUME IS NULL
		if(m_HealthBarSpriteVolume == null)
		{		
			// Default sprite
			m_HealthBarSpriteVolume = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteVolume.gameObject.name = "HealthBar (Volume)";
			m_HealthBarSpriteVolume.size = new Vector2(m_HealthBarWidth, m_HealthBarHeight);	
			// Each sprite's depth is one below the previous one, which layers back, volume and
			// highlight in a fixed order.
			m_HealthBarSpriteVolume.depth = m_HealthBarSpriteBack.depth - 1;
			m_HealthBarSpriteVolume.tintColor = new Color(0.0f, 0.3f, 0.0f, 1.0f);
			m_HealthBarSpriteVolume.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteVolume.visible = false;
		}
		// IF HIGHLIGHT IS NULL
		if(m_HealthBarSpriteHighlight == null)
		{		
			// Default sprite
			m_HealthBarSpriteHighlight = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteHighlight.gameObject.name = "HealthBar (Highlight)";
			m_HealthBarSpriteHighlight.size = new Vector2(m_HealthBarWidth, 4.0f);	
			m_HealthBarSpriteHighlight.depth = m_HealthBarSpriteVolume.depth - 1;
			m_HealthBarSpriteHighlight.alpha = 0.42f;
			m_HealthBarSpriteHighlight.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteHighlight.visible = false;
		}
	}

	/* POSITION HEALTH BAR */	

	void UpdateHealthBarPosition()
	{
		if(m_HealthBarAlpha > 0 && IsHealthValid())
		{

			if(m_HealthBarSpriteBack != null)
			{
				if(m_Transform == null)
					m_Transform = transform;
				
				// Moves the shortened green bar left by half the missing width. For example, with
				// 90 of 180 units left, healthBarX is the boss's x minus 45.
				float healthBarX = m_Transform.position.x - ((m_HealthBarWidth - m_HealthBarGreenSize) * 0.5f);
				float healthBarY = m_Transform.position.y + m_HealthBarYOffset;
				
				m_HealthBarSpriteVolume.position = new Vector2(healthBarX, healthBarY);
				m_HealthBarSpriteBack.position = new Vector2(m_Transform.position.x, healthBarY);
				
				m_HealthBarSpriteHighlight.position = new Vector2(m_Transform.position.x, healthBarY + 2.0f);
			}
			else
			{
				// Rebuilds the sprites if the back sprite has been lost.
				CheckHealthBarSprites();	
			}
		}
	}


	/* FADE HEALTH BARS */
	
	void UpdateHealthBarAlpha()
	{
		if(IsHealthValid())
		{
			if(m_HealthBarAlpha > 0)
			{
				// The value only counts down; when it reaches zero the sprites are hidden outright
				// rather than faded. After ShowHealthBar sets it to 2, this takes about one
				// second.
				m_HealthBarAlpha -= (2.0f * Time.deltaTime);
	
				if(m_HealthBarAlpha <= 0.0f)
				{
					m_HealthBarSpriteVolume.visible = false;
					m_HealthBarSpriteHighlight.visible = false;
					m_HealthBarSpriteBack.visible = false;
				}
			}
		}
	}

	/* HIDE HEALTH BAR */
	void HideHealthBar()
	{
		CheckHealthBarSprites();

		// On the shop screen the method returns after building the sprites and hides nothing.
		if(Application.loadedLevelName == "ShopScreen")
			return;

		if(m_HealthBarSpriteVolume != null)
		{
			m_HealthBarAlpha = 0.0f;
			m_HealthBarSpriteVolume.visible = false;
			m_HealthBarSpriteHighlight.visible = false;
			m_HealthBarSpriteBack.visible = false;
			// Parks the sprites far off-screen and makes them invisible.
			m_HealthBarSpriteVolume.position = new Vector2(-10000.0f, 10000.0f);
			m_HealthBarSpriteHighlight.position = new Vector2(-10000.0f, 10000.0f);
			m_HealthBarSpriteBack.position = new Vector2(-10000.0f, 10000.0f);
		}
	}

	/* UPDATE HEALTH BAR SIZE */
	
	void UpdateHealthBarSize()
	{
		if(IsHealthValid())
		{
			// Worked example: MaxHealth 1000 and Health 250 give 180 / 1000 * 250 = 45 units of
			// green.
			float healthBarSize = ((m_HealthBarWidth / MaxHealth) * Health);	
			
			if(healthBarSize > m_HealthBarWidth)
				healthBarSize = m_HealthBarWidth;
			
			m_HealthBarGreenSize = healthBarSize;
			m_HealthBarSpriteVolume.size = new Vector2(healthBarSize, m_HealthBarHeight);
			
			// The same numbers give 25%, which is below 30, so the bar turns dark red; at 30% or
			// more it returns to green.
			if(((100.0f / MaxHealth) * Health) < 30.0f)
			{
				if (m_HealthBarColour)
				{
					m_HealthBarColour = false;
					m_HealthBarSpriteVolume.tintColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
				}
			}
			else
			{
				if (!m_HealthBarColour)
				{
					m_HealthBarColour = true;
					m_HealthBarSpriteVolume.tintColor = new Color(0.0f, 0.3f, 0.0f, 1.0f);
				}
			}
			
			UpdateHealthBarPosition();
		}
	}


	/* SHOW HEALTH BAR */
	
	void ShowHealthBar()
	{
		if(IsHealthValid())
		{
			// 2 rather than 1 keeps the bar up for about a second of fading at 2 per second.
			m_HealthBarAlpha = 2.0f;

			if(!m_HealthBarSpriteBack.visible)
				m_HealthBarSpriteBack.visible = true;

			if(!m_HealthBarSpriteVolume.visible)
				m_HealthBarSpriteVolume.visible = true;

			if(!m_HealthBarSpriteHighlight.visible)
				m_HealthBarSpriteHighlight.visible = true;
		}
	}

	private void AddGameObjectToParent(GameObject child)
	{
	}

	// Update is called once per frame
	protected override void Update () 
	{
		// Once m_Health is gone, the bar is forced hidden on every frame.
		if(m_Health <= 0)
		{
			HideHealthBar();
		}
		else
		{
			UpdateHealthBarPosition();	
			UpdateHealthBarAlpha();
		}

		// The fist sinks at 100 units per second until it reaches y = -60.
		if(m_RobotFist.position.y > -60.0f)
		{
			m_RobotFist.position += new Vector2(0.0f, -100.0f * Time.deltaTime);
		}
		// Keeps the flame 90 units behind the fist on the side it travels away from, based on the
		// boss's facing.
		m_RobotFistFlame.transform.position = new Vector3(m_RobotFist.transform.position.x + (IsFacingLeft() ? -90.0f : 90.0f), m_RobotFist.transform.position.y, 0.0f);

		// Collision settings and flame scale are reapplied every frame, so changing them elsewhere
		// has no lasting effect.
		m_RobotFist.collisionDepth = -4500;
		m_RobotFist.collisionSize = 10000.0f;
		m_Shadow.transform.position = new Vector3(transform.position.x, m_ShadowHeight, transform.position.z);
		m_RobotFistFlame.transform.localScale = new Vector3(206.0f,29.55f, 0.0f);
		// The timer advances before BehaviourUpdate, so the state checks see this frame's elapsed
		// time.
		m_Timer += Time.deltaTime;
		
		BehaviourUpdate();
		
		base.Update();
	}

	private void BehaviourUpdate()
	{
		// The fist moves at 700 units per second: toward +x when facing left and toward -x
		// otherwise.
		if(IsFacingLeft())
		{
			m_RobotFist.transform.position += new Vector3(m_FistSpeed * Time.deltaTime, 0.0f, 0.0f);
		}
		else
		{
			m_RobotFist.transform.position += new Vector3(-m_FistSpeed * Time.deltaTime, 0.0f, 0.0f);
		}

		// The collider is fetched lazily until the fist has one. Its 10000 depth lets hits
		// register whatever the other object's z is.
		if(m_FistCollider == null)
		{
			m_FistCollider = m_RobotFist.GetComponent<BoxCollider>();
			if(m_FistCollider != null)
				m_FistCollider.size = new Vector3(1.0f, 1.0f, 10000.0f);
		}

		switch(behaviour)
		{
		case BossBehaviour.IDLE:
			Idle();
			break;
			
		case BossBehaviour.IDLE_AIR:
			IdleAir();
			break;

		case BossBehaviour.FLYING:
			FlyingUp();
			break;
		
		case BossBehaviour.DROPPING:
			Dropping();
			break;

		case BossBehaviour.FIRE_A:
			FiringA();
			break;
		
		case BossBehaviour.IDLE_FIREA:
			IdleFiringA();
			break;
		
		case BossBehaviour.FIRE_B:
			FiringB();
			break;

		case BossBehaviour.DEATH:
			Death();
			break;		
		}
	}

	public void FiringA()
	{
		// Outside frames 10 to 35, the animation is reset to the single frame 1.
		if(m_CurrentFrame >= 36 || m_CurrentFrame < 10)
		{		
			SetFrameBounds(1, 1);		
		}

		// Landing sets the timer to -1, so this first shot comes about three seconds after
		// touchdown. The fist is placed at a fixed offset from the boss.
		if(m_Timer > m_ActionLength)
		{
			Debug.Log("Firing A");
			SetFrameBounds(9, 18);
			Looping = false;
			behaviour = BossBehaviour.IDLE_FIREA;

			m_RobotFist.transform.position = transform.position + new Vector3(47.0f, -226.0f, 0.0f);
			AVAudioManager.PlaySound("audio_rpg");
			m_Timer = -1.0f;
		}
	}	
	
	public void IdleFiringA()
	{		
		// A pass-through state: it switches to FIRE_B at once and restarts the timer so the second
		// shot also waits about three seconds.
		behaviour = BossBehaviour.FIRE_B;
		m_Timer = -1.0f;
	}

	public void FiringB()
	{
		if(m_Timer > m_ActionLength)
		{
			Debug.Log("Firing B");
			Looping = false;
			SetFrameBounds(9, 18);
			m_RobotFist.transform.position = transform.position + new Vector3(47.0f, -226.0f, 0.0f);
			// Returning to IDLE with the timer at -1 gives about three seconds on the ground
			// before Idle calls Fly.
			behaviour = BossBehaviour.IDLE;
			AVAudioManager.PlaySound("audio_rpg");
			m_Timer = -1.0f;
		}
	}

	public void MoveLeft()
	{
		// Frames above 9 reset the animation to the 1 to 9 walking range.
		if(m_CurrentFrame > 9)
		{			
			SetFrameBounds(1, 9);
		}

		transform.position += new Vector3(-Speed * Time.deltaTime, 0.0f, 0.0f);
	}

	public void MoveRight()
	{
		if(m_CurrentFrame > 9)
		{			
			SetFrameBounds(9, 1);
		}
		
		transform.position += new Vector3(Speed * Time.deltaTime, 0.0f, 0.0f);
	}

	public void FlyingUp()
	{
		SetFrameBounds(21, 27, false);

		transform.position += new Vector3(0.0f, FlySpeed * Time.deltaTime, 0.0f);

		// At flight height the boss snaps above the player's x at depth m_Depth. The timer
		// restarts at 0, so IdleAir hovers for two seconds before dropping.
		if(transform.position.y >= m_FlightHeight)
		{
			behaviour = BossBehaviour.IDLE_AIR;
			transform.position = new Vector3(PlayerSpriteCharController.PLAYER.transform.position.x, m_FlightHeight, m_Depth);
			m_Timer = 0.0f;
			CanHitPlayer = true;
		}
	}

	public void Fly()
	{
		Looping = true;	

		// TakeDamage ignores hits while behaviour is FLYING.
		behaviour = BossBehaviour.FLYING;	
		
		SetFrameBounds(19, 27);
	}
	
	public void IdleAir()
	{
		if(m_Timer >= m_ActionLength)
		{
			behaviour = BossBehaviour.DROPPING;
		}
	}

	public void Idle()
	{
		if(m_Timer >= m_ActionLength)
		{
			Fly();
		}
	}

	public void Dropping()
	{
		SetFrameBounds(28, 28);

		transform.position -= new Vector3(0.0f, DropSpeed * Time.deltaTime, 0.0f);

		Vector3 player_pos = PlayerSpriteCharController.PLAYER.transform.position;
		
		// Facing is updated every frame of the drop, so on landing the fist launches toward the
		// side where the player was.
		if(player_pos.x < this.transform.position.x)
		{
			FaceRight();
			m_RobotFist.flipHorizontal = false;
		}
		else
		{
			FaceLeft();
			m_RobotFist.flipHorizontal = true;
		}

		// On landing the y is clamped to 247, dust is emitted and firing begins. The timer is set
		// to -1 for FiringA's delay.
		if(transform.position.y <= m_DropHeight)
		{
			if(DustEmitter != null)
				DustEmitter.Emit(30);
			SetFrameBounds(28, 38);
			behaviour = BossBehaviour.FIRE_A;
			transform.position = new Vector3(transform.position.x, m_DropHeight, m_Depth);
			m_Timer = -1.0f;
		}
		else if(CanHitPlayer)
		{
			// A crush lands only in the band between y 300 and the 247 landing height, with the
			// player within 140 units horizontally. CanHitPlayer stops a second hit on the same
			// drop.
			if(transform.position.y < m_CrushHeight)
			{
				// Enough
				if(Mathf.Abs(player_pos.x - transform.position.x) < 140.0f)
				{
					CanHitPlayer = false;
					PlayerSpriteCharController.PLAYER.TakeDamage(DropDamage);
					PlayerSpriteCharController.PLAYER.Knockback(IsFacingLeft(), 2.0f);
				}
			}
		}
	}

	public void Death()
	{
		if(DustEmitter != null)
			DustEmitter.emit = true;

		// Once 4.5 seconds have passed since death, the level exit is moved onto the player's
		// position on every frame after that.
		if(m_Timer > m_DeathTime)
		{
			LevelExitScript _levelExitScript = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
			_levelExitScript.transform.position = PlayerSpriteCharController.PLAYER.transform.position;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		switch(other.tag)
        {          
        case "SoulProjectile":
            // Soul projectiles always deal the damage of ranged weapon index 13, whatever weapon
            // is equipped.
            TakeDamage(EquipmentManager.RangedWeapons[13].Damage);
            break;

        // prp = player rocket projectile
        case "prp":
            TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			// The rocket projectile is destroyed after it deals damage.
			GameObject.DestroyObject(other.gameObject);
            break;

        case "Bullet":
            TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
            break;

        case "PlayerMelee":
            TakeDamage(EquipmentManager.CurrentMeleeWeapon.Damage);
            break;

        // pep = player explosive projectile
        case "pep":
            // No damage is dealt here; the projectile is destroyed through its script with true,
            // or as a plain object if it has no ProjectileScript.
            ProjectileScript _projectileScript = other.GetComponent<ProjectileScript>();

            if(_projectileScript != null)
            {
                _projectileScript.Destroy(true);
            }
            else
            {
                Debug.LogWarning("EnemySpriteCharController: OnTriggerEnter() - * Explosive projectile script not found *");
                GameObject.DestroyObject(other.gameObject);
            }
            break;

        // pex = player explosion projectile
        case "pex":
            TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
            break;

        case "SpecialWeapon":
            TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
            break;
			
		default:
			// Any other tag is only logged.
			Debug.Log("Trigger hit: " + other.tag);
			break;
		}
	}

	void OnTriggerStay(Collider other)
	{
		switch(other.tag)
		{
			case "Player":
				Debug.Log("PLAYER HIT BOSS");
				break;
			
			// Unlike the enter handler, this applies special-weapon damage again on every physics
			// step while the overlap lasts.
			case "SpecialWeapon":
				TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
				break;
			default:
				break;
		}
	}

	void OnCollisionEnter(Collision other)
	{
		Debug.Log("LOLOLOL");
	}

	private void TakeDamage(float damage)
	{
		// Hits are ignored while flying up or once m_Health has reached zero.
		if(behaviour != BossBehaviour.FLYING && m_Health > 0)
		{
			// The horn multiplies damage by 1.2; for example, 100 damage removes 120 health.
			Health -= damage * (PlayerData.UsingHorn ? 1.2f : 1.0f);
			
			UpdateHealthBarSize();
			ShowHealthBar();
			
			m_Health -= damage * (PlayerData.UsingHorn ? 1.2f : 1.0f);

			// Frames 37 to 39 play as the hit reaction.
			SetFrameBounds(37, 39);

			// On death the money reward and achievement are granted and the boss snaps to ground
			// height. Its collider is disabled so no further triggers arrive. Frames 40 to 105
			// play once, and the timer restarts at 0 for Death.
			if(m_Health <= 0)
			{
				HideHealthBar();

				PlayerData.Monies += EnemyData.GetEnemyStats(EnemyData.EnemyType.GiantRobot).money;
				PlayerData.MoneyAccumulated += EnemyData.GetEnemyStats(EnemyData.EnemyType.GiantRobot).money;

				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_TOUGH_NUT);

				behaviour = BossBehaviour.DEATH;
				transform.position = new Vector3(transform.position.x, m_DropHeight, transform.position.z);
				collider.enabled = false;
				SetFrameBounds(40, 105);
				Looping = false;
				m_Timer = 0.0f;
			}
		}
	}

	/// <summary>
	/// Maps sprite names to frame indices. "container" and unknown names return -1, and the exp and
	/// explosion names share indices 22 to 24.
	/// </summary>
	protected override int FrameFromName(string name)
	{
		switch(name)
		{
		case "container":
			return -1;
		case "EndBossArmAll":
			return 0;
		case "EndBossBallSocket":
			return 1;
		case "EndBossBase":
			return 2;
		case "EndBossBody":
			return 3;
		case "EndBossFist":
			return 4;
		case "EndBossForearm":
			return 5;
		case "EndBossHead":
			return 6;
		case "EndBossThruster":
			return 7;
		case "EndBossThrusterHider":
			return 8;
		case "EndBossThrusterShadow":
			return 9;
		case "EndBossTracks":
			return 10;
		case "EndBossUpperArm":
			return 11;
		case "EndBossWheel":
			return 12;
		case "EndBossWheelGap":
			return 13;
		case "Explosion":
			return 14;
		case "Rivet":
			return 15;
		case "Smokeball3":
			return 16;
		case "arm1":
			return 17;
		case "ball1":
			return 18;
		case "exp1":
			return 22;
		case "exp2":
			return 23;
		case "exp3":
			return 24;
		case "explosion1":
			return 22;
		case "explosion2":
			return 23;
		case "explosion3":
			return 24;
		case "fist1":
			return 25;
		case "smoke":
			return 26;  
		default :
			return -1;
		}
	}
	
}
