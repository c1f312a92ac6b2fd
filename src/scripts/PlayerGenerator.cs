/*
 * Builds the player character and its on-screen HUD when a level loads, then fades the scene in
 * from black. Start decides from the scene name whether this is a cutscene, calls ConstructPlayer,
 * waits one second and starts the fade. ConstructPlayer attaches an animation component, a
 * character controller, a player controller and a PlayerControls component to this object, then
 * fills PlayerControls with GUITexture and GUIText objects made by the CreateGUI helpers. Those
 * helpers parent every element under GUITextureParentObject, so that object must exist before any
 * of them is called. The HUD is built only for non-cutscene scenes, and the shop scene gets a
 * different layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGenerator : MonoBehaviour
{
	public OTSpriteAtlasCocos2D Container;
	public OTSpriteAtlasCocos2D MuzzleFlashContainer;
	public TextAsset XmlAnimation;

	FlashAnimation m_FlashAnimation;

	/// <summary>
	/// Named animation ranges handed to FlashAnimation: each one gives a start and end frame and a
	/// base playback rate. Some frames, such as 27, 35 and 39 to 44, fall in no range.
	/// </summary>
	FlashAnimation.FlashFrameset[] Framesets = new FlashAnimation.FlashFrameset[]
	{
		new FlashAnimation.FlashFrameset { Name = "Idle", EndFrame = 8, BaseFPS = 16 },
		new FlashAnimation.FlashFrameset { Name = "WalkMelee", StartFrame = 9, EndFrame = 17, BaseFPS = 16 },
		new FlashAnimation.FlashFrameset { Name = "WalkRanged", StartFrame = 18, EndFrame = 26, BaseFPS = 16 },
		new FlashAnimation.FlashFrameset { Name = "Swipe", StartFrame = 28, EndFrame = 34, BaseFPS = 24 },
		new FlashAnimation.FlashFrameset { Name = "Shoot", StartFrame = 36, EndFrame = 38, BaseFPS = 16 },
		new FlashAnimation.FlashFrameset { Name = "Throw", StartFrame = 45, EndFrame = 53, BaseFPS = 40 },
		new FlashAnimation.FlashFrameset { Name = "Fists", StartFrame = 54, EndFrame = 57, BaseFPS = 20 },
		new FlashAnimation.FlashFrameset { Name = "Getting Hit", StartFrame = 63, EndFrame = 71, BaseFPS = 16 },
		new FlashAnimation.FlashFrameset { Name = "Dying", StartFrame = 72, EndFrame = 80, BaseFPS = 16 }
	};

	/// <summary>
	/// Per-frame sprite offsets passed unchanged to FlashAnimation.SpriteOffsets and indexed by the
	/// frame number in each comment. Most entries are zero, and the nonzero ones sit in the Swipe,
	/// Shoot, Throw and Fists frame ranges.
	/// </summary>
	Vector2[] PlayerSpriteOffsets = new Vector2[]
	{
		/* 0*/  new Vector2( 0,  0),
		/* 1*/  new Vector2( 0,  0),
		/* 2*/  new Vector2( 0,  0),
		/* 3*/  new Vector2( 0,  0),
		/* 4*/  new Vector2( 0,  0),
		/* 5*/  new Vector2( 0,  0),
		/* 6*/  new Vector2( 0,  0),
		/* 7*/  new Vector2( 0,  0),
		/* 8*/  new Vector2( 0,  0),
		/* 9*/  new Vector2( 0,  0),
		/*10*/  new Vector2( 0,  0),
		/*11*/  new Vector2( 0,  0),
		/*12*/  new Vector2( 0,  0),
		/*13*/  new Vector2( 0,  0),
		/*14*/  new Vector2( 0,  0),
		/*15*/  new Vector2( 0,  0),
		/*16*/  new Vector2( 0,  0),
		/*17*/  new Vector2( 0,  0),
		/*18*/  new Vector2( 0,  0),
		/*19*/  new Vector2( 0,  0),
		/*20*/  new Vector2( 0,  0),
		/*21*/  new Vector2( 0,  0),
		/*22*/  new Vector2( 0,  0),
		/*23*/  new Vector2( 0,  0),
		/*24*/  new Vector2( 0,  0),
		/*25*/  new Vector2( 0,  0),
		/*26*/  new Vector2( 0,  0),
		/*27*/  new Vector2( 0,  0),
		/*28*/  new Vector2( 0,  0),
		/*29*/  new Vector2( 0,  -15),
		/*30*/  new Vector2( 0,  0),
		/*31*/  new Vector2( 0,  0),
		/*32*/  new Vector2( -3, -2),
		/*33*/  new Vector2( -4, -2),
		/*34*/  new Vector2( -3, -2),
		/*35*/  new Vector2( -3, -2),
		/*36*/  new Vector2( 16, -10),
		/*37*/  new Vector2( -8, 11),
		/*38*/  new Vector2( -11, 2),
		/*39*/  new Vector2( 0,  0),
		/*40*/  new Vector2( 0,  0),
		/*41*/  new Vector2( 0,  0),
		/*42*/  new Vector2( 0,  0),
		/*43*/  new Vector2( -4, 8),
		/*44*/  new Vector2( 0,  8),
		/*45*/  new Vector2( 12, 8),
		/*46*/  new Vector2( 0,  10),
		/*47*/  new Vector2( -1, 9),
		/*48*/  new Vector2( 0,  9),
		/*49*/  new Vector2( 0,  0),
		/*50*/  new Vector2( 0,  0),
		/*51*/  new Vector2( 0,  0),
		/*52*/  new Vector2( 0,  0),
		/*53*/  new Vector2( 0,  1),
		/*54*/  new Vector2( -2, -3),
		/*55*/  new Vector2( -4, -7),
		/*56*/  new Vector2( -2, -3),
		/*57*/  new Vector2( -3, 4),
		/*58*/  new Vector2( -6, 2),
		/*59*/  new Vector2( 10, 0),
		/*60*/  new Vector2( 0,  0),
		/*61*/  new Vector2( 0,  0),
		/*62*/  new Vector2( 0,  0),
		/*63*/  new Vector2( 0,  0),
		/*64*/  new Vector2( 0,  0),
		/*65*/  new Vector2( 0,  0),
		/*66*/  new Vector2( 0,  0),
		/*67*/  new Vector2( 0,  0),
		/*68*/  new Vector2( 0,  0),
		/*69*/  new Vector2( 0,  0)
	};

	/// <summary>
	/// Pixel shift that pulls the right-move button left and the melee button right, toward their
	/// neighbouring buttons: moveRight goes from x 245 to 215 and attackMelee from -370 to -340.
	/// </summary>
	const float CloserControlModifier = 30f;

	/// <summary>
	/// Created in ConstructPlayer and used as the parent of every HUD object, so it must be set
	/// before any CreateGUI helper runs.
	/// </summary>
	GameObject GUITextureParentObject;
	/// <summary>
	/// Default speed for the player controller; ShopScreen overrides it with 10.
	/// </summary>
	const int PlayerSpeed = 6;

	public GameObject GibPrefab;

	public Font WhiteFont;
	public Font WhiteFontSmall;
	public Font BlackFont;
	public Font BlackFontSmall;
	public Font YellowFont;
	public Font YellowFontSmall;

	/// <summary>
	/// Seconds the black overlay takes to fade to clear after construction.
	/// </summary>
	float FadeTime = 3.0f;

	const bool PulsingBuyCoins = true;

	CameraFade m_CameraFade;

	/// <summary>
	/// Set when Start sees one of the listed intro or FMV scene names; it suppresses HUD creation
	/// and is copied onto the player controller.
	/// </summary>
	string m_LevelToLoad;
	bool m_IsCutscene;
	SceneLoader loader;

	void Awake()
	{
		m_CameraFade = FindObjectOfType(typeof(CameraFade)) as CameraFade;
	}

	/// <summary>
	/// Runs as a coroutine, so the one-second wait happens after the player exists but before the
	/// fade begins. Ads stay hidden during the wait and are shown again only on the normal path.
	/// </summary>
	IEnumerator Start()
	{
		AVAdvertInterface.HideAds();
		if(
			Application.loadedLevelName == "IntroScene" ||
			Application.loadedLevelName == "IceLevelFMV" ||
			Application.loadedLevelName == "BaseLevelFMVA" ||
			Application.loadedLevelName == "BaseLevelFMV" ||
			Application.loadedLevelName == "CarrierLevelFMV" ||
			Application.loadedLevelName == "BerlinLevelFMVA" ||
			Application.loadedLevelName == "BerlinLevelFMVB" ||
			Application.loadedLevelName == "BunkerLevelFMV" ||
			Application.loadedLevelName == "JetpackLevelFMV"
			)
		{
			m_IsCutscene = true;
		}

		// The overlay goes black before the player is built, so construction is not visible.
		m_CameraFade.SetScreenOverlayColor(Color.black);
		ConstructPlayer(transform.position);
		yield return new WaitForSeconds(1.0f);
		bool cutscenePause = false;
		// Only for the first story level in normal difficulty on IceLevelA: the fade ends by
		// calling PauseForCutscene, and ads are not shown again here.
		if(PlayerData.StoryMode && PlayerData.StoryLevel == 0 && !PlayerData.StoryHardMode && Application.loadedLevelName == "IceLevelA")
		{
			cutscenePause = true;
			m_CameraFade.StartFade(Color.clear, FadeTime, PauseForCutscene);
		}

		if(!cutscenePause)
		{
			m_CameraFade.StartFade(Color.clear, FadeTime);
			AVAdvertInterface.ShowAds();
		}
	}

	/// <summary>
	/// Callback that runs when the fade finishes. It stops enemy spawning and hides the controls,
	/// so both an EnemyGenerator and a PlayerControls must exist in the scene by then.
	/// </summary>
	void PauseForCutscene()
	{
		EnemyGenerator enemyGen = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
		enemyGen.Spawning = false;
		PlayerControls playerControls = FindObjectOfType(typeof(PlayerControls)) as PlayerControls;
		playerControls.HideAllControls();		
	}

	void Update()
	{
	}
	void ConstructPlayer(Vector3 vec)
	{
		// Player Data gets initialized from Start Screen - line is just for testing consistency
		PlayerData.LoadData();

		WhiteFont = AVFontManager.GetFont("Poplar", "White", 50);
		WhiteFontSmall = AVFontManager.GetFont("Poplar", "White", 32);
		BlackFont = AVFontManager.GetFont("Poplar", "Black", 50);
		BlackFontSmall = AVFontManager.GetFont("Poplar", "Black", 32);
		YellowFont = AVFontManager.GetFont("Poplar", "Yellow", 32);
		YellowFontSmall = AVFontManager.GetFont("Poplar", "Black", 32);

		// Must come before any CreateGUIObjectFromAsset or CreateGUIText call, because those
		// reparent their objects under this one.
		GUITextureParentObject = AVUtility.CreateNewGameObject("Player Control Textures");

		BlackFont.material.color = Color.black;
		BlackFontSmall.material.color = Color.black;
		// Converts 0–255 channel values to Unity's 0–1 range, e.g. 253 × (1/255) ≈ 0.992 for the
		// red of the yellow money text.
		float scale = 1.0f / 255.0f;
		YellowFont.material.color = new Color(253 * scale, 216 * scale, 73 * scale, 255 * scale);
		YellowFontSmall.material.color = Color.black;

		// Create touch input adapter object
		if(Camera.mainCamera.GetComponent(typeof(TouchInputManager)) == null)
		{
			Camera.mainCamera.gameObject.AddComponent(typeof(TouchInputManager));
		}

		// Every field is assigned before Initialize, so the animation starts with the atlas, XML,
		// offsets and framesets in place. Depth is the negated, truncated z, e.g. z 5.7 gives
		// depth -5.
		m_FlashAnimation = gameObject.AddComponent(typeof(FlashAnimation)) as FlashAnimation;
		m_FlashAnimation.Container = Container;
		m_FlashAnimation.xmlAnimation = XmlAnimation;
		m_FlashAnimation.SpriteOffsets = PlayerSpriteOffsets;
		m_FlashAnimation.Framesets = Framesets;
		m_FlashAnimation.SetDepth(-(int)transform.position.z);
		m_FlashAnimation.Initialize();

		// Create char controller
		CharacterController cc = gameObject.AddComponent(typeof(CharacterController)) as CharacterController;
		cc.height = 190.0f;
		cc.radius = 32.0f;
		cc.slopeLimit = 45.0f;
		cc.stepOffset = 32.0f;
		cc.center = new Vector3(0, -5, 0);
		PlayerSpriteCharController player = gameObject.AddComponent(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
		player.characterController = cc;
		player.Container = Container;
		player.speed = PlayerSpeed;
		player.GibPrefab = GibPrefab;
		// The shop lets the player walk further left, to -350 instead of -50, and move faster, at
		// 10 instead of 6.
		if(Application.loadedLevelName.CompareTo("ShopScreen")==0)
		{
			player.MinimumPosition = -350;
			player.speed = 10;
		}
		else
			player.MinimumPosition = -50;

		// Generate on screen controls
		player.m_IsCutscene = m_IsCutscene;
		// PlayerControls is added in every scene, but its textures and texts are filled in only
		// outside cutscenes. The x and y of each position are 0 to 1 screen fractions and pick the
		// anchoring corner, the Rect gives pixel offsets from it, and z orders overlapping
		// elements.
		PlayerControls playerControls = gameObject.AddComponent(typeof(PlayerControls)) as PlayerControls;
		if(!m_IsCutscene)
		{
			// Berserk timer (behind controls)
			player.BeserkCooldownTexture = CreateGUIObjectFromAsset(new Rect(20, -232, 125, 125), new Vector3(0, 1, 1), "effect_BeserkOverlay");
			// Movement controls
			playerControls.moveLeft = CreateGUIObjectFromAsset(new Rect(20, 20, 125, 125), new Vector3(0, 0, 0), "controls_MoveLeft");
			playerControls.moveLeft.color = new Color(0.5f, 0.5f, 0.5f, 0.35f);
			Rect moveRightInset = new Rect(245, 20, 125, 125);
			moveRightInset.x -= CloserControlModifier;
			playerControls.moveRight = CreateGUIObjectFromAsset(moveRightInset, new Vector3(0, 0, 0), "controls_MoveRight");
			playerControls.moveRight.color = new Color(0.5f, 0.5f, 0.5f, 0.35f);

			// Attack buttons
			if(Application.loadedLevelName.CompareTo("ShopScreen")!=0)
			{
				// Attack buttons are anchored to the right edge (x 1) with negative pixel offsets,
				// and they are left out in the shop.
				Rect attackMeleeInset = new Rect(-370, 20, 125, 125);
				attackMeleeInset.x += CloserControlModifier;
				playerControls.attackMelee = CreateGUIObjectFromAsset(attackMeleeInset, new Vector3(1, 0, 0), "controls_AttackMelee");
				playerControls.attackMelee.color = new Color(0.5f, 0.5f, 0.5f, 0.35f);
				playerControls.attackRanged = CreateGUIObjectFromAsset(new Rect(-145, 20, 125, 125), new Vector3(1, 0, 0), "controls_AttackRanged");
				playerControls.attackRanged.color = new Color(0.5f, 0.5f, 0.5f, 0.35f);
			}

			// Berserk Mode
			Vector2 beserkPos = new Vector2(20, -232);
			Vector2 berserkLabelOffset = new Vector2(98, 50);
			playerControls.beserkMode = CreateGUIObjectFromAsset(new Rect(beserkPos.x, beserkPos.y, 125, 125), new Vector3(0, 1, 0), "controls_Beserk");
			// The label sits at the berserk icon plus its offset: (20, -232) + (98, 50) = (118,
			// -182).
			playerControls.beserkCount = CreateGUIText(beserkPos + berserkLabelOffset, new Vector3(0, 1, 3), "0", WhiteFont);

			// Money
			Vector2 moneyPos = new Vector2(-223f, -189f);
			Vector2 moneyIconOffset = new Vector2(40, 7);
			playerControls.moniesIcon = CreateGUIObjectFromAsset(new Rect(moneyPos.x, moneyPos.y, 32, 32), new Vector3(1, 1, 0), "controls_Money");
			// The money text sits at (-223 + 40, -189 + 7) = (-183, -182). Its shadow is shifted
			// by (2, -2) to (-181, -184) and drawn at a lower z.
			playerControls.moniesText = CreateGUIText(moneyPos + moneyIconOffset, new Vector3(1, 1, 1), "999999", YellowFont);
			playerControls.moniesTextShadow = CreateGUIText(moneyPos + moneyIconOffset + new Vector2(2,-2), new Vector3(1, 1, 0), "999999", YellowFontSmall);

			// Pause button
			if(Application.loadedLevelName != "ShopScreen")
			{
				playerControls.pauseButton = CreateGUIObjectFromAsset(new Rect(52.4f, -76.2f, 57.7f, 56.2f), new Vector3(0, 1, 0), "controls_Pause");
			}

			// Ammo count
			Vector2 ammoPos = new Vector2(-145, -145);
			Vector2 ammoLabelOffset = new Vector2(85, 30);
			playerControls.weaponSwitchButton = CreateGUIObjectFromAsset(new Rect(ammoPos.x, ammoPos.y, 125, 125), new Vector3(1, 1, 0), "controls_RangedWeapon");
			playerControls.weaponAmmoCount = CreateGUIText(ammoPos + ammoLabelOffset, new Vector3(1, 1, 3), "0", WhiteFontSmall);
			playerControls.weaponAmmoCount.anchor = TextAnchor.MiddleCenter;
			// The 110×110 Rect is replaced just after creation: x and y come from the equipped
			// weapon's ammo insets minus 20, and the size comes from the icon texture's own
			// dimensions.
			playerControls.weaponAmmoType = CreateGUIObjectFromAsset(new Rect(-145, -135, 110, 110), new Vector3(1, 1, 2),
																	 EquipmentManager.CurrentRangedWeapon.IconName);
			Rect ammoIconInset = playerControls.weaponAmmoType.pixelInset;
			ammoIconInset.x = EquipmentManager.CurrentRangedWeapon.AmmoXInset-20;
			ammoIconInset.y = EquipmentManager.CurrentRangedWeapon.AmmoYInset-20;
			ammoIconInset.width = playerControls.weaponAmmoType.texture.width;
			ammoIconInset.height = playerControls.weaponAmmoType.texture.height;
			playerControls.weaponAmmoType.pixelInset = ammoIconInset;
			
			// Lives -or- Wave count
			Vector2 livesPos = new Vector2(160.45f, -192f);
			// Story mode shows a lives icon with its count. Otherwise, in onslaught mode, a
			// one-based wave label is shown, so OnslaughtLevel 0 reads "Wave: 1". The wave texts
			// are not stored on PlayerControls.
			if(PlayerData.StoryMode)
			{	
				Vector2 livesOffset = new Vector2(40, 12);
				playerControls.livesIcon = CreateGUIObjectFromAsset(new Rect(livesPos.x, livesPos.y, 35, 39), new Vector3(0, 1, 0), "controls_Lives");
				playerControls.livesText = CreateGUIText(livesPos + livesOffset, new Vector3(0, 1, 3), "x0", WhiteFont);
				playerControls.livesTextShadow = CreateGUIText(livesPos + livesOffset + new Vector2(2,-2), new Vector3(0, 1, 2), "x0", BlackFont);
			}
			else
			{			
				Vector2 onslaughtCountOffset = new Vector2(0, 12);
				CreateGUIText(livesPos + onslaughtCountOffset, new Vector3(0, 1, 3),
							  "Wave: " + (PlayerData.OnslaughtLevel+1).ToString(), WhiteFontSmall);
				CreateGUIText(livesPos + onslaughtCountOffset + new Vector2(2,-2), new Vector3(0, 1, 2), 
							  "Wave: " + (PlayerData.OnslaughtLevel+1).ToString(), BlackFontSmall);
			}

			playerControls.beserkCount.anchor = TextAnchor.MiddleCenter;
			playerControls.ButtonPadding = 70;
			// The shop adds a buy-coins button that pulses between 0.9 and 1.0 scale and narrows
			// ButtonPadding from 70 to 30.
			if(Application.loadedLevelName == "ShopScreen")
			{
				playerControls.buyCoins = CreateGUIObjectFromAsset(new Rect(-195, 100, 398, 87), 
				                                                                new Vector3(1, 0, 0), 
				                                                                "controls_BuyCoins");
				playerControls.ButtonPadding = 30;
				// Pulsate buy GUI texture
				if(playerControls.buyCoins != null)
				{
					GUITexturePulsateScript pulsateScript = playerControls.buyCoins.gameObject.AddComponent<GUITexturePulsateScript>();
					if(pulsateScript != null)
					{
						pulsateScript.CurrentScale = 1f;
						pulsateScript.MaxScale = 1f;
						pulsateScript.MinScale = 0.9f;
						pulsateScript.ScaleSpeed = 0.2f;
					}
				}
			}
			
			// A 640×100 banner is centred horizontally (x 0.5, offset -320) at the top while no
			// in-app purchase is recorded.
			if(PlayerData.HasInAppBeenPurchased == 0)
			{
				playerControls.VinnyVikingBanner = CreateGUIObjectFromAsset(
					new Rect(-320, -100, 640, 100), new Vector3(0.5f, 1, 0), "VTVad640x100");
			}
		
			// Turns off end-of-level movement for the listed scenes. Any other scene leaves
			// m_MovementOnLevelEnd as the player controller sets it.
			switch(Application.loadedLevelName)
			{
			case "IceLevelD":
				player.m_MovementOnLevelEnd = false;
				break;
			case "IceLevelFMV":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BaseLevelC":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BaseLevelE":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BaseLevelFMVA":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BaseLevelFMV":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BunkerLevelC":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BerlinLevelA":
				player.m_MovementOnLevelEnd = false;
				break;
			case "JetpackLevelA":
				player.m_MovementOnLevelEnd = false;
				break;
			case "JetpackLevelB":
				player.m_MovementOnLevelEnd = false;
				break;
			case "CarrierLevelFMV":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BerlinLevelFMVA":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BerlinLevelFMVB":
				player.m_MovementOnLevelEnd = false;
				break;
			case "BunkerLevelFMV":
				player.m_MovementOnLevelEnd = false;
				break;
			case "JetpackLevelFMV":
				player.m_MovementOnLevelEnd = false;
				break;
			}

			playerControls.GuiTextureParent = GUITextureParentObject;
		}
	}
	GUITexture CreateGUIObject(Rect pixelInset, Vector3 position, string texture)
	{
		return CreateGUIObject(pixelInset, position, texture, @"http://assets.example/Unity/art_GUI_Controls.unity3d");
	}
	/// <summary>
	/// Builds a pixel-sized GUITexture with no texture assigned. A local scale of zero makes the
	/// pixelInset alone set its on-screen size, and the object is named after the texture string.
	/// </summary>
	GUITexture CreateGUIObject(Rect pixelInset, Vector3 position, string texture, string location)
	{
		GameObject obj = new GameObject();
		GUITexture tex = obj.AddComponent(typeof(GUITexture)) as GUITexture;
		tex.pixelInset = pixelInset;
		tex.transform.position = position;
		tex.transform.localScale = Vector3.zero;
		
		GUITextureScaleScript texScript = obj.AddComponent(typeof(GUITextureScaleScript)) as GUITextureScaleScript;
		texScript.AllowDownsizing = true;
		
		obj.name = texture;
		obj.transform.parent = GUITextureParentObject.transform;
		return tex;
	}
	/// <summary>
	/// Loads the named texture from Resources and builds the same pixel-sized, auto-scaling
	/// GUITexture as CreateGUIObject. If the load fails it logs an error and returns null without
	/// creating any object.
	/// </summary>
	GUITexture CreateGUIObjectFromAsset(Rect pixelInset, Vector3 position, string texture)
	{
		Texture2D loadedTex = AVUtility.LoadTextureFromResources(texture);
		
		if(loadedTex != null)
		{
			GameObject obj = new GameObject();
			GUITexture tex = obj.AddComponent(typeof(GUITexture)) as GUITexture;
			tex.pixelInset = pixelInset;
			tex.transform.position = position;
			tex.transform.localScale = Vector3.zero;
			
			tex.texture = loadedTex;
			
			GUITextureScaleScript texScript = obj.AddComponent(typeof(GUITextureScaleScript)) as GUITextureScaleScript;
			texScript.AllowDownsizing = true;
			
			obj.name = texture;
			obj.transform.parent = GUITextureParentObject.transform;
			return tex;
		}
		else
		{
			Debug.LogError("PlayerGenerator: CreateGUIObjectFromAsset(" + texture + ") - * loadedTex == null *");
			return null;
		}
	}
	/// <summary>
	/// Builds a GUIText at a pixel offset from a viewport position, anchored middle-left unless the
	/// caller changes it. A GUITextScaleScript is added to it, and the object is named after its
	/// initial text and parented under the HUD root.
	/// </summary>
	GUIText CreateGUIText(Vector2 pixelInset, Vector3 position, string text, Font font)
	{
		GameObject obj = new GameObject();
		GUIText GUItext = obj.AddComponent(typeof(GUIText)) as GUIText;
		GUItext.text = text;
		GUItext.font = font;
		GUItext.pixelOffset = pixelInset;
		GUItext.transform.position = position;
		GUItext.anchor = TextAnchor.MiddleLeft;
		GUItext.alignment = TextAlignment.Center;
		obj.AddComponent(typeof(GUITextScaleScript));
		obj.name = "GUIText: " + text;
		obj.transform.parent = GUITextureParentObject.transform;
		return GUItext;
	}
}
