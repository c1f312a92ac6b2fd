/*
 * Runs a boss fight and its ending cutscene. While the boss is idle, Update picks, at random, a
 * coroutine that brings him in from one side, spawns helpers, fires a missile sprite three times
 * and flies off. TakeDamage lowers two health counters, one for the fight and one for the overhead
 * bar. When health runs out it stops the current routine by name and starts the death sequence.
 * That sequence sets m_LevelFinished, and from then on Update and OnGUI draw the curtain bars,
 * fade the text in and wait for a touch.
 */
using System.Collections;
using UnityEngine;

public class GruberBoss : JAnimation
{
	protected const float m_HealthBarWidth = 160f;

	protected const float m_HealthBarHeight = 16f;

	protected const float m_HealthBarYOffset = 140f;

	/// <summary>
	/// Set by each behaviour coroutine for its whole run; while it is true, Update does not start
	/// another one.
	/// </summary>
	private bool m_InBehaviour = false;

	[SerializeField]
	private string m_CurrentRoutineString = string.Empty;

	[SerializeField]
	private float m_Health = 5600f;

	[SerializeField]
	private float m_MoveSpeed = 300f;

	[SerializeField]
	private float MissileSpeed = 600f;

	/// <summary>
	/// True only while a behaviour is flying the boss off screen; TakeDamage ignores every hit
	/// while it is set.
	/// </summary>
	private bool flying = false;

	[SerializeField]
	private float m_SecondsToWaitSoThePlayerHasAChanceToHitTheBoss = 4f;

	[SerializeField]
	private float m_SecondsToWaitBetweenTheBossShootingAtYou = 1f;

	[SerializeField]
	private float m_SecondsToWaitBetweenTheBossFlyingInAndHimStartingToShootYou = 1f;

	[SerializeField]
	private Vector2 m_LeftShootPosition = new Vector2(0f, -10f);

	[SerializeField]
	private Vector2 m_RightShootPosition = new Vector2(740f, -10f);

	private PlayerSpriteCharController player;

	public OTSprite MissileSprite;

	/// <summary>
	/// Current width of the green volume bar. UpdateHealthBarPosition uses it to keep the bar's
	/// left edge in line with the back bar.
	/// </summary>
	protected float m_HealthBarGreenSize;

	/// <summary>
	/// Tracks which tint the volume bar has: true means green, false means dark red. It starts
	/// false, so the first size update applies green.
	/// </summary>
	protected bool m_HealthBarColour = false;

	private Transform m_Transform;

	private EnemyGenerator generator;

	private GameObject m_HealthBarParent;

	private OTSprite m_HealthBarSpriteBack;

	private OTSprite m_HealthBarSpriteVolume;

	private OTSprite m_HealthBarSpriteHighlight;

	/// <summary>
	/// Health pair used only by the bar code. Start replaces both values with the fight health
	/// through UpdateHealthBarAmounts.
	/// </summary>
	private float Health = 1000f;

	private float MaxHealth = 1000f;

	/// <summary>
	/// Despite its name, this is a countdown timer and is never applied as sprite alpha.
	/// ShowHealthBar sets it to 2, and UpdateHealthBarAlpha takes off 2 per second, hiding the bar
	/// about a second after the last hit.
	/// </summary>
	protected float m_HealthBarAlpha = 1f;

	protected float m_HealthBarAlphaPrev = 1f;

	/// <summary>
	/// Screen height divided by 640. For example, on a 1280-pixel screen it is 2, so the curtain
	/// grows to 200 pixels at 200 pixels per second and always takes about half a second.
	/// </summary>
	private float m_HeightMultiplier;

	private bool m_LevelFinished = false;

	private Texture2D m_BlackTex;

	private float m_CurtainYOffset = 0f;

	private float MaxCurtainYOffset = 100f;

	/// <summary>
	/// A field initializer may read a const declared further down; Start then scales this value by
	/// screen height.
	/// </summary>
	private float m_CurtainSpeed = BarLiftSpeed;

