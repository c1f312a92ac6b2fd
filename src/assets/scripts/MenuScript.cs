/*
 * Runs a Unity main menu drawn with immediate-mode GUI. Start loads saved player data, builds the
 * backdrop, artwork and title sprites, creates the button and text styles, and scales layout
 * values from a 960 by 640 reference to the real screen. Each frame, Update refits button size and
 * background to the screen, and OnGUI draws the screen for the current MenuState plus the settings
 * and stats buttons. Clicks either move between states through ChangeState, which swaps the
 * visible title sprite, or write PlayerData, save it and fade to black before LoadLevel loads a
 * scene. The draw methods depend on the fonts, styles, sprites, statistics strings and music
 * source that Start assigns.
 */
using UnityEngine;

/// <summary>
/// Start looks up a CameraFade on the main camera and an AudioSource in the scene, then calls into
/// both, so the scene needs them.
/// </summary>
public class MenuScript : MonoBehaviour
{
    #region VARS

    //--- STATE MACHINE ---//
    /**
     * The possible values of this state machine. Do not confuse with game states, this
     * does not in any way affect the game virtual (VirtualSceen) or HUD layouts.
     */
    private MenuState m_CurrentState;
    /// <summary>
    /// Main is the first member, so an unassigned m_CurrentState starts as Main. Start never calls
    /// ChangeState, which is why the main title is the only title sprite Start leaves active.
    /// </summary>
    private enum MenuState
    {
        Main, Story, NewStory, Onslaught, Settings, VideoSettings, VideoSettingsAdvanced, Stats,
        Testing,
    }

    //--- STYLE VARS ---//
    // Main styles
    public GUISkin skin;
    /// <summary>
    /// Start replaces these styles, the arrow and stats styles with new GUIStyle objects, so
    /// Inspector values for them are not kept; only skin survives, with its thumb sizes rescaled.
    /// </summary>
    public GUIStyle mainStyle;
    public GUIStyle mainStyleSmall;
    public GUIStyle settingsStyle;
    public GUIStyle statsStyle;

    // stat style
    public GUIStyle m_StyleArrowUp;
    public GUIStyle m_StyleArrowDown;

    // font styles 
    public Font WhiteFont;
    public Font WhiteFontSmall;
    // add reference to the font to work with 
    private Font m_CurrentFont;

    //--- STATS ---//
    public Font MenuBlueStatsFont;
    /// <summary>
    /// Both stats fonts are overwritten in Start by font manager lookups at size 40.
    /// </summary>
    public Font MenuWhiteStatsFont;
    public GUIStyle statsBlueStyle;
    public GUIStyle statsWhiteStyle;

    //--- TEXTURE HOLDERS (PRIVATE) ---//
    // private references to textures
    private Texture2D m_texButton;
    private Texture2D m_texButtonHover;
    private Texture2D m_texArrowDown;
    private Texture2D m_texArrowDownHover;
    private Texture2D m_texArrowUp;
    private Texture2D m_texArrowUpHover;
    private Texture2D m_texSettings;
    private Texture2D m_texSettingsHover;
    private Texture2D m_texStats;
    private Texture2D m_texStatsHover;

    //--- BUTTON POSITIONING VARS ---//
    // controllers on menu x position
    public float m_ButtonXPos 		= 800.0f;
    /// <summary>
    /// These defaults are the 960 by 640 reference values. Start rescales height, Y, spacing and
    /// the extra buttons to the screen, and Update recomputes width and X every frame, so editing
    /// the initial values has no lasting effect.
    /// </summary>
    private float m_ButtonYPos 		= 250.0f;
    private float m_ButtonWidth		= 256.0f;
    private float m_ButtonHeight 	= 92.0f;
    private float m_ButtonSpacing 	= 120.0f;
    private float m_ExtraButtonSize = 80.0f;
    private float m_ExtraButtonSpacing = 120.0f;

    //--- ADDED SPRITE VARS ---//
    // text sprite variables
    private GUITexture m_TextMainMenu;
    private GUITexture m_TextStoryMode;
    private GUITexture m_TextOnslaught;
    private GUITexture m_TextSettings;
    private GUITexture m_TextStatistics;
    private GUITexture m_TextHighscores;
    private GUITexture m_TextConfirm;

    // associated sprites
    private GUITexture m_SpriteGravestone;
    private GUITexture m_SpriteText;

    // parents of sprite gameobjects
    private GameObject m_SpriteObjects; 

    // used to save just constructed sprite
    private GameObject m_RecentObject;

    // used to save references to other necessary
    private CameraFade m_CameraFade;

    //--- LEVEL LOADING VARS ---//
    // used to store the next level to load, pass to camerafade
    private string m_LevelToLoad;
    // amount of time to fade when changing levels
    public float FadeTime;

    //--- ENABLE BUTTONS CONTROLLING VARS ---//
    // flag to tell menu to show continue buttons or not
    private bool m_DisplayStoryModeContinue;
    private bool m_DisplayOnslaughtContinue;

    // array of strings to display as statistics
    private string[] m_Statistics;
    // index of the starting statistic to show
    private int m_ShownStatisticIndex;

    /// <summary>
    /// DrawSettings writes the music slider value into this source's volume.
    /// </summary>
    private AudioSource m_MusicSource;
    /// <summary>
    /// Starts true; when false, DrawStatsScrollBar draws the bar without its up and down arrows.
    /// </summary>
    private bool m_ShowingScrollButtons = true;
    /// <summary>
    /// Update resizes this every frame so the backdrop still covers the screen after a resolution
    /// change.
    /// </summary>
    private OTSprite backgroundSprite;

    /// <summary>
    /// Index 0 to 4 into the five story start points. UpdateStoryLevelSelection keeps the caption
    /// in step with it, and StartNewGame maps it to a StoryLevel.
    /// </summary>
    private int m_CurrentStoryLevelSelection;
    private string m_CurrentStoryLevelSelectionName = "Arctic";

