/*
 * Turns touch and keyboard input into actions on a PlayerSpriteCharController, and keeps the
 * on-screen HUD in step with PlayerData. Update does all the per-frame work. After a start delay
 * it rewrites HUD text only when the value behind it has changed. CheckTouches then takes tap and
 * down events from TouchInputManager's shared list to pause, trigger beserk, switch weapons or buy
 * coins. After that, Unity's raw touches are scanned for movement and attacks. Highlight flags set
 * during the scan are drawn and cleared at the end of the frame.
 */
using UnityEngine;
using System.Xml.Serialization;


public class PlayerControls : MonoBehaviour 
{
	private const float BeserkShakeMin = -3.0f;
	private const float BeserkShakeMax = 3.0f;
	/// <summary>
	/// Shake offsets are drawn from Random.Range(min, max + 1), so each axis moves by a float
	/// between -3 and 4 pixels.
	/// </summary>
	private const bool TouchInput = true;
	/// <summary>
	/// Counted in unpaused seconds, because Update returns before advancing the timer whenever
	/// timeScale is zero or below.
	/// </summary>
	private const float TimeUntilControlsAllowed = 1.0f;
	
	private PauseScreen			m_PauseScreen = null;
	public PlayerSpriteCharController player;
	public int ButtonPadding = 40;
	
	// right & left controls
	public GameObject 	GuiTextureParent;
	
	public GUITexture 	buyCoins; // 1,	
	
	public GUITexture 	moveLeft; // 1,
	public GUITexture 	moveRight; // 2,
	public GUITexture 	attackMelee; // 3,
	public GUITexture 	attackRanged; // 4,
	
	/// <summary>
	/// Base position for the shake. Offsets are added to this stored value, not to the current
	/// inset, so the icon never drifts away from where it started.
	/// </summary>
	public Vector2		beserkPosition;
	public GUITexture 	VinnyVikingBanner; //5,
	
	private GUITexture _beserkMode; // 6,
	public GUITexture beserkMode
	{
		get
		{
			return _beserkMode;	
		}
		set
		{
			_beserkMode = value;
			// Assigning a texture also captures its current inset as the shake base.
			beserkPosition = new Vector2(value.pixelInset.x, value.pixelInset.y);
		}
	}

	public GUIText beserkCount; // 7,
	public GUITexture pauseButton; // 8,
	
	public GUITexture weaponSwitchButton; // 9,
	public GUITexture weaponAmmoType; // 10,
	public GUIText weaponAmmoCount; // 11, 
	
	public GUITexture moniesIcon; // 12-13,
	public GUIText moniesText;
	public GUIText moniesTextShadow;

	public GUITexture livesIcon; // 13-14
	public GUIText livesText;
	public GUIText livesTextShadow;
	
	bool walking=false;
	bool m_HasWalked = false;
	private float m_MeleeTimer = 0.0f;
	private float m_RangedTimer = 0.0f;
	private float m_StartTimer = 0.0f;
	
	/// <summary>
	/// These sentinels differ from any normal value, so the first active Update writes every HUD
	/// text once.
	/// </summary>
	private int m_CurrentMoneyValue = -10000;
	private int m_CurrentWeaponAmmoValue = -10000;
	private int m_CurrentBeserkValue = -10000;
	private int m_CurrentLivesValue = -10000;
	private bool m_IsShop = false;
	
	/// <summary>
	/// Index 0 is left, 1 right, 2 melee and 3 ranged. The flags must be set again every frame,
	/// because CheckButtonHighlights clears them.
	/// </summary>
	public bool[]			m_ControlHighlights = new bool[4];
	private bool[]			m_PreviousControlHighlights = new bool[4];
	
	bool weaponChanged = false; // used to prevent multiple ranged weapon changes during the same frame
	
	/// <summary>
	/// For the first ten qualifying updates the shake base is re-read from the texture's inset
	/// before any shaking begins.
	/// </summary>
	int dUpdates = 10;
	
