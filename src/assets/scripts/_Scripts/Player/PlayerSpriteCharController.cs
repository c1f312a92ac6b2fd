/*
 * Keeps a static PLAYER reference to the live instance, set in Awake and cleared in OnDestroy only
 * if it still points here. Each unpaused frame after a successful Initialize, Update ticks the
 * attack and berserk timers. It then either accumulates level time and tests the exit, or, once
 * the level is finished, keeps walking right. Reaching the exit or dying writes health, level,
 * lives and stats into PlayerData and saves, then hands over to the PauseScreen. Two flags,
 * m_HasLevelFinished and m_HasDied, gate movement, damage and the exit check.
 */
using UnityEngine;

/// <summary>
/// The player: the attack controller joined to the level - movement, damage taken, death, berserk,
/// hiding, the level exit and the progress saved when it is reached.
/// </summary>
public class PlayerSpriteCharController : PlayerAttackController
{
	/// <summary>
	/// Holds whichever player ran Awake most recently.
	/// </summary>
	public static PlayerSpriteCharController PLAYER;

	/// <summary>
	/// Fixed damage values. Missile damage applies on touching a GruberBoss missile, and explosion
	/// damage on touching an "eex" trigger. Knockback strength is passed to Knockback on every
	/// Hurt.
	/// </summary>
	private const float m_MissileDamage = 20.0f;
	private const float m_ExplosionDamage = 30.0f;
	private const float m_HurtKnockback = 0.5f;

	/// <summary>
	/// Optional berserk bar. Every use is null-checked, so the scene may leave it empty.
	/// </summary>
	public GUITexture BeserkCooldownTexture;
	/// <summary>
	/// When true, a finished level keeps calling MoveRight each frame. When false, CanMove refuses
	/// all movement after the finish, unless this is a cutscene.
	/// </summary>
	public bool m_MovementOnLevelEnd = true;
	/// <summary>
	/// In a cutscene, TakeDamage ignores all damage, the exit loads the next scene directly, and
	/// there is no automatic walk after finishing.
	/// </summary>
	public bool m_IsCutscene = false;

	private bool m_HasLevelFinished = false;
	private bool m_HasDied = false;
	private float m_BeserkTimer = 0.0f;
	private float m_BeserkTime = 0.0f;
	/// <summary>
	/// Full-size berserk bar rectangle, captured at Initialize. The bar's height is scaled down
	/// from it and restored to it.
	/// </summary>
	private Rect m_BeserkInset;
	private PauseScreen m_PauseScreen;
	private LevelExitScript m_LevelExit;

	void Awake()
	{
		PLAYER = this;
	}

	// PlayerGenerator hands the player its container and controller after adding it
	void Start()
	{
		Initialize();
	}