    #endregion VARS

    #region OVERRIDE_FUNCTIONS
    #region STATE_MACHINE

    /**
     * Every time we change our state, we update the state variable and
     * turn on the title text sprite that belongs to the new state.
     */
    private void ChangeState(MenuState state)
    {
        // Stored first so the next OnGUI pass draws the new screen; the switch below only touches
        // title sprites.
        m_CurrentState = state;

        // VideoSettings, VideoSettingsAdvanced and Testing leave the titles untouched, so the
        // title from the previous state stays on screen.
        switch (state)
        {
            case MenuState.Main:
                DisableText();
                m_TextMainMenu.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.Story:
                DisableText();
                m_TextStoryMode.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.NewStory:
                // NewStory reuses the Story title, because it is a sub-screen of Story.
                DisableText();
                m_TextStoryMode.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.Onslaught:
                DisableText();
                m_TextOnslaught.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.Settings:
                DisableText();
                m_TextSettings.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.VideoSettings:
                break;
            case MenuState.VideoSettingsAdvanced:
                break;
            case MenuState.Stats:
                Debug.Log("Setting stats");
                DisableText();
                m_TextStatistics.gameObject.SetActiveRecursively(true);
                break;
            case MenuState.Testing:
                break;
        }
    }

    /**
     * Function used to turn off all the text sprites, because we turn one on for each
     * state.
     */
    private void DisableText()
    {
        // Hides all seven title sprites, so after ChangeState turns one back on exactly one title
        // is visible.
        m_TextMainMenu.gameObject.SetActiveRecursively(false);
        m_TextStoryMode.gameObject.SetActiveRecursively(false);
        m_TextOnslaught.gameObject.SetActiveRecursively(false);
        m_TextSettings.gameObject.SetActiveRecursively(false);
        m_TextStatistics.gameObject.SetActiveRecursively(false);
        m_TextHighscores.gameObject.SetActiveRecursively(false);
        m_TextConfirm.gameObject.SetActiveRecursively(false);
    }
    #endregion STATE_MACHINE


