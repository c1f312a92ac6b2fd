/*
 * Drives the in-game overlay screens with Unity's immediate-mode GUI: the pause menu, the death
 * menu, an animated game-over screen, an end-of-level tally and a scrolling opening cutscene.
 * Update advances the animations and timers, and OnGUI draws one screen per frame, checking the
 * cutscene first, then level end, then the death and game-over states, and drawing the pause menu
 * only when time is stopped. Other code switches screens by calling PauseGame, UnPauseGame,
 * DeathScreen and EndLevel, which set the flags read here. Start must run before DeathScreen or
 * EndLevel, because it computes the screen multipliers and slide positions those screens reuse.
 * The game-over and level-end screens share the same panel positions, completion flags and
 * horizontal slide fields.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class from which the user can pause the game. Used and accessed within the HUD class.
/// </summary>
public class PauseScreen : MonoBehaviour
{
	#region PublicVariables
	/// <summary>
	/// Assigned to GUI.skin only inside the pause menu, and only when it is not null.
	/// </summary>
	public GUISkin guiSkin;
	/// <summary>
	/// Replaced in Awake by a style whose background is the generated fade texture.
	/// </summary>
	public GUIStyle BackgroundStyle;	
	/// <summary>
	/// Both menu styles are rebuilt in Start, so values set in the inspector do not survive.
	/// </summary>
	public GUIStyle PauseMenuStyle;	
	public GUIStyle TextMenuStyle;		
	#endregion
	
	#region PrivateVariables
	//CONST
	private const float GameOverTime = 0.5f;			//How long pause before opening main menu

	//Resourcefull and re-positioning stuff.
	private Texture2D m_FadeTexture;
	/// <summary>
	/// Screen size divided by a 960x640 reference layout, set in Start; for example 1920x1080 gives
	/// 2 and 1.6875, and most rectangles are scaled by these.
	/// </summary>
	private float m_WidthMultiplier;
	private float m_HeightMultiplier;
	public Color guiColour = Color.red;
	/// <summary>
	/// Lower GUI depth draws on top; the pause menu uses -10, while the death, game-over and
	/// level-end screens use -11.
	/// </summary>
	private int m_FadeGUIDepth = -10;
	public string ButtonLocation = "http://www.studio.example/Unity/art_GUI_Buttons.unity3d";
	private Texture2D  m_texButton;
	private Texture2D	m_texButtonHover;

	//Player death
	private bool deathScreen = false;
	/// <summary>
	/// Read only together with deathScreen: both true shows the game-over animation, deathScreen
	/// alone shows the retry menu.
	/// </summary>
	private bool gameOverScreen = false;

	//Background
	private Texture2D m_texBackground;

	//Tips
	private Texture2D m_TipTexture;
	private Vector2	m_TipSize;

	//Game Over
	private Texture2D m_GameOverTexture;
	/// <summary>
	/// Sizes here use the larger of the two multipliers, so the image keeps its aspect ratio.
	/// </summary>
	private Vector2 m_GameOverSize;

	private Texture2D m_GameOverPanelA;
	private Vector2 m_GameOverPanelASize;
	/// <summary>
	/// Starts one panel height above the screen and slides down to 0; Start rescales it by the
	/// height multiplier.
	/// </summary>
	private float m_GameOverPanelAYPos = -331;

	private Texture2D m_GameOverPanelB;
	private Vector2 m_GameOverPanelBSize;
	/// <summary>
	/// Starts at the bottom edge of the reference screen and slides up to 332 reference pixels.
	/// </summary>
	private float m_GameOverPanelBYPos = 640;

	/// <summary>
	/// Accumulates frame time while the game-over screen is active.
	/// </summary>
	private float m_DeathTime = 0;
	/// <summary>
	/// Latch once a panel reaches its resting place; after that the panel is pinned there every
	/// frame.
	/// </summary>
	private bool m_PanelAFinished = false;
	private bool m_PanelBFinished = false;

	//Fonts
	public Font WhiteFont;
	public Font WhiteFontSmall;
	
	//Level finished
	private bool m_HasLevelFinished = false;
	private string m_LevelName;
	/// <summary>
	/// Size of the Next button on the level-end screen, rescaled in Start.
	/// </summary>
	private float m_LevelFinishedNextWidth = 128;
	private float m_LevelFinishedNextHeight = 85;
	private GUIStyle m_LevelFinishedStageStyle;
	private GUIStyle m_LevelFinishedStatStyle;
	private GUIStyle m_LevelFinishedStatTextStyle;
	private Texture2D m_LevelEndPanelTex;
	private Texture2D m_MoneyIcon;
	private Texture2D m_SkullIcon;
	private Texture2D m_TimeIcon;


	//new tanlling tecature
	private int m_TickerIndex = 0;
	/// <summary>
	/// Displayed tally values that climb towards the PlayerData totals one stage at a time.
	/// </summary>
	private int m_CoinsCounter = 0;
	private int m_KillsCounter = 0;
	private float m_TimeCounter = 0;

	/// <summary>
	/// Counts up to CounterUpdateRate between tally steps; setting it to -0.2 inserts a 0.2 second
	/// pause between stages.
	/// </summary>
	private float m_CounterUpdateTimer = 0;
	private const float CounterUpdateRate = 1f/60f;

	private Texture2D m_ScoreTickerTex;
	/// <summary>
	/// Y position of the highlight bar behind the current tally row; -500 reference pixels keeps it
	/// off screen.
	/// </summary>
	private float m_ScoreTickerPositionY = -500;
	
	//Ending cutscene
	public bool m_ShowingCutscene;
	private Texture2D m_CutsceneTexture;
	/// <summary>
	/// Scroll offset in pixels; the cutscene texture is drawn this far above the top of the screen.
	/// </summary>
	private int m_CutsceneYPosition = 0;
	/// <summary>
	/// Scroll stops; Start replaces these with values computed from m_CutsceneYPercentages and the
	/// scaled texture height.
	/// </summary>
	private int[] m_CutsceneYPositions = { 0, 650, 1280 };
	private float[] m_CutsceneYPercentages = {0,0.32f,0.7f};
	private int m_CutscenePositionIndex = 0;
	private float m_CutsceneScrollSpeed = 400;
	/// <summary>
	/// Seconds left to wait at the current stop before advancing automatically.
	/// </summary>
	private float m_CutsceneScrollTimer = TimeBetweenCutsceneScrolls;
	private float m_CutsceneTimer = 0;
	private const float TimeBetweenCutsceneScrolls = 7;
	/// <summary>
	/// Scales the 1024-wide cutscene texture so its width matches the screen width.
	/// </summary>
	private float m_CutsceneWidthMultiplier = 1f;
	private float m_CutsceneWidth = 1024;
	private float m_CutsceneHeight = 2048;
	
	/// <summary>
	/// Time scale restored by UnPauseGame.
	/// </summary>
	private float m_SavedTimeScale = 1f;
	
	// Game over
	private float GameOverCurrentX;
	/// <summary>
	/// Target x for the sliding title; centred on the game-over screen and set to 0 by EndLevel.
	/// </summary>
	private float GameOverEndX;
	/// <summary>
	/// Easing factor for the title slide, multiplied by frame time.
	/// </summary>
	private const float GameOverSpeed = 10;

	//Orientation
	public ScreenOrientation m_CurrentDeviceOrientation = ScreenOrientation.LandscapeLeft;

	//Speed Optimisations
	private float UpdateTime = 1f/60f;
	#endregion

	#region UnityFunctions
	/// <summary>
	/// Creates the fade texture and style drawn behind the pause menu.
	/// </summary>
	private void Awake()
	{
		// A 1x1 texture that GUI stretches over the whole screen.
		m_FadeTexture = new Texture2D(1, 1);
		if(m_FadeTexture != null)
		{
			// Black at 70 percent opacity, which dims the game behind the pause menu.
			m_FadeTexture.SetPixel(0, 0, new Color(0, 0, 0, 0.7f));
			m_FadeTexture.Apply();
			
			BackgroundStyle = new GUIStyle();
			BackgroundStyle.normal.background = m_FadeTexture;
		}
	}
	/// <summary>
	///  Initializes the object.
	/// </summary>
	private void Start()
	{
		
		// Reference resolution is 960x640; every scaled position below depends on these two
		// values.
		m_WidthMultiplier = Screen.width / 960f;
		m_HeightMultiplier = Screen.height / 640f;
		
		// Time.timeScale is global and survives scene loads, so a scene entered from a paused
		// state would otherwise stay frozen.
		Time.timeScale = 1.0f;
	
		//Load the fonts.
		WhiteFont = AVFontManager.GetFont("Woodstamp","White",72);
		WhiteFontSmall = AVFontManager.GetFont("Woodstamp", "White",72);

		// Create GUIStyles from textures and fonts
		m_texButton = AVUtility.LoadTextureFromResources("button_LargeBlank");
		m_texButtonHover = AVUtility.LoadTextureFromResources("button_LargeBlankHover");
		
			m_texBackground = AVUtility.LoadTextureFromResources("loader_Background");
					// Label & Normal Buttons
			PauseMenuStyle = new GUIStyle();
			
			// Screens narrower than 800 or shorter than 480 use WhiteFontSmall.
			PauseMenuStyle.font = Screen.width < 800 || Screen.height < 480 ? WhiteFontSmall : WhiteFont;
			PauseMenuStyle.alignment = TextAnchor.MiddleCenter;
			PauseMenuStyle.normal.background = m_texButton;
			PauseMenuStyle.normal.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			PauseMenuStyle.hover.background = m_texButton;
			PauseMenuStyle.hover.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			// The pressed state swaps to the hover texture; normal and hover share the plain
			// button.
			PauseMenuStyle.active.background = m_texButtonHover;
			PauseMenuStyle.active.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			PauseMenuStyle.stretchHeight = true;
			
			// Label & Normal Text
			TextMenuStyle = new GUIStyle();
			TextMenuStyle.font = Screen.width < 800 || Screen.height < 480 ? WhiteFontSmall : WhiteFont;
			TextMenuStyle.alignment = TextAnchor.MiddleCenter;		
			TextMenuStyle.stretchHeight = true;
			TextMenuStyle.normal.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			TextMenuStyle.hover.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			TextMenuStyle.active.textColor = new Color(3.4f, 1.59375F, 1.408839798f);
			
			//Load the textures for the end of game.
			m_TipTexture = AVUtility.LoadTextureFromResources("loader_TipButton");
			// Uses the larger multiplier to keep the icon square; at 1920x1080 the max is 2,
			// giving a 256x256 tip.
			m_TipSize = new Vector2(128,128)*Mathf.Max(m_WidthMultiplier,m_HeightMultiplier);	

			m_GameOverTexture = AVUtility.LoadTextureFromResources("menuText_GameOver");
			m_GameOverSize = new Vector2(331,137)*Mathf.Max(m_WidthMultiplier,m_HeightMultiplier);

			// Starts the title far to the left of the screen so it slides in.
			GameOverCurrentX = -900 * m_WidthMultiplier;	
			// Centres the title horizontally; at 960 wide with a 331-pixel title this gives 480 -
			// 165.5 = 314.5. Screen.width / 2 is integer division.
			GameOverEndX = Screen.width / 2 - (m_GameOverSize.x / 2 );				
			
			// Start positions converted from reference pixels to the current screen.
			m_GameOverPanelAYPos = -331 * m_HeightMultiplier;
			m_GameOverPanelBYPos = 640 * m_HeightMultiplier;

			m_GameOverPanelA = AVUtility.LoadTextureFromResources("gameover_PanelA");
			// Both panels span the full screen width.
			m_GameOverPanelASize = new Vector2(960 * m_WidthMultiplier, 331 * m_HeightMultiplier);

			m_GameOverPanelB = AVUtility.LoadTextureFromResources("gameover_PanelB");
			m_GameOverPanelBSize = new Vector2(960 * m_WidthMultiplier, 308 * m_HeightMultiplier);
						
			//Hud.cs styles and variables.				
			m_LevelFinishedNextWidth = 128 * m_WidthMultiplier;
			m_LevelFinishedNextHeight = 85 * m_HeightMultiplier;
		
			//Stage completed
			m_LevelFinishedStageStyle = new GUIStyle();
			m_LevelFinishedStageStyle.font = AVFontManager.GetFont("Woodstamp", "White", 72);
			m_LevelFinishedStageStyle.normal.textColor = new Color(1f, 0.9f, 0);
			m_LevelFinishedStageStyle.alignment = TextAnchor.UpperCenter;	
			
			// Completed Level
			m_LevelFinishedStatStyle = new GUIStyle();
			m_LevelFinishedStatStyle.font = AVFontManager.GetFont("Woodstamp","White",72);
			m_LevelFinishedStatStyle.normal.textColor = new Color(0.925f,0.871f,0.741f);
			m_LevelFinishedStatStyle.alignment = TextAnchor.UpperLeft;	
			
			// Level data
			m_LevelFinishedStatTextStyle = new GUIStyle();
			m_LevelFinishedStatTextStyle.font = AVFontManager.GetFont("Woodstamp", "White", 72);
			m_LevelFinishedStatTextStyle.normal.textColor = new Color(1f,1f,1f);
			m_LevelFinishedStatTextStyle.alignment = TextAnchor.UpperRight;	
			
			//panel texture
			m_LevelEndPanelTex = AVUtility.LoadTextureFromResources("levelEnd_Panel");
			
			//icons
			m_MoneyIcon = AVUtility.LoadTextureFromResources("controls_Money");
			m_SkullIcon = AVUtility.LoadTextureFromResources("button_SliderIcon");
			m_TimeIcon = AVUtility.LoadTextureFromResources("levelEnd_Timer");
			
			//Ticker tape.
			m_ScoreTickerTex = AVUtility.LoadTextureFromResources("levelEnd_TallySelector");
			// Hides the tally highlight until the first tally stage moves it into place.
			m_ScoreTickerPositionY = -500*m_HeightMultiplier;
		
		//----------------------------------------
		
		//Show cutscene if we are at the first level.
		if( PlayerData.StoryMode && PlayerData.StoryLevel == 0 && !PlayerData.StoryHardMode && Application.loadedLevelName == "IceLevelA" )
		{
			m_ShowingCutscene = true;
		}
		
		if( m_ShowingCutscene )
		{
			m_CutsceneTexture = AVUtility.LoadTextureFromResources("cutscene_CorkBoard");
			
			// For example, a 1280-wide screen gives 1.25, so the texture is drawn at 1280x2560.
			m_CutsceneWidthMultiplier = Screen.width / 1024f;
			m_CutsceneWidth = 1024*m_CutsceneWidthMultiplier;
			m_CutsceneHeight = 2048*m_CutsceneWidthMultiplier;
			
			// Per-resolution overrides of where the middle and last stops fall on the texture.
			if( Screen.width == 800 )
			{
				m_CutsceneYPercentages[1] = 0.35f;
				m_CutsceneYPercentages[2] = 0.65f;
			}
			
			if( Screen.width == 854 )
			{
				m_CutsceneYPercentages[1] = 0.35f;
				m_CutsceneYPercentages[2] = 0.68f;
			}
			
			for( int c = 0;c < m_CutsceneYPositions.Length;c++ )
			{
				m_CutsceneYPositions[c] = (int)( m_CutsceneYPositions[c] * m_CutsceneWidthMultiplier );
			}
		
			// Stops are rebuilt from the percentages, one per percentage entry.
			m_CutsceneYPositions = new int[m_CutsceneYPercentages.Length];
			
			for( int c = 0;c < m_CutsceneYPercentages.Length;c++ )
			{
				// Each stop is a fraction of the scaled texture height, clamped so the texture's
				// bottom never rises above the screen's bottom; with a 2560-high texture on an
				// 800-high screen, 0.7 gives 1792, clamped to 1760.
				m_CutsceneYPositions[c] = (int)(m_CutsceneYPercentages[c] * m_CutsceneHeight);
				m_CutsceneYPositions[c] = (int)Mathf.Min(m_CutsceneHeight-Screen.height,m_CutsceneYPositions[c]);
			}
			
			m_CutsceneYPositions[m_CutsceneYPositions.Length-1] = (int)Mathf.Min(m_CutsceneHeight-Screen.height,m_CutsceneYPositions[m_CutsceneYPositions.Length-1]);
			
		}
	}

	/// <summary>
	/// Coroutine that shows the bottom-centre advert; started when the landscape orientation flips.
	/// </summary>
	System.Collections.IEnumerator AdvertUpdate()
	{
		AVAdvertInterface.ShowAds(AVAdvertInterface.AdvertPosition.BOTTOM_CENTRE);
		yield return null;
	}	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		// GetKey is true on every frame the key is held, so holding Escape keeps requesting
		// unpause.
		if(Input.GetKey(KeyCode.Escape))
		{
			UnPauseGame();
		}

		if(gameOverScreen )
		{
			UpdateGameOver();
			
			m_DeathTime += Time.deltaTime;
		}
		
		if( m_HasLevelFinished )
		{
			UpdateEndLevel();
		}
		
		// Cutscene state: scroll down to the current stop, wait there TimeBetweenCutsceneScrolls
		// seconds or until a tap, then move to the next stop; leaving the last stop enables enemy
		// spawning, shows the player controls and ends the cutscene.
		if( m_ShowingCutscene )
		{
			m_CutsceneTimer += Time.deltaTime; 
			// The scroll wait only counts down once the view has reached the current stop.
			if( m_CutsceneYPosition >= m_CutsceneYPositions[m_CutscenePositionIndex] )
			{
				m_CutsceneScrollTimer -= Time.deltaTime;
				if( m_CutsceneScrollTimer <= 0 )
				{
					m_CutsceneScrollTimer = TimeBetweenCutsceneScrolls;
					
					// At the last stop the timer ending finishes the cutscene instead of
					// advancing.
					if( m_CutscenePositionIndex >= m_CutsceneYPositions.Length -1 )
					{
						EnemyGenerator t_Generator = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
						t_Generator.Spawning = true;

						PlayerControls t_Controls = FindObjectOfType(typeof(PlayerControls)) as PlayerControls;
						t_Controls.ShowAllControls();

						m_ShowingCutscene = false;

						AVAdvertInterface.ShowAds();
					}
					else
					{
						m_CutscenePositionIndex++;

						// Resets the timer on entering the last stop so the one-second tap guard
						// below is measured from that moment.
						if( m_CutscenePositionIndex >= m_CutsceneYPositions.Length -1 )
						{
							m_CutsceneTimer = 0;
						}
					}
				}
			}
			
			// Any touch or a left click advances the cutscene, subject to the guards below.
			if( Input.touchCount > 0 || Input.GetMouseButtonDown(0) )
			{
				// Taps in the first two seconds on the first stop are ignored, and the return also
				// skips this frame's scroll step.
				if( m_CutscenePositionIndex == 0 && m_CutsceneTimer <= 2 )
				{
					return;
				}
				else if( m_CutsceneYPosition >= m_CutsceneYPositions[m_CutscenePositionIndex] )
				{
					if( m_CutscenePositionIndex >= m_CutsceneYPositions.Length -1 )
					{
						// On the last stop a tap ends the cutscene only after more than one second
						// there, so a tap carried over from the previous stop does not skip it.
						if( m_CutsceneTimer > 1 )
						{
							EnemyGenerator t_Generator = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
							t_Generator.Spawning = true;

							PlayerControls t_Controls = FindObjectOfType(typeof(PlayerControls)) as PlayerControls;
							t_Controls.ShowAllControls();
							
							m_ShowingCutscene = false;
							
							AVAdvertInterface.ShowAds();
						}
					}
					else
					{
						m_CutscenePositionIndex++;
						
						if( m_CutscenePositionIndex >= m_CutsceneYPositions.Length -1 )
						{
							m_CutsceneTimer = 0;
						}
					}
				}
							
				// Every accepted tap restarts the automatic wait, including taps made while still
				// scrolling.
				m_CutsceneScrollTimer = TimeBetweenCutsceneScrolls;				
			}
			
			if( m_CutsceneYPosition < m_CutsceneYPositions[m_CutscenePositionIndex] )
			{
				// The cast truncates, so at 400 pixels per second and 60 frames per second each
				// frame moves 6 pixels rather than 6.67.
				m_CutsceneYPosition += (int)(m_CutsceneScrollSpeed * Time.deltaTime);
				// Clamp so the scroll stops exactly on the stop instead of overshooting it.
				if( m_CutsceneYPosition > m_CutsceneYPositions[m_CutscenePositionIndex] )
				{
					m_CutsceneYPosition = m_CutsceneYPositions[m_CutscenePositionIndex];
				}
			}
		}
	}
	/// <summary>
	/// Draws the screen that is currently active.
	/// </summary>
	private void OnGUI()
	{
		// Only one screen is drawn per frame, and the early returns give the order cutscene, level
		// end, game over, death menu, pause.
		if( m_ShowingCutscene )
		{
			OnGUIOpeningCutscene();
			return;
		}
		if( m_HasLevelFinished )
		{
			OnGUIEndLevel();
			return;
		}
		
		if( deathScreen && gameOverScreen)
		{			
			OnGUIGameOver();
			return;
		}
		else if(deathScreen && gameOverScreen == false)
		{
			DrawDeathMenu();
			return;
		}
		
		// The pause menu appears only when the time scale is exactly zero.
		if(IsGamePaused())
			MainPauseMenu ();
	}
	#endregion
	
	/// <summary>
	/// This function is called when the player dies.
	/// </summary>
	public void DeathScreen()
	{
		// In story mode a death becomes game over only once lives drop below zero; otherwise only
		// the retry menu is shown.
		if(PlayerData.StoryMode)
		{
			if(PlayerData.StoryLives < 0)
			{
				gameOverScreen = true;
				PlayerData.StoryLevel = -1;
			}
	
		}
		else
		{
			gameOverScreen = true;
			PlayerData.OnslaughtLevel = -1;
		}

		// Progress is saved whether or not the death is final.
		PlayerData.SaveData();
		
		deathScreen = true;
		
		// Restarts the title slide from off screen for each death.
		GameOverCurrentX = -900 * m_WidthMultiplier;
	}
	
	/// <summary>
	/// Returns whether the game is currently paused.
	/// </summary>
	public bool IsGamePaused()
	{
		// Exact comparison, so a slowed but non-zero time scale does not count as paused.
		return Time.timeScale == 0;
	}
	
	/// <summary>
	/// Draws the pause menu.
	/// </summary>
	private void MainPauseMenu()
	{
		GUI.depth = m_FadeGUIDepth;
		
		// The label starts 10 pixels past the left and top edges and ends at the right and bottom
		// edges.
		GUI.Label(new Rect(-10,-10, Screen.width + 10, Screen.height + 10), m_FadeTexture, BackgroundStyle);

		if(guiSkin != null)
			GUI.skin = guiSkin;

		// The menu area is 500x240 reference pixels, centred by BeginPage.
		BeginPage(500 * m_WidthMultiplier, 240 * m_HeightMultiplier);
	
		if(GUILayout.Button ("Continue", PauseMenuStyle))
		{
			// Continue always resumes at normal speed.
			m_SavedTimeScale = 1f;
			UnPauseGame();
		}
		
		GUILayout.Space(20);
		
		if(GUILayout.Button ("Main Menu", PauseMenuStyle))
		{
			LevelLoaderScript.LoadLevel("mainMenu");
		}

		EndPage ();
	}
	
	/// <summary>
	/// Draws the menu shown when the player dies.
	/// </summary>
	private void DrawDeathMenu()
	{
		GUI.depth = -11;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_texBackground);
					
		// The death menu area is a fixed 300x265 pixels and is not scaled.
		BeginPage(300, 265);
		{
			if(GUILayout.Button("Retry", PauseMenuStyle))
			{
				LevelLoaderScript.LoadLevel(Application.loadedLevelName);
			}
			
			GUILayout.Space(20);

			if(GUILayout.Button("Shop", PauseMenuStyle))
			{
				LevelLoaderScript.LoadLevel("ShopScreen");
			}
			
			GUILayout.Space(20);
			
			if(GUILayout.Button ("Main Menu", PauseMenuStyle))
			{
				LevelLoaderScript.LoadLevel("mainMenu");
			}
				
			EndPage();
		}
	}
	
	/// <summary>
	/// Draws the game over background.
	/// </summary>
	private void DrawGameOverMenu()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_texBackground);
	}
	
	/// <summary>
	/// This function is called when the player wants to start a new page.
	/// </summary>
	/// <param name="width">The width of the page.</param>
	/// <param name="height">The height of the page.</param>
	private void BeginPage(float width, float height)
	{
		// Argument errors from BeginArea are logged instead of propagating out of OnGUI.
		try
		{
			// Center window
			GUILayout.BeginArea(new Rect(((Screen.width - width) / 2), (Screen.height - height) / 2, width, height));
		}
		catch(System.ArgumentException ex)
		{
			Debug.LogError("PauseScreen: BeginPage() - * Exception handled: " + ex.Message + " *");
		}
	}
	
	/// <summary>
	/// This function is called when the player wants to finish a page.
	/// </summary>
	private void EndPage()
	{
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// This function is called when the player clicks on the pause button.
	/// </summary> 
	public void PauseGame()
	{
		// Pausing is ignored while the player is dead or the game is already stopped; otherwise
		// time stops and data is saved.
		if( PlayerSpriteCharController.PLAYER.Health <= 0 || Time.timeScale <= 0.0f )
		{

		}
		else
		{
			Time.timeScale = 0;
			PlayerData.SaveData ();
		}
	}
	
	/// <summary>
	/// This function is called when the player unpauses the game.
	/// </summary>
	public void UnPauseGame()
	{
		// A dead player cannot unpause; the time scale is left unchanged.
		if(PlayerSpriteCharController.PLAYER.Health <= 0 )
		{

		}
		else
		{
			Time.timeScale = m_SavedTimeScale;
		}
	}
	
	/// <summary>
	/// This function is called when the opening cutscene is playing.
	/// </summary>
	private void OnGUIOpeningCutscene()
	{
		// Drawn at the negative scroll offset, so increasing m_CutsceneYPosition moves the texture
		// up.
		GUI.DrawTexture(new Rect(0,-m_CutsceneYPosition,m_CutsceneWidth,m_CutsceneHeight),m_CutsceneTexture);
	}
	
	/// <summary>
	/// This function is constantly called and updated while gameover screen is displayed.
	/// </summary>
	private void UpdateGameOver()
	{
		// Only a switch between the two landscape orientations re-shows the advert; portrait
		// readings are ignored.
		if( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight )
		{
			if( Screen.orientation != m_CurrentDeviceOrientation )
			{
				m_CurrentDeviceOrientation = Screen.orientation;

				StartCoroutine(AdvertUpdate());
			}
		}
		
					
			// Panel A moves down 20 pixels per frame until it reaches 0, so the speed depends on
			// frame rate; at 331 pixels that takes 17 frames. The first arrival plays the slam
			// sound and requests the game-over advert.
			if(m_GameOverPanelAYPos < 0 && !m_PanelAFinished )
			{
				m_GameOverPanelAYPos += 20;

				if( m_GameOverPanelAYPos >= 0 )
				{
					m_PanelAFinished = true;

					AVAudioManager.PlaySound ("audio_huge_door_slam");					
					AVDynamicAdManager.GetInstance().ShowAd("GameOverScreen");
				}			
			}
			else
			{
				m_GameOverPanelAYPos = 0;
				m_PanelAFinished = true;
			}
			
			// Panel B moves up 20 pixels per frame to 332 reference pixels; with a multiplier of
			// 1, 640 to 332 takes 16 frames, then it is pinned there.
			if( m_GameOverPanelBYPos > 332 * m_HeightMultiplier  && !m_PanelBFinished)
			{
				m_GameOverPanelBYPos -= 20;
				
				if( m_GameOverPanelBYPos <= 332 * m_HeightMultiplier)
				{
					m_PanelBFinished = true;
					m_GameOverPanelBYPos = 332 * m_HeightMultiplier;
				}	
			}
			else
			{
				m_GameOverPanelBYPos = 332 * m_HeightMultiplier;
				m_PanelBFinished = true;
			}	
			
		// The title slides in only after both panels have settled.
		if( m_PanelAFinished && m_PanelBFinished )
		{
			if(GameOverCurrentX < GameOverEndX )
			{
				// Each frame moves the title by half the remaining distance times frame time times
				// 10; at 60 frames per second that is one twelfth of the remaining distance, so it
				// slows as it approaches.
				GameOverCurrentX += ( (GameOverEndX - GameOverCurrentX) / 2) * Time.deltaTime * GameOverSpeed;
			}
			else
			{
				GameOverCurrentX = GameOverEndX;
				
				// Once the title is in place, any touch or key press returns to the main menu.
				if(Input.touchCount > 0 || Input.anyKeyDown)
				{
					LevelLoaderScript.LoadLevel("mainMenu");
				}
			}
		
			// Snaps the last pixel because the easing never quite reaches the target on its own.
			if( Mathf.Abs( GameOverCurrentX - GameOverEndX ) < 1 )
			{
				GameOverCurrentX = GameOverEndX;
			}		
		}
	}
	
	/// <summary>
	/// Display the menu for Game Over player death.
	/// </summary>
	private void OnGUIGameOver()
	{
		GUI.depth = -11;
       
		GUI.DrawTexture(new Rect(0,m_GameOverPanelAYPos,m_GameOverPanelASize.x,m_GameOverPanelASize.y),m_GameOverPanelA);
 		GUI.DrawTexture(new Rect(0,m_GameOverPanelBYPos,m_GameOverPanelBSize.x,m_GameOverPanelBSize.y),m_GameOverPanelB);
 
		// The title sits 60 scaled pixels above the vertical centre, measured from its bottom
		// edge.
		GUI.DrawTexture(new Rect(GameOverCurrentX,Screen.height/2 - m_GameOverSize.y - 60 * m_HeightMultiplier,m_GameOverSize.x,m_GameOverSize.y),m_GameOverTexture);
 		
		// The prompt and tip appear only after the title reaches its final position.
		if( GameOverCurrentX >= GameOverEndX )
		{
			GUI.Label(new Rect(0,Screen.height/2 - (m_GameOverSize.y / 2) + 20*m_HeightMultiplier, Screen.width, m_TipSize.y),"Touch to continue",TextMenuStyle);
			
			//Do tips
			GUI.DrawTexture(new Rect(32*m_WidthMultiplier,Screen.height - m_TipSize.y - 16 * m_WidthMultiplier, m_TipSize.x,m_TipSize.y),m_TipTexture);
			GUI.Label(new Rect(32*m_WidthMultiplier,Screen.height - m_TipSize.y - 16 * m_WidthMultiplier, Screen.width, m_TipSize.y),"You will keep all weapons and money.", TextMenuStyle);
		}
	}
	
	/// <summary>
	/// Defeated all waves in challenge or story mode.
	/// </summary>
	public void EndLevel()
	{
		// Switches OnGUI to the level-end screen. The Completed label reuses the game-over slide,
		// starting from the off-screen x set in Start and ending at 0.
		m_HasLevelFinished = true;

		m_LevelName = LevelData.GetNiceStoryLevelName(Application.loadedLevelName);
		
		GameOverEndX = 0; 
		
		AVAdvertInterface.ShowAds( AVAdvertInterface.AdvertPosition.BOTTOM_CENTRE );

		// Records the current orientation so only a later change re-shows the advert.
		m_CurrentDeviceOrientation = Screen.orientation;
		
		AVAndroidInterface.SetTotalKillsLeaderboard(PlayerData.TotalZombiesKilled);
	}

	/// <summary>
	/// Animates the level-end screen: slides the panels in, slides the Completed label to x 0, then
	/// counts coins, kills and time up to their totals in three stages, moving the highlight bar to
	/// each row.
	/// </summary>
	private void UpdateEndLevel()
	{
		if( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight )
		{
			if( Screen.orientation != m_CurrentDeviceOrientation )
			{
				m_CurrentDeviceOrientation = Screen.orientation;

				StartCoroutine(AdvertUpdate());
			}
		}
		
		UpdateTime = Time.deltaTime;
					
					// Same panel slide as the game-over screen, but requesting the level-end
					// advert.
					if(m_GameOverPanelAYPos < 0 && !m_PanelAFinished )
					{
						m_GameOverPanelAYPos += 20;
			
						if( m_GameOverPanelAYPos >= 0 )
						{
							AVAudioManager.PlaySound ("audio_huge_door_slam");
							
							m_PanelAFinished = true;							
							AVDynamicAdManager.GetInstance().ShowAd("LevelEndScreen");
						}			
					}
					else
					{
						m_GameOverPanelAYPos = 0;
						m_PanelAFinished = true;
					}
						
					if( m_GameOverPanelBYPos > 332 * m_HeightMultiplier  && !m_PanelBFinished)
					{
						m_GameOverPanelBYPos -= 20;
						
						if( m_GameOverPanelBYPos <= 332 * m_HeightMultiplier)
						{
							m_PanelBFinished = true;
							m_GameOverPanelBYPos = 332 * m_HeightMultiplier;
						}	
					}
					else
					{
						m_GameOverPanelBYPos = 332 * m_HeightMultiplier;
						m_PanelBFinished = true;
					}	
				
		if( m_PanelAFinished && m_PanelBFinished )
		{
			if(GameOverCurrentX < GameOverEndX )
			{
				// The added 5 pixels keeps the label moving near the end; with 900 pixels left at
				// 60 frames per second the step is 5 + 75 = 80.
				GameOverCurrentX += 5 + ( (GameOverEndX - GameOverCurrentX) / 2) * UpdateTime * GameOverSpeed;
			}
			else
			{
				GameOverCurrentX = GameOverEndX;
			}
		
			if( Mathf.Abs( GameOverCurrentX - GameOverEndX ) < 1 )
			{
				GameOverCurrentX = GameOverEndX;
			}		
		}
		
		// The tally starts only once the label has reached x 0.
		if( GameOverCurrentX >= GameOverEndX )
		{
			m_CounterUpdateTimer += UpdateTime;
			
			// Steps at most once per 1/60 second; resetting to 0 discards any leftover time.
			if( m_CounterUpdateTimer >= CounterUpdateRate )
			{
				m_CounterUpdateTimer = 0;
				
				// Stage 0 counts coins, with the highlight on the first row.
				if( m_TickerIndex == 0 )
				{
					m_ScoreTickerPositionY = 128*m_HeightMultiplier;

					if( m_CoinsCounter < PlayerData.MoneyAccumulated )
					{
						// Adds half the remaining amount, clamped between 1 and 100; with 250 left
						// the step is 100, and with 3 left it is 1.
						float t = ( PlayerData.MoneyAccumulated - m_CoinsCounter ) / 2;
 
                        t = (int)Mathf.Max(1, t);
                        t = (int)Mathf.Min(100, t);  

						m_CoinsCounter += (int)t;
					
						if( m_CoinsCounter >= PlayerData.MoneyAccumulated )
						{
							AVAudioManager.PlaySound("audio_button_sound");
						}
					}
					else
					{
						// Stage done: snap to the total, move to the next stage, wait 0.2 seconds,
						// and skip the rest of this frame.
						m_TickerIndex = 1;
						m_CoinsCounter = PlayerData.MoneyAccumulated;
						m_CounterUpdateTimer = -0.2f;
						return;
					}
				}
				
				// Stage 1 counts kills in the same way, with the highlight on the second row.
				if( m_TickerIndex == 1 )
				{
					m_ScoreTickerPositionY = 220*m_HeightMultiplier;

					if( m_KillsCounter < PlayerData.KillsAccumulated )
					{
						float t = ( PlayerData.KillsAccumulated - m_KillsCounter ) / 2;

                        t = (int)Mathf.Max(1, t);
                        t = (int)Mathf.Min(100, t);  

                        m_KillsCounter += (int)t;
                      
						if( m_KillsCounter >= PlayerData.KillsAccumulated )
						{
							AVAudioManager.PlaySound("audio_button_sound");
						}
					}
					else
					{
						m_TickerIndex = 2;
						m_KillsCounter = PlayerData.KillsAccumulated;
						m_CounterUpdateTimer = -0.2f;
						return;
					}
				}
			
				if( m_TickerIndex == 2 )
				{
					m_ScoreTickerPositionY = 310*m_HeightMultiplier;

					// Time counts in fractional steps of half the remainder, at least 0.25 and at
					// most 100, so it can pass the total before being snapped to it.
					if( m_TimeCounter < PlayerData.TimeTakenInLevel )
					{
						float t = ( PlayerData.TimeTakenInLevel - m_TimeCounter ) / 2;
 						t = Mathf.Max(0.25f, t);
                        t = Mathf.Min(100, t);                        

						m_TimeCounter += t;
					
						if( m_TimeCounter >= PlayerData.TimeTakenInLevel )
						{
							AVAudioManager.PlaySound("audio_button_sound");
							m_CounterUpdateTimer = -0.2f;
						}
					}
					else
					{
						// Final stage: stops the looping sound, sets the index to 3 so the Next
						// button appears, and hides the highlight off screen.
						AVAudioManager.StopLoopedSound();
						m_TickerIndex = 3;
						m_TimeCounter = PlayerData.TimeTakenInLevel;
						
						m_ScoreTickerPositionY = -500*m_HeightMultiplier;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the level-end screen from the positions and counters that UpdateEndLevel advances.
	/// </summary>
	private void OnGUIEndLevel()
	{
		GUI.depth = -11;
       	
		GUI.DrawTexture(new Rect(0,m_GameOverPanelAYPos,m_GameOverPanelASize.x,m_GameOverPanelASize.y),m_GameOverPanelA);
 		GUI.DrawTexture(new Rect(0,m_GameOverPanelBYPos,m_GameOverPanelBSize.x,m_GameOverPanelBSize.y),m_GameOverPanelB);
		// The label's x follows the slide, so it enters from the left.
		GUI.Label(new Rect(GameOverCurrentX,10*m_HeightMultiplier,Screen.width,m_GameOverSize.y),"Completed " + m_LevelName,m_LevelFinishedStageStyle);
		
		if( GameOverCurrentX >= GameOverEndX )
		{
			// The stats panel and all three rows appear only after the label has reached its final
			// position.
			GUI.DrawTexture(new Rect(60*m_WidthMultiplier,108*m_HeightMultiplier,486*m_WidthMultiplier,314*m_HeightMultiplier),m_LevelEndPanelTex);
			
			GUI.DrawTexture(new Rect(107*m_WidthMultiplier,156*m_HeightMultiplier,39*m_WidthMultiplier,42*m_HeightMultiplier),m_MoneyIcon);
			GUI.Label(new Rect(107*m_WidthMultiplier + 45*m_WidthMultiplier + 10*m_WidthMultiplier,146*m_HeightMultiplier,Screen.width,Screen.height),"Coins:",m_LevelFinishedStatStyle);
 		 	GUI.Label(new Rect(20*m_WidthMultiplier,148*m_HeightMultiplier,486*m_WidthMultiplier,314*m_HeightMultiplier),m_CoinsCounter.ToString(),m_LevelFinishedStatTextStyle);
		
			GUI.DrawTexture(new Rect(107*m_WidthMultiplier,245*m_HeightMultiplier,44*m_WidthMultiplier,59*m_HeightMultiplier),m_SkullIcon);
			GUI.Label(new Rect(107*m_WidthMultiplier + 45*m_WidthMultiplier + 10*m_WidthMultiplier,240*m_HeightMultiplier,Screen.width,Screen.height),"Kills:",m_LevelFinishedStatStyle);
 		 	GUI.Label(new Rect(20*m_WidthMultiplier,238*m_HeightMultiplier,486*m_WidthMultiplier,314*m_HeightMultiplier),m_KillsCounter.ToString(),m_LevelFinishedStatTextStyle);
					
			GUI.DrawTexture(new Rect(107*m_WidthMultiplier,339*m_HeightMultiplier,34*m_WidthMultiplier,45*m_HeightMultiplier),m_TimeIcon);
			GUI.Label(new Rect(107*m_WidthMultiplier + 45*m_WidthMultiplier + 10*m_WidthMultiplier,329*m_HeightMultiplier,Screen.width,Screen.height),"Time:",m_LevelFinishedStatStyle);
 		 	GUI.Label(new Rect(20*m_WidthMultiplier,328*m_HeightMultiplier,486*m_WidthMultiplier,314*m_HeightMultiplier),AVUtility.TimeStringFromFloat(m_TimeCounter),m_LevelFinishedStatTextStyle);
		
			// Drawn after the rows, at the row position chosen by the current tally stage.
			GUI.DrawTexture(new Rect(70*m_WidthMultiplier,m_ScoreTickerPositionY,474*m_WidthMultiplier,122*m_HeightMultiplier),m_ScoreTickerTex);
						
			// Next leads to the shop and appears only after all three counters have finished.
			if( m_TickerIndex >= 3 )
			{
				if(GUI.Button(new Rect(Screen.width/2 - m_LevelFinishedNextWidth/2,Screen.height-(m_LevelFinishedNextHeight*2)-(20*m_HeightMultiplier),m_LevelFinishedNextWidth,m_LevelFinishedNextHeight),"Next", PauseMenuStyle))
				{				
					LevelLoaderScript.LoadLevel("ShopScreen");
				}
			}
		}	
   	}
}
