/*
 * Runs the main menu as a small state machine over MainMenuState. Start scales the layout from a
 * 960x640 reference to the screen, loads saved player data, textures and GUI styles, then switches
 * to the main page. Each OnGUI pass draws the background, the page for m_CurrentState and the
 * settings and stats corner buttons, and clicks lead to SwitchState or to the start, continue and
 * shop methods. Those methods write run values into PlayerData, save them and pass a level name to
 * LoadLevel, which fades the camera and loads when the fade calls back. Update handles touch hit
 * tests for the stage arrows, the hidden quality page corner, stat list flicking, music restart, a
 * data wipe key combo and quitting.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuScript: MonoBehaviour{
    #region Main Menu State
    /// <summary>
    /// Selects which page OnGUI draws. m_CurrentState starts at Default, which draws only the
    /// background and corner buttons, until Start switches to MainPage. SwitchState is the only
    /// place that assigns it.
    /// </summary>
    private enum MainMenuState
    {
        Default,
        MainPage,
        Settings,
        StoryMode,
        StorySelect,
        Statistics,
        TopSlayers,
        Onslaught,
        SuperSecretSettings,
    }
    /// <summary>
    /// Pixel gap between stacked buttons. OnGUIMainPage uses it unscaled, while GetButtonRect
    /// multiplies it by m_HeightMultiplier.
    /// </summary>
    private const float ButtonVerticalGap = 15f;
    /// <summary>
    /// Duration handed to CameraFade.StartFade before the next level is loaded.
    /// </summary>
    private const float FadeTime = 1f;
    #endregion

    #region Variables
    // Current State
    MainMenuState                   m_CurrentState;

    // Textures
    Texture2D                       m_BackgroundTex;
    Vector2                         m_BackgroundSize;
    Texture2D                       m_FadedBoxTex;
    Vector2                         m_FadedBoxSize;
    Texture2D                       m_LeftButtonTex;
    Vector2                         m_LeftButtonSize;
    Texture2D                       m_LogoTex;
    Vector2                         m_LogoSize;
    Texture2D                       m_OnslaughtStarTex;
    Vector2                         m_OnslaughtStarSize;
    Texture2D                       m_RightButtonTex;
    Vector2                         m_RightButtonSize;
    /// <summary>
    /// Holds one texture per unlocked story stage, in unlock order. Index i here is the same index
    /// that StartNewStory maps to a starting StoryLevel, so adding, removing or reordering entries
    /// must be matched there.
    /// </summary>
    List<Texture2D>                 m_StageTextures = new List<Texture2D>();
    Vector2                         m_StageSelectorSize;
    Texture2D                       m_MainButtonTex;
    Texture2D                       m_MainButtonHoverTex;
    Texture2D                       m_FeintButtonTex;
    Texture2D                       m_FeintButtonHoverTex;
    Vector2                         m_FeintButtonSize;
    Vector2                         m_MainButtonSize;
    Vector2                         m_SmallButtonSize;
    Texture2D                       m_SettingsButtonTex;
    Texture2D                       m_SettingsButtonHoverTex;
    Vector2                         m_SettingsButtonSize;
    Texture2D                       m_StatsButtonTex;
    Texture2D                       m_StatsButtonHoverTex;
    Vector2                         m_StatsButtonSize;
    /// <summary>
    /// A 1x1 texture filled with 70% opaque black in InitializeImages. OnGUIPanel stretches it over
    /// the whole screen to dim the page behind the dialog.
    /// </summary>
    Texture2D                       m_BlankTexture;
    
    // Positional Information
    float                           m_WidthMultiplier;
    /// <summary>
    /// Together with m_WidthMultiplier, this is the ratio of the screen to the 960x640 layout, and
    /// every hard-coded position and size is scaled by it. Both are set once in Start, before any
    /// size is computed from them.
    /// </summary>
    float                           m_HeightMultiplier;
    
    // Styles
    GUIStyle                        m_MainButtonStyle;
    GUIStyle                        m_FeintButtonStyle;
    GUIStyle                        m_HeaderTextStyle;
    GUIStyle                        m_OnslaughtHighTextStyle;
    GUIStyle                        m_SettingsButtonStyle;
    GUIStyle                        m_StatsButtonStyle;
    GUIStyle                        m_StatsWhiteStyle;
    GUIStyle                        m_StatsCreamStyle;
    GUIStyle                        m_RightButtonStyle;
    GUIStyle                        m_LeftButtonStyle;
    /// <summary>
    /// Only applied when it is assigned. The settings, quality and statistics pages set GUI.skin to
    /// it so that the sliders and scrollbar take its look.
    /// </summary>
    public GUISkin                  m_MainMenuSkin;
    
    // Settings
    bool                            m_ShowingStoryContinue;
    /// <summary>
    /// Index into m_StageTextures for the stage shown on the select page. Update wraps it within
    /// 0..Count-1, and New Game resets it to 0.
    /// </summary>
    int                             m_CurrentStageSelection;
    /// <summary>
    /// These are in reference pixels and are multiplied once in Start. Scaling them a second time
    /// would compound the multiplier.
    /// </summary>
    float                           SliderHorizontalWidth = 380f;
    float                           SliderHorizontalHeight = 46f;
    /// <summary>
    /// Cleared by every SwitchState call. While it is true on the settings page, a touch in the
    /// bottom right corner opens the quality page.
    /// </summary>
    bool                            m_SecretSettings = false;
    
    // Loading
    string                          m_LevelToLoad = string.Empty;
    /// <summary>
    /// Fetched lazily from the main camera in Update. LoadLevel(string) calls StartFade on it, so a
    /// level load relies on Update having run at least once.
    /// </summary>
    CameraFade                      m_CameraFade;
    
    // Statistics Control
    string[]                        m_Statistics;
    /// <summary>
    /// First statistics row shown. It is derived from m_ShownStatisticsTouchPos and also read by
    /// SwitchState.
    /// </summary>
    int                             m_ShownStatisticIndex = 0;
    /// <summary>
    /// Accumulated flick distance, where StatisticsTouchAccuracy units equal one row. It is clamped
    /// so that the last six rows can be shown but not scrolled past.
    /// </summary>
    float                           m_ShownStatisticsTouchPos = 0f;
    /// <summary>
    /// Touches that began inside the statistics panel. They are removed by finger id when they end.
    /// </summary>
    List<Touch>                     m_TouchContacts = new List<Touch>();
    /// <summary>
    /// Scroll units per statistics row. With 100, a position of 250 shows row index 2.
    /// </summary>
    const int                       StatisticsTouchAccuracy = 100;
    /// <summary>
    /// Multiplies the finger's vertical pixel delta. A 10 pixel move adds 25 units, a quarter of a
    /// row.
    /// </summary>
    const float                     StatisticsTouchSensitivity = 2.5f;
    #endregion
    
    #region MonoBehaviour Methods
    private void Awake()
    {
        Debug.Log("Detecting quality");
        // Awake runs before any Start, so the device quality is detected before the menu loads its
        // textures.
        QualityManager.DetectDeviceQuality();
    }
    
	/// <summary>
	/// Initializes all variables in the main menu screen
	/// </summary>
    private void Start()
    {
        Debug.Log("Initializing main menu");
		// Example: a 1920x1280 screen gives 2 and 2, and 1920x1080 gives 2 and 1.6875. Each axis
		// is scaled on its own.
		m_WidthMultiplier = Screen.width  / 960f;
		m_HeightMultiplier = Screen.height / 640f;
		
		// The slider size is scaled here, after the multipliers exist and before any OnGUI pass
		// reads it.
		SliderHorizontalWidth *= m_WidthMultiplier;
		SliderHorizontalHeight *= m_HeightMultiplier;

		// Data is loaded first because InitializeImages reads PlayerData.StoryCheckpointReached
		// and InitializeStatistics reads the play totals.
		InitializeGameValues();
		// Images must precede styles. The styles copy the texture references, so styles built
		// first would get null backgrounds.
		InitializeImages();
		InitializeStyles();
		
		InitializeStatistics();
		
        Debug.Log("Switching to main page");
        // m_CurrentState is still Default here, so SwitchState only hides adverts and does not
        // take its ads-showing branch.
        SwitchState(MainMenuState.MainPage);
        
        AVAndroidInterface.ProcessPurchaceQueue();
    }
    
	/// <summary>
	/// Loads all images into the main menu screen
	/// </summary>
	private void InitializeImages()
	{
        m_BackgroundTex                 = AVUtility.LoadTextureFromResources("mainmenu_Background");
        // Uses the larger multiplier so the background covers the screen. At 1920x1080 it becomes
        // 1920x1280, and OnGUIBackground centres it so 100 pixels overhang at the top and bottom.
        m_BackgroundSize                = new Vector2( 960f, 640f ) * Mathf.Max( m_WidthMultiplier, m_HeightMultiplier );
		
        m_FadedBoxTex                   = AVUtility.LoadTextureFromResources("mainmenu_Panel");
        // Width and height are scaled separately, so the panel stretches with the screen's aspect
        // ratio.
        m_FadedBoxSize                  = new Vector2( 714f, 573f );
        m_FadedBoxSize.x               *= m_WidthMultiplier;
        m_FadedBoxSize.y               *= m_HeightMultiplier;
		
        m_LeftButtonTex                 = AVUtility.LoadTextureFromResources("mainmenu_LeftButton");
        // Scaled by height only, so the arrow keeps its 38:63 proportions on any aspect ratio.
        m_LeftButtonSize                = new Vector2( 38f, 63f ) * m_HeightMultiplier;
		
        m_LogoTex                       = AVUtility.LoadTextureFromResources("mainmenu_Logo");
        // Uses the smaller multiplier so the logo keeps its proportions and still fits the
        // narrower axis.
        m_LogoSize                      = new Vector2( 516f, 256f ) * Mathf.Min( m_WidthMultiplier, m_HeightMultiplier );
		
        m_OnslaughtStarTex              = AVUtility.LoadTextureFromResources("mainmenu_OnslaughtStar");
        m_OnslaughtStarSize             = new Vector2( 47f, 44f ) * m_HeightMultiplier;
		
        m_RightButtonTex                = AVUtility.LoadTextureFromResources("mainmenu_RightButton");
        m_RightButtonSize               = new Vector2( 38f, 63f ) * m_HeightMultiplier;
		
        m_StageSelectorSize             = new Vector2( 368f, 293f ) * m_HeightMultiplier;
        // Stage 1 is always present, so Count is at least 1 and index 0 is always valid. With
        // StoryCheckpointReached at 9, the list is Stage1, Stage2, StageBoss, Stage3, and indices
        // 0 to 3 start at StoryLevel 0, 4, 8 and 9.
        m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_Stage1") );
        if( PlayerData.StoryCheckpointReached >= 4 )
            m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_Stage2") );
        if( PlayerData.StoryCheckpointReached >= 8 )
            m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_StageBoss") );
        if( PlayerData.StoryCheckpointReached >= 9 )
            m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_Stage3") );
        if( PlayerData.StoryCheckpointReached >= 14 )
            m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_Stage4") );
        if( PlayerData.StoryCheckpointReached >= 18 )
            m_StageTextures.Add( AVUtility.LoadTextureFromResources("mainmenu_Stage5") );

        m_MainButtonTex                 = AVUtility.LoadTextureFromResources("button_LargeBlank");
        m_MainButtonHoverTex            = AVUtility.LoadTextureFromResources("button_LargeBlankHover");
        m_MainButtonSize                = new Vector2( 259f, 70f );
        m_MainButtonSize.x             *= m_WidthMultiplier;
        m_MainButtonSize.y             *= m_HeightMultiplier;
        // Both axes use the height multiplier, so the back button keeps its 127:85 shape.
        m_SmallButtonSize               = new Vector2( 127f, 85f );
        m_SmallButtonSize.x            *= m_HeightMultiplier;
        m_SmallButtonSize.y            *= m_HeightMultiplier;
        
        m_FeintButtonTex                = AVUtility.LoadTextureFromResources("button_OpenFeint");
        m_FeintButtonHoverTex           = AVUtility.LoadTextureFromResources("button_OpenFeintHover");
        m_FeintButtonSize               = new Vector2( 79f, 70f );
        m_FeintButtonSize.x            *= m_WidthMultiplier;
        m_FeintButtonSize.y            *= m_HeightMultiplier;

        m_SettingsButtonTex             = AVUtility.LoadTextureFromResources("button_Settings");
        m_SettingsButtonHoverTex        = AVUtility.LoadTextureFromResources("button_SettingsHover");
        // Scaled by width only, unlike the main buttons, so these corner icons keep their shape.
        m_SettingsButtonSize            = new Vector2( 72f, 71f ) * m_WidthMultiplier;
        
        m_StatsButtonTex                = AVUtility.LoadTextureFromResources("button_Stats");
        m_StatsButtonHoverTex           = AVUtility.LoadTextureFromResources("button_StatsHover");
        m_StatsButtonSize               = new Vector2( 59f, 70f ) * m_WidthMultiplier;
        
		// A 1x1 texture is used because GUI.DrawTexture stretches it to any rectangle. Apply
		// uploads the SetPixel change to the GPU.
		m_BlankTexture = new Texture2D(1, 1);
		if(m_BlankTexture != null)
		{
			m_BlankTexture.SetPixel(0, 0, new Color(0f,0f,0f, .7f));
			m_BlankTexture.Apply();
		}
	}
	
	/// <summary>
	/// Loads the gameplay information and temporary data from previous sessions
	/// </summary>
	private void InitializeGameValues()
	{
        PlayerData.LoadData();

        // The Continue button is decided once from the data loaded at start. It does not change
        // while the menu stays open.
        if( PlayerData.StoryLevel > 0 )
            m_ShowingStoryContinue = true;
	}
	
	/// <summary>
	/// Loads all button styles for the main menu screen
	/// </summary>
	private void InitializeStyles()
	{
		// Each style copies texture fields, so this must run after InitializeImages.
		InitializeMainButtonStyle();
		InitializeFeintButtonStyle();
		InitializeHeaderTextStyle();
		InitializeSettingsButtonStyle();
		InitializeStatsButtonStyle();
		InitializeHeaderTextStyle();
		InitializeOnslaughtHighTextStyle();
		InitializeStageSelectorStyles();
		InitializeStatisticsStyles();
	}
	
	// Main Button Style
	private void InitializeMainButtonStyle()
	{
        m_MainButtonStyle                        = new GUIStyle();
        m_MainButtonStyle.font                   = AVFontManager.GetFont("Woodstamp", "LightBlue", 70);
        m_MainButtonStyle.alignment              = TextAnchor.MiddleCenter;
        // Normal and hover share a texture, and only the pressed (active) state swaps to the hover
        // texture. On touch screens there is no hover, so the button changes only while it is
        // held.
        m_MainButtonStyle.normal.background      = m_MainButtonTex;
        m_MainButtonStyle.normal.textColor       = this.GetVikingLightBlueTextColor();
        m_MainButtonStyle.hover.background       = m_MainButtonTex;
        m_MainButtonStyle.hover.textColor        = this.GetVikingLightBlueTextColor();
        m_MainButtonStyle.active.background      = m_MainButtonHoverTex;
        m_MainButtonStyle.active.textColor       = this.GetVikingLightBlueTextColor();
	}
	
	// Feint Button Style
	private void InitializeFeintButtonStyle()
	{
        m_FeintButtonStyle                       = new GUIStyle();
        m_FeintButtonStyle.font                  = AVFontManager.GetFont("Woodstamp", "LightBlue", 70);
        m_FeintButtonStyle.alignment             = TextAnchor.MiddleCenter;
        m_FeintButtonStyle.normal.background     =  m_FeintButtonTex;
        m_FeintButtonStyle.normal.textColor      = this.GetVikingLightBlueTextColor();
        m_FeintButtonStyle.hover.background      =  m_FeintButtonTex;
        m_FeintButtonStyle.hover.textColor       = this.GetVikingLightBlueTextColor();
        m_FeintButtonStyle.active.background     =  m_FeintButtonHoverTex;
        m_FeintButtonStyle.active.textColor      = this.GetVikingLightBlueTextColor();
	}
	
	// Header Text Style
	private void InitializeHeaderTextStyle()
	{
        // The header is drawn by GetButtonRect(-1.5f) on every panel page, one and a half slots
        // above the first button.
        m_HeaderTextStyle                     = new GUIStyle();
        m_HeaderTextStyle.font                = AVFontManager.GetFont("Woodstamp", "White", 70);
        m_HeaderTextStyle.alignment           = TextAnchor.MiddleCenter;
        m_HeaderTextStyle.normal.textColor    = this.GetVikingYellowTextColor();
	}
	
	// Onslaught High Score Text Style
	private void InitializeOnslaughtHighTextStyle()
	{
        m_OnslaughtHighTextStyle                      = new GUIStyle();
        m_OnslaughtHighTextStyle.font                 = AVFontManager.GetFont("Woodstamp", "White", 50);
        m_OnslaughtHighTextStyle.alignment            = TextAnchor.MiddleCenter;
        m_OnslaughtHighTextStyle.normal.textColor     = this.GetVikingCreamTextColor();
	}
	
	// Settings Button Style
	private void InitializeSettingsButtonStyle()
	{
        m_SettingsButtonStyle                    = new GUIStyle();
        m_SettingsButtonStyle.normal.background  = m_SettingsButtonTex;
        m_SettingsButtonStyle.active.background  = m_SettingsButtonHoverTex;	
	}
	
	// Stats Button Style
	private void InitializeStatsButtonStyle()
	{
        m_StatsButtonStyle                       = new GUIStyle();
        m_StatsButtonStyle.normal.background     = m_StatsButtonTex;
        m_StatsButtonStyle.active.background     = m_StatsButtonHoverTex;
	}
	
	// Stage Selector Styles
	private void InitializeStageSelectorStyles()
	{
        m_LeftButtonStyle                       = new GUIStyle();
        m_LeftButtonStyle.normal.background     = m_LeftButtonTex;
        
        m_RightButtonStyle                      = new GUIStyle();
        m_RightButtonStyle.normal.background    = m_RightButtonTex;
	}
	
	// Statistics Styles
	private void InitializeStatisticsStyles()
	{
        m_StatsWhiteStyle                       = new GUIStyle();
        m_StatsWhiteStyle.font                  = AVFontManager.GetFont("Woodstamp", "White", 50);
        // Right aligned, so the value ends at the right edge of the row rectangle shared with the
        // cream label.
        m_StatsWhiteStyle.alignment             = TextAnchor.MiddleRight;
        m_StatsWhiteStyle.normal.textColor      = Color.white;
        
        m_StatsCreamStyle                       = new GUIStyle();
        m_StatsCreamStyle.font                  = AVFontManager.GetFont("Woodstamp", "White", 50);
        // Left aligned in the same rectangle as the white value, so name and value sit on opposite
        // edges of one row.
        m_StatsCreamStyle.alignment             = TextAnchor.MiddleLeft;
        m_StatsCreamStyle.normal.textColor      = GetVikingCreamTextColor();
	}
	
	private void InitializeStatistics()
	{
	    // Each entry is "label`value". OnGUIStatistics splits on the backtick, so a label must not
	    // contain one. The values are captured once here, from the data loaded in Start.
	    m_Statistics = new string[]
		{
		    "Time Played`" + AVUtility.TimeStringFromFloat(PlayerData.TotalPlayTime),
		    "Zombies Killed`" + PlayerData.TotalZombiesKilled,
		    "Deaths`" + PlayerData.TotalDeaths,
		    "Bullets Fired`" + PlayerData.BulletsFired,
		    "Axes Thrown`" + PlayerData.AxesThrown,
		    "Knives Thrown`" + PlayerData.KnivesThrown,
		    "Dynamite Thrown`" + PlayerData.DynamiteThrown,
		    "Bazookas Fired`" + PlayerData.BazookasFired,
		    "Zombies Zapped`" + PlayerData.ZombiesZapped,
		    "Zombies Frozen`" + PlayerData.ZombiesFrozen,
		    "Zombies Melted`" + PlayerData.ZombiesMelted,
		    "Time Gone Berserk`" + AVUtility.TimeStringFromFloat(PlayerData.TimeBeserk),
		    "Zombies BBQed`" + PlayerData.ZombiesBBQd,
		    "Zombies Beaten`" + PlayerData.ZombiesBeaten
		};
	}
	
    /// <summary>
    /// Unity Method - Called once on every frame draw
    /// </summary>
    private void Update()
    {
        // Set the camera fade to use for level loading
        if( m_CameraFade == null )
            m_CameraFade = Camera.main.gameObject.GetComponent<CameraFade>();
            
        // Checked every frame, so the menu track restarts whenever AVAudioManager reports no music
        // playing.
        UpdateAudio();
        
        // 'Q' - 'P' Controls: Delete all saved data
        if( Input.GetKey( KeyCode.Q ) && Input.GetKey( KeyCode.P ) )
        {
            Debug.LogWarning("DELETING ALL DATA");
            // Holding Q and P together wipes every PlayerPrefs key. The upgrade manager is then
            // replaced, PlayerData is reloaded from the emptied preferences and written straight
            // back. This repeats on every frame the keys stay held.
            PlayerPrefs.DeleteAll();
            UpgradeManager.Manager = new UpgradeManager();
            PlayerData.LoadData();
            PlayerData.SaveData();
        }
        
        // Stage Selector Buttons
        if( m_CurrentState == MainMenuState.StorySelect )
        {
            // Only touches in the Began phase change the selection in the loop below.
            if( Input.touchCount > 0 || Input.GetMouseButtonDown(0) )
            {
                // Enlarges each arrow's hit area by this much on every side. At width multiplier
                // 1, the 38x63 arrow becomes a 238x263 target.
                float offset = (100f * m_WidthMultiplier);
                
                // Same position as the left arrow drawn in OnGUIStorySelect, moved left and up by
                // offset and widened by twice offset. Changing the drawn rectangle there needs the
                // same change here.
                Rect leftRect = new Rect( Screen.width/2 - m_StageSelectorSize.x/2 - m_LeftButtonSize.x - 20f/m_HeightMultiplier - m_LeftButtonSize.x/2f
                                            - offset, 
                                          Screen.height/2 - m_LeftButtonSize.y/2f + 20f*m_HeightMultiplier  - offset, 
                                          m_LeftButtonSize.x + offset*2f, 
                                          m_LeftButtonSize.y + offset*2f  );
                                          
                Rect rightRect = new Rect( Screen.width/2 + m_StageSelectorSize.x/2 + m_RightButtonSize.x + 20f/m_HeightMultiplier - m_RightButtonSize.x/2f
                                            - offset, 
                                           Screen.height/2 - m_RightButtonSize.y/2f + 20f*m_HeightMultiplier  - offset, 
                                           m_RightButtonSize.x + offset*2f, 
                                           m_RightButtonSize.y + offset*2f);
                
                // Each new touch is tested against both rectangles. A touch inside both moves the
                // selection right and then back left.
                foreach( Touch touch in Input.touches )
                {
                    if( touch.phase == TouchPhase.Began )
                    {
                        // Wraps around. With 4 stages, a right tap from index 3 returns to 0, and
                        // a left tap from 0 goes to 3.
                        if( rightRect.Contains( touch.position ) )
                        {
                            ++m_CurrentStageSelection;
                            if( m_CurrentStageSelection >= m_StageTextures.Count )
                                m_CurrentStageSelection = 0;
                        }
                        if( leftRect.Contains( touch.position ) )
                        {
                            --m_CurrentStageSelection;
                            if( m_CurrentStageSelection < 0 )
                                m_CurrentStageSelection = m_StageTextures.Count - 1;
                        }                        
                    }
                }
            }
        }

        // Secret Settings
        if( m_CurrentState == MainMenuState.Settings && m_SecretSettings )
        {
            // Only active after the settings page is reached with m_SecretSettings set (see
            // SwitchState).
            foreach( Touch touch in Input.touches )
            {
                if( touch.phase == TouchPhase.Began )
                {
                    Debug.Log("Touch position for secret settings: " + touch.position);
                    // Open the quality settings from the bottom right corner
                    if( touch.position.x > Screen.width - 40 )
                    {
                        if( touch.position.y < 40 )
                        {
                            SwitchState( MainMenuState.SuperSecretSettings );
                        }                        
                    }
                }
            }
        }

        // Stat tab - finger "flick" support
        if( m_CurrentState == MainMenuState.Statistics )
            UpdateStatsFlick();
            
        // Quit game when 'back' is used
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // On Android the back key arrives as Escape, so back quits from any menu page.
            Application.Quit();
        }
    }
    
    private void UpdateStatsFlick()
    {
        // Flicking Statistics scrolling support
        Rect panelRect = new Rect( Screen.width/2 - m_FadedBoxSize.x/2, Screen.height/2 - m_FadedBoxSize.y/2f + 50f*m_HeightMultiplier, m_FadedBoxSize.x, m_FadedBoxSize.y);
        // panelRect matches the panel drawn by OnGUIPanel, so only touches that start over the
        // visible panel are recorded as contacts.
        for( int i = 0; i < Input.touchCount; ++i )
        {
            if( Input.touches[i].phase == TouchPhase.Began && panelRect.Contains( Input.touches[i].position ) )
                m_TouchContacts.Add( Input.touches[i] );
            
            // Handle finger movements based on touch phase
            if( Input.touches[i].phase == TouchPhase.Moved )
            {				
                // Sensitivity is the sensitivity of the flick. Increase the value if moving between points is too slow.
                m_ShownStatisticsTouchPos += Input.touches[i].deltaPosition.y * StatisticsTouchSensitivity;
                // The position is clamped to 0..(14-6)*100 = 800 for the fourteen statistics.
                // Integer division by 100 gives indices 0 to 8, and index 8 shows rows 8 to 13,
                // the last six.
                m_ShownStatisticsTouchPos = Mathf.Max( 0f, m_ShownStatisticsTouchPos );
                m_ShownStatisticsTouchPos = Mathf.Min( m_ShownStatisticsTouchPos, (m_Statistics.Length - 6) * StatisticsTouchAccuracy );
                m_ShownStatisticIndex = (int)m_ShownStatisticsTouchPos / StatisticsTouchAccuracy;
                
                Debug.Log("Touch Move: " + Input.touches[i].fingerId + " / Pos: " + m_ShownStatisticsTouchPos + " / Index: " + m_ShownStatisticIndex);
            }
            
            // The lambda runs immediately inside RemoveAll, so it compares against the current
            // touch's finger id.
            if( Input.touches[i].phase == TouchPhase.Ended )
                m_TouchContacts.RemoveAll( t => t.fingerId == Input.touches[i].fingerId );
        }
    }
    
    /// <summary>
    /// Begins playing music is none is currently playing.
    /// </summary>
    private void UpdateAudio()
    {
        // Music starts only when nothing is playing, so the track is not restarted every frame.
        if( AVAudioManager.IsMusicPlaying() == false )
        {
            PlayMusic();
        }
    }
    
    private void PlayMusic()
    {
        Debug.Log("MainMenuScript: PlayMusic() - *Playing music*");
        AVAudioManager.PlayMusic("music_kill");
    }
    #endregion
    
    #region Initialization
    private void OnGUI()
    {
        // Unity can call OnGUI several times per frame. Each call redraws the background first, so
        // the pages and corner buttons stack on top of it in order.
        OnGUIBackground();
                
        // Default has no case and draws no page. This only happens before Start's SwitchState.
        switch( m_CurrentState )
        {
            case MainMenuState.MainPage:
                OnGUIMainPage();
                break;
            case MainMenuState.Settings:
                OnGUISettings();
                break;
            case MainMenuState.StoryMode:
                OnGUIStoryMode();
                break;
            case MainMenuState.StorySelect:
                OnGUIStorySelect();
                break;
            case MainMenuState.Statistics:
                OnGUIStatistics();
                break;
            case MainMenuState.TopSlayers:
                OnGUITopSlayers();
                break;
            case MainMenuState.Onslaught:
                OnGUIOnslaught();
                break;
            case MainMenuState.SuperSecretSettings:
                OnGUISecretSettings();
                break;
        }
        
        // Drawn after the page, so the settings and stats buttons sit above it and appear on every
        // state, including the settings page itself.
        OnGUISettingsButtons();
    }
    
    private void OnGUIBackground()
    {
        // Centred on the screen. Because the size uses the larger multiplier, the overflow is
        // split evenly between opposite edges.
        GUI.DrawTexture(new Rect(Screen.width/2 - m_BackgroundSize.x/2f, Screen.height/2 - m_BackgroundSize.y/2f, m_BackgroundSize.x, m_BackgroundSize.y), m_BackgroundTex );
    }
    
    /// <summary>
    /// Draws the feint-styled button at the bottom left, 10 pixels from the edges without scaling.
    /// A click calls the same AVAndroidInterface method as the main page's small button.
    /// </summary>
    private void OnGUIFeintButton()
    {
        if( GUI.Button( new Rect( 10, Screen.height - m_FeintButtonSize.y - 10f, m_FeintButtonSize.x, m_FeintButtonSize.y ), "", m_FeintButtonStyle) )
        {
            AVAndroidInterface.OpenFeint();
        }
    }
    
    private void OnGUISettingsButtons()
    {
        // Both the x and y insets use the width multiplier. Clicking while already on Settings
        // calls SwitchState(Settings) again, which is how m_SecretSettings can become true.
        if( GUI.Button( new Rect(20f*m_WidthMultiplier, 20f*m_WidthMultiplier, m_SettingsButtonSize.x, m_SettingsButtonSize.y), "", m_SettingsButtonStyle ) )
        {
            SwitchState( MainMenuState.Settings );
        }
        
        // Mirrors the settings button from the right edge, inset by 20 scaled pixels plus its own
        // width.
        if( GUI.Button( new Rect(Screen.width - 20f*m_WidthMultiplier - m_StatsButtonSize.x, 20f*m_WidthMultiplier, m_StatsButtonSize.x, m_StatsButtonSize.y), "", m_StatsButtonStyle ) )
        {
            SwitchState( MainMenuState.Statistics );
        }
    }
    
    /// <summary>
    /// Darkens the screen with a black sheet and places a dialog panel on top of the dark sheet.
    /// </summary>
    private void OnGUIPanel()
    {
        // Darken screen
        GUI.DrawTexture( new Rect(0,0,Screen.width, Screen.height), m_BlankTexture );
        
        // Draw panel
        GUI.DrawTexture( new Rect(Screen.width/2 - m_FadedBoxSize.x/2, Screen.height/2 - m_FadedBoxSize.y/2f + 50f*m_HeightMultiplier, m_FadedBoxSize.x, m_FadedBoxSize.y), m_FadedBoxTex);
    }
    #endregion
    
    #region Main Pages
    /// <summary>
    /// Draws the main page interface
    /// </summary>
    private void OnGUIMainPage()
    {
        // Title logo
        GUI.DrawTexture( new Rect(Screen.width/2 - m_LogoSize.x/2 + 32f*m_WidthMultiplier, -38f*m_HeightMultiplier, m_LogoSize.x, m_LogoSize.y), m_LogoTex);
        
        // The bottom slot sits 32 scaled pixels from the bottom right corner, and the other
        // buttons stack upward from it.
        Rect buttonRect   = new Rect(Screen.width - m_MainButtonSize.x - 32f*m_WidthMultiplier, Screen.height - m_MainButtonSize.y - 32f*m_HeightMultiplier, m_MainButtonSize.x, m_MainButtonSize.y);
        
        // Buttons
        Rect onslaughtRect  = new Rect(buttonRect.x, buttonRect.y - ButtonVerticalGap - m_MainButtonSize.y, buttonRect.width, buttonRect.height);
        // At 960x640 the shop button is at y 538, survival at 538-15-70 = 453 and story at 368.
        // While adverts are loading, only an inert "Loading" button is drawn in the shop slot, so
        // none of the three actions can start.
        Rect storyRect      = new Rect(onslaughtRect.x, onslaughtRect.y - ButtonVerticalGap - m_MainButtonSize.y, onslaughtRect.width, onslaughtRect.height);
        
        // If the ads aren't loading
        if( !AVDynamicAdManager.GetInstance().IsLoadingAds() )
        {
            // Story button
            if( GUI.Button( storyRect, "Story", m_MainButtonStyle) )
            {
                SwitchState( MainMenuState.StoryMode );
            }
            
            // Onslaught button
            if( GUI.Button( onslaughtRect, "Survival", m_MainButtonStyle) )
            {
                SwitchState( MainMenuState.Onslaught );
            }
            
            // Shop button
            if( GUI.Button( buttonRect, "Shop", m_MainButtonStyle) )
            {
                // LoadShop adjusts and saves PlayerData before the fade begins.
                LoadShop();
            }
        }
        // Ads are loading
        else
        {
            // Disabled buttons
            GUI.Button(buttonRect, "Loading", m_MainButtonStyle);
        }

        // OpenFeint button
        if( GUI.Button( new Rect(buttonRect.x - m_FeintButtonSize.x - ButtonVerticalGap, buttonRect.y, m_FeintButtonSize.x, m_FeintButtonSize.y), "", m_FeintButtonStyle) )
        {
            // Placed left of the shop slot and aligned with it, with the button gap between them.
            AVAndroidInterface.OpenFeint();
        }
    }
    
    /// <summary>
    /// Draws the settings page interface
    /// </summary>
    private void OnGUISettings()
    {
        // Setting GUI.skin here affects the rest of this OnGUI pass, including the sliders below.
        if( m_MainMenuSkin )
        {
            GUI.skin = m_MainMenuSkin;
        }
        
        OnGUIPanel();
        
        // Slot -1.5 places the header one and a half button slots above slot 0.
        GUI.Label( GetButtonRect(-1.5f),  "Settings", m_HeaderTextStyle);
        
        GUI.Label(new Rect( Screen.width/2 - SliderHorizontalWidth/2, Screen.height/2 - SliderHorizontalHeight/2 + -30f*m_HeightMultiplier, SliderHorizontalWidth, SliderHorizontalHeight ), "Sound Volume", m_OnslaughtHighTextStyle);
        // The slider writes into PlayerData on every pass, so the volume changes at once. The
        // value is only persisted by SaveData on Back or when SwitchState leaves Settings.
        PlayerData.AudioSoundVolume = GUI.HorizontalSlider(new Rect( Screen.width/2 - SliderHorizontalWidth/2, Screen.height/2 - SliderHorizontalHeight/2 + 10f*m_HeightMultiplier, SliderHorizontalWidth, SliderHorizontalHeight ), PlayerData.AudioSoundVolume, 0f, 1f);
        
        GUI.Label(new Rect( Screen.width/2 - SliderHorizontalWidth/2, Screen.height/2 - SliderHorizontalHeight/2 + 130f*m_HeightMultiplier, SliderHorizontalWidth, SliderHorizontalHeight ), "Music Volume", m_OnslaughtHighTextStyle);
        PlayerData.AudioMusicVolume = GUI.HorizontalSlider(new Rect( Screen.width/2 - SliderHorizontalWidth/2, Screen.height/2 - SliderHorizontalHeight/2 + 170f*m_HeightMultiplier, SliderHorizontalWidth, SliderHorizontalHeight ), PlayerData.AudioMusicVolume, 0f, 1f);

        if( OnGUIBackButton() )
        {
            // SwitchState also saves because the current state is Settings, so the data is written
            // twice on this path.
            PlayerData.SaveData();
            SwitchState( MainMenuState.MainPage );
        }
    }
    
    /// <summary>
    /// Reached only through the corner touch handled in Update. It offers three quality presets in
    /// slots 0 to 2.
    /// </summary>
    private void OnGUISecretSettings()
    {
        if( m_MainMenuSkin )
        {
            GUI.skin = m_MainMenuSkin;
        }
        
        OnGUIPanel();
        
        GUI.Label( GetButtonRect(-1.5f),  "Quality Set", m_HeaderTextStyle);
        
        // Use Low Rez Textures
        if( GUI.Button(GetButtonRect(0f), "Low Quality", m_MainButtonStyle))
        {
            // Each button applies its quality setting at once and leaves the page open, so several
            // can be tried before pressing Back.
            QualityManager.SetDeviceQuality( QualityManager.QualityType.LOW );
        }
        
        // Use Med Rez Textures
        if( GUI.Button(GetButtonRect(1f), "Medium Quality", m_MainButtonStyle))
        {
            QualityManager.SetDeviceQuality( QualityManager.QualityType.MEDIUM );
        }
        
        // Use High Rez Textures
        if( GUI.Button(GetButtonRect(2f), "High Quality", m_MainButtonStyle))
        {
            QualityManager.SetDeviceQuality( QualityManager.QualityType.HIGH );
        }
        
        // Back / Close button
        if( OnGUIBackButton() )
        {
            // Goes back to the main page, not to Settings.
            PlayerData.SaveData();
            SwitchState( MainMenuState.MainPage );
        }
    }
    
    /// <summary>
    /// Draws the story mode page interface
    /// </summary>
    private void OnGUIStoryMode()
    {	
        // Each story page draws the dim sheet and panel first, so its buttons appear above them.
        OnGUIPanel();

        GUI.Label( GetButtonRect(-1.5f),  "Story", m_HeaderTextStyle);
        
        // New Game
        if( GUI.Button(GetButtonRect(0f), "New Game", m_MainButtonStyle))
        {
            // Resetting to 0 makes StartNewStory begin at StoryLevel 0, whatever stage was last
            // browsed.
            m_CurrentStageSelection = 0;
            StartNewStory();
        }
        
        // Stage Select
        if( m_StageTextures.Count > 1 )
        {
            // Hidden until a second stage is unlocked, since a one-entry selector would have
            // nothing to pick.
            if( GUI.Button(GetButtonRect(1f), "Stage Select", m_MainButtonStyle))
            {
                SwitchState(MainMenuState.StorySelect);
            }
        }
        
        // Continue
        if( m_ShowingStoryContinue )
        {
            // Slot 2 is used even if Stage Select is hidden, so the buttons keep fixed positions.
            if( GUI.Button(GetButtonRect(2f), "Continue", m_MainButtonStyle))
            {
                ContinueStory();
            }
        }
        
        // Hard Mode
        if( PlayerData.StoryHardModeCompletes > 0 )
        {
            // Shown only once PlayerData.StoryHardModeCompletes is positive.
            if( GUI.Button(GetButtonRect(3f), "Hard Mode", m_MainButtonStyle))
            {
                StartHardMode();
            }
        }
		
        // Back
        if( OnGUIBackButton() )
        {
            SwitchState( MainMenuState.MainPage );
        }
    }
    
    /// <summary>
    /// Draws the story mode stage select page interface
    /// </summary>
    private void OnGUIStorySelect()
    {
        OnGUIPanel();
        
        // Title
        GUI.Label( GetButtonRect(-1.5f),  "Stage Select", m_HeaderTextStyle);
        
        // Stage Selector Image
        GUI.DrawTexture( new Rect(Screen.width/2 - m_StageSelectorSize.x/2, Screen.height/2 - m_StageSelectorSize.y/2 + 40f*m_HeightMultiplier, m_StageSelectorSize.x, m_StageSelectorSize.y), m_StageTextures[m_CurrentStageSelection] );
        
        // These buttons only draw the arrows, and their return values are ignored. Changing the
        // selection happens in Update's touch hit test, which uses enlarged copies of these
        // rectangles.
        if( m_StageTextures.Count > 1)
        {
            // Stage Selector Buttons
            GUI.Button(new Rect(Screen.width/2 - m_StageSelectorSize.x/2 - m_LeftButtonSize.x - 20f/m_HeightMultiplier - m_LeftButtonSize.x/2f, Screen.height/2 - m_LeftButtonSize.y/2f + 20f*m_HeightMultiplier, m_LeftButtonSize.x, m_LeftButtonSize.y), "", m_LeftButtonStyle);
            GUI.Button(new Rect(Screen.width/2 + m_StageSelectorSize.x/2 + m_RightButtonSize.x + 20f/m_HeightMultiplier - m_RightButtonSize.x/2f, Screen.height/2 - m_RightButtonSize.y/2f + 20f*m_HeightMultiplier, m_RightButtonSize.x, m_RightButtonSize.y), "", m_RightButtonStyle);
        }

        // Start
        if( GUI.Button(GetButtonRect(3.5f), "Start", m_MainButtonStyle))
        {
            // Starts from the stage at m_CurrentStageSelection through the mapping in
            // StartNewStory.
            StartNewStory();
        }
		
        // Back button
        if( OnGUIBackButton() )
        {
            // Returns to the story page rather than the main page.
            SwitchState( MainMenuState.StoryMode );
        }
    }
    
    /// <summary>
    /// Draws the stats page interface
    /// </summary>
    private void OnGUIStatistics()
    {
        OnGUIPanel();
        
        GUI.Label(GetButtonRect(-1.5f), "Statistics", m_HeaderTextStyle);

        // Draws all active statistics from the statistic list
        for( int i = 0; i < 6; ++i )
        {
            // Rows are taken from m_ShownStatisticIndex onward. The check below stops indexing
            // past the array when fewer than six remain.
            int statIndex = i + m_ShownStatisticIndex;
            
            if( statIndex < m_Statistics.Length )
            {
                // Row i sits 54 scaled pixels below the previous one, starting 150 pixels above
                // the screen centre. At height multiplier 1, row 2 is at Screen.height/2 - 42.
                GUI.Label( new Rect(Screen.width/2 - m_FadedBoxSize.x/3, (Screen.height/2) - 150 + (i * 54) * m_HeightMultiplier, m_FadedBoxSize.x/1.5f, 200), m_Statistics[statIndex].Split("`"[0])[0] + ":", m_StatsCreamStyle);
                
                // Element [1] is the text after the backtick, drawn right aligned over the same
                // rectangle as the label.
                string text = m_Statistics[statIndex].Split("`"[0])[1];
                GUI.Label( new Rect(Screen.width/2 - m_FadedBoxSize.x/3, (Screen.height/2) - 150 + (i * 54) * m_HeightMultiplier, m_FadedBoxSize.x/1.5f, 200), text, m_StatsWhiteStyle);
            }
        }
        
        // The scrollbar is positioned just right of the statistic rows.
        DrawStatsScrollBar( (int)(Screen.width/2 - m_FadedBoxSize.x/3 + m_FadedBoxSize.x/1.75f) + (int)(90*m_WidthMultiplier), 255*m_HeightMultiplier, 100*m_WidthMultiplier, 300*m_HeightMultiplier);
		
        if( OnGUIBackButton() )
        {
            SwitchState( MainMenuState.MainPage );
        }
    }
    
    /// <summary>
    /// Draws the top slayer page interface (CURRENTLY UNUSED)
    /// </summary>
    private void OnGUITopSlayers()
    {
        // Shows only the dim panel, a header and Back. Nothing else is drawn on this page.
        OnGUIPanel();
        
        GUI.Label( GetButtonRect(-1.5f),  "Top Slayers", m_HeaderTextStyle);
        
        if( OnGUIBackButton() )
        {
            SwitchState( MainMenuState.MainPage );
        }
    }
    
    /// <summary>
    /// Draws the onslaught mode page interface
    /// </summary>
    private void OnGUIOnslaught()
    {
        OnGUIPanel();
        
        GUI.Label( GetButtonRect(-1.5f),  "Survival", m_HeaderTextStyle);
        
        // New Game
        if( GUI.Button(GetButtonRect(0f), "Start", m_MainButtonStyle))
        {
            StartNewOnslaught();
        }
        
        // Continue
        if( PlayerData.OnslaughtLevel > 0 )
        {
            // OnslaughtLevel is zero based, so a saved level of 4 reads "Continue: 5".
            if( GUI.Button(GetButtonRect(1f), "Continue: "+(PlayerData.OnslaughtLevel+1), m_MainButtonStyle))
            {
                ContinueOnslaught();
            }
        }

        // Star
        Rect starRect = GetButtonRect(2f);
        // Moves the star to the left edge of slot 2 and shifts it vertically, sized by height
        // only, so it sits beside the "Best Wave" label drawn over the same slot.
        starRect.x -= 10f*m_WidthMultiplier;
        starRect.y += m_OnslaughtStarSize.y/2 - 5/m_HeightMultiplier;
        starRect.width = m_OnslaughtStarSize.x;
        starRect.height = m_OnslaughtStarSize.y;
        GUI.DrawTexture( starRect, m_OnslaughtStarTex );
        // Shows the same OnslaughtLevel+1 value as the Continue button.
        GUI.Label( GetButtonRect(2f),  "Best Wave: "+(PlayerData.OnslaughtLevel+1), m_OnslaughtHighTextStyle);
        
        // Back
        if( OnGUIBackButton() )
        {
            SwitchState( MainMenuState.MainPage );
        }
    }
    #endregion
    
    #region Sub-Areas
    private bool OnGUIBackButton()
    {
        // Bottom left, with both insets scaled by the width multiplier. It returns the click so
        // that each page chooses where Back leads.
        Rect  rect   = new Rect(10f*m_WidthMultiplier, Screen.height - m_SmallButtonSize.y - 10f*m_WidthMultiplier, m_SmallButtonSize.x, m_SmallButtonSize.y);
        return GUI.Button( rect, "Back", m_MainButtonStyle);
    } 
    
    private void DrawStatsScrollBar(float x, float y, float width, float height)
    {
        if( m_MainMenuSkin != null )
        {
            GUI.skin = m_MainMenuSkin;
        }
        
        // The value shown is m_ShownStatisticIndex over the range 0..Length-5, with a one-row
        // thumb. The return value is not stored, so the bar only shows the index set by flicking.
        GUI.VerticalScrollbar( new Rect(x, y, width, height), m_ShownStatisticIndex, 1, 0, m_Statistics.Length-5 );
    }
    #endregion
    
    #region Story Controls
    /// <summary>
    /// Sets parameters for a new story game, and starts one
    /// </summary>
    private void StartNewStory()
    {
        // Prepare the starting level from the selected stage
        PlayerData.StoryLevel = 0;
        // Each stage index maps to the checkpoint that unlocked its texture in InitializeImages: 1
        // to 4, 2 to 8, 3 to 9, 4 to 14 and 5 to 18. Index 0 and any other value keep StoryLevel
        // 0.
        switch ( m_CurrentStageSelection )
        {
        case 1:
            PlayerData.StoryLevel = 4;
            break;
        case 2:
            PlayerData.StoryLevel = 8;
            break;
        case 3:
            PlayerData.StoryLevel = 9;
            break;
        case 4:
            PlayerData.StoryLevel = 14;
            break;
        case 5:
            PlayerData.StoryLevel = 18;
            break;
        }

        // The level is captured after the stage mapping and used below as the index into
        // LevelData.StoryModeLevels.
        int iLevelToLoad        = PlayerData.StoryLevel;
        
        // Prepare player values
        PlayerData.ShopReturnFlag     = false;
        PlayerData.StoryMode          = true;
        PlayerData.StoryHardMode      = false;
        // Lives and berserks are reset to the base amount plus purchased extras, and health to the
        // maximum.
        PlayerData.StoryLives         = PlayerData.LivesBaseNum + PlayerData.LivesBought;
        PlayerData.StoryBeserks       = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.StoryHealth        = PlayerData.GetMaxHealth();
        // Saved before the fade starts, so the level scene reads the new run values.
        PlayerData.SaveData();
        
        // Attempt to load next level
        string levelFileName    = string.Empty;
        // A level is loaded only when the index is within StoryModeLevels. Otherwise the menu
        // stays where it is.
        if( iLevelToLoad < LevelData.StoryModeLevels.Length )
        {
            try {
            levelFileName       = LevelData.StoryModeLevels[ iLevelToLoad ].levelFileName;
            LoadLevel( levelFileName );
            }catch {
            }
        }
    }
    
    /// <summary>
    /// Checks how far the player reached in their last story game, and continues at that level
    /// </summary>
    private void ContinueStory()
    {
        // Prepare player values
        PlayerData.ShopReturnFlag   = false;
        // The save is reloaded so StoryLevel reflects the latest stored progress before StoryMode
        // is set and written back.
        PlayerData.LoadData();
        PlayerData.StoryMode        = true;
        PlayerData.SaveData();
        
        // Attempt to load next level
        int iLevelToLoad        = PlayerData.StoryLevel;
        string levelFileName    = string.Empty;
        
        // Story mode
        if( iLevelToLoad < LevelData.StoryModeLevels.Length )
        {
            // Continues at the saved StoryLevel without resetting lives, health or berserks.
            levelFileName       = LevelData.StoryModeLevels[ iLevelToLoad ].levelFileName;
            LoadLevel( levelFileName );
        }
        // Error checking
        else
        {
            // Only a log entry is made, and the menu stays on the story page.
            Debug.LogError("PlayerSpriteCharController: OnLevelFinished() - * iLevelToLoad >= LevelData.StoryModeLevels.Length *");
        }
    }
    
    /// <summary>
    /// Starts a new game on Hard Mode
    /// </summary>
    private void StartHardMode()
    {		
        // The run is flagged as hard mode and restarts at level 0, with the same fresh lives,
        // berserks and health as a new story game.
        PlayerData.StoryHardMode        = true;

        PlayerData.StoryLevel           = 0;
            
        // Prepare the player values
        PlayerData.ShopReturnFlag       = false;
        PlayerData.StoryMode            = true;
        PlayerData.StoryLives           = PlayerData.LivesBaseNum + PlayerData.LivesBought;
        PlayerData.StoryBeserks         = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.StoryHealth          = PlayerData.GetMaxHealth();
        PlayerData.SaveData();
        
        // Loads the level by a literal name rather than through LevelData.StoryModeLevels.
        LoadLevel( "IceLevelA" );
    }
    #endregion
    
    #region Onslaught Controls
    /// <summary>
    /// Prepares a new game of onslaught mode, including starting values, and starts a new game of onslaught mode
    /// </summary>
    private void StartNewOnslaught()
    {
        // Prepare starting values
        PlayerData.ShopReturnFlag   = false;
        // StoryMode false marks the run as Onslaught. LoadShop uses this flag to decide which
        // health to adjust.
        PlayerData.StoryMode        = false;
        PlayerData.OnslaughtLevel   = 0;
        PlayerData.OnslaughtHealth  = PlayerData.GetMaxHealth();
        PlayerData.StoryBeserks     = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
        PlayerData.SaveData();
        
        // Calls LevelLoaderScript directly, so this start skips the camera fade that
        // LoadLevel(string) applies.
        LevelLoaderScript.LoadLevel("IceLevelA");
    }
    
    /// <summary>
    /// Continues a saved game of Onslaught mode
    /// </summary>
    private void ContinueOnslaught()
    {
        PlayerData.ShopReturnFlag   = false;
        PlayerData.LoadData();
        PlayerData.StoryMode        = false; 
        PlayerData.SaveData();
        
        // The saved wave is wrapped onto the level list. Wave 23 loads OnslaughtModeLevels[3]
        // while OnslaughtLevel itself stays 23.
        int iLevelToLoad            = PlayerData.OnslaughtLevel % 10;
        string levelFileName        = string.Empty;
        
        // Onslaught mode
        if( iLevelToLoad < LevelData.OnslaughtModeLevels.Length )
        {
            levelFileName           = LevelData.OnslaughtModeLevels[ iLevelToLoad ].levelFileName;
            LoadLevel( levelFileName );
        }
        // Error checking
        else
        {
            Debug.LogError("PlayerSpriteCharController: OnLevelFinished() - * iLevelToLoad >= LevelData.OnslaughtModeLevels.Length *");
        }
    }
    #endregion
    
    #region Other Controls
    private void LoadShop()
    {
        // The save is reloaded first so the fixes below apply to the stored state of whichever
        // mode was played last.
        PlayerData.LoadData();
        if( PlayerData.StoryMode )
        {
            if( PlayerData.StoryLevel <= 0 )
            {
                PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            }
            
            if( PlayerData.StoryHealth <= 0 )
            {
                PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            }
            
            // Negative lives are raised to 1. A value of exactly 0 is left as it is.
            if( PlayerData.StoryLives < 0 )
            {
                PlayerData.StoryLives = 1;
            }
        }
        else
        {
            if( PlayerData.OnslaughtLevel <= 0 )
            {
                PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            }
            
            if( PlayerData.OnslaughtHealth <= 0 )
            {
                PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            }
        }
        // The flag is set and saved before the fade so the shop scene finds it when it loads.
        PlayerData.ShopReturnFlag     = true;
        PlayerData.SaveData();
        
        LoadLevel("ShopScreen");
    }
    
    private void LoadLevel(string level)
    {
        // The parameterless LoadLevel overload is passed as the fade callback. It reads
        // m_LevelToLoad, which is assigned right after, so the name must be in place before the
        // fade finishes.
        m_CameraFade.StartFade( Color.black, FadeTime, LoadLevel );
        m_LevelToLoad = level;
    }
    private void LoadLevel()
    {
        // Runs when the fade completes and loads whatever name was stored last.
        LevelLoaderScript.LoadLevel( m_LevelToLoad );
    }
    #endregion
    
    #region Funtional Methods
    private void SwitchState(MainMenuState state)
    {
        // The flag is cleared on every switch, so the secret corner only works right after
        // re-entering Settings from Settings.
        m_SecretSettings = false;
        // Leaving or re-entering Settings saves volumes. The flag is set only when the settings
        // button is pressed again on the settings page while m_ShownStatisticIndex is 1, for
        // example after scrolling the statistics down by exactly one row.
        if( m_CurrentState == MainMenuState.Settings )
        {
            PlayerData.SaveData();
            
            if( state == MainMenuState.Settings && m_ShownStatisticIndex == 1 )
            {
                m_SecretSettings = true;
            }
        }
        // Adverts are hidden on the main page and shown when moving from the main page to any
        // other page. Moves between two sub-pages leave them as they are.
        switch( state )
        {
            case MainMenuState.MainPage:
                Debug.Log("MainMenuScript: SwitchState() - *Hiding adverts*");
                AVAdvertInterface.HideAds();
                break;
            default:
                if( m_CurrentState == MainMenuState.MainPage )
                {
                    AVAdvertInterface.ShowAds();
                }
                break;
        }

        // The state is assigned last, so the checks above still see the previous state.
        m_CurrentState = state;
    }
	
	// Functions for colors
	private Color GetVikingLightBlueTextColor()
	{
		// Converts 8-bit channel values to the 0..1 range that Color expects. Alpha defaults to 1.
		return new Color(75f/255f, 160f/255f, 181f/255f);
	}
	private Color GetVikingYellowTextColor()
	{
		return new Color(255f/255f, 204f/255f, 0/255f);
	}
	private Color GetVikingCreamTextColor()
	{
		return new Color(236f/255f, 222f/255f, 189f/255f);
	}

	private Rect GetButtonRect(float position)
	{
		// The slot is centred horizontally, and each step of position moves one button height plus
		// the scaled gap. At 960x640 the y is 245 + 85*position, so slot 0 is at 245, the header
		// at -1.5 is at 117.5 and Start at 3.5 is at 542.5.
		return new Rect(
			Screen.width/2 - m_MainButtonSize.x/2, 
			-40f*m_HeightMultiplier + Screen.height/2 - m_MainButtonSize.y/2 + (m_MainButtonSize.y + ButtonVerticalGap*m_HeightMultiplier)  * position, 
			m_MainButtonSize.x, 
			m_MainButtonSize.y);
	}
    #endregion
}