    /**
     * Loads the player data, builds the menu sprites, textures and styles,
     * sizes the buttons to the screen and fills in the statistics.
     */
    void Start()
    {
        // Takes whichever active AudioSource Unity finds first.
        m_MusicSource = FindObjectOfType( typeof(AudioSource) ) as AudioSource;
        // loads in the basic player inventory from player prefs
        PlayerData.LoadData();

        // initialize stats fonts
        MenuWhiteStatsFont = AVFontManager.GetFont("Woodstamp", "White", 40);
        MenuWhiteStatsFont.material.color = Color.white;

        MenuBlueStatsFont = AVFontManager.GetFont("Woodstamp", "LightBlue", 40);
        MenuBlueStatsFont.material.color = Color.blue;

        // reference the camera fade script attached to the main camera
        m_CameraFade = Camera.main.GetComponent(typeof(CameraFade)) as CameraFade;
        // Starting from an opaque black overlay lets the later StartFade to Color.clear fade the
        // menu in from black. LoadLevel fades back to black before leaving.
        m_CameraFade.SetScreenOverlayColor(Color.black);

        // see Survival Sprites ([UnityPath]/Assets/Resources/MenuSprites) or Sprite Creator (OldAssets/Creator)
        // For list of texture names.

        // our parent object for the background
        m_SpriteObjects = AVUtility.CreateNewGameObject("Menu Sprites");

        // The backdrop starts at the origin and spans the full screen.
        backgroundSprite= ConstructSprite("backdrop_MenuSD", new Vector2(), new Vector2(Screen.width, Screen.height), "Background", m_SpriteObjects);

        // GUITexture positions are viewport coordinates, with z ordering the layers. The Viking
        // art anchors at the bottom-left corner. The gravestone anchors at the bottom-right, and
        // its negative inset X of -584 draws it leftward from that corner.
        ConstructGUITexture("menuSprites_Viking", new Rect(10.0f, 50.0f, 475.0f, 402.0f), new Vector3(0f, 0f, -1f));
        ConstructGUITexture("menuSprites_Gravestone", new Rect(-584.0f, 0.0f, 537.0f, 598.0f), new Vector3(1f, 0f, 0f));
        // Read straight after building the gravestone, because every ConstructGUITexture call
        // overwrites m_RecentObject. The gravestone inset width later drives button width and X.
        m_SpriteGravestone = m_RecentObject.GetComponent( typeof(GUITexture) ) as GUITexture;

        // update the text-sprite reference variables
        m_TextMainMenu = ConstructGUITexture("menuText_Title", new Rect(-530.0f, -200.0f, 470, 198), new Vector3(1, 1f, 1f));
        // Titles anchor at the top-right corner (1, 1) and use negative insets to extend left and
        // down. The main title stays active because the menu starts in Main; every other title is
        // hidden until ChangeState turns it on.
        m_TextStoryMode = ConstructGUITexture("menuText_Story", new Rect(-410.0f, -199f, 260f, 72f), new Vector3(1, 1f, 1f));
        m_TextStoryMode.gameObject.SetActiveRecursively(false);
        m_TextOnslaught = ConstructGUITexture("menuText_Onslaught", new Rect(-404.0f, -199f, 240f, 72f), new Vector3(1, 1f, 1f));
        m_TextOnslaught.gameObject.SetActiveRecursively(false);
        m_TextSettings = ConstructGUITexture("menuText_Settings", new Rect(-380.0f, -197f, 194, 70), new Vector3(1, 1f, 1f));
        m_TextSettings.gameObject.SetActiveRecursively(false);
        m_TextStatistics = ConstructGUITexture("menuText_Statistics", new Rect(-404.0f, -199f, 232, 72), new Vector3(1, 1f, 1f));
        m_TextStatistics.gameObject.SetActiveRecursively(false);
        // Highscores and Confirm anchor at a Y of 0.9, a little below the top edge, unlike the
        // other titles.
        m_TextHighscores = ConstructGUITexture("menuText_Highscores", new Rect(-420.0f, -104f, 420, 104), new Vector3(1, 0.9f, 1f));
        m_TextHighscores.gameObject.SetActiveRecursively(false);
        m_TextConfirm = ConstructGUITexture("menuText_Confirm", new Rect(-420.0f, -104f, 420, 104), new Vector3(1, 0.9f, 1f));
        m_TextConfirm.gameObject.SetActiveRecursively(false);





        // LOAD TEXTURES AND FONTS:

        // load arrow sprites 
        m_texArrowDown      = AVUtility.LoadTextureFromResources("button_ArrowDown");
        m_texArrowDownHover = AVUtility.LoadTextureFromResources("button_ArrowDownHover");

        // load button sprites (we can add more if we want )
        m_texButton = AVUtility.LoadTextureFromResources("button_LargeBlank");
        m_texButtonHover = AVUtility.LoadTextureFromResources("button_LargeBlankHover");

        m_texSettings = AVUtility.LoadTextureFromResources("button_Settings");
        m_texSettingsHover = AVUtility.LoadTextureFromResources("button_SettingsHover");

        m_texStats = AVUtility.LoadTextureFromResources("button_Stats");
        m_texStatsHover = AVUtility.LoadTextureFromResources("button_StatsHover");

        m_texArrowUp = AVUtility.LoadTextureFromResources("button_UpArrow");
        m_texArrowUpHover = AVUtility.LoadTextureFromResources("button_UpArrowHover");

        // load the font 
        m_CurrentFont = AVFontManager.GetFont("Woodstamp", "White", 72);
        // NOTE: size passed here should be AT LEAST as large as the large size listed in the font manager

        // create the main button style everything will use 
        mainStyle = new GUIStyle();
        // MiddleCenter centres the caption inside the blank button texture.
        mainStyle.font = m_CurrentFont;
        mainStyle.alignment = TextAnchor.MiddleCenter;

        mainStyle.normal.background = m_texButton;
        // All three states share one text colour, so only the background tells a pressed button
        // apart.
        mainStyle.normal.textColor = new Color(3.4f, 1.59375f, 1.4088398f, 1.0f);

        // Hover keeps the plain texture and only active swaps to the Hover image, so the highlight
        // shows while the button is held down, not when the pointer rests on it.
        mainStyle.hover.background = m_texButton;
        mainStyle.hover.textColor = new Color(3.4f, 1.59375f, 1.4088398f, 1.0f);

        mainStyle.active.background = m_texButtonHover;
        mainStyle.active.textColor = new Color(3.4f, 1.59375f, 1.4088398f, 1.0f);
		
		// stat arrows
		m_StyleArrowUp = new GUIStyle();
		// The arrows set only normal and active backgrounds, so the pressed image appears only
		// while an arrow is held.
		m_StyleArrowUp.normal.background = m_texArrowUp;
		m_StyleArrowUp.active.background = m_texArrowUpHover;
		
		m_StyleArrowDown = new GUIStyle();
		m_StyleArrowDown.normal.background = m_texArrowDown;
		m_StyleArrowDown.active.background = m_texArrowDownHover;
		
		
		// setup stats text styles
		statsBlueStyle = new GUIStyle();
		statsBlueStyle.font = MenuBlueStatsFont;
		// The colour is given as 0 to 255 components divided by 255 to fit Color's 0 to 1 range.
		statsBlueStyle.normal.textColor = new Color(75.0f/255.0f, 160.0f/255.0f, 181.0f/255.0f, 1.0f);
		
		statsWhiteStyle = new GUIStyle();
		statsWhiteStyle.font = MenuWhiteStatsFont;
		// DrawStats draws the label with the blue style at its default alignment and the value
		// with this style in the same rectangle. MiddleRight pushes the value to the far edge,
		// putting both on one row.
		statsWhiteStyle.alignment = TextAnchor.MiddleRight;
		statsWhiteStyle.normal.textColor = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 1.0f);
		
		// setup other styles
		settingsStyle = new GUIStyle();
        // The settings button has an empty caption, so the image is all that shows.
        settingsStyle.normal.background = m_texSettings;
        settingsStyle.hover.background = m_texSettings;
        settingsStyle.active.background = m_texSettingsHover; 

        statsStyle = new GUIStyle(); 
        statsStyle.normal.background = m_texStats;
        statsStyle.hover.background = m_texStats;
        statsStyle.active.background = m_texStatsHover; 

        // UPDATE POSITIONS

        // widths are different now, so I have to do a minor calculation
        m_ButtonWidth = m_SpriteGravestone.pixelInset.width - 16f;
        // Example at 1920 by 1280: height 92 becomes 184, X 800 becomes 1600, Y 250 becomes 500
        // and spacing 120 becomes 240.
        m_ButtonHeight = 92f * (Screen.height / 640f);
        m_ButtonXPos = 800f * (Screen.width / 960f);//800 
        m_ButtonYPos = 250f * (Screen.height / 640f);
        m_ButtonSpacing = 120f * (Screen.height / 640f);

        // The extra buttons scale with width only; at 1920 wide they are 160 pixels square and 240
        // apart.
        m_ExtraButtonSize = 80f * (Screen.width / 960f);
        m_ExtraButtonSpacing = 120 * (Screen.width / 960f);

        // FADE IN FROM THE BEGINNING
        m_CameraFade.StartFade(Color.clear, FadeTime);


