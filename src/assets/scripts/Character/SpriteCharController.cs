/*
 * Drives a side-view 2D character built from sprites: it applies gravity, knockback, floating and
 * surfing offsets through a CharacterController, and keeps a set of satellite sprites placed
 * around the body (health bar, held and back objects, jetpack flame, shadow, blood splatter, ice
 * shard, question mark). Initialize builds those satellites and is retried from Update until the
 * FlashAnimation component is found. Update is the per-frame hub: it advances timers, repositions
 * every satellite, and gathers this frame's motion into MovementVector before a single Move call,
 * then resets it. Damage, freezing and death arrive through TakeDamage, Freeze and Kill, which
 * switch framesets and set flags that Update reads. Many effects are created and updated only when
 * QualityManager allows MEDIUM or HIGH quality.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
public class SpriteCharController : CharacterAnimator 
{
	/// <summary>
	/// The float bob moves at FloatSpeed units per second between -FloatHeight and +FloatHeight, so
	/// with 20 and 10 one sweep from bottom to top takes one second.
	/// </summary>
	public const float FloatSpeed = 20.0f;
	public const float FloatHeight = 10.0f;	
	
	/// <summary>
	/// Knockback(…, amount) sets the horizontal knockback speed to BaseKnockbackDistance times
	/// amount, e.g. 1000 units per second for amount 1.
	/// </summary>
	public const float BaseKnockbackDistance = 1000.0f;
	public const float KnockbackTime = 0.25f;
	
	protected Transform m_Transform;
	
	public bool IsBound;
	public bool IsParachuting;
	public bool IsDigging;
	public bool IsSurfing;
	public bool IsInElevator;
	public bool IsJetpack;
	public bool IsMoving;
	public bool FloatingUp;
	public float FloatOffset;
	
	protected Vector2 KnockbackVelocity;
	/// <summary>
	/// Per-second amount that ApplyKnockback removes from each knockback axis.
	/// </summary>
	protected Vector2 KnockbackDecrement = new Vector2(4000.0f, 4000.0f);

    /// <summary>
    /// Displacement for the current frame only; gravity, knockback and subclasses add to it, Update
    /// passes it to Move once and then zeroes it.
    /// </summary>
    protected Vector3 MovementVector = new Vector3();
	
	protected bool IsFrozen;
	/// <summary>
	/// Seconds left frozen; counted down in Update, and Unfreeze runs when it reaches zero.
	/// </summary>
	protected float m_FreezeTime = 0.0f;
	
	/// <summary>
	/// Set by Kill before it calls Unfreeze, so that Unfreeze leaves the death tint alone.
	/// </summary>
	protected bool Killed = false;

    private GameObject CharObjectContainer;
    /// <summary>
    /// Shared by every instance: one scene-level parent that holds each character's own container.
    /// </summary>
    private static GameObject CharactersContainer;
	
	public float Health = 1.0f;
	public float MaxHealth;
	protected const float m_HealthBarWidth = 100.0f; 
	protected const float m_HealthBarHeight = 12.0f; 
	protected const float m_HealthBarYOffset = 120.0f;
	protected OTSprite m_HealthBarSpriteGreen;
	protected OTSprite m_HealthBarSpriteRed;
	protected OTSprite m_HealthBarSpriteBack;
	protected OTSprite m_HealthBarSpriteVolume;
	protected OTSprite m_HealthBarSpriteHighlight;
	protected float m_HealthBarGreenSize;
	protected HealthBarScript m_HealthBar;
	/// <summary>
	/// Countdown rather than visible transparency: ShowHealthBar sets it to 2 and
	/// UpdateHealthBarAlpha removes 2 per second, hiding the bar about one second later.
	/// </summary>
	protected float m_HealthBarAlpha = 1.0f;
	protected float m_HealthBarAlphaPrev = 1.0f;
	/// <summary>
	/// Records which tint the bar holds (true for green), so the tint is written only when the
	/// health crosses the 30-unit threshold.
	/// </summary>
	protected bool m_HealthBarColour = false;
	
	public GameObject QuestionMarkProto;
	protected IconAppearScript m_QuestionMark;

	protected OTSprite m_HeldObjectSprite;
	protected OTSprite m_BackObjectSprite;
	protected Material m_BackObjectMaterial;
	protected Material m_HeldObjectMaterial;
	
	protected OTSprite m_IceShardA;
	protected OTSprite m_IceShardB;
	protected OTSprite m_IceShardC;
	private const float m_IceVariance = 50.0f;
	
	protected OTSprite m_ShadowSprite;
	
	protected OTAnimatingSprite m_BloodSplatter;
	private const float StunTime = 0.25f;
    private OTAnimatingSprite m_JetpackFlame;
	
	protected bool m_FacingLeft = false;
	protected bool m_IsHiding = false;

    public bool IsBeserk = false;

    public Texture GizmoTexture;
    protected bool DrawingGizmo = true;

    protected bool Initialized = false;

    public CharacterController characterController;
    public FlashAnimation animationController;

    public int m_GroundObjectCollisions = 0;
	
	public float speed = 1.0f;
    public int MoneyValue = 3;

    public OTView CameraView;
    public OTSprite Background;
    public int minBoundsX=0;
    public int minBoundsY;

	/// <summary>
	/// True while a one-shot frameset (hit or death) plays; Update returns to idle once that
	/// frameset has played at least once, and SetIdle is ignored meanwhile.
	/// </summary>
	protected bool m_InAnimatedAction = false;
	protected GameObject PreviousBulletEntity;
	protected bool DeathAnimation = false;

    protected static SpriteCharController m_Player;
    /// <summary>
    /// Stun timer set by TakeDamage and counted down to zero in Update.
    /// </summary>
    protected float m_DisableTime;
    /// <summary>
    /// Frames that IsMoving stays true after a move call; MoveLeft and MoveRight set it to 2.
    /// </summary>
    private int moveUpdate;
    /// <summary>
    /// Gravity multiplier that grows by 2.8% per airborne frame up to 5 and resets to 0.5 on
    /// landing.
    /// </summary>
    public float fallTime = 0.5f;

    /// <summary>
    /// For the first 10 Updates the health bar is forced hidden, and UpdateHealthBarPosition does
    /// nothing until it reaches zero.
    /// </summary>
    private int dUpdate = 10;

    private void Start()
    {
        // On a 640-pixel-high screen this gives 160.
        minBoundsY = Screen.height-480;
    }

	/// <summary>
	/// Lowest y the character may have; Update clamps the position up to it unless parachuting,
	/// digging or surfing.
	/// </summary>
	public int MinimumPosition;
    public GameObject GibPrefab;
    protected GibsSpray GibSprayController;
	
	virtual public void Initialize()
	{
		// Cached because Update and the satellite updates read the position many times per frame.
		m_Transform = this.transform;

        characterController = GetComponent(typeof(CharacterController)) as CharacterController;
        animationController = GetComponent(typeof(FlashAnimation)) as FlashAnimation;

        // Returning with Initialized still false makes Update call Initialize again next frame, so
        // setup is retried until the component exists.
        if (animationController == null)
        {
            Debug.LogError("SpriteCharController: GetComponent(FlashAnimation) for animationController");

            Initialized = false;
            return;
        }

        if (QualityManager.CanUse(QualityManager.HIGH) && GibPrefab!=null)
        {
            GameObject gib_go = Instantiate(GibPrefab) as GameObject;
            GibSprayController = gib_go.GetComponent(typeof(GibsSpray)) as GibsSpray;
        }
		
		m_HealthBar = gameObject.GetComponent(typeof(HealthBarScript)) as HealthBarScript;
		if(m_HealthBar == null)
		{
			m_HealthBar = gameObject.AddComponent(typeof(HealthBarScript)) as HealthBarScript;
		}
		// The health at setup time becomes the bar's maximum.
		m_HealthBar.Max = Health;

		// Also creates the three health-bar sprites through CheckHealthBarSprites.
		UpdateHealthBarAmounts(Health, MaxHealth);

        CreateQuestionMark();
		ConstructHeldObject();
		ConstructBackObject();
		ConstructBloodSplatter();
		ConstructIceShards();
		ConstructShadow();

		Initialized = true;
	}

    /// <summary>
    /// Lazily builds the hierarchy used to group this character's satellite sprites: one container
    /// per character, under a shared "Characters" object created by whichever instance gets there
    /// first. Unity's null check lets both be rebuilt if they have been destroyed.
    /// </summary>
    protected Transform GetContainerTransform()
    {
        if (CharObjectContainer == null)
        {
            CharObjectContainer = AVUtility.CreateNewGameObject("Char Container: " + gameObject.name);

            if (CharactersContainer == null)
            {
                CharactersContainer = AVUtility.CreateNewGameObject("Characters");

                // In this level the shared container is parented to the SurfController, so every
                // character container moves with it.
                if (Application.loadedLevelName == "IceLevelD")
                {
                    SurfController tSurfController = FindObjectOfType(typeof(SurfController)) as SurfController;
                    CharactersContainer.transform.parent = tSurfController.transform;
                }
            }
            CharObjectContainer.transform.parent = CharactersContainer.transform;
        }
        return CharObjectContainer.transform;
    }

    protected void AddGameObjectToParent(GameObject go)
    {
        if (go != null)
        {
            go.transform.parent = GetContainerTransform();
        }
    }

	protected void ConstructShadow()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

        // In these levels UpdateShadow pins the shadow to a fixed height of -127 instead of
        // following the character.
        if (Application.loadedLevelName == "BaseLevelC" || Application.loadedLevelName == "BunkerLevelC")
        {
            IsInElevator = true;
        }

		m_ShadowSprite = AVUtility.ConstructSprite("effect_Shadow");		
		m_ShadowSprite.size = new Vector2(150.0f, 16.0f);

        AddGameObjectToParent(m_ShadowSprite.gameObject);

		// Starts hidden and parked off-screen; UpdateShadow takes over once it becomes visible.
		HideShadow();
	}
	
	public void ShowShadow()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

		if(m_ShadowSprite)
		{
			m_ShadowSprite.visible = true;
		}
	}
	
	public void HideShadow()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

		if(m_ShadowSprite)
		{
			m_ShadowSprite.visible  = false;
			// Hidden sprites are also parked far off-screen, a pattern used for most satellites
			// here.
			m_ShadowSprite.position = new Vector2(-10000.0f, -10000.0f);
		}
	}

	protected void ConstructIceShards()
	{
        if (!QualityManager.CanUse(QualityManager.HIGH))
            return;

		OTSpriteAtlasCocos2D atlas = OT.ContainerByName("effect_SpriteSheet") as OTSpriteAtlasCocos2D;

		if(atlas != null)
		{
			m_IceShardA = AVUtility.ConstructSprite(atlas, (int)(SpriteSheetLookUp.IceShardA));
			m_IceShardA.position = new Vector2(-10000.0f, -10000.0f);
			// The same scale is reapplied whenever the shard is shown in Freeze and Update.
			m_IceShardA.transform.localScale = new Vector3(137, 168);
			m_IceShardA.visible = false;

            AddGameObjectToParent(m_IceShardA.gameObject);
		}
	}

	/// <summary>
	/// Hook called from Update when a one-shot frameset started by TakeDamage or Kill has played
	/// through; subclasses override it.
	/// </summary>
	virtual protected void OnAnimatedActionFinish()
	{
		
	}

    /// <summary>
    /// Creates the icon on demand, then activates it and plays its appear effect 10 units left of
    /// and 100 above the character, at z -1000.
    /// </summary>
    public void DisplayQuestionMark()
	{
        if (!QualityManager.CanUse(QualityManager.HIGH))
            return;

        if (m_QuestionMark==null)
        {
            CreateQuestionMark();
        }

		if(m_QuestionMark != null)
		{		
			m_QuestionMark.gameObject.SetActiveRecursively(true);
			m_QuestionMark.Appear(new Vector3(transform.position.x - 10.0f, transform.position.y + 100.0f, -1000.0f));
		}
	}
	
	public void HideQuestionMark()
	{
        if (!QualityManager.CanUse(QualityManager.HIGH))
            return;

        if (m_QuestionMark == null)
        {
            CreateQuestionMark();
        }

		if (m_QuestionMark)
        {
			m_QuestionMark.Hide();
			m_QuestionMark.gameObject.SetActiveRecursively(false);
		}
	}

    /// <summary>
    /// Builds the icon from the shared effect atlas, names it after this character, parks it
    /// off-screen and leaves it inactive until DisplayQuestionMark.
    /// </summary>
    private void CreateQuestionMark()
    {
        if (!QualityManager.CanUse(QualityManager.HIGH))
            return;

        OTSpriteAtlasCocos2D atlas = OT.ContainerByName("effect_SpriteSheet") as OTSpriteAtlasCocos2D;
        OTSprite sprite = AVUtility.ConstructSprite(atlas, (int)(SpriteSheetLookUp.QuestionMark));

        if (sprite != null)
        {
            sprite.gameObject.name = "Question Mark Icon: " + gameObject.name;
            m_QuestionMark = sprite.gameObject.AddComponent<IconAppearScript>();
            sprite.position = new Vector2(-10000.0f, -10000.0f);

            AddGameObjectToParent(sprite.gameObject);
            sprite.gameObject.SetActiveRecursively(false);
        }
    }
	
	/// <summary>
	/// The splatter is a non-looping animation created hidden and inactive; SprayBlood starts it
	/// and UpdateBloodSplatter follows and retires it.
	/// </summary>
	protected void ConstructBloodSplatter()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

		m_BloodSplatter = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
		m_BloodSplatter.gameObject.name = "Blood Splatter: " + gameObject.name;
		m_BloodSplatter.animation = OT.AnimationByName("effect_BloodSplatter");
		m_BloodSplatter.visible = false;
		m_BloodSplatter.position = new Vector2(-10000.0f, -10000.0f);
		m_BloodSplatter.playOnStart = false;
		m_BloodSplatter.looping = false;
		CheckBloodSplatter();

        AddGameObjectToParent(m_BloodSplatter.gameObject);
        m_BloodSplatter.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Runs every Update: when the splatter has lost its animation, it is reassigned and the
	/// splatter is reset to its hidden, inactive state.
	/// </summary>
	protected void CheckBloodSplatter()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;


        if (m_BloodSplatter.animation == null)
        {
            m_BloodSplatter.animation = OT.AnimationByName("effect_BloodSplatter");
            m_BloodSplatter.visible = false;
            m_BloodSplatter.position = new Vector2(-10000.0f, -10000.0f);
            m_BloodSplatter.playOnStart = false;
            m_BloodSplatter.looping = false;

            m_BloodSplatter.gameObject.SetActiveRecursively(false);

        }
	}

	protected void SprayBlood()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

		if(m_BloodSplatter != null)
		{
            m_BloodSplatter.gameObject.SetActiveRecursively(true);		
			// Rotating 180 degrees makes the spray point the way the character faces.
			if(m_FacingLeft)
			{
				m_BloodSplatter.rotation = 180.0f;
			}
			else
			{
				m_BloodSplatter.rotation = 0.0f;
			}
			m_BloodSplatter.Play();
			m_BloodSplatter.visible = true;
		}
	}
	
	protected void UpdateBloodSplatter()
	{
        if (!QualityManager.CanUse(QualityManager.MEDIUM))
            return;

		if(m_BloodSplatter != null)
		{
			// Once the animation ends the splatter is parked, hidden and deactivated so it costs
			// nothing until the next hit.
			if(!m_BloodSplatter.isPlaying)
			{
				m_BloodSplatter.transform.position = new Vector3(-10000.0f, -10000.0f, 0.0f);
				if(m_BloodSplatter.visible)
				{
					m_BloodSplatter.visible = false;
				}

                m_BloodSplatter.gameObject.SetActiveRecursively(false);
			}
			else
			{
                m_BloodSplatter.gameObject.SetActiveRecursively(true);
				// Skip positioning while the texture is still missing.
				if(m_BloodSplatter.material.mainTexture == null)
				{
					return;
				}
				// Keeps the spray 20 units in front of the character while it plays.
				m_BloodSplatter.transform.position = m_Transform.position + new Vector3(m_FacingLeft?-20:20, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Stores new health values, makes sure the bar sprites exist, then resizes and repositions the
	/// bar.
	/// </summary>
	public void UpdateHealthBarAmounts(float currentHealth, float maxHealth)
	{
		CheckHealthBarSprites();
		
		if(MaxHealth != maxHealth)
		{
			MaxHealth = maxHealth;
		}
		
		if(currentHealth != Health)
		{
			Health = currentHealth;
		}	
		UpdateHealthBarSize();
	}
	
	/// <summary>
	/// The bar is drawn only when MaxHealth is positive, Health is in (0, MaxHealth] and the back
	/// sprite exists; every health-bar update checks this first.
	/// </summary>
	bool IsHealthValid()
	{
		if(MaxHealth <= 0)
		{
			return false;
		}
		else if(Health <= 0)
		{
			return false;
		}
		else if(Health > MaxHealth)
		{
			return false;
		}
		else if(m_HealthBarSpriteBack == null)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Creates any missing health-bar sprite. The back is 2 units larger each way than the fill to
	/// form a border, and each later layer sits one depth step below the one before; all start
	/// hidden, parked and inactive.
	/// </summary>
	void CheckHealthBarSprites()
	{
		if(m_HealthBarSpriteBack == null)
		{
			m_HealthBarSpriteBack = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteBack.gameObject.name = "HealthBar (Back)";
			m_HealthBarSpriteBack.size = new Vector2(m_HealthBarWidth + 2.0f, m_HealthBarHeight + 2.0f);
			// Depth comes from the character's z divided by 1000, e.g. z 5400 gives depth 5.
			m_HealthBarSpriteBack.depth = (int)(transform.position.z) / 1000;
			m_HealthBarSpriteBack.tintColor = Color.black;
			m_HealthBarSpriteBack.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteBack.visible = false;

            AddGameObjectToParent(m_HealthBarSpriteBack.gameObject);
            m_HealthBarSpriteBack.gameObject.SetActiveRecursively(false);
		}
		
		if( m_HealthBarSpriteVolume == null)
		{
			m_HealthBarSpriteVolume = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteVolume.gameObject.name = "HealthBar (Volume)";
			m_HealthBarSpriteVolume.size = new Vector2(m_HealthBarWidth, m_HealthBarHeight);
			m_HealthBarSpriteVolume.depth = m_HealthBarSpriteBack.depth - 1;
			m_HealthBarSpriteVolume.tintColor = new Color(0.0f, 0.3f, 0.0f, 1.0f);
			m_HealthBarSpriteVolume.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteVolume.visible = false;

            AddGameObjectToParent(m_HealthBarSpriteVolume.gameObject);
            m_HealthBarSpriteVolume.gameObject.SetActiveRecursively(false);
		}

		if( m_HealthBarSpriteHighlight == null)
		{
			m_HealthBarSpriteHighlight = AVUtility.ConstructSprite("health_Blank");
			m_HealthBarSpriteHighlight.gameObject.name = "HealthBar (Highlight)";
			m_HealthBarSpriteHighlight.size = new Vector2(m_HealthBarWidth, 4);
			m_HealthBarSpriteHighlight.depth = m_HealthBarSpriteVolume.depth - 1;
			m_HealthBarSpriteHighlight.alpha = 0.42f;
			m_HealthBarSpriteHighlight.position = new Vector2(-10000.0f, -10000.0f);
			m_HealthBarSpriteHighlight.visible = false;

            AddGameObjectToParent(m_HealthBarSpriteHighlight.gameObject);
            m_HealthBarSpriteHighlight.gameObject.SetActiveRecursively(false);
		}
	}
	
	void UpdateHealthBarPosition()
	{
		// Nothing is positioned during the start-up frames counted by dUpdate, nor after the bar's
		// countdown has run out.
		if(dUpdate <= 0)
		if(m_HealthBarAlpha > 0.0f)
		{
			if(IsHealthValid())
			{
				if(m_HealthBarSpriteBack != null)
				{
					if(m_Transform == null)
					{
						m_Transform = transform;
					}
					
					// The fill is shorter than the back when health is lost, so its centre moves
					// left by half the missing width; a 60-unit fill moves 20 units left and keeps
					// the same left edge as the full-width back.
					m_HealthBarSpriteVolume.position = new Vector2(m_Transform.position.x - (m_HealthBarWidth - m_HealthBarGreenSize)/2, m_Transform.position.y + m_HealthBarYOffset);
					
					m_HealthBarSpriteBack.position   = new Vector2(m_Transform.position.x, m_Transform.position.y + m_HealthBarYOffset);
					
					// The highlight strip sits 2 units above the bar's centre line.
					m_HealthBarSpriteHighlight.position   = new Vector2(m_Transform.position.x,  m_Transform.position.y + m_HealthBarYOffset + 2);			
						
				}
				else
				{
					CheckHealthBarSprites();
				}
			}
		}
	}
	
	void UpdateHealthBarAlpha()
	{
		if(IsHealthValid())
		{
			if(m_HealthBarAlpha > 0.0f)
			{
				// At 2 per second the value set by ShowHealthBar reaches zero after one second,
				// when all three layers are hidden.
				m_HealthBarAlpha -= 2.0f * Time.deltaTime;
				if(m_HealthBarAlpha <= 0.0f)
				{
					m_HealthBarSpriteVolume.visible = false;
					m_HealthBarSpriteHighlight.visible = false;					
					m_HealthBarSpriteBack.visible = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Makes sure the sprites exist, then hides, parks and deactivates all three layers and zeroes
	/// the countdown; the shop screen is excluded so its bar stays on show.
	/// </summary>
	void HideHealthBar()
	{
		CheckHealthBarSprites();
		
		if(Application.loadedLevelName != "ShopScreen")
		if(m_HealthBarSpriteVolume != null)
		{
			m_HealthBarAlpha = 0.0f;
			
			m_HealthBarSpriteVolume.visible = false;
			m_HealthBarSpriteHighlight.visible = false;
			m_HealthBarSpriteBack.visible = false;
						
			m_HealthBarSpriteVolume.position = new Vector2(-10000.0f, 10000.0f);
			m_HealthBarSpriteHighlight.position = new Vector2(-10000.0f, 10000.0f);
			m_HealthBarSpriteBack.position   = new Vector2(-10000.0f, 10000.0f);					

            m_HealthBarSpriteVolume.gameObject.SetActiveRecursively(false);
            m_HealthBarSpriteHighlight.gameObject.SetActiveRecursively(false);
            m_HealthBarSpriteBack.gameObject.SetActiveRecursively(false);
		}
	}
	
	protected void UpdateHealthBarSize()
	{
		if(IsHealthValid())
		{
			// Fill width is health scaled to the 100-unit bar: MaxHealth 10 and Health 2 give 20
			// units.
			float fAmount = ((m_HealthBarWidth / MaxHealth) * Health);
			if(fAmount > m_HealthBarWidth)
			{
				fAmount = m_HealthBarWidth;
			}
			
			m_HealthBarGreenSize = fAmount;
			m_HealthBarSpriteVolume.size = new Vector2(fAmount, m_HealthBarHeight);

			// Below 30 units (e.g. the 20 above) the fill turns dark red; at 30 or more it is
			// green.
			if(((m_HealthBarWidth / MaxHealth) * Health) < 30.0f)
			{
				if(m_HealthBarColour)
				{
					m_HealthBarColour = false;
					m_HealthBarSpriteVolume.tintColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
				}	
			}
			else 
			{
				if(!m_HealthBarColour)
				{
					m_HealthBarColour = true;
					m_HealthBarSpriteVolume.tintColor = new Color(0.0f, 0.3f, 0.0f, 1.0f);
				}				
			}
			UpdateHealthBarPosition();
		}
	}
	
	/// <summary>
	/// Activates and shows the three layers and restarts the fade countdown at 2; nothing happens
	/// while health is invalid, e.g. at zero health.
	/// </summary>
	protected void ShowHealthBar()
	{
		if(IsHealthValid())
		{
			m_HealthBarAlpha = 2.0f;

			m_HealthBarSpriteVolume.gameObject.SetActiveRecursively(true);
			m_HealthBarSpriteHighlight.gameObject.SetActiveRecursively(true);
			m_HealthBarSpriteBack.gameObject.SetActiveRecursively(true);
		
			if(!m_HealthBarSpriteBack.visible)
			{
				m_HealthBarSpriteBack.visible = true;
			}
			
			if(!m_HealthBarSpriteVolume.visible)
			{
				m_HealthBarSpriteVolume.visible = true;
			}
			
			if(!m_HealthBarSpriteHighlight.visible)
			{
				m_HealthBarSpriteHighlight.visible = true;
			}
		}
	}
		
	protected void ConstructHeldObject()
	{
		if(m_HeldObjectSprite == null)
		{
			// The held sprite uses the Container atlas, starting on the SpriteSheetLookUp.M4A1
			// frame, and a separate alpha-blended material that UpdateHeldObject applies every
			// frame.
			OT.RuntimeCreationMode();
			
			OTSpriteAtlasCocos2D atlas = Container as OTSpriteAtlasCocos2D;

			m_HeldObjectSprite = AVUtility.ConstructSprite(atlas, (int)(SpriteSheetLookUp.M4A1));
			m_HeldObjectSprite.visible = false;
			m_HeldObjectSprite.size = new Vector2(130, 145);
			m_HeldObjectSprite.position = new Vector2(-10000.0f, -10000.0f);
			
			m_HeldObjectMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
			m_HeldObjectMaterial.SetTexture("_MainTex", atlas.texture);

            AddGameObjectToParent(m_HeldObjectSprite.gameObject);
		}
	}
	
	protected void ConstructBackObject()
	{
		if(m_BackObjectSprite == null)
		{
			OT.RuntimeCreationMode();

			OTSpriteAtlasCocos2D atlas = Container as OTSpriteAtlasCocos2D;

			// Sized and parked like the held object; depth is placed 10 above the animation's
			// parent depth when the animation component is known.
			m_BackObjectSprite = AVUtility.ConstructSprite(atlas, (int)(SpriteSheetLookUp.Deagle));
			m_BackObjectSprite.size = new Vector2(74, 99);
			m_BackObjectSprite.visible = false;
			m_BackObjectSprite.position = new Vector2(-10000.0f, -10000.0f);
			
			if(animationController != null)
			{
				m_BackObjectSprite.depth = animationController.GetParentDepth() + 10;
			}

			m_BackObjectMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
			m_BackObjectMaterial.SetTexture("_MainTex", atlas.texture);

            AddGameObjectToParent(m_BackObjectSprite.gameObject);
		}
	}
	
	/// <summary>
	/// A negative frame hides the held sprite; any other value selects that atlas frame, shows it
	/// and positions it at once.
	/// </summary>
	virtual protected void SetHeldObject(int frame)
	{
		if(m_HeldObjectSprite == null)
		{
			ConstructHeldObject();
		}
		
		if(m_HeldObjectSprite != null)
		{
			if(frame >= 0)
			{
				m_HeldObjectSprite.frameIndex = frame;
				m_HeldObjectSprite.visible = true;
				
				UpdateHeldObject();
			}
			else
			{
				m_HeldObjectSprite.visible = false;
			}		
		}
	}
	
	protected void HideHeldObject()
	{
		if(m_HeldObjectSprite != null)
		{
			m_HeldObjectSprite.visible = false;
		}
		else
		{
			Debug.Log("m_HeldObjectSprite == null");
		}
	}
	
	protected void ShowHeldObject()
	{
		if(m_HeldObjectSprite != null)
		{
			m_HeldObjectSprite.visible = true;
		}
	}
	
	virtual protected void SetBackObject(int frame)
	{
        // With a jetpack fitted the back slot holds the jetpack sprite, so frame changes are
        // ignored.
        if (!IsJetpack)
        {
		    if(m_BackObjectSprite == null)
		    {
			    ConstructBackObject();
		    }
		
		    if(m_BackObjectSprite != null)
		    {
			    if(frame >= 0)
			    {
				    m_BackObjectSprite.frameIndex = frame;
				    m_BackObjectSprite.visible = true;
                    if (animationController != null)
                    {
                        m_BackObjectSprite.depth = animationController.GetParentDepth() + 10;
                    }
			    }
			    else
			    {
				    // Hiding also parks the sprite off-screen.
				    m_BackObjectSprite.position = new Vector2(-10000.0f, -10000.0f);
				    m_BackObjectSprite.visible = false;
			    }		
		    }
        }
	}
	
	protected void HideBackObject()
	{
		if(m_BackObjectSprite != null)
		{
			m_BackObjectSprite.visible = false;
		}
		else
		{
			Debug.Log("Back object sprite == null");
		}
	}
	
	protected void ShowBackObject()
	{
		if(m_BackObjectSprite != null)
		{
			m_BackObjectSprite.visible = true;
		}
	}

    /// <summary>
    /// Replaces the back sprite with a "Jetpack" sprite and shows a looping flame; the flame is
    /// created once and reused on later calls. IsJetpack also makes SetBackObject ignore frames and
    /// UpdateBackObject keep the jetpack's own material.
    /// </summary>
    virtual public void SetJetpack()
    {
        IsJetpack = true;

        if (m_BackObjectSprite != null)
        {
            DestroyObject(m_BackObjectSprite.gameObject);
        }
        m_BackObjectSprite = AVUtility.ConstructSprite("Jetpack");

        if (m_BackObjectSprite != null)
        {
            AddGameObjectToParent(m_BackObjectSprite.gameObject);
            m_BackObjectSprite.visible = true;
            m_BackObjectSprite.size = new Vector2(63, 94);

            if(m_JetpackFlame == null)
            {
                m_JetpackFlame = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
                m_JetpackFlame.animation = OT.AnimationByName("effect_JetpackFlame");
                m_JetpackFlame.size = new Vector2(27, 95);
                m_JetpackFlame.visible = true;
                m_JetpackFlame.depth = animationController.GetParentDepth() + 10;
                AddGameObjectToParent(m_JetpackFlame.gameObject);
            }
            else
            {
                m_JetpackFlame.visible = true;
            }
        }
    }

    virtual protected void SetParachute()
    {
        
    }

	/// <summary>
	/// Reapplies the stored material, mirrors the sprite to the facing direction and places it 60
	/// units in front of the body layer, one depth step in front of it. When the body layer is
	/// missing it looks up the animation layers and tries again next frame.
	/// </summary>
	protected void UpdateHeldObject()
	{
		if(m_HeldObjectSprite != null && m_HeldObjectSprite.visible)
		{
			if(m_HeldObjectMaterial != null)
			{
				m_HeldObjectSprite.material = m_HeldObjectMaterial;
			}
			
			if(m_HeldObjectSprite.material.mainTexture == null)
			{
				Debug.LogError("SpriteCharController: UpdateHeldObject() - * m_HeldObjectSprite texture is null *");
				return;
			}
			
			// The sprite is flipped when facing right and unflipped when facing left.
			if(!m_FacingLeft)
			{
				if(!m_HeldObjectSprite.flipHorizontal)
				{
					m_HeldObjectSprite.flipHorizontal = true;
				}
			}
			
			if(m_FacingLeft)
			{
				if(m_HeldObjectSprite.flipHorizontal)
				{
					m_HeldObjectSprite.flipHorizontal = false;
				}
			}
			
			if(m_MotionLayerBody != null)
			{
				m_HeldObjectSprite.transform.position = new Vector3(m_MotionLayerBody.transform.position.x + (m_FacingLeft ? -60.0f : 60.0f),
		                                                       		m_MotionLayerBody.transform.position.y, 
		                                                        	m_MotionLayerBody.GetDepth() - 1);
			}
			else
			{
				FindAnimationLayers();
			}
		}
	}

	/// <summary>
	/// Places the back sprite and, with a jetpack, the flame relative to the body layer. When the
	/// texture is missing it only reassigns the stored material and waits a frame.
	/// </summary>
	protected void UpdateBackObject()
	{
		if(m_BackObjectSprite != null)
		{
			if(m_BackObjectSprite.visible)
			{
				if(m_BackObjectSprite.material.mainTexture == null)
				{
					if(m_BackObjectMaterial != null)
					{
						m_BackObjectSprite.material = m_BackObjectMaterial;
					}
					return;
				}
	
				if(!IsJetpack)
				if(m_BackObjectMaterial != null)
				{		
						m_BackObjectSprite.material = m_BackObjectMaterial;
				}

				if(!m_FacingLeft)
				{
					if(!m_BackObjectSprite.flipHorizontal)
					{
						m_BackObjectSprite.flipHorizontal = true;
					}
				}
		
				if(m_FacingLeft)
				{
					if(m_BackObjectSprite.flipHorizontal)
					{
						m_BackObjectSprite.flipHorizontal = false;
					}
				}
				
				if(m_MotionLayerBody != null)
				{
					if(animationController != null)
					{
						if (IsJetpack && m_JetpackFlame != null)
						{
							// The flame sits 40 units behind the body and 50 below it.
							m_JetpackFlame.transform.position = new Vector3(m_MotionLayerBody.transform.position.x + (m_FacingLeft ? 40.0f : -40.0f),
													                         m_MotionLayerBody.transform.position.y - 50.0f,
													                         animationController.GetParentDepth() + 10);
						}

						// The parachute frame is drawn 150 units above the body and 10 units
						// behind; other back frames sit 40 units behind at body height.
						if (m_BackObjectSprite.frameIndex == (int)(SpriteSheetLookUp.Parachute))
						{
							m_BackObjectSprite.transform.position = new Vector3(m_MotionLayerBody.transform.position.x + (m_FacingLeft ? 10.0f : -10.0f),
						                                                         m_MotionLayerBody.transform.position.y + 150,
						                                                         animationController.GetParentDepth() + 10);
						}
						else
						{
							m_BackObjectSprite.transform.position = new Vector3(m_MotionLayerBody.transform.position.x + (m_FacingLeft ? 40.0f : -40.0f),
						                                                   m_MotionLayerBody.transform.position.y,
						                                                   animationController.GetParentDepth() + 10);
						}
					}
				}
				else
				{
					Debug.LogWarning("SpriteCharController: UpdateBackObject() - * m_MotionLayerBody == null *");
					FindAnimationLayers();
				}
			}	
		}
		else
		{
			Debug.LogWarning("SpriteCharController: UpdateBackObject() - * m_BackObjectSprite == null *");
		}
	}

	virtual protected void Update()
	{
        // With time stopped (a scale of zero) the whole frame is skipped, so no timers advance.
        if (Time.timeScale <= 0)
        {
            return;
        }
        
        if (dUpdate > 0)
        {
            HideHealthBar();
            dUpdate--;
        }

        // MoveLeft and MoveRight set 2, so IsMoving clears on the third Update with no further
        // move call.
        if (moveUpdate > 0)
        {
            moveUpdate--;
        }
        else
        {
            IsMoving = false;
        }

		// Setup is retried here each frame until Initialize succeeds.
		if(!Initialized)
		{
			Initialize();
		}
		
		CheckBloodSplatter();

		UpdateHealthBarPosition();
		UpdateHealthBarAlpha();
		UpdateBackObject();
		UpdateHeldObject();

        if (QualityManager.CanUse(QualityManager.HIGH))
        {
            if (m_QuestionMark != null)
            {
                // The icon follows 30 units behind the facing direction and 130 units above.
                m_QuestionMark.SetPosition(new Vector2(transform.position.x + (m_FacingLeft ? 30 : -30), transform.position.y + 130));
            }
            else
            {
                CreateQuestionMark();
            }
        }

		UpdateAngryFace();
		UpdateBloodSplatter();
		
		if(m_DisableTime > 0)
		{
			m_DisableTime -= Time.deltaTime;
			if(m_DisableTime < 0.0f)
			{
				m_DisableTime = 0.0f;
			}
		}

		// Clamps to the floor line; parachuting, digging and surfing characters may go below it.
		if (!IsParachuting && !IsDigging && !IsSurfing)
        {
        	if (m_Transform.position.y < MinimumPosition)
        	{
        		m_Transform.position = new Vector3(m_Transform.position.x, MinimumPosition, m_Transform.position.z);
        	}
        }

        if (QualityManager.CanUse(QualityManager.HIGH))
        {
            if (GibSprayController != null)
            {
                GibSprayController.SetPosition(new Vector3(m_Transform.position.x, m_Transform.position.y, 
                        -1000.0f));
            }
        }
		
		// TimesFramesetPlayed > 0 means the hit or death frameset has finished once; a character
		// still alive goes back to idle.
		if(m_InAnimatedAction && animationController.TimesFramesetPlayed > 0)
		{
			OnAnimatedActionFinish();
			
			if(animationController != null && Health > 0.0f)
			{
				animationController.SetFrameset(m_FramesetIdle);
			}
			
			m_InAnimatedAction = false;
		}
	
		if (!IsBound) 
		{
			if (!IsParachuting && !IsDigging && !IsSurfing) 
			{
				// Airborne fall uses Physics.gravity rescaled from the fixed step to this frame's
				// step, times fallTime. With gravity -9.81, both steps 0.02 and fallTime 0.5, the
				// first airborne frame moves about -4.9 units.
				if(!characterController.isGrounded && !m_IsHiding && !PlayerSpriteCharController.PLAYER.HasLevelFinished())
				{
					MovementVector += Physics.gravity / Time.fixedDeltaTime * Time.deltaTime * fallTime;
                    // Rising by 2.8% per frame, fallTime goes from 0.5 to the 5 cap in about 84
                    // airborne frames.
                    fallTime *= 1.028f;

                    if (fallTime >= 5.0f)
					    fallTime = 5.0f;						
				}
				else
				{
					// Landing, hiding or the level ending resets the fall multiplier and cancels
					// vertical knockback.
					fallTime = 0.5f;
					KnockbackVelocity = new Vector2(KnockbackVelocity.x, 0.0f);
				}
			}
		}
		
		// Limits the downward move to 20 units per frame before knockback is added.
		if (MovementVector.y < -20.0f)
		{
			MovementVector.y = -20.0f;
		}
		
		ApplyKnockback();
		
		// Characters that float bob up and down by moving FloatSpeed per second until the offset
		// reaches ±FloatHeight, then reverse.
		if (IsParachuting || IsJetpack || IsSurfing) 
		{
			if (Health >= 0) 
            {
				if (FloatingUp) 
				{
                    FloatOffset += FloatSpeed * Time.deltaTime;
                    if (FloatOffset >= FloatHeight) 
					{
						FloatOffset = FloatHeight;
						FloatingUp = false;
					} 
					else 
					{
						characterController.Move (new Vector3 (0.0f, FloatSpeed * Time.deltaTime, 0.0f));
					}
				} 
				else 
				{
                    FloatOffset -= FloatSpeed * Time.deltaTime;
                    if (FloatOffset <= -FloatHeight) 
					{
						FloatOffset = -FloatHeight;
						FloatingUp = true;
					} 
					else 
					{
						characterController.Move (new Vector3 (0.0f, -FloatSpeed * Time.deltaTime, 0.0f));
					}
				}
			}
		}
        if (IsParachuting || IsJetpack)
        {
            if (Health > 0)
            {
                // Floating characters are kept no more than FloatHeight below the player.
                if (m_Transform.position.y < PlayerSpriteCharController.PLAYER.m_Transform.position.y - FloatHeight)
                {
                    m_Transform.position = new Vector3(m_Transform.position.x,
                                                       PlayerSpriteCharController.PLAYER.m_Transform.position.y - FloatHeight,
                                                       m_Transform.position.z);
                }
            }
        }

		if (!IsFrozen) 
		{
			if (IsSurfing) 
			{
				SnowParticleScript.Emit(transform.position - new Vector3(0.0f, 100.0f, 0.0f));
                if (Health > 0)
                {
                    // Surfers track a line through the player: the x gap divided by 8 is added to
                    // the player's y, and the character moves halfway there each frame. Player x
                    // 800, own x 400 and equal heights give a target 50 above, and the character
                    // rises 25.
                    float yDisplacement = PlayerSpriteCharController.PLAYER.transform.position.x - characterController.transform.position.x;
                    float targetY = PlayerSpriteCharController.PLAYER.transform.position.y + yDisplacement / 8.0f;
                    float currentY = characterController.transform.position.y;
                    MovementVector.y = 0.0f;
					characterController.transform.position = new Vector3 (characterController.transform.position.x, (currentY + targetY) / 2.0f, characterController.transform.position.z);
				}
			} 

			// A NaN component would corrupt the controller's position, so the move is skipped for
			// that frame.
			if (!float.IsNaN(MovementVector.x) && !float.IsNaN(MovementVector.y) && !float.IsNaN (MovementVector.z)) {
				characterController.Move (MovementVector);
			} 

            if (QualityManager.CanUse(QualityManager.HIGH))
            {
                if (m_IceShardA != null && m_IceShardA.visible)
                {
                    m_IceShardA.visible = false;
                }

                if (m_IceShardB != null && m_IceShardB.visible)
                {
                    m_IceShardB.visible = false;
                }

                if (m_IceShardC != null && m_IceShardC.visible)
                {
                    m_IceShardC.visible = false;
                }
            }
		
		} 
		else 
		{
            // Frozen characters do not move; the freeze timer runs down here and Unfreeze is
            // called when it expires.
            if (QualityManager.CanUse(QualityManager.HIGH))
            {
                m_FreezeTime -= Time.deltaTime;
                if (m_FreezeTime <= 0.0f)
                {
                    Unfreeze();
                }
            }
		}
		
		// Each frame's contributions start again from zero.
		MovementVector = new Vector3();
		
		// While health stays at or below zero, Kill and HideHealthBar run again on each Update.
		if (Health <= 0) 
		{
			HideHeldObject();
			Kill();
            HideHealthBar();
		}

        // The shop screen keeps the health bar permanently shown and up to date.
        if (Application.loadedLevelName == "ShopScreen")
		{
			UpdateHealthBarSize();
			ShowHealthBar();
		}

        // Keeps the ice shard on the body layer each frame while frozen, mirrored to the facing
        // direction.
        if(QualityManager.CanUse(QualityManager.HIGH))
        if (IsFrozen && m_IceShardA != null)
        {
            m_IceShardA.flipHorizontal = m_FacingLeft;
            m_IceShardA.transform.position = m_MotionLayerBody.transform.position + new Vector3((m_FacingLeft ? -30 : 30), 3, -10);
            m_IceShardA.transform.localScale = new Vector3(137, 168);
            m_IceShardA.visible = true;
        }

        UpdateShadow();
	}

    /// <summary>
    /// Shows the shadow only while the animation is visible and the shadow is flagged visible, and
    /// never while on a jetpack or parachute. It sits 90 units below the character, or at -127 in
    /// elevator levels, nudged 5 units the way the character faces.
    /// </summary>
    protected virtual void UpdateShadow()
    {
        if (QualityManager.CanUse(QualityManager.MEDIUM))
        {
            if (animationController.Visible)
            {
                if (m_ShadowSprite.visible)
                {
                    if (IsJetpack || IsParachuting)
                    {
                        m_ShadowSprite.transform.position = new Vector3(10000, 10000, 0);
                        m_ShadowSprite.gameObject.SetActiveRecursively(false);
                    }
                    else
                    {
                        m_ShadowSprite.gameObject.SetActiveRecursively(true);
                        m_ShadowSprite.transform.position = new Vector3(m_Transform.position.x + (m_FacingLeft ? -5.0f : 5.0f),
                           IsInElevator ? -127.0f : m_Transform.position.y - 90.0f, 50.0f);
                    }
                }
                else
                {
                    m_ShadowSprite.gameObject.SetActiveRecursively(false);
                }
            }
            else
            {
                m_ShadowSprite.gameObject.SetActiveRecursively(false);
            }
        }
    }
	
	/// <summary>
	/// Sets, rather than adds to, the knockback velocity: left true gives positive x. Amount 1
	/// gives (1000, 500); floating characters get no upward kick.
	/// </summary>
	public void Knockback(bool left, float amount)
	{
		float kickUp = 500.0f * amount;
		
		if (IsJetpack || IsParachuting || IsSurfing)
        {
			kickUp = 0.0f;
        }
		
		if(left)
		{
			KnockbackVelocity = new Vector2(BaseKnockbackDistance * amount, kickUp);
		}
		else
		{
			KnockbackVelocity = new Vector2(-BaseKnockbackDistance * amount, kickUp);
		}
	}
	
	/// <summary>
	/// Moves knockback velocity toward zero by KnockbackDecrement per second and adds velocity
	/// times frame time to MovementVector. Once |x| is 5 or less, both axes are zeroed.
	/// </summary>
	private void ApplyKnockback()
	{
		if(Mathf.Abs(KnockbackVelocity.x) > 5.0f)
		{
			if (IsParachuting || IsJetpack || IsSurfing) 
			{
				KnockbackVelocity.y = 0.0f;
			}

			float distanceToZero = Mathf.Abs (KnockbackVelocity.x);

			// The x step opposes the current sign and is capped so x lands on zero rather than
			// crossing it: at 0.02 s per frame, 1000 falls by 80 a frame and reaches 40 after 12
			// frames, then 0.
			float xDecrement = KnockbackVelocity.x < 0.0f ? (KnockbackDecrement.x * Time.deltaTime) : (-KnockbackDecrement.x * Time.deltaTime);

			if (Mathf.Abs (xDecrement) > distanceToZero)
			{
				xDecrement = -KnockbackVelocity.x;
			}

			// The y step also opposes the current sign but has no cap, so y can swing past zero
			// while x is still decaying.
			KnockbackVelocity += new Vector2(xDecrement,
		                                 KnockbackVelocity.y < 0.0f ? (KnockbackDecrement.y * Time.deltaTime) : (-KnockbackDecrement.y * Time.deltaTime));

			MovementVector += new Vector3(KnockbackVelocity.x * Time.deltaTime, 
		                              KnockbackVelocity.y * Time.deltaTime, 0.0f);
		}
		else
		{
			KnockbackVelocity = new Vector2(0.0f, 0.0f);
		}
	}

	public void UpdateCameraPosition()
	{
	}

	public bool IsFacingLeft()
	{
		return m_FacingLeft;
	}
	
	/// <summary>
	/// Keeps IsMoving true for two more frames and repositions the layers and the back and held
	/// objects straight away, so they do not lag a frame behind.
	/// </summary>
	virtual public void MoveLeft()
	{
        IsMoving = true;
        moveUpdate = 2;
		animationController.UpdateLayerPositions();
		
		UpdateBackObject();
		UpdateHeldObject();
	}
	
	virtual public void MoveRight()
	{
        IsMoving = true;
        moveUpdate = 2;
		animationController.UpdateLayerPositions();
		
		UpdateBackObject();
		UpdateHeldObject();
	}
	
	virtual public void MeleeAttack()
	{
	}
	
	virtual public void RangedAttack()
	{	
	}

	/// <summary>
	/// Counting and the sound happen only when the character changes from unfrozen to frozen;
	/// further calls while frozen only reset the timer and reapply the tint and idle frameset.
	/// Below HIGH quality nothing happens.
	/// </summary>
	public void Freeze(float freezeTime)
	{
		if (QualityManager.CanUse(QualityManager.HIGH))
        {
            if (!IsFrozen)
            {
                PlayerData.ZombiesMelted++;
                AVAudioManager.PlaySound("audio_winterblast");

                if (m_MotionLayerBody == null)
                {
                    FindAnimationLayers();
                }

                if (m_IceShardA == null)
                {
                    ConstructIceShards();
                }

                if (m_IceShardA != null)
                {
                    m_IceShardA.flipHorizontal = m_FacingLeft;
                    m_IceShardA.transform.position = m_MotionLayerBody.transform.position + new Vector3((m_FacingLeft ? -30 : 30), 3, -10);
                    m_IceShardA.transform.localScale = new Vector3(137, 168);
                    m_IceShardA.visible = true;
                }
            }

            m_FreezeTime = freezeTime;
            IsFrozen = true;

            if (animationController != null)
            {
                animationController.SetTintColour(new Color(0.3f, 0.65f, 0.65f, 1.0f));
                SetIdle();
            }
        }	
	}
	
	/// <summary>
	/// Clears the timer, resumes and shows the animation, restores a gray tint unless the character
	/// has been killed, and hides the ice shards. Below HIGH quality it does nothing, which is also
	/// the only quality at which Freeze can set IsFrozen.
	/// </summary>
	public void Unfreeze()
	{
		if (QualityManager.CanUse(QualityManager.HIGH))
        {
            m_FreezeTime = 0.0f;

            if (IsFrozen)
            {
                if (animationController != null)
                {
                    animationController.Playing = true;
                    animationController.Visible = true;
                    if (!Killed)
                        animationController.SetTintColour(Color.gray);
                }

                if (m_IceShardA != null && m_IceShardA.visible)
                {
                    m_IceShardA.visible = false;
                }

                if (m_IceShardB != null && m_IceShardB.visible)
                {
                    m_IceShardB.visible = false;
                }

                if (m_IceShardC != null && m_IceShardC.visible)
                {
                    m_IceShardC.visible = false;
                }
            }

            IsFrozen = false;
        }
	}
	
	/// <summary>
	/// The overloads default stun and blood to true.
	/// </summary>
	virtual public void TakeDamage(float damage)
	{
		TakeDamage(damage, true);
	}

	public void TakeDamage(float damage, bool stun)
	{
		TakeDamage(damage, stun, true);
	}
	
	/// <summary>
	/// Health is reduced and the bar resized and shown before any death, so Kill can then hide it.
	/// A stun shows the angry face, starts a 0.25-second disable timer and plays the hit frameset
	/// once, after which Update returns the character to idle.
	/// </summary>
	public void TakeDamage(float damage, bool stun, bool blood)
	{
		if (QualityManager.CanUse(QualityManager.HIGH))
        {
            if (IsFrozen)
            {
                IceParticleScript.Emit(new Vector2(m_Transform.position.x, m_Transform.position.y));
            }
        }
		
		Health -= damage;
		UpdateHealthBarSize();

		ShowHealthBar();
		if(stun)
		{
			SetAngryFace(0.5f);
			m_DisableTime = StunTime;
			m_InAnimatedAction = true;
			if (animationController != null)
			{
				animationController.SetFrameset(m_FramesetHit, true, true);
			}
		}
		
		if(blood && QualityManager.CanUse(QualityManager.MEDIUM))
		{
			PlayFleshHitSound();
			SprayBlood();

            if (QualityManager.CanUse(QualityManager.HIGH) && BloodParticleScript.Instance != null)
            {
                BloodParticleScript.Instance.EmitAtPosition(new Vector2(m_Transform.position.x, m_Transform.position.y));
            }
		}
		
		if(Health <= 0)
		{
			Kill();
		}
	}

	protected void PlayFleshHitSound()
	{
		// The integer Range excludes its upper bound, giving 0, 1 or 2 with equal chance.
		int randomFlesh = UnityEngine.Random.Range(0, 3);
		switch(randomFlesh)
		{
			case 0:
				AVAudioManager.PlaySound("audio_fleshhit_a");
				break;
			case 1:
				AVAudioManager.PlaySound("audio_fleshhit_b");
				break;
			case 2:
				AVAudioManager.PlaySound("audio_fleshhit_c");
				break;
		}
	}
	
	/// <summary>
	/// Killed is set before Unfreeze so the gray tint is not restored. The death frameset plays as
	/// an animated action, and the question mark, back object, jetpack flame and health bar are
	/// hidden.
	/// </summary>
	virtual public void Kill()
	{
		Killed = true;
		Unfreeze();
	
		if (animationController != null)
		{
			animationController.SetFrameset(m_FramesetDeath);
		}
		DeathAnimation = true;
		
		m_InAnimatedAction = true;

        if (m_QuestionMark != null)
        {
            m_QuestionMark.Hide();
        }
        
        if (m_BackObjectSprite != null)
        {
            m_BackObjectSprite.visible = false;
        }

        if (m_JetpackFlame != null)
        {
            m_JetpackFlame.visible = false;
        }
		HideHealthBar();
	}
	
	/// <summary>
	/// Ignored while a hit or death frameset is playing, so those are not cut short.
	/// </summary>
	virtual public void SetIdle()
	{
		if(!m_InAnimatedAction)
		{
			if (animationController != null)
			{
				animationController.SetFrameset(m_FramesetIdle);
			}
		}
	}

	virtual public void OnTriggerEnter(Collider other)
	{
	}

    public void OnDrawGizmos()
    {
        if (GizmoTexture != null)
        {         
            if (DrawingGizmo)
            {
                // The negative height makes the rectangle run down from its top edge. The texture
                // is centred on x at full size when DrawingGizmo is set; otherwise it is drawn at
                // half size, higher above the character.
                Gizmos.DrawGUITexture(new Rect(transform.position.x - GizmoTexture.width / 2, transform.position.y + GizmoTexture.height / 2, GizmoTexture.width, -GizmoTexture.height), this.GizmoTexture);
            }
            else
            {
                Gizmos.DrawGUITexture(new Rect(transform.position.x - GizmoTexture.width / 4, transform.position.y + GizmoTexture.height * 1.5f, GizmoTexture.width / 2, -GizmoTexture.height / 2), this.GizmoTexture);
            }

           
        }
    }
}