	void Start()
	{
		// Only the first Camera found is checked for a PauseScreen. If it has none, every pause
		// request in this class does nothing.
		Camera cameraObject = FindObjectOfType( typeof(Camera) ) as Camera;
		if ( cameraObject != null )
		{
			m_PauseScreen	= cameraObject.GetComponent(typeof(PauseScreen)) as PauseScreen;
		}
		
		// This replaces whatever controller was assigned in the inspector with the one on this
		// GameObject.
		player = gameObject.GetComponent(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
		if (Application.loadedLevelName == "ShopScreen")
		{
			m_IsShop = true;	
		}
	}
	
	// turn off the controls GUI functionality
	public void HideControls()
	{
		// grab our GUITexture objects (all our controls) and turn off any references to them for collision detection
		moveLeft.gameObject.SetActiveRecursively(false);
		moveRight.gameObject.SetActiveRecursively(false);

		if ( buyCoins != null )
		{
			buyCoins.gameObject.SetActiveRecursively(false);
		}
	}
	
	// turn on the controls GUI functionality
	public void ShowControls()
	{
		moveLeft.gameObject.SetActiveRecursively(true); // and turn the rendering back on
		moveRight.gameObject.SetActiveRecursively(true);
		
		if ( buyCoins != null )
		{
			buyCoins.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void HideAllControls()
	{
		GuiTextureParent.SetActiveRecursively(false);
	}
	
	public void ShowAllControls()
	{
		GuiTextureParent.SetActiveRecursively(true);	
		if (PlayerData.ShopWindowOpen)
		{
			HideControls();
		}
	}
	
	public void SelectInApp()
	{
		HideAllControls();
		PlayerData.DrawingInAppPurchases = true;
	}
	
	void Update () 
	{
		// Returning here while paused also stops the start timer, melee and ranged timers and HUD
		// updates from moving.
		if (Time.timeScale <= 0.0f)
		{
			return;	
		}
		
		if (m_StartTimer < TimeUntilControlsAllowed)
		{
			m_StartTimer += Time.deltaTime;
			return;
		}
		
		if (m_MeleeTimer > 0.0f)
		{
			m_MeleeTimer -= Time.deltaTime;	
		}
		if (m_RangedTimer > 0.0f)
		{
			m_RangedTimer -= Time.deltaTime;	
		}
		
		// Once the level has finished, input is ignored but highlights still fade back, since all
		// the flags are false.
		if (player.HasLevelFinished() == true)
		{
			if(QualityManager.CanUse(2))
			{
				CheckButtonHighlights();
			}
			return;
		}
		
		// weaponChanged is reset here, so ChangeRangedWeapon can switch at most once per frame.
		walking = false;
		weaponChanged = false;
		
		// show our current money
		if (PlayerData.Monies != m_CurrentMoneyValue)
		{
			m_CurrentMoneyValue = PlayerData.Monies;

			if (moniesText != null)
			{
				moniesText.text = AVUtility.PriceStringFromInt(m_CurrentMoneyValue);
				if (moniesTextShadow != null)
				{
					moniesTextShadow.text = moniesText.text;
				}
			}
		}

		// show our current ammo
		if (m_CurrentWeaponAmmoValue != player.GetAmmoCount())
		{
			m_CurrentWeaponAmmoValue = player.GetAmmoCount();
			if (weaponAmmoCount != null)
			{
				weaponAmmoCount.text = m_CurrentWeaponAmmoValue.ToString();
			}
		}
		
		if (PlayerData.StoryMode == true)
		{
			if (m_CurrentLivesValue != PlayerData.StoryLives)
			{
				m_CurrentLivesValue = PlayerData.StoryLives;
				if (livesText != null)
				{
					livesText.text = "x" + m_CurrentLivesValue.ToString();
					if (livesTextShadow != null)
					{
						livesTextShadow.text = livesText.text;
					}
				}
			}
			if (m_CurrentBeserkValue != PlayerData.StoryBeserkSouls)
			{
				m_CurrentBeserkValue = PlayerData.StoryBeserkSouls;
				if (beserkCount != null)
				{
					// Integer truncation shows how many full beserk charges are stored. For
					// example, 7 souls with 3 needed gives 2.333, shown as "2".
					beserkCount.text = ((int)((float)PlayerData.StoryBeserkSouls / (float)PlayerData.BeserkSoulsNeeded)).ToString();
				}
			}
		}
		else
		{
			if (m_CurrentBeserkValue != PlayerData.OnslaughtBeserkSouls)
			{
				m_CurrentBeserkValue = PlayerData.OnslaughtBeserkSouls;
				if (beserkCount != null)
				{
					beserkCount.text = ((int)((float)PlayerData.OnslaughtBeserkSouls / (float)PlayerData.BeserkSoulsNeeded)).ToString();
				}
			}
		}
		
		// The shop scene never shakes the icon.
		if (m_IsShop == false && beserkMode != null)
		{
			if (dUpdates <= 0)
			{
				if (PlayerData.StoryMode == true)
				{
					if (PlayerData.StoryBeserkSouls >= PlayerData.BeserkSoulsNeeded)
					{
						// The icon shakes only while enough souls are held to trigger beserk.
						// Otherwise it is pinned back to its base position.
						beserkMode.pixelInset = new Rect(beserkPosition.x + Random.Range(BeserkShakeMin, BeserkShakeMax + 1.0f), beserkPosition.y + Random.Range(BeserkShakeMin, BeserkShakeMax + 1.0f), beserkMode.pixelInset.width, beserkMode.pixelInset.height);
					}
					else
					{
						beserkMode.pixelInset = new Rect(beserkPosition.x, beserkPosition.y, beserkMode.pixelInset.width, beserkMode.pixelInset.height);
					}
				}
				else
				{
					if (PlayerData.OnslaughtBeserkSouls >= PlayerData.BeserkSoulsNeeded)
					{
						beserkMode.pixelInset = new Rect(beserkPosition.x + Random.Range(BeserkShakeMin, BeserkShakeMax + 1.0f), beserkPosition.y + Random.Range(BeserkShakeMin, BeserkShakeMax + 1.0f), beserkMode.pixelInset.width, beserkMode.pixelInset.height);
					}
					else
					{
						beserkMode.pixelInset = new Rect(beserkPosition.x, beserkPosition.y, beserkMode.pixelInset.width, beserkMode.pixelInset.height);
					}
				}
			}
			else
			{
				beserkPosition = new Vector2(beserkMode.pixelInset.x, beserkMode.pixelInset.y);
				dUpdates--;
			}
		}
		
		m_HasWalked = false;
		
		//recreate all boxes every frame in case positions have changed (screen orientation)
		
		CheckTouches();
		
		// check all touches, if we touch the left or right rectangular area, we can move in that direction this frame
		for (int i = 0; i < Input.touchCount; ++i) 
		{
			// check every touch made
			Touch touch = Input.GetTouch(i);
			
			if (moveLeft != null && moveLeft.enabled == true && RectangleHit(touch.position, ConstructRectFromGUITexture(moveLeft, ButtonPadding)))
			{
				// The walking flag means only the first movement hit in a frame moves the player.
				// If both buttons are touched, left wins because it is checked first.
				if (walking == false)
				{
					m_ControlHighlights[0] = true;
					player.MoveLeft();
					walking = true;
				}
				
				// This is set on every hit, even when the move was skipped, so SetIdle below is
				// not called.
				m_HasWalked = true;
			}
			if (moveRight != null && moveRight.enabled == true && RectangleHit(touch.position, ConstructRectFromGUITexture(moveRight, ButtonPadding)))
			{
				if (walking == false)
				{
					m_ControlHighlights[1] = true;
					player.MoveRight();
					walking = true;
				}
				
				m_HasWalked = true;
			}
			
			if (attackMelee != null && attackMelee.enabled == true && RectangleHit(touch.position, ConstructRectFromGUITexture(attackMelee, ButtonPadding)))
			{
				// make attacking this frame regardless of tapping
				m_ControlHighlights[2] = true;
				// Melee is called on every frame the touch stays on the button, not only on a tap.
				player.MeleeAttack();
			}
			
			if (attackRanged != null && attackRanged.enabled == true && RectangleHit(touch.position, ConstructRectFromGUITexture(attackRanged, ButtonPadding)))
			{
				m_ControlHighlights[3] = true;
				
				// for some themed plvers, allow continuous attacking, like flaming weapon, and laser gun
				if (EquipmentManager.CurrentRangedWeapon.FrameNumber == (int)HadesFramesToRanged.Flame ||
					EquipmentManager.CurrentRangedWeapon.FrameNumber == (int)HadesFramesToRanged.Fireball ||
					EquipmentManager.CurrentRangedWeapon.FrameNumber == (int)HadesFramesToRanged.Laser )
				{
					// For these three weapon frames, RangedAttack runs only on the frame the touch
					// begins. All other ranged weapons fire every frame the touch is held.
					if (touch.phase == TouchPhase.Began)
					{
						player.RangedAttack();	
					}
				}
				else
				{
					player.RangedAttack();
				}
			}
		}
		
		// set us idle if we're not walking this frame
		if (	!m_HasWalked && 
				moveLeft != null && 
				moveRight != null)
		{
			player.SetIdle();
		}
		
		
		if ( PlayerData.ProcessingInApp == false )
		{
			// GetKey is true for every frame the key is held, so PauseGame is called repeatedly
			// until the game pauses.
			if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Return))
			{
				if ( m_PauseScreen != null )
				{
					m_PauseScreen.PauseGame(); //process game pausing for us
				}
			}
		}
		
		if(QualityManager.CanUse(2))
		{
			CheckButtonHighlights();
		}
	}
	
	private void CheckButtonHighlights()
	{
		if(m_ControlHighlights[0] != m_PreviousControlHighlights[0])
		{
			// Color is only written when the state changes. A pressed button gets alpha 1.0 and a
			// released one 0.35.
			moveLeft.color = new Color(0.5f, 0.5f, 0.5f, m_ControlHighlights[0] ? 1.0f : 0.35f);	
		}
		
		if(m_ControlHighlights[1] != m_PreviousControlHighlights[1])
		{
			moveRight.color = new Color(0.5f, 0.5f, 0.5f, m_ControlHighlights[1] ? 1.0f : 0.35f);	
		}
		
		if(m_ControlHighlights[2] != m_PreviousControlHighlights[2] && attackMelee != null)
		{
			attackMelee.color = new Color(0.5f, 0.5f, 0.5f, m_ControlHighlights[2] ? 1.0f : 0.35f);	
		}
		
		if(m_ControlHighlights[3] != m_PreviousControlHighlights[3] && attackRanged != null)
		{
			attackRanged.color = new Color(0.5f, 0.5f, 0.5f, m_ControlHighlights[3] ? 1.0f : 0.35f);	
		}
		
		// The current state is copied to the previous state and then cleared, so a button that is
		// not hit next frame fades on the next call.
		for(int i=0; i<4; i++)
		{
			m_PreviousControlHighlights[i] = m_ControlHighlights[i];
			m_ControlHighlights[i] = false;
		}
	}
	
	// member function to check all touches before other objects consume them.
	void CheckTouches()
	{
		for ( int i = 0; i < TouchInputManager.sm_Touches.Count; i++ )
		{
			if ( CheckTouch(TouchInputManager.sm_Touches[i] ) == true )
			{
				// Decrementing after RemoveAt means the element that shifts into slot i is not
				// skipped. With [a, b, c], removing a moves b to 0, and the i-- then ++i checks
				// index 0 again.
				TouchInputManager.sm_Touches.RemoveAt(i);
				i--;
				continue;
			}
		}
	}
	
	bool CheckTouch( AceTouchInput touch )
	{
		if ( PlayerData.DrawingInAppPurchases == true )
		{
			return false;
		}
		
		// A beserk tap does not return true, so the same touch is still tested against the pause
		// button and stays in the list.
		if (touch.TouchType == AceTouchType.TAP && beserkMode != null && beserkMode.enabled == true && RectangleHit(touch.Position, ConstructRectFromGUITexture(beserkMode, ButtonPadding)))
		{
			player.SetBeserk(6.0f);
		}
		
		if (touch.TouchType == AceTouchType.TAP && pauseButton != null && pauseButton.enabled == true)
		{
			if ( RectangleHit(touch.Position, ConstructRectFromGUITexture(pauseButton, ButtonPadding)) && m_PauseScreen != null )
			{
				m_PauseScreen.PauseGame(); //process game pausing for us
				return true;
			}
		}
		
		// Weapon switching and coin buying react to DOWN events, while beserk and pause react only
		// to TAP.
		if ( touch.TouchType == AceTouchType.DOWN && ButtonHit(touch.Position, weaponSwitchButton, ButtonPadding) )
		{
			ChangeRangedWeapon();
			return true;
		}
		
		if ( touch.TouchType == AceTouchType.DOWN && buyCoins != null && buyCoins.enabled == true && !PlayerData.ShopWindowOpen &&
			RectangleHit(touch.Position, ConstructRectFromGUITexture(buyCoins, ButtonPadding)) )
		{
			HideAllControls();
			PlayerData.DrawingInAppPurchases = true;
			return true;
		}
		
		return false; // we didn't process this touch
	}
	
	private void ChangeRangedWeapon()
	{
		if(weaponChanged == false && Time.timeScale > 0.0f)
		{
			// The search wraps around starting after the equipped slot. With five weapons, slot 3
			// equipped and slot 4 locked, it tries 4 and then chooses 0. The equipped weapon
			// itself is never chosen, and nothing changes if no other weapon is both unlocked and
			// usable.
			for(int weapon = PlayerData.EquippedRangedWeapon+1; weapon < EquipmentManager.RangedWeapons.Length; weapon++)
			{
				if(EquipmentManager.RangedWeapons[weapon].Unlocked && EquipmentManager.RangedWeapons[weapon].CanBeUsed)
				{
					player.ChangeRangedWeapon(weapon);
					weaponChanged = true;
					return;
				}
				
			}
			
			for(int weapon=0; weapon<PlayerData.EquippedRangedWeapon; weapon++)
			{
				if(EquipmentManager.RangedWeapons[weapon].Unlocked && EquipmentManager.RangedWeapons[weapon].CanBeUsed)
				{
					player.ChangeRangedWeapon(weapon);
					weaponChanged = true;
					return;
				}
			}
		}
	}
	
	public void SetRangedWeaponIcon(int icon)
	{
		weaponAmmoType.texture = (Resources.Load(EquipmentManager.RangedWeapons[icon].IconName) as Texture2D);
		
		Rect r = weaponAmmoType.pixelInset;
		r.x = (EquipmentManager.RangedWeapons[icon].AmmoXInset - 20); 
		r.y = (EquipmentManager.RangedWeapons[icon].AmmoYInset - 20);
		r.width = weaponAmmoType.texture.width;
		r.height = weaponAmmoType.texture.height;
		
		// The inset is scaled from a 640-pixel-high layout. At a screen height of 1280 the ratio
		// is 2, so an AmmoXInset of 30 becomes (30 - 20) * 2 = 20.
		float pixelRatio = Screen.height / 640.0f;
		r.x *= pixelRatio;
		r.y *= pixelRatio;
		r.width *= pixelRatio;
		r.height *= pixelRatio;
		
		weaponAmmoType.pixelInset = r;
	}
	
	private bool ButtonHit(Vector2 touch, GUITexture texture, int padding)
	{
		if(texture != null && texture.enabled == true && RectangleHit(touch, ConstructRectFromGUITexture(texture, padding)) == true)
		{
			return true;
		}
		return false;
	}
	
	public struct GUIRectangle
	{
		public int x1, x2, y1, y2;
		
		public override string ToString ()
		{
			return "{x1:" + x1 + ", x2:" + x2 + ", y1:" + y1 + ", y2:" + y2 + "}";
		}
		
		/// <summary>
		/// Padding is split between the two sides with integer division. A padding of 5 adds 2
		/// pixels on each side and loses the remainder.
		/// </summary>
		public GUIRectangle Pad(int padding)
		{
			GUIRectangle r = new GUIRectangle();
			r.x1 = x1 - padding/2;
			r.x2 = x2 + padding/2;
			r.y1 = y1 - padding/2;
			r.y2 = y2 + padding/2;
			
			return r;
		}
	}
	
	private GUIRectangle ConstructRectFromGUITexture(GUITexture texture, int padding)
	{
		float screenWidth = Screen.width;
	
		float x1, x2, y1, y2;
		GUIRectangle r;
		
		// Screen position is the viewport fraction of localPosition times the screen size, plus
		// the pixel inset, widened by the full padding on each side. For example, a width of 960,
		// x of 0.1, xMin of -32, inset width of 64 and padding of 40 give x1 = 24 and x2 = 168.
		x1 = screenWidth * texture.transform.localPosition.x + texture.pixelInset.xMin - padding;
		x2 = (screenWidth * texture.transform.localPosition.x) + texture.pixelInset.xMin + texture.pixelInset.width + padding;
		y1 = Screen.height * texture.transform.localPosition.y + texture.pixelInset.yMin - padding;
		y2 = Screen.height * texture.transform.localPosition.y + texture.pixelInset.yMin + padding + texture.pixelInset.height;
		
		r = new GUIRectangle();
		// Casting to int truncates toward zero.
		r.x1 = (int)x1;
		r.x2 = (int)x2;
		r.y1 = (int)y1;
		r.y2 = (int)y2;
		
		return r;
	}
	
	private bool RectangleHit ( Touch touch, Rect rect )
	{
		if ( touch.position.y > rect.yMin )
		{
			if (touch.position.y < rect.yMin + rect.height )
			{
				if ( touch.position.x > rect.xMin )
				{
					if ( touch.position.x < rect.xMin + rect.width )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	private bool RectangleHit ( Vector2 touch, Rect rect )
	{
		// This overload treats yMin as the top edge and tests the area extending downward by the
		// rect's height.
		if( touch.y < rect.yMin && touch.y > (rect.yMin - rect.height) &&
			touch.x > rect.xMin && touch.x < rect.xMin + rect.width )
		{
			return true;			
		}
		return false;
	}
	
	public static bool RectangleHit( Vector2 touch, GUIRectangle rect)
	{
		// All comparisons are strict, so a touch exactly on an edge does not count as a hit.
		if(touch.y < rect.y2 && touch.y > (rect.y1) &&
			touch.x > rect.x1 && touch.x < rect.x2 )
		{
			return true;
		}
		
		return false;
	}
}