		// Instantiate Stats
		m_Statistics = new string[] {
			"Time Played`" + AVUtility.TimeStringFromFloat(PlayerData.TotalPlayTime),
			"Zombies Killed`" 	+ PlayerData.TotalZombiesKilled,
			"Deaths`" 			+ PlayerData.TotalDeaths,
			"Bullets Fired`" 	+ PlayerData.BulletsFired,
			"Axes Thrown`" 		+ PlayerData.AxesThrown,
			"Knives Thrown`"	+ PlayerData.KnivesThrown,
			"Dynamite Thrown`" 	+ PlayerData.DynamiteThrown,
			"Bazookas Fired`" 	+ PlayerData.BazookasFired,
			"Zombies Zapped`" 	+ PlayerData.ZombiesZapped,
			"Zombies Frozen`" 	+ PlayerData.ZombiesFrozen,
			"Zombies Melted`" 	+ PlayerData.ZombiesMelted,
			"Time Gone Berserk`" + AVUtility.TimeStringFromFloat(PlayerData.TimeBeserk),
			"Zombies BBQed`" 	+ PlayerData.ZombiesBBQd,
			"Zombies Beaten`"	+ PlayerData.ZombiesBeaten			
		};
		
		// Set variables for scroll bars
		m_DisplayStoryModeContinue = (PlayerData.StoryLevel < 0 ? false : true);
		// The continue buttons follow progress as loaded at Start. Story continue appears for any
		// StoryLevel of 0 or more, and onslaught continue for any OnslaughtLevel except -1. The
		// statistics strings above are also fixed here, so they show the totals as loaded.
		m_DisplayOnslaughtContinue = (PlayerData.OnslaughtLevel == -1 ? false : true);

        // The thumbs scale in both dimensions by the width ratio alone; at 1920 wide the 44 by 59
        // thumb becomes 88 by 118.
        skin.verticalScrollbarThumb.fixedWidth = 44 * (Screen.width / 960f);
        skin.verticalScrollbarThumb.fixedHeight = 59 * (Screen.width / 960f);

        skin.horizontalSliderThumb.fixedWidth = 44 * (Screen.width / 960f);
        skin.horizontalSliderThumb.fixedHeight = 59 * (Screen.width / 960f);