	void OnDestroy()
	{
		// Only clears PLAYER if it still points here. This stops an older player being destroyed
		// after a newer one's Awake from wiping the newer reference.
		if (PLAYER == this)
		{
			PLAYER = null;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		// If base initialization fails, none of the setup below runs. Update then returns early on
		// every frame because Initialized stays false.
		if (!Initialized)
		{
			Debug.LogError("PlayerSpriteCharController: Initialize() - * base initialization failed *");
			return;
		}

		gameObject.layer = 9;
		gameObject.tag = "Player";

		FindFramesets();
		FindAnimationLayers();
		InitWeapons();
		InitMuzzleFlash();
		ConstructMeleeWeapon();
		ConstructBulletCasingParticles();
		UpdateMeleeWeapon();
		ShowRangedWeapon();

		float maxHealth = PlayerData.GetMaxHealth();
		// The bar starts from the current mode's saved health, measured against the maximum given
		// by the equipped armour.
		UpdateHealthBarAmounts(PlayerData.StoryMode ? PlayerData.StoryHealth : PlayerData.OnslaughtHealth, maxHealth);
		UpdateArmour();

		PlayerData.KillsAccumulated = 0;
		PlayerData.MoneyAccumulated = 0;
		PlayerData.TimeTakenInLevel = 0.0f;

		// Found once here and may be null. Kill then saves directly, and CheckLevelExit simply
		// skips EndLevel.
		m_PauseScreen = FindObjectOfType(typeof(PauseScreen)) as PauseScreen;
		m_LevelExit = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
		if (BeserkCooldownTexture != null)
		{
			m_BeserkInset = BeserkCooldownTexture.pixelInset;
			BeserkCooldownTexture.enabled = false;
		}
		SetAnimationIdle();
	}

	protected override void Update()
	{
		base.Update();
		// base.Update still runs while paused. Everything below is skipped when timeScale is 0 or
		// initialization failed.
		if (Time.timeScale <= 0 || !Initialized)
		{
			return;
		}

		UpdateTimers();
		UpdateSwing();
		UpdateSpecialWeaponPosition();
		UpdatePowerFistEffect();
		UpdateBulletCasingEmitterPosition();
		UpdateBeserk();

		if (!m_HasLevelFinished && !m_HasDied)
		{
			// Level time only counts while the player is alive and has not reached the exit, so
			// the exit is tested at most until it is reached once.
			PlayerData.TimeTakenInLevel += Time.deltaTime;
			CheckLevelExit();
		}
		else if (m_HasLevelFinished && m_MovementOnLevelEnd && !m_IsCutscene)
		{
			MoveRight();
		}
	}

	private void UpdateTimers()
	{
		// Timers count down and clamp at zero, never going negative.
		timeTillNextShoot = Mathf.Max(0.0f, timeTillNextShoot - Time.deltaTime);
		timeTillNextMelee = Mathf.Max(0.0f, timeTillNextMelee - Time.deltaTime);
		m_ShootAnimationTime = Mathf.Max(0.0f, m_ShootAnimationTime - Time.deltaTime);

		// A beam is drawn for as long as its button keeps it alive and its ammo lasts
		if (m_LightningVisibleTimer > 0)
		{
			m_LightningVisibleTimer -= Time.deltaTime;
			// The beam stops when its timer runs out or the ammo reaches zero, whichever comes
			// first. For example, with 0.1 s left and a 0.05 s frame, it stays on for one more
			// frame unless the ammo is gone. Stopping also hides the effect, disables its collider
			// and stops the looped sound.
			if (m_LightningVisibleTimer <= 0 || GetAmmoCount() <= 0)
			{
				m_LightningVisibleTimer = 0;
				AttackingRanged = false;
				if (m_SpecialWeaponEffect != null)
				{
					m_SpecialWeaponEffect.visible = false;
					m_SpecialWeaponEffect.Stop();
				}
				if (m_SpecialWeaponCollider != null)
				{
					m_SpecialWeaponCollider.enabled = false;
				}
				AVAudioManager.StopLoopedSound();
			}
		}
	}

	// The swing ends with the arms' swipe (the chainsaw runs for its own time)
	private void UpdateSwing()
	{
		if (!AttackingMelee || m_MotionLayerLeftArm == null)
		{
			return;
		}
		// A chainsaw swing lasts while its own AnimationTimer is above 0. After that its
		// isChainsaw flag is cleared and the swing ends.
		if (m_MeleeWeaponScript != null && m_MeleeWeaponScript.isChainsaw)
		{
			if (m_MeleeWeaponScript.AnimationTimer > 0)
			{
				return;
			}
			m_MeleeWeaponScript.isChainsaw = false;
		}
		else if ((m_MotionLayerLeftArm.ani_frameset == m_FramesetSwipe || m_MotionLayerLeftArm.ani_frameset == m_FramesetFists)
			&& m_MotionLayerLeftArm.ani_framesetPlays == 0)
		{
			return;
		}
		DisableMeleeWeapon();
		ShowRangedWeapon();
		SetIdle();
	}

	private void UpdateBeserk()
	{
		if (!IsBeserk)
		{
			return;
		}
		m_BeserkTimer -= Time.deltaTime;
		PlayerData.TimeBeserk += Time.deltaTime;
		if (BeserkCooldownTexture != null)
		{
			// Fraction of the berserk left, clamped at 0. For example, a 10 s berserk with 4 s
			// left gives 0.4, so the bar is drawn at 40% of its full height.
			float left = Mathf.Max(0.0f, m_BeserkTimer / m_BeserkTime);
			BeserkCooldownTexture.pixelInset = new Rect(m_BeserkInset.x, m_BeserkInset.y, m_BeserkInset.width, m_BeserkInset.height * left);
		}
		// When time runs out, the bar is restored to full size before being hidden, ready for the
		// next berserk.
		if (m_BeserkTimer <= 0)
		{
			IsBeserk = false;
			if (BeserkCooldownTexture != null)
			{
				BeserkCooldownTexture.pixelInset = m_BeserkInset;
				BeserkCooldownTexture.enabled = false;
			}
		}
	}

	private void CheckLevelExit()
	{
		if (m_LevelExit == null)
		{
			m_LevelExit = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
			if (m_LevelExit == null)
			{
				return;
			}
		}
		Transform exit = m_LevelExit.transform;
		// The exit is reached when the player's x lies within half the exit's x scale of its
		// centre; only the x axis is tested. For example, an exit at x = 50 with scale 4 triggers
		// for x between 48 and 52.
		if (Mathf.Abs(m_Transform.position.x - exit.position.x) > Mathf.Abs(exit.localScale.x) / 2)
		{
			return;
		}

		// Set first, so Update stops calling this method and damage and hiding are refused from
		// now on.
		m_HasLevelFinished = true;
		SetIdle();
		// In the shop or a cutscene, the exit skips the progress update below and goes straight to
		// GoToNextLevel.
		if (Application.loadedLevelName == "ShopScreen" || m_IsCutscene)
		{
			GoToNextLevel();
			return;
		}
		if (PlayerData.StoryMode)
		{
			PlayerData.StoryHealth = Health;
			// Story progress advances only while StoryLevel is below the last level's index. With
			// 5 levels, a player on level 4 stays on 4, and a level of -1 stays -1.
			if (PlayerData.StoryLevel >= 0 && PlayerData.StoryLevel < LevelData.StoryModeLevels.Length - 1)
			{
				PlayerData.StoryLevel++;
			}
			// The checkpoint only ever rises to the highest story level reached.
			if (PlayerData.StoryLevel > PlayerData.StoryCheckpointReached)
			{
				PlayerData.StoryCheckpointReached = PlayerData.StoryLevel;
			}
		}
		else
		{
			PlayerData.OnslaughtHealth = Health;
			PlayerData.OnslaughtLevel++;
		}
		PlayerData.TotalPlayTime += PlayerData.TimeTakenInLevel;
		// The horn is cleared at every level exit, before the save.
		PlayerData.UsingHorn = false;
		PlayerData.SaveData();

		if (m_PauseScreen != null)
		{
			m_PauseScreen.EndLevel();
		}
	}

	// Out of the shop or a cutscene: back to the main menu when the shop was opened from there, else on to the next level
	private void GoToNextLevel()
	{
		PlayerData.SaveData();
		// The main menu is chosen when the shop was entered from it, or when a story player has no
		// level. Otherwise the next story level, or an onslaught level, is loaded.
		if (PlayerData.ShopReturnFlag || (PlayerData.StoryMode && PlayerData.StoryLevel < 0))
			LevelLoaderScript.LoadLevel("mainMenu");
		else if (PlayerData.StoryMode)
			LevelLoaderScript.LoadLevel(LevelData.StoryModeLevels[PlayerData.StoryLevel].levelFileName);
		else
			LevelLoaderScript.LoadLevel(LevelData.OnslaughtModeLevels[PlayerData.OnslaughtLevel % LevelData.OnslaughtModeLevels.Length].levelFileName);
	}

	public bool HasLevelFinished()
	{
		return m_HasLevelFinished;
	}

	public bool IsHiding()
	{
		return m_IsHiding;
	}

	public void ActivateHidingPoint(Vector3 pos, HidingPointScript point)
	{
		if (DeathAnimation || m_HasLevelFinished)
		{
			return;
		}
		m_IsHiding = true;
		// Only x snaps to the hiding point; y and z are kept.
		m_Transform.position = new Vector3(pos.x, m_Transform.position.y, m_Transform.position.z);
		SetIdle();
		// Each hiding point gives ammo once, for the equipped ranged weapon, through GiveAmmo's
		// slot sharing.
		if (point != null && !point.HasGivenItems())
		{
			PlayerData.GiveAmmo(PlayerData.EquippedRangedWeapon);
			point.ItemsGiven();
		}
	}

	public void SetBeserk(float seconds)
	{
		// A berserk cannot be restarted while one is running. Souls are taken from the current
		// mode's counter before activation: for example, 25 story souls leave 5, and 19 refuse the
		// berserk.
		if (IsBeserk || DeathAnimation)
		{
			return;
		}
		if (PlayerData.StoryMode)
		{
			if (PlayerData.StoryBeserkSouls < PlayerData.BeserkSoulsNeeded)
				return;
			PlayerData.StoryBeserkSouls -= PlayerData.BeserkSoulsNeeded;
		}
		else
		{
			if (PlayerData.OnslaughtBeserkSouls < PlayerData.BeserkSoulsNeeded)
				return;
			PlayerData.OnslaughtBeserkSouls -= PlayerData.BeserkSoulsNeeded;
		}
		IsBeserk = true;
		m_BeserkTime = seconds;
		m_BeserkTimer = seconds;
		SetAngryFace(seconds);
		if (BeserkCooldownTexture != null)
		{
			BeserkCooldownTexture.enabled = true;
		}
	}

	public void UpdateArmour()
	{
		// Looks up the animation layers again before setting the sprite overrides. A head armour
		// index out of range leaves the helmet sprite as it is, while a body armour index out of
		// range sets the override to -1.
		FindAnimationLayers();
		if (m_MotionLayerHelmet != null && PlayerData.EquippedHeadArmour >= 0 && PlayerData.EquippedHeadArmour < EquipmentManager.HeadArmours.Length)
		{
			m_MotionLayerHelmet.SetSpriteFrameIndexOverride(EquipmentManager.HeadArmours[PlayerData.EquippedHeadArmour].FrameNumber);
		}
		if (m_MotionLayerBody != null)
		{
			if (PlayerData.EquippedBodyArmour >= 0 && PlayerData.EquippedBodyArmour < EquipmentManager.BodyArmours.Length)
				m_MotionLayerBody.SetSpriteFrameIndexOverride(EquipmentManager.BodyArmours[PlayerData.EquippedBodyArmour].FrameNumber);
			else
				m_MotionLayerBody.SetSpriteFrameIndexOverride(-1);
		}
		float maxHealth = PlayerData.GetMaxHealth();
		// The bar is given the smaller of Health and the new maximum. For example, after swapping
		// to lighter armour with Health 130 and a new maximum of 100, the bar shows 100 out of
		// 100.
		UpdateHealthBarAmounts(Mathf.Min(Health, maxHealth), maxHealth);
	}

	private bool CanMove()
	{
		if (DeathAnimation || !Initialized)
			return false;
		// After the finish, movement is allowed only if the automatic walk is on or this is a
		// cutscene.
		if (m_HasLevelFinished && !m_MovementOnLevelEnd && !m_IsCutscene)
			return false;
		return true;
	}

	public override void MoveLeft()
	{
		if (!CanMove())
			return;
		m_IsHiding = false;
		if (!m_FacingLeft)
		{
			m_FacingLeft = true;
			animationController.SetFacingLeft();
		}
		// The speed is scaled by 60 × deltaTime, so it is the distance per frame at 60 fps. For
		// example, speed 0.1 moves 0.1 in a 1/60 s frame and 0.2 in a 1/30 s frame.
		MovementVector.x -= speed * 60.0f * Time.deltaTime;
		Walk();
		base.MoveLeft();
	}

	public override void MoveRight()
	{
		if (!CanMove())
			return;
		m_IsHiding = false;
		if (m_FacingLeft)
		{
			m_FacingLeft = false;
			animationController.SetFacingRight();
		}
		MovementVector.x += speed * 60.0f * Time.deltaTime;
		Walk();
		base.MoveRight();
	}

	private void Walk()
	{
		// An animated action keeps its own animation instead of switching to a walk.
		if (m_InAnimatedAction)
			return;
		if (AttackingMelee)
			SetAnimationWalkMelee();
		else
			SetAnimationWalk();
	}

	public override void SetIdle()
	{
		if (m_InAnimatedAction || DeathAnimation)
			return;
		if (IsSurfing)
			SetAnimationIdleSurfing();
		else
			SetAnimationIdle();
	}

	public override void TakeDamage(float damage)
	{
		// Damage is ignored while berserk, dying, after the finish and in cutscenes. Otherwise,
		// the current mode's saved health is updated to match Health after each hit.
		if (IsBeserk || DeathAnimation || m_HasLevelFinished || m_IsCutscene)
		{
			return;
		}
		base.TakeDamage(damage);
		if (PlayerData.StoryMode)
			PlayerData.StoryHealth = Health;
		else
			PlayerData.OnslaughtHealth = Health;
	}

	private void Hurt(float damage, float fromX)
	{
		// Hurt does not check for cutscenes. In a cutscene, TakeDamage drops the damage but the
		// knockback below still applies.
		if (IsBeserk || DeathAnimation || m_HasLevelFinished)
			return;
		TakeDamage(damage);
		// Passes whether the source lies to the left of the player.
		Knockback(fromX < m_Transform.position.x, m_HurtKnockback);
	}

	public override void Kill()
	{
		// m_HasDied makes Kill run once per player. A life is only lost in story mode.
		if (m_HasDied)
			return;
		m_HasDied = true;
		base.Kill();
		SetAnimationDeath();
		if (PlayerData.StoryMode)
		{
			PlayerData.StoryLives--;
			PlayerData.StoryHealth = 0;
		}
		else
		{
			PlayerData.OnslaughtHealth = 0;
		}
		PlayerData.TotalDeaths++;
		PlayerData.TotalPlayTime += PlayerData.TimeTakenInLevel;
		// SaveData is called here only when no PauseScreen was found.
		if (m_PauseScreen != null)
		{
			m_PauseScreen.DeathScreen();
		}
		else
		{
			PlayerData.SaveData();
		}
	}

	public override void OnTriggerEnter(Collider other)
	{
		if (DeathAnimation)
			return;
		// Tags are checked by exact name. "eme" uses the damage of the trigger's EnemyDamager, if
		// it has one. "eex" and "rbf" deal fixed amounts. Any other trigger is compared against
		// the current GruberBoss missile.
		switch (other.tag)
		{
			case "eme":
				EnemyDamager damager = other.GetComponent<EnemyDamager>();
				if (damager != null)
					Hurt(damager.damage, other.transform.position.x);
				break;
			case "eex":
				Hurt(m_ExplosionDamage, other.transform.position.x);
				break;
			case "rbf":
				Hurt(RobotBoss.FistDamage, other.transform.position.x);
				break;
			default:
				// The boss is searched for on each untagged trigger entry. The missile is matched
				// by GameObject identity, not by tag.
				GruberBoss boss = FindObjectOfType(typeof(GruberBoss)) as GruberBoss;
				if (boss != null && boss.MissileSprite != null && other.gameObject == boss.MissileSprite.gameObject)
				{
					Hurt(m_MissileDamage, other.transform.position.x);
				}
				break;
		}
	}
}