	public Texture2D m_FadeTexture;

	protected string txt_CutSceneTitle;

	protected string txt_CutSceneMainText;

	private float m_TitleAlpha = 0f;

	private float m_TextAlpha = 0f;

	private float m_TextTimer = 0f;

	public GUIStyle m_TextStyle = new GUIStyle();

	public GUIStyle m_TextStyleSmall = new GUIStyle();

	private const int ScreenDivisionToCover = 7;

	private const float AlphaFadeSpeed = 1f;

	private const float TimeUntilTitleAppears = 1f;

	private const float TimeUntilTextAppears = 3f;

	protected float m_TouchTextOffset = 400f;

	protected bool m_HasContinued = false;

	private const float BarLiftSpeed = 100f;

	private const float MinTime = 8f;

	private float m_Timer;

	protected override void Start()
	{
		// Screen.height is an int, so this must divide by the float 640f. An integer division
		// would truncate the result, for example to 0 on screens shorter than 640.
		m_HeightMultiplier = Screen.height / 640f;
		// A 1x1 black texture that OnGUI stretches into the top and bottom curtain bars.
		m_BlackTex = new Texture2D(1, 1);
		if (m_BlackTex != null)
		{
			m_BlackTex.SetPixel(0, 0, Color.black);
			m_BlackTex.Apply();
		}
		// Starts fully transparent. Update later raises its alpha, up to 0.4, to dim the scene
		// behind the ending text.
		m_FadeTexture = new Texture2D(1, 1);
		if (m_FadeTexture != null)
		{
			m_FadeTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0f));
			m_FadeTexture.Apply();
		}
		MaxCurtainYOffset *= m_HeightMultiplier;
		m_CurtainSpeed *= m_HeightMultiplier;
		m_TextStyle.font = AVFontManager.GetFont("Poplar", "White", 72);
		// Text colours start with alpha 0, so both labels stay invisible until Update fades them
		// in.
		m_TextStyle.normal.textColor = new Color(1f, 0.8f, 0.2f, 0f);
		m_TextStyleSmall.font = AVFontManager.GetFont("Poplar", "White", 50);
		m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, 0f);
		m_TextStyleSmall.wordWrap = true;
		m_Transform = transform;
		SetFrameBounds(1, 9, false);
		Offset = new Vector2(-250f, 225f);
		// Starts off screen to the right; OpeningBehaviour walks in from here.
		transform.position = new Vector3(1280f, -15f, 0f);
		// Started before the enemy stats are read. The coroutine runs only to its first yield
		// here, and that part does not touch health.
		StartCoroutine("OpeningBehaviour");
		m_CurrentRoutineString = "OpeningBehaviour";
		m_Health = EnemyData.GetEnemyStats(EnemyData.EnemyType.Grubber).health;
		Debug.Log("m_Health: " + m_Health);
		generator = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
		// Passing the same value twice sets the bar's current and maximum health to the fight
		// health, which makes the bar start full.
		UpdateHealthBarAmounts(m_Health, m_Health);
		CheckHealthBarSprites();
		txt_CutSceneTitle = "The End of Grubber";
		txt_CutSceneMainText = "With a ferocious yell, Vinni the viking brought such a blow upon Grubber that plunked him out of the sky and sent him tumbling down to earth. With the villain vanquished and the Skull back into his hands, Vinni flew away to the north in search of his people, his castle and new adventures upon this strange world...";
		base.Start();
	}

	private void OnGUI()
	{
		if (m_LevelFinished)
		{
			// Drawing order matters: first the dimming overlay, then the two curtain bars that
			// grow in from the top and bottom edges.
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_FadeTexture);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, m_CurtainYOffset), m_BlackTex);
			GUI.DrawTexture(new Rect(0f, Screen.height - m_CurtainYOffset, Screen.width, m_CurtainYOffset), m_BlackTex);
			// Screen.height / ScreenDivisionToCover is integer division. For example, at a height
			// of 640 it gives 91, so the title sits at y 96 and the main text at y 187.
			GUI.Label(new Rect(5f, 5 + Screen.height / ScreenDivisionToCover, Screen.width, Screen.height - Screen.height / ScreenDivisionToCover * 2), txt_CutSceneTitle, m_TextStyle);
			GUI.Label(new Rect(5f, 5 + Screen.height / ScreenDivisionToCover * 2, Screen.width, Screen.height - Screen.height / ScreenDivisionToCover * 2), txt_CutSceneMainText, m_TextStyleSmall);
			// The prompt shows only after MinTime seconds of the ending, the same point from which
			// Update accepts a touch.
			if (m_Timer >= MinTime)
			{
				GUI.Label(new Rect(5f, Screen.height - Screen.height / ScreenDivisionToCover + Screen.height / ScreenDivisionToCover / 4, Screen.width, Screen.height / ScreenDivisionToCover), "The End ?...", m_TextStyleSmall);
			}
		}
	}

	private Color GetTitleColour(float alpha)
	{
		// Scales 0–255 channels to 0–1, giving (1, 0.8, 0.2), the same gold set on the title style
		// in Start.
		return GetColour(255f, 204f, 51f, alpha);
	}

	private Color GetColour(float r, float g, float b, float a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}

	protected void OnContinue()
	{
		// Guarded so that later touches do nothing. The level exit is moved onto the player only
		// once.
		if (!m_HasContinued)
		{
			m_HasContinued = true;
			m_TextTimer = 0f;
			LevelExitScript levelExitScript = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
			levelExitScript.transform.position = PlayerSpriteCharController.PLAYER.transform.position;
		}
	}

	protected override void Update()
	{
		if (m_LevelFinished)
		{
			// The curtain grows each frame and is clamped so the last step does not overshoot
			// MaxCurtainYOffset.
			if (m_CurtainYOffset < MaxCurtainYOffset)
			{
				m_CurtainYOffset += m_CurtainSpeed * Time.deltaTime;
				if (m_CurtainYOffset > MaxCurtainYOffset)
				{
					m_CurtainYOffset = MaxCurtainYOffset;
				}
			}
			m_TextTimer += Time.deltaTime;
			// After the touch, title, text and overlay fade out together at AlphaFadeSpeed. The
			// overlay uses Min, so it follows the text alpha down and never rises again.
			if (m_HasContinued)
			{
				if (m_TitleAlpha > 0f)
				{
					m_TitleAlpha -= AlphaFadeSpeed * Time.deltaTime;
					m_TextStyle.normal.textColor = GetTitleColour(m_TitleAlpha);
				}
				if (m_TextAlpha > 0f)
				{
					m_TextAlpha -= AlphaFadeSpeed * Time.deltaTime;
					m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, m_TextAlpha);
				}
				if (m_FadeTexture != null)
				{
					m_FadeTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, Mathf.Min(m_FadeTexture.GetPixel(0, 0).a, m_TextAlpha)));
					m_FadeTexture.Apply();
				}
			}
			else
			{
				// Before the touch, the title starts fading in after 1 second and the text after 3
				// seconds. Each takes about a second to reach full opacity.
				if (m_TextTimer >= TimeUntilTitleAppears && m_TitleAlpha < 1f)
				{
					m_TitleAlpha += AlphaFadeSpeed * Time.deltaTime;
					m_TextStyle.normal.textColor = GetTitleColour(m_TitleAlpha);
				}
				if (m_TextTimer >= TimeUntilTextAppears && m_TextAlpha < 1f)
				{
					m_TextAlpha += AlphaFadeSpeed * Time.deltaTime;
					m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, m_TextAlpha);
				}
				if (m_FadeTexture != null)
				{
					// The overlay rises along with the text alpha but is capped at 0.4. The Max
					// keeps it from dropping back between frames.
					m_FadeTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, Mathf.Min(Mathf.Max(m_FadeTexture.GetPixel(0, 0).a, m_TextAlpha), 0.4f)));
					m_FadeTexture.Apply();
				}
			}
			m_Timer += Time.deltaTime;
			if (m_Timer >= MinTime && Input.touchCount > 0)
			{
				OnContinue();
			}
		}
		// The bar is hidden once the fight health is gone. Otherwise it follows the boss and
		// counts down its visible time.
		if (m_Health <= 0f)
		{
			HideHealthBar();
		}
		else
		{
			UpdateHealthBarPosition();
			UpdateHealthBarAlpha();
		}
		if (player == null)
		{
			// Looked up lazily on the first Update. SetJetpack is called each time the lookup
			// runs.
			player = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
			player.SetJetpack();
		}
		// The single missile sprite always travels horizontally in the boss's current facing
		// direction. Firing only teleports it back to a shoot position, and the sprite is flipped
		// to match.
		if (IsFacingLeft())
		{
			if (!MissileSprite.flipHorizontal)
			{
				MissileSprite.flipHorizontal = true;
			}
			MissileSprite.transform.position += new Vector3(-MissileSpeed * Time.deltaTime, 0f, 0f);
		}
		else
		{
			if (MissileSprite.flipHorizontal)
			{
				MissileSprite.flipHorizontal = false;
			}
			MissileSprite.transform.position += new Vector3(MissileSpeed * Time.deltaTime, 0f, 0f);
		}
		// While the boss is idle and alive, Random.Range(0, 10) returns 0–9. That gives a 10%
		// chance per frame for each side and 80% for no change, in which case the roll repeats
		// next frame.
		if (!m_InBehaviour && m_Health > 0f)
		{
			switch (Random.Range(0, 10))
			{
			case 0:
				StartCoroutine("FromLeftBehaviour");
				m_CurrentRoutineString = "FromLeftBehaviour";
				break;
			case 1:
				StartCoroutine("FromRightBehaviour");
				m_CurrentRoutineString = "FromRightBehaviour";
				break;
			}
		}
		base.Update();
	}

	public void UpdateHealthBarAmounts(float currentHealth, float maxHealth)
	{
		// Creates the bar sprites if needed before any size update, because UpdateHealthBarSize
		// relies on m_HealthBarSpriteBack through IsHealthValid.
		CheckHealthBarSprites();
		if (MaxHealth != maxHealth)
		{
			MaxHealth = maxHealth;
		}
		if (currentHealth != Health)
		{
			Health = currentHealth;
		}
		UpdateHealthBarSize();
	}

	private bool IsHealthValid()
	{
		// False when health is zero or less, above the maximum, or before the sprites exist. All
		// bar updates are skipped in these states, including after death.
		if (MaxHealth <= 0f)
		{
			return false;
		}
		if (Health <= 0f)
		{
			return false;
		}
		if (Health > MaxHealth)
		{
			return false;
		}
		if (m_HealthBarSpriteBack == null)
		{
			return false;
		}
		return true;
	}

	private void CheckHealthBarSprites()
	{
		if (m_HealthBarSpriteBack == null)
		{
			m_HealthBarSpriteBack = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteBack.gameObject.name = "HealthBar (Back)";
			// The back sprite is 2 pixels larger than the 160x16 volume bar in each direction,
			// leaving a 1-pixel black border.
			m_HealthBarSpriteBack.size = new Vector2(162f, 18f);
			m_HealthBarSpriteBack.depth = -500;
			m_HealthBarSpriteBack.tintColor = Color.black;
			// New sprites are parked far off screen and hidden until ShowHealthBar and
			// UpdateHealthBarPosition place them.
			m_HealthBarSpriteBack.position = new Vector2(-10000f, -10000f);
			m_HealthBarSpriteBack.visible = false;
		}
		if (m_HealthBarSpriteVolume == null)
		{
			m_HealthBarSpriteVolume = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteVolume.gameObject.name = "HealthBar (Volume)";
			m_HealthBarSpriteVolume.size = new Vector2(m_HealthBarWidth, m_HealthBarHeight);
			// Each sprite gets a depth one below the previous one, which fixes the stacking order
			// of the three layers.
			m_HealthBarSpriteVolume.depth = m_HealthBarSpriteBack.depth - 1;
			m_HealthBarSpriteVolume.tintColor = new Color(0f, 0.3f, 0f, 1f);
			m_HealthBarSpriteVolume.position = new Vector2(-10000f, -10000f);
			m_HealthBarSpriteVolume.visible = false;
		}
		if (m_HealthBarSpriteHighlight == null)
		{
			m_HealthBarSpriteHighlight = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteHighlight.gameObject.name = "HealthBar (Highlight)";
			m_HealthBarSpriteHighlight.size = new Vector2(m_HealthBarWidth, 4f);
			m_HealthBarSpriteHighlight.depth = m_HealthBarSpriteVolume.depth - 1;
			m_HealthBarSpriteHighlight.alpha = 0.42f;
			m_HealthBarSpriteHighlight.position = new Vector2(-10000f, -10000f);
			m_HealthBarSpriteHighlight.visible = false;
		}
	}

	private void UpdateHealthBarPosition()
	{
		if (m_HealthBarAlpha > 0f && IsHealthValid())
		{
			if (m_HealthBarSpriteBack != null)
			{
				if (m_Transform == null)
				{
					m_Transform = transform;
				}
				// The volume sprite is shifted left by half the missing width so its left edge
				// stays fixed. For example, a 40-pixel green bar moves (160 - 40) / 2 = 60 pixels
				// left of centre.
				m_HealthBarSpriteVolume.position = new Vector2(m_Transform.position.x - (m_HealthBarWidth - m_HealthBarGreenSize) / 2f, m_Transform.position.y + m_HealthBarYOffset);
				m_HealthBarSpriteBack.position = new Vector2(m_Transform.position.x, m_Transform.position.y + m_HealthBarYOffset);
				m_HealthBarSpriteHighlight.position = new Vector2(m_Transform.position.x, m_Transform.position.y + m_HealthBarYOffset + 2f);
			}
			else
			{
				CheckHealthBarSprites();
			}
		}
	}

	private void UpdateHealthBarAlpha()
	{
		if (IsHealthValid() && m_HealthBarAlpha > 0f)
		{
			m_HealthBarAlpha -= 2f * Time.deltaTime;
			// Visibility changes only when the countdown crosses zero. The bar does not fade
			// gradually.
			if (m_HealthBarAlpha <= 0f)
			{
				m_HealthBarSpriteVolume.visible = false;
				m_HealthBarSpriteHighlight.visible = false;
				m_HealthBarSpriteBack.visible = false;
			}
		}
	}

	private void HideHealthBar()
	{
		CheckHealthBarSprites();
		// The hiding is skipped when the loaded scene is "ShopScreen".
		if (Application.loadedLevelName != "ShopScreen" && m_HealthBarSpriteVolume != null)
		{
			m_HealthBarAlpha = 0f;
			m_HealthBarSpriteVolume.visible = false;
			m_HealthBarSpriteHighlight.visible = false;
			m_HealthBarSpriteBack.visible = false;
			m_HealthBarSpriteVolume.position = new Vector2(-10000f, 10000f);
			m_HealthBarSpriteHighlight.position = new Vector2(-10000f, 10000f);
			m_HealthBarSpriteBack.position = new Vector2(-10000f, 10000f);
		}
	}

	private void UpdateHealthBarSize()
	{
		if (IsHealthValid())
		{
			// The bar width is proportional to health. For example, 160 / 5600 * 1400 gives 40
			// pixels, and the clamp covers health above the maximum.
			float greenSize = m_HealthBarWidth / MaxHealth * Health;
			if (greenSize > m_HealthBarWidth)
			{
				greenSize = m_HealthBarWidth;
			}
			m_HealthBarGreenSize = greenSize;
			m_HealthBarSpriteVolume.size = new Vector2(greenSize, m_HealthBarHeight);
			// Below 30% health the bar turns dark red. The flag makes sure each tint is applied
			// only on a change.
			if (100f / MaxHealth * Health < 30f)
			{
				if (m_HealthBarColour)
				{
					m_HealthBarColour = false;
					m_HealthBarSpriteVolume.tintColor = new Color(0.5f, 0f, 0f, 1f);
				}
			}
			else if (!m_HealthBarColour)
			{
				m_HealthBarColour = true;
				m_HealthBarSpriteVolume.tintColor = new Color(0f, 0.3f, 0f, 1f);
			}
			UpdateHealthBarPosition();
		}
	}

	private void ShowHealthBar()
	{
		if (IsHealthValid())
		{
			// Sets the countdown to 2, which UpdateHealthBarAlpha runs down in about one second.
			m_HealthBarAlpha = 2f;
			if (!m_HealthBarSpriteBack.visible)
			{
				m_HealthBarSpriteBack.visible = true;
			}
			if (!m_HealthBarSpriteVolume.visible)
			{
				m_HealthBarSpriteVolume.visible = true;
			}
			if (!m_HealthBarSpriteHighlight.visible)
			{
				m_HealthBarSpriteHighlight.visible = true;
			}
		}
	}

	private IEnumerator OpeningBehaviour()
	{
		m_InBehaviour = true;
		// The intro walks in to x 750, steps back to x 890, fires two shots at the right shoot
		// position, then flies up and to the left until it reaches y 900.
		SetFrameBounds(1, 9, true);
		yield return new WaitForSeconds(2f);
		FaceLeft();
		while (transform.position.x > 750f)
		{
			transform.position += new Vector3(-m_MoveSpeed * Time.deltaTime, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(3f);
		while (transform.position.x < 890f)
		{
			transform.position += new Vector3(m_MoveSpeed * Time.deltaTime, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1f);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_RightShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		// Waits for the firing animation to reach its last frame, 18, before returning to frames
		// 1–9.
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		yield return new WaitForSeconds(0.5f);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_RightShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		while (transform.position.y < 900f)
		{
			// Set inside the loop, so the boss cannot be hit while leaving. It is cleared only
			// when the climb ends.
			flying = true;
			transform.position += new Vector3(-m_MoveSpeed * Time.deltaTime / 2f, m_MoveSpeed * Time.deltaTime, 0f);
			yield return new WaitForEndOfFrame();
		}
		flying = false;
		m_InBehaviour = false;
	}

	private IEnumerator FromLeftBehaviour()
	{
		m_InBehaviour = true;
		// Each visit starts off screen, spawns helpers, and waits 8 seconds before walking in to x
		// 80.
		transform.position = new Vector3(-500f, -10f, 0f);
		SpawnEnemies();
		yield return new WaitForSeconds(8f);
		FaceRight();
		while (transform.position.x < 80f)
		{
			transform.position += new Vector3(m_MoveSpeed * Time.deltaTime, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(m_SecondsToWaitBetweenTheBossFlyingInAndHimStartingToShootYou);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_LeftShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		yield return new WaitForSeconds(m_SecondsToWaitBetweenTheBossShootingAtYou);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_LeftShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		// A longer pause after the second shot; the third shot follows 0.5 seconds later.
		yield return new WaitForSeconds(m_SecondsToWaitSoThePlayerHasAChanceToHitTheBoss);
		yield return new WaitForSeconds(0.5f);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_LeftShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		// Leaves up and to the right, away from the left-side entry, moving half a step sideways
		// for each step up.
		while (transform.position.y < 900f)
		{
			flying = true;
			transform.position += new Vector3(m_MoveSpeed * Time.deltaTime / 2f, m_MoveSpeed * Time.deltaTime, 0f);
			yield return new WaitForEndOfFrame();
		}
		flying = false;
		m_InBehaviour = false;
	}

	private IEnumerator FromRightBehaviour()
	{
		m_InBehaviour = true;
		// A mirror of FromLeftBehaviour: the boss enters from x 1280, stops at x 890 and fires
		// from the right shoot position.
		transform.position = new Vector3(1280f, -10f, 0f);
		SpawnEnemies();
		yield return new WaitForSeconds(8f);
		FaceLeft();
		while (transform.position.x > 890f)
		{
			transform.position += new Vector3(-m_MoveSpeed * Time.deltaTime, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(m_SecondsToWaitBetweenTheBossFlyingInAndHimStartingToShootYou);
		MissileSprite.position = m_RightShootPosition;
		SetFrameBounds(10, 18, true);
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		yield return new WaitForSeconds(m_SecondsToWaitBetweenTheBossShootingAtYou);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_RightShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		yield return new WaitForSeconds(m_SecondsToWaitSoThePlayerHasAChanceToHitTheBoss);
		yield return new WaitForSeconds(0.5f);
		SetFrameBounds(10, 18, true);
		MissileSprite.position = m_RightShootPosition;
		AVAudioManager.PlaySound("audio_rpg");
		while (m_CurrentFrame < 18)
		{
			yield return new WaitForEndOfFrame();
		}
		SetFrameBounds(1, 9, true);
		// Leaves up and to the left while flying is set, the same exit as the intro.
		while (transform.position.y < 900f)
		{
			flying = true;
			transform.position += new Vector3(-m_MoveSpeed * Time.deltaTime / 2f, m_MoveSpeed * Time.deltaTime, 0f);
			yield return new WaitForEndOfFrame();
		}
		flying = false;
		m_InBehaviour = false;
	}

	private IEnumerator DeathBehaviour()
	{
		m_InBehaviour = true;
		SetFrameBounds(1, 9, true);
		// The boss first rises to y 700, drifting away from the side it faces, and then reappears
		// far left at y 200.
		while (transform.position.y < 700f)
		{
			transform.position += new Vector3(IsFacingLeft() ? (m_MoveSpeed * Time.deltaTime / 2f) : (-m_MoveSpeed * Time.deltaTime / 2f), m_MoveSpeed * Time.deltaTime, 0f);
			yield return new WaitForEndOfFrame();
		}
		transform.position = new Vector3(-800f, 200f, 0f);
		FaceRight();
		// Walks the player to x 460. The second loop moves the player back if the first one
		// overshoots.
		while (player.transform.position.x > 460f)
		{
			player.MoveLeft();
			yield return new WaitForEndOfFrame();
		}
		while (player.transform.position.x < 460f)
		{
			player.MoveRight();
			yield return new WaitForEndOfFrame();
		}
		// Descends diagonally at one fifth of the horizontal speed. For example, at a speed of
		// 300, going from y 200 to 0 takes about 3.3 seconds and covers about 1000 units sideways.
		while (transform.position.y > 0f)
		{
			transform.position += new Vector3(m_MoveSpeed * Time.deltaTime, -m_MoveSpeed * Time.deltaTime / 5f, 0f);
			yield return new WaitForEndOfFrame();
		}
		// Gives the player ranged weapon 13, the same index that SoulProjectile hits use for
		// damage.
		PlayerSpriteCharController.PLAYER.SetRangedWeapon(EquipmentManager.RangedWeapons[13], true);
		InitEnding();
		// This loop has no exit. The boss keeps falling, and once it drops below y -100 the player
		// is put into cutscene mode and walks right every frame.
		while (true)
		{
			if (transform.position.y < -100f)
			{
				PlayerSpriteCharController.PLAYER.m_IsCutscene = true;
				PlayerSpriteCharController.PLAYER.MoveRight();
			}
			transform.position += new Vector3(m_MoveSpeed * Time.deltaTime, -m_MoveSpeed * Time.deltaTime / 5f, 0f);
			yield return new WaitForEndOfFrame();
		}
	}

	private void InitEnding()
	{
		// Hides the player's controls and sets m_LevelFinished, which turns on the cutscene paths
		// in Update and OnGUI.
		PlayerSpriteCharController.PLAYER.GetComponent<PlayerControls>().HideAllControls();
		m_LevelFinished = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		switch (other.tag)
		{
		case "SoulProjectile":
			TakeDamage(EquipmentManager.RangedWeapons[13].Damage);
			break;
		case "prp":
			TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			DestroyObject(other.gameObject);
			break;
		case "Bullet":
			TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			break;
		case "PlayerMelee":
			TakeDamage(EquipmentManager.CurrentMeleeWeapon.Damage);
			break;
		case "pep":
		{
			// Explosive projectiles do no damage here. The projectile is destroyed through its
			// script, or its object is removed directly if the script is missing.
			ProjectileScript projectile = other.GetComponent<ProjectileScript>();
			if (projectile != null)
			{
				projectile.Destroy(true);
				break;
			}
			Debug.LogWarning("EnemySpriteCharController: OnTriggerEnter() - * Explosive projectile script not found *");
			DestroyObject(other.gameObject);
			break;
		}
		case "pex":
			TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			break;
		case "SpecialWeapon":
			TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			break;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		switch (other.tag)
		{
		// SpecialWeapon contacts deal damage on enter and again on every physics step while they
		// overlap.
		case "SpecialWeapon":
			TakeDamage(EquipmentManager.CurrentRangedWeapon.Damage);
			break;
		}
	}

	private void TakeDamage(float damage)
	{
		// Both counters take the same damage. The horn adds 20%, so a 50-damage hit removes 60.
		if (!flying && m_Health > 0f)
		{
			m_Health -= damage * (PlayerData.UsingHorn ? 1.2f : 1f);
			Health -= damage * (PlayerData.UsingHorn ? 1.2f : 1f);
			UpdateHealthBarSize();
			ShowHealthBar();
			if (BloodParticleScript.Instance != null)
			{
				BloodParticleScript.Instance.EmitAtPosition(transform.position);
			}
			SetFrameBounds(19, 27, true);
			SetFrameBounds(1, 9, false);
			if (m_Health <= 0f)
			{
				PlayerData.KillsAccumulated++;
				PlayerData.Monies += EnemyData.GetEnemyStats(EnemyData.EnemyType.Grubber).money;
				PlayerData.MoneyAccumulated += EnemyData.GetEnemyStats(EnemyData.EnemyType.Grubber).money;
				// The death sequence is started from the IEnumerator rather than by name, so it is
				// not affected by m_CurrentRoutineString.
				StopCoroutine(m_CurrentRoutineString);
				StartCoroutine(DeathBehaviour());
				// Disabling the collider stops any more trigger hits after death, and the missile
				// is parked off screen.
				collider.enabled = false;
				SetFrameBounds(28, 36, true);
				SetFrameBounds(34, 36, false);
				Looping = true;
				MissileSprite.position = new Vector2(-10000f, -10000f);
				PlayerData.ShopReturnFlag = true;
				PlayerData.StoryLevel = -2;
				AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_VIKING_VICTORY);
				// A win in hard mode adds one completion. A normal win raises the count to at
				// least 1.
				if (PlayerData.StoryHardMode)
				{
					AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_GODLIKE);
					PlayerData.StoryHardModeCompletes++;
				}
				else if (PlayerData.StoryHardModeCompletes <= 0)
				{
					PlayerData.StoryHardModeCompletes = 1;
				}
			}
		}
	}

	private void SpawnEnemies()
	{
		// Random.Range with ints excludes the maximum, so each visit spawns 1 to 3 enemies.
		SpawnEnemies(1, 4);
	}

	private void SpawnEnemies(int min, int max)
	{
		int count = Random.Range(min, max);
		for (int i = 0; i < count; i++)
		{
			generator.SpawnOnScreen();
		}
	}
}