        skin.horizontalScrollbarThumb.fixedWidth = 44 * (Screen.width / 960f);
        skin.horizontalScrollbarThumb.fixedHeight = 59 * (Screen.width / 960f);
    }
    /**
     * Called every frame. Keeps the buttons and the background fitted to the
     * screen and handles the data reset and quit keys.
     */
    void Update()
    {
        // UPDATE POSITIONS
        m_ButtonWidth = m_SpriteGravestone.pixelInset.width * 0.75f;
        // Example with a gravestone inset 540 wide: the buttons are 405 wide, and their shared
        // centre line sits 300 pixels in from the right edge.
        m_ButtonXPos = Screen.width - (m_SpriteGravestone.pixelInset.width / 1.8f);

		// Adjust our background sprite size to fit the resolution.
		backgroundSprite.size = new Vector2(Screen.width, Screen.height);

        // On SUPER rare occasions that the PlayerPrefs need to be reset, press Q+P
        if (Input.GetKey(KeyCode.Q))
        {
            // Both keys must be held in the same frame. GetKey stays true while held, so the reset
            // repeats every frame the pair is down. After DeleteAll, the upgrade manager is
            // recreated and LoadData then SaveData write back what PlayerData loads from the
            // emptied prefs.
            if (Input.GetKey(KeyCode.P))
            {
                Debug.LogWarning("DELETING ALL DATA");
                PlayerPrefs.DeleteAll();
                UpgradeManager.Manager = new UpgradeManager();
                PlayerData.LoadData();
                PlayerData.SaveData();
            }
        }

        // Escape quits from any menu state; Application.Quit does nothing in the editor.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }


	private void OnGUI()
	{
        // Sits 20 pixels above the bottom edge at the left.
        GUI.Label(new Rect(0, Screen.height - 20, 256, 32), "Version: " + PlayerData.GameVersion);

        // With no skin assigned, the draw calls use whatever GUI.skin already is.
        if (skin != null)
        {
            GUI.skin = skin;
        }


		// DRAW MAIN STATE OBJECTS
		switch (m_CurrentState)
		{
            case MenuState.Main:
                DrawMain();
                break;
            case MenuState.Story:
                DrawStory();
                break;
            case MenuState.NewStory:
                DrawNewStory();
                break;
            case MenuState.Onslaught:
                DrawOnslaught();
                break;
            case MenuState.Settings:
                DrawSettings();
                break;
            case MenuState.VideoSettings:
                DrawVideoSettings();
                break;
            case MenuState.VideoSettingsAdvanced:
                DrawAdvancedVideoSettings();
                break;
            case MenuState.Stats:
                DrawStats();
                break;
            case MenuState.Testing:
                DrawTest();
                break;
            default:
                // This is just to keep the compiler happy
                break;
		}

        // Draws our extras 
        // (settings, stats)
        if (GUI.Button(new Rect(20, 20, m_ExtraButtonSize, m_ExtraButtonSize), string.Empty, settingsStyle))
        {
            ChangeState(MenuState.Settings);
        }

        // The settings and stats buttons are drawn after the state screen in every state, so they
        // jump straight to those states from anywhere. The stats button sits one extra spacing to
        // the right of settings.
        if (GUI.Button(new Rect(20 + m_ExtraButtonSpacing, 20, m_ExtraButtonSize, m_ExtraButtonSize), string.Empty, statsStyle))
        {
            ChangeState(MenuState.Stats);
        }

        DrawTestButton();
	}

    //--- STATE MACHINE FUNCTIONS ---//


    private void DrawMain()
    {
        // draws the main menu
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), "Story", mainStyle))
        {
            ChangeState(MenuState.Story);
        }

        // Each left edge is m_ButtonXPos minus half the width, so all buttons share one centre
        // line; rows step down from m_ButtonYPos by m_ButtonSpacing.
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), "Onslaught", mainStyle))
        {
            ChangeState(MenuState.Onslaught);
        }

        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing * 2, m_ButtonWidth, m_ButtonHeight), "Shop", mainStyle))
        {
            // Shop is a scene load, not a menu state; LoadShop patches and saves player data
            // first.
            LoadShop();
        }
    }

    private void DrawStory()
    {
        // With a story in progress the slots are Continue, New Game and Hard Mode; without one,
        // New Game and Hard Mode each move up one slot.
        if (m_DisplayStoryModeContinue)
        {
            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), "Continue", mainStyle))
            {
                ContinueGame();
            }

            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), "New Game", mainStyle))
            {
                // New Game opens the start-point picker instead of starting at once.
                ChangeState(MenuState.NewStory);
            }
            // Hard Mode unlocks after one hard-mode completion. From two completions on, the
            // caption adds the count, so 3 completions read Hard Mode  x3.
            if (PlayerData.StoryHardModeCompletes >= 1 )
            {
                if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing * 2, m_ButtonWidth, m_ButtonHeight), "Hard Mode" + (PlayerData.StoryHardModeCompletes >= 2 ? "  x" + PlayerData.StoryHardModeCompletes.ToString() : string.Empty), mainStyle))
                {
                    StartHardMode();
                }
            }
        }
        else
        {
            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), "New Game", mainStyle))
            {
                ChangeState(MenuState.NewStory);
            }
            if (PlayerData.StoryHardModeCompletes >= 1 )
            {
                if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), "Hard Mode" + (PlayerData.StoryHardModeCompletes >= 2 ? "  x" + PlayerData.StoryHardModeCompletes.ToString() : string.Empty), mainStyle))
                {
                    StartHardMode();
                }
            }
        }

        DrawBackButton();
    }

    private void DrawNewStory()
    {
        // Draw out level override
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), m_CurrentStoryLevelSelectionName, mainStyle))
        {
            // Each click advances to the next start point and wraps from Underground Bunker back
            // to Arctic.
            UpdateStoryLevelSelection();
        }

        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), "Start!", mainStyle))
        {
            // Uses whichever start point the caption above currently shows.
            StartNewGame();
        }

        DrawBackButton();
    }

	private void DrawSettings()
	{
        // The ratios are reference size over screen size, so dividing a reference coordinate by
        // them gives screen pixels. At 1920 by 1280 both are 0.5, and the 246 start becomes 492.
        float DrawRatioWidth = (960.0f / Screen.width);
        float DrawRatioHeight = (640.0f / Screen.height);

        float SettingsYIntial = 246.0f / DrawRatioHeight;

		// draws the settings menu
        GUI.Label(new Rect(m_ButtonXPos - (56.0f / DrawRatioWidth), SettingsYIntial, 400f, 400f), "SOUND FX", statsBlueStyle);
		// The sliders write straight into PlayerData every frame over 0 to 1. SaveData is not
		// called here, so the values are stored by the next SaveData call, for example when a game
		// starts.
		PlayerData.AudioSoundVolume = GUI.HorizontalSlider(
			new Rect(m_ButtonXPos - m_ButtonWidth / 2, SettingsYIntial + (50.0f / DrawRatioHeight), m_ButtonWidth, 50.0f / DrawRatioHeight),
			PlayerData.AudioSoundVolume, 0.0F, 1.0F);

		// The music label and slider sit one m_ButtonSpacing below the sound ones. The label
		// offsets of 56 and 35 are reference pixels left of the button centre.
		GUI.Label(new Rect(m_ButtonXPos - (35.0f / DrawRatioWidth), m_ButtonSpacing + SettingsYIntial, 400f, 400f), "MUSIC", statsBlueStyle);
        PlayerData.AudioMusicVolume = GUI.HorizontalSlider(
			new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonSpacing + SettingsYIntial + (50.0f / DrawRatioHeight), m_ButtonWidth, 50.0f / DrawRatioHeight),
			PlayerData.AudioMusicVolume, 0.0F, 1.0F);

		// Only music is pushed to a live source, so the music slider changes the playing volume at
		// once; the sound-effects value is only held in PlayerData.
		m_MusicSource.volume = PlayerData.AudioMusicVolume;

        DrawBackButton();
	}

    private void DrawVideoSettings()
    {
        // draws the settings menu
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight),
            "GFX Level: " + SettingsData.CurrentBasicSetting, mainStyle))
        {
            // Cycles Low, Med, High, then back to Low. Any other value, such as Custom set by the
            // advanced screen, falls through to default and becomes Low.
            switch (SettingsData.CurrentBasicSetting)
            {
                case SettingsData.BasicSettings.Low:
                    SettingsData.SetBasicSetting(SettingsData.BasicSettings.Med);
                    break;
                case SettingsData.BasicSettings.Med:
                    SettingsData.SetBasicSetting(SettingsData.BasicSettings.High);
                    break;
                case SettingsData.BasicSettings.High:
                default:
                    SettingsData.SetBasicSetting(SettingsData.BasicSettings.Low);
                    break;
            }
        }

        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), 
            "Advanced Settings", mainStyle))
        {
            ChangeState(MenuState.VideoSettingsAdvanced);
        }


        DrawBackButton();
    }

    private void DrawAdvancedVideoSettings()
    {
        // draws the settings menu
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight),
            "Particles: " + ( SettingsData.m_SpawningParticles ? "On" : "Off" ), mainStyle))
        {
            SettingsData.m_SpawningParticles = !SettingsData.m_SpawningParticles;
            // Any advanced change marks the preset as Custom, so the basic screen's label stops
            // naming a preset the individual settings may no longer match.
            SettingsData.CurrentBasicSetting = SettingsData.BasicSettings.Custom;
        }

        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight),
            "Enemy Bodies: " + SettingsData.PersistantBodies.ToString(), mainStyle))
        {
            // Bodies cycle Low, Med, High; High and any other value wrap to Low.
            switch (SettingsData.PersistantBodies)
            {
                case SettingsData.BasicSettings.Low:
                    SettingsData.PersistantBodies = SettingsData.BasicSettings.Med;
                    break;
                case SettingsData.BasicSettings.Med:
                    SettingsData.PersistantBodies = SettingsData.BasicSettings.High;
                    break;
                default:
                    SettingsData.PersistantBodies = SettingsData.BasicSettings.Low;
                    break;
            }
            SettingsData.CurrentBasicSetting = SettingsData.BasicSettings.Custom;
        }

        DrawBackButton();
    }

    private void DrawStats()
    { 
		// We're drawing offset statistics, six at a time starting at the scroll index
		
		float DrawRatioWidth = (960.0f / Screen.width);
        float DrawRatioHeight = (640.0f / Screen.height);

        // Shows a window of six entries starting at m_ShownStatisticIndex. Row i sits at reference
        // Y 246 + 54i, so rows run from 246 to 516, and entries past the end of the array are
        // skipped.
        for (int i = 0; i < 6; i++)
        {
            int currentIndex = i + m_ShownStatisticIndex;

            if (currentIndex < m_Statistics.Length)
            {
                // Each entry holds a label, a backtick, then the value. The label plus a colon is
                // drawn in blue and the value in right-aligned white in the same rectangle, so
                // Deaths`7 shows Deaths: at the left and 7 at the right.
                GUI.Label(new Rect(485.0f / DrawRatioWidth, (246 + (i * 54)) / DrawRatioHeight, m_SpriteGravestone.pixelInset.width / 1.5f, 200f), m_Statistics[currentIndex].Split('`')[0] + ":", statsBlueStyle);
                string stat = m_Statistics[currentIndex].Split('`')[1];
                GUI.Label(new Rect(485.0f / DrawRatioWidth, (246 + (i * 54)) / DrawRatioHeight, m_SpriteGravestone.pixelInset.width / 1.5f, 200f), stat, statsWhiteStyle);
            }
        }

        // The bar is centred at reference (870, 400) with a height of 250; DrawStatsScrollBar
        // centres it vertically on y.
        DrawStatsScrollBar(870, 400, 100, 250);

        DrawBackButton();
	}
	
	private void DrawStatsScrollBar(int x, int y, int width, int height)
	{ 
		float DrawRatioWidth = (960.0f / Screen.width);
        float DrawRatioHeight = (640.0f / Screen.height);
        // The arrow images are square, 70 reference pixels scaled by the width ratio.
        float arrowImageLength = 70 / DrawRatioWidth;
		
		// The scrollbar uses a thumb size of 1 over 0 to Length - 5, and the cast truncates its
		// float result to a whole row index. With 14 entries the arrows cap the index at 8, so the
		// last window shows entries 8 to 13.
		m_ShownStatisticIndex = (int)GUI.VerticalScrollbar(new Rect(x /DrawRatioWidth, (y-height/2) /DrawRatioHeight, width, height / DrawRatioWidth), m_ShownStatisticIndex, 1.0f, 0, m_Statistics.Length - 5);

		if (m_ShowingScrollButtons)
		{
            // The up arrow sits above the bar and the down arrow below it, each offset from y by
            // half the bar height plus half an arrow.
            if (GUI.Button(new Rect((x - 25 / DrawRatioWidth) / DrawRatioWidth, (y - arrowImageLength / 2 - height / 2 - arrowImageLength / 2) / DrawRatioHeight, arrowImageLength, arrowImageLength), string.Empty, m_StyleArrowUp))
			{
				m_ShownStatisticIndex--;
				// Clamped at 0 so the window never starts before the first entry.
				if (m_ShownStatisticIndex < 0)
				{
					m_ShownStatisticIndex = 0;
				}
			}
			
            if (GUI.Button(new Rect((x - 25 / DrawRatioWidth) / DrawRatioWidth, (y - arrowImageLength / 2 + height / 2 + arrowImageLength / 2) / DrawRatioHeight, arrowImageLength, arrowImageLength), string.Empty, m_StyleArrowDown))
			{
				m_ShownStatisticIndex++;
				// Clamped so the six-row window never starts past Length - 6.
				if (m_ShownStatisticIndex > m_Statistics.Length - 6)
				{
					m_ShownStatisticIndex = m_Statistics.Length - 6;
				}
			}
		}
	}
	
	private void DrawOnslaught()
	{
		if (m_DisplayOnslaughtContinue)
        {
            // With a saved run, New Onslaught takes the second slot and Continue takes the top
            // one. The caption shows the next wave counted from one, so a saved OnslaughtLevel of
            // 4 reads Continue Wave: 5.
            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing,
                m_ButtonWidth, m_ButtonHeight), "New Onslaught", mainStyle))
            {
                StartNewOnslaughtGame();
            }

            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight),  
                "Continue Wave: " + (PlayerData.OnslaughtLevel + 1), mainStyle))
            {
                ContinueOnslaughtGame();
            }
        }
        else
        {
            if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), "New Onslaught", mainStyle))
            {
                StartNewOnslaughtGame();
            }
        }

        DrawBackButton();
	}

    private void DrawBackButton()
    {
        // Back sits in the bottom-left corner at half the main button width. It goes up one level
        // for the nested screens (advanced video to video, video to settings, new story to story)
        // and to Main from every other state.
        if (GUI.Button(new Rect(20, Screen.height - m_ButtonHeight - 20, m_ButtonWidth / 2, m_ButtonHeight), "Back", mainStyle))
        {
            if (m_CurrentState == MenuState.VideoSettingsAdvanced)
            {
                ChangeState(MenuState.VideoSettings);
            }
            else if (m_CurrentState == MenuState.VideoSettings)
            {
                ChangeState(MenuState.Settings);
            }
            else if (m_CurrentState == MenuState.NewStory)
            {
                ChangeState(MenuState.Story);
            }
            else
            {
                ChangeState(MenuState.Main);
            }
        }
    }

    private void DrawTest()
    {
        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos, m_ButtonWidth, m_ButtonHeight), "Ice Level A", mainStyle))
        {
            // StoryMode is set before loading, but none of the lives, health or level setup that
            // the start methods do is run.
            PlayerData.StoryMode = true;
            LoadLevel("BaseLevelA");
        }

        if (GUI.Button(new Rect(m_ButtonXPos - m_ButtonWidth / 2, m_ButtonYPos + m_ButtonSpacing, m_ButtonWidth, m_ButtonHeight), "Shop Screen", mainStyle))
        {
            PlayerData.StoryMode = true;
            LoadLevel("ShopScreen");
        }

        DrawBackButton();
    }

    private void DrawTestButton()
    {
    }

	#endregion OVERRIDE_FUNCTIONS
	#region MENU_FUNCTIONS

    #region LEVEL_LOADING

    /**
     * This function loads the level specified. Kickstarts a fade to allow other sprites
     * to fade back in
     */
    void LoadLevel(string level)
    {
		// Fade to Black (using Color.black)
		// And run LoadLevel from then.
        m_CameraFade.StartFade(Color.black, FadeTime, LoadLevel);

        // The parameterless overload passed to StartFade is the completion callback. It reads
        // m_LevelToLoad, so the destination is whatever this field holds when the fade calls back.
        m_LevelToLoad = level;
    }

	void LoadLevel()
	{
        // Hands the stored scene name to LevelLoaderScript after the fade.
        LevelLoaderScript.LoadLevel(m_LevelToLoad);
	}

    #endregion LEVEL_LOADING

    #region CONSTRUCTOR_TOOLS
    /**
     * Adds an OTSprite with the given resource texture to the scene at the 
     * given position and size, under the given parent object.
     */
    private OTSprite ConstructSprite(string texture, Vector2 position, Vector2 size, string name, GameObject parent)
    {
        OTSprite newSprite = null;
        // Loads the texture by resource name and passes it to the shared sprite builder.
        Object tex = AVUtility.LoadTextureFromResources(texture);

        // create new otsprite
        newSprite = AVUtility.ConstructSprite(tex as Texture2D, position, size, 0, name, parent);

        // save reference
        m_RecentObject = newSprite.gameObject;

        // m_RecentObject keeps pointing at this sprite's GameObject until the next construct call
        // replaces it.
        return newSprite;
    }

    /**
     * Adds a GUITexture with the given resource texture to the scene at the 
     * given pixelInset coordinates. Must be passed a Rect from pixel coordinates
     */
    private GUITexture ConstructGUITexture(string texture, Rect pixelInset, Vector3 position)
    {
        Object tex = AVUtility.LoadTextureFromResources(texture);

        // create new gameobject
        m_RecentObject = AVUtility.CreateNewGameObject(texture);

        // add new GUITexture, save it
        GUITexture newSprite = m_RecentObject.AddComponent(typeof(GUITexture)) as GUITexture;

        // add information of texture, pixel inset, position and scale
        newSprite.texture = tex as Texture2D;
        // The inset gives the pixel offset and size relative to the anchor point set by the
        // position.
        newSprite.pixelInset = pixelInset;
        // X and Y are viewport coordinates (0 to 1), and z orders overlapping GUITextures.
        newSprite.transform.position = position;
        // A zero scale makes the on-screen size come only from the pixel inset, not from a
        // fraction of the screen.
        newSprite.transform.localScale = Vector3.zero;

        // call the GUITextureScaleScript - set to scale so it stays on screen
        GUITextureScaleScript scaler = m_RecentObject.AddComponent(typeof(GUITextureScaleScript)) as GUITextureScaleScript;
        scaler.AllowDownsizing = true;
        scaler.AllowUpsizing = true;

        return newSprite;
    }
    #endregion CONSTRUCTOR_TOOLS

    #region MENU_OPTIONS

    private void StartNewGame()
    {
        PlayerData.ShopReturnFlag = false; // since we're just starting, we shouldn't have a shop return flag

        PlayerData.StoryMode = true;
        PlayerData.StoryHardMode = false;

        // reset lives to base + lives bought
        PlayerData.StoryLives = PlayerData.LivesBaseNum + PlayerData.LivesBought;

        // Maps the picker index to a starting StoryLevel: Arctic 0, Base Hyperborea 4, Super Arado
        // 9, Berlin 13, Underground Bunker 18. Any other index leaves the loaded StoryLevel as it
        // was.
        if (m_CurrentStoryLevelSelection == 0)
        {
            PlayerData.StoryLevel = 0;
        }
        if (m_CurrentStoryLevelSelection == 1)
        {
            PlayerData.StoryLevel = 4;
        }
        if (m_CurrentStoryLevelSelection == 2)
        {
            PlayerData.StoryLevel = 9;
        }
        if (m_CurrentStoryLevelSelection == 3)
        {
            PlayerData.StoryLevel = 13;
        }
        if (m_CurrentStoryLevelSelection == 4)
        {
            PlayerData.StoryLevel = 18;
        }

        // Berserk charges reset to base plus bought, and health to the maximum, then everything is
        // saved before the scene load starts.
        PlayerData.StoryBeserks = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.StoryHealth = PlayerData.GetMaxHealth();
        PlayerData.SaveData();

        // load the story mode level
        int iLevelToLoad = PlayerData.StoryLevel;
        string levelToLoad = string.Empty;
        // Looks up the scene for the new StoryLevel. An index outside the table loads nothing, and
        // any exception from the lookup or load is caught and ignored, leaving the player on the
        // menu.
        if (iLevelToLoad < LevelData.StoryModeLevels.Length)
        {
            try
            {
                levelToLoad = LevelData.StoryModeLevels[iLevelToLoad].levelFileName;
                LoadLevel(levelToLoad);
            }
            catch
            {
            }
        }
    }

    private void StartHardMode()
    {
        PlayerData.ShopReturnFlag = false; // since we're just starting, we shouldn't have a shop return flag

        PlayerData.StoryMode = true;
        PlayerData.StoryHardMode = true;

        // reset lives to base + lives bought
        PlayerData.StoryLives = PlayerData.LivesBaseNum + PlayerData.LivesBought;

        // Ignores the start-point picker and restarts at 0, then loads IceLevelA by name instead
        // of through LevelData.
        PlayerData.StoryLevel = 0;
        PlayerData.StoryBeserks = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.StoryHealth = PlayerData.GetMaxHealth();
        PlayerData.SaveData();

        LoadLevel("IceLevelA"); // the hard mode always starts at the beginning
    }

    private void ContinueGame()
    {
        PlayerData.ShopReturnFlag = false;

        // Reloads from PlayerPrefs so play resumes from stored progress, then saves with StoryMode
        // set.
        PlayerData.LoadData();
        PlayerData.StoryMode = true;
        PlayerData.SaveData();


        // load the story mode level
        int iLevelToLoad = PlayerData.StoryLevel;
        string levelToLoad = string.Empty;
        // An index past the end of the story table only logs an error and stays on the menu.
        if (iLevelToLoad < LevelData.StoryModeLevels.Length)
        {
            levelToLoad = LevelData.StoryModeLevels[iLevelToLoad].levelFileName;
            LoadLevel(levelToLoad);
        }
        else
        {
            Debug.LogError("PlayerSpriteCharController: OnLevelFinished() - * iLevelToLoad >= LevelData.StoryModeLevels.Length *");
        }
    }

    private void StartNewOnslaughtGame()
    {
        PlayerData.ShopReturnFlag = false;

        PlayerData.StoryMode = false;
        // The wave counter restarts at 0 with full onslaught health; berserk charges are written
        // to the StoryBeserks field.
        PlayerData.OnslaughtLevel = 0;
        PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();

        PlayerData.StoryBeserks = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.SaveData();

        // Every new onslaught opens on IceLevelA.
        LoadLevel("IceLevelA");
    }

    private void ContinueOnslaughtGame()
    {
        PlayerData.ShopReturnFlag = false;

        PlayerData.LoadData();
        PlayerData.StoryMode = false;
        PlayerData.SaveData();


        // Waves cycle through the onslaught level list by modulo 10, so a saved OnslaughtLevel of
        // 23 loads entry 3.
        int iLevelToLoad = PlayerData.OnslaughtLevel % 10;
        string levelToLoad = string.Empty;
        if (iLevelToLoad < LevelData.OnslaughtModeLevels.Length)
        {
            levelToLoad = LevelData.OnslaughtModeLevels[iLevelToLoad].levelFileName;
            LoadLevel(levelToLoad);
        }
        else
        {
            Debug.LogError("PlayerSpriteCharController: OnLevelFinished() - * iLevelToLoad >= LevelData.OnslaughtModeLevels.Length *");
        }
    }

    private void LoadShop()
    {
        // Reloads saved data, then patches whichever mode was last active. Health refills at level
        // 0 or below or when it is 0 or less, and in story mode negative lives become 1.
        PlayerData.LoadData();
        if (PlayerData.StoryMode)
        {
            if (PlayerData.StoryLevel <= 0)
            {
                PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            }
            if (PlayerData.StoryHealth <= 0)
            {
                PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            }
            if (PlayerData.StoryLives < 0)
            {
                PlayerData.StoryLives = 1;
            }
        }
        else
        {
            if (PlayerData.OnslaughtLevel <= 0)
            {
                PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            }
            if (PlayerData.OnslaughtHealth <= 0)
            {
                PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            }
        }

        // Set true only here; every game-start method sets it false before saving.
        PlayerData.ShopReturnFlag = true;
        PlayerData.SaveData();
        LoadLevel("ShopScreen");
    }


    private void UpdateStoryLevelSelection()
    {
        // Increments first, then names the new index. Stepping past 4 hits default, which resets
        // to 0 and Arctic, so the cycle runs 0 to 4 and wraps.
        m_CurrentStoryLevelSelection++;

        switch (m_CurrentStoryLevelSelection)
        {
            case 0:
                m_CurrentStoryLevelSelectionName = "Arctic";
                break;

            case 1:
                m_CurrentStoryLevelSelectionName = "Base Hyperborea";
                break;
            case 2:
                m_CurrentStoryLevelSelectionName = "Super Arado";
                break;
            case 3:
                m_CurrentStoryLevelSelectionName = "Berlin";
                break;
            case 4:
                m_CurrentStoryLevelSelectionName = "Underground Bunker";
                break;
            default:
                ResetStorySelection();
                break;
        }
        
    }

    private void ResetStorySelection()
    {
        // The index and caption are reset together so they match case 0 of
        // UpdateStoryLevelSelection.
        m_CurrentStoryLevelSelection = 0;
        m_CurrentStoryLevelSelectionName = "Arctic";
    }
    #endregion MENU_OPTIONS

	#endregion MENU_FUNCTIONS
}
