/*
 * Runs the loading screen between levels. A caller uses the static LoadLevel to reset timing,
 * refill player health, save, store the target level in static state and switch to the loader
 * scene. There Start shows adverts and builds the GUI: a logo for menu, shop, cutscene and intro
 * targets, or otherwise a map with a stage marker, a stage title and a random tip. Update then
 * waits a set time, plus up to ten seconds while adverts are still loading, before starting the
 * asynchronous load of the stored level once. The static fields carry the target and timer across
 * scene loads.
 */
using UnityEngine;

public class LevelLoaderScript : MonoBehaviour
{
    /// <summary>
    /// Scene that hosts this loading screen; LoadLevel always switches here rather than to the
    /// target.
    /// </summary>
    private const string LOADER_LEVEL = "LevelLoader";
    /// <summary>
    /// Upper bound in seconds on the extra wait for adverts after m_TimeToLoadLevel has passed.
    /// </summary>
    private const float MaxTimeAllowedLoadingAdverts = 10f;


    public AsyncOperation m_AsyncOp;
    /// <summary>
    /// Static so it survives scene changes. LoadLevel resets it to 0; otherwise a new loader scene
    /// would start with the old count and skip the wait.
    /// </summary>
    public static float m_Timer = 0;
    private float m_TimeSpentLoadingAdverts = 0.0f;
    /// <summary>
    /// Minimum seconds the screen stays up; Start sets it to 0 for the targets that skip the map
    /// screen.
    /// </summary>
    public float m_TimeToLoadLevel = 5;

    public TextMesh textMesh;

    GUITexture m_BackgroundGUITex;
    GUITexture m_LogoGUITex;

    GUIText m_LoadPercentText;
    GUIText m_LoadTipText;
    GUIText m_LoadingText;
    GUIText m_StageNameText;

    GUITexture m_MapTex;
    GUITexture m_MapSelectorTex;

    /// <summary>
    /// Start picks one tip from this pool at random and wraps it at 30 characters.
    /// </summary>
    string[] m_RandomTips = new string[]
                            {
                                "Hit enemies then shoot for an effective combo!",
                                "Enemy projectiles are weak to melee attacks.",
                                "Some melee weapons have different speeds as well as power.",
                                "Zombies are stupid, try hiding from them.",
                                "34 Game testers were harmed in the making of this game.",
                                "Some of the guns use the same type of ammo.",
                                "Major smith's shop is named after the programmer!",
                                "This game spent six months in development and two years in the testing phase.",
                                "Hats and armour give you more health when equipped.",
                                "The ice beam freezes enemies who then take extra damage when hit.",
                                "381 Cows were made into burgers for the dev team while making this game.",
                                "Vinny the Viking rules.",
                                "Don't eat the yellow snow.",
                                "At one point, the game had a problem so bad, one tester forget how to speak.",
                                "Click on your ammo in the top right corner to change your ranged weapon!",
                                "If you buy gold with real money, you won't be shown any adverts!",
                                "Why not try some other Torriro games?",
                                "Don't forget to use berserk, you'll be immune to enemy attacks!",
                                "Vinny was modelled on an Android programmer in the office.",
                                "This game was coded in Unity!",
                                "This game runs on Tablets and Phones!",
                                "We need more tips to go here. Leave comments on the market place!",
                                "Vinny has Cousins, but no Mother?",
                                "Why not try searching for other Vinny the Viking Games!",
                                "Have you tried survival mode yet?",
                                "Real Vikings don't jump.",
                                "The Aztecs had it coming!",
                            };

    /// <summary>
    /// Set by LoadLevel before the scene switch. Start and GetMapPosition call Contains on it, so
    /// it must be non-null when the loader scene starts.
    /// </summary>
    public static string m_LevelToLoad = null;

    void Start()
    {
		// Initialize Adverts
        AVDynamicAdManager.GetInstance().InitializeAds(50013);
        AVDynamicAdManager.GetInstance().ShowAd();

        bool m_MapScreen = true;

        // Shop, main menu, intro and any name containing FMV skip the map screen and the minimum
        // wait; every other target also calls AVAdvertInterface.ShowAds.
        if (m_LevelToLoad == "ShopScreen" || m_LevelToLoad == "mainMenu" || m_LevelToLoad.Contains("FMV") || m_LevelToLoad == "IntroScene")
        {
            m_MapScreen = false;
            m_TimeToLoadLevel = 0;
        }
        else
        {
            AVAdvertInterface.ShowAds();
        }

        // Used if wrapping throws; the empty catch lets Start go on building the rest of the
        // screen.
        string tipToDisplay = "Developed By TorriRo.com\n2012";
        try
        {
            tipToDisplay = AVUtility.WrapSentance(m_RandomTips[Random.Range(0, m_RandomTips.Length)], 30);
        }
        catch
        { }

        // creating background

        m_BackgroundGUITex = AVUtility.CreateNewGameObject("GUI Background").AddComponent<GUITexture>();
        // Zero scale with a full-screen pixelInset makes the background cover the screen at any
        // resolution.
        m_BackgroundGUITex.transform.localScale = Vector3.zero;
        m_BackgroundGUITex.texture = AVUtility.LoadTextureFromResources("loader_Background");
        m_BackgroundGUITex.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

        if (!m_MapScreen)
        {
            // Reuses the background field for the logo; the background object created above stays
            // in the scene and only the reference moves.
            m_BackgroundGUITex = AVUtility.CreateNewGameObject("mainmenu_Logo").AddComponent<GUITexture>();
            m_BackgroundGUITex.transform.localScale = Vector3.zero;
            m_BackgroundGUITex.texture = AVUtility.LoadTextureFromResources("mainmenu_Logo");
            m_BackgroundGUITex.pixelInset = new Rect(-220, -128, 512, 256);
            m_BackgroundGUITex.transform.position = new Vector3(0.5f, 0.75f, 1);
            m_BackgroundGUITex.gameObject.AddComponent<GUITextureScaleScript>();
        }
        
        if (m_MapScreen)
        {
            // Loading info tip initialization:

            m_LogoGUITex = AVUtility.CreateNewGameObject("GUI Tip Button").AddComponent<GUITexture>();
            m_LogoGUITex.transform.localScale = Vector3.zero;
            m_LogoGUITex.transform.position = new Vector3(0, 0, 1);
            m_LogoGUITex.texture = AVUtility.LoadTextureFromResources("loader_TipButton");
            m_LogoGUITex.pixelInset = new Rect(64, 16, 128, 128);
            m_LogoGUITex.gameObject.AddComponent<GUITextureScaleScript>();

            m_MapTex = AVUtility.CreateNewGameObject("GUI Map").AddComponent<GUITexture>();
            m_MapTex.transform.localScale = Vector3.zero;
            m_MapTex.transform.position = new Vector3(0, 0.4f, 1);
            m_MapTex.texture = AVUtility.LoadTextureFromResources("loader_Map");
            m_MapTex.pixelInset = new Rect(0, 0, 960, 149);
            m_MapTex.gameObject.AddComponent<GUITextureScaleScript>();

            // Selector!

            float mapPosition = GetMapPosition() * (960.0f / Screen.width);

            // mapPosition converts GetMapPosition's pixels into the 960-pixel map's own space.
            // With Screen.width 1280 and a Berlin level, 1280 / 6 is 213 in integer math, times 3
            // is 639, and 639 scaled by 960 / 1280 is 479.25. The selector inset starts 10 pixels
            // left of and below that point. An unmatched name gives -500 before scaling, which
            // puts the selector left of the map.
            m_MapSelectorTex = AVUtility.CreateNewGameObject("GUI Map Selector").AddComponent<GUITexture>();
            m_MapSelectorTex.transform.localScale = Vector3.zero;
            // z 2 draws the selector in front of the map at z 1.
            m_MapSelectorTex.transform.position = new Vector3(0, 0.4f, 2);
            m_MapSelectorTex.texture = AVUtility.LoadTextureFromResources("loader_MapSelector");
            m_MapSelectorTex.pixelInset = new Rect(-10 + mapPosition, -10, 190, 170);
            m_MapSelectorTex.gameObject.AddComponent<GUITextureScaleScript>();

            // Stage Name

            m_StageNameText = AVUtility.CreateNewGameObject("Stage Text").AddComponent<GUIText>();

            m_StageNameText.font = AVFontManager.GetFont("Woodstamp", "LightBlue", 72);
            m_StageNameText.font.material.color = Color.yellow;
            m_StageNameText.transform.localScale = Vector3.zero;
            m_StageNameText.alignment = TextAlignment.Center;
            m_StageNameText.anchor = TextAnchor.MiddleCenter;
            m_StageNameText.transform.position = new Vector3(0.5f, 0.75f, 1);
            m_StageNameText.gameObject.AddComponent<GUITextScaleScript>();

            // Story titles come from LevelData. An empty result falls back to a shop, menu or
            // cutscene label, then to plain Loading.
            if (PlayerData.StoryMode)
            {
                m_StageNameText.text = LevelData.GetNiceStoryLevelName(m_LevelToLoad);
                if (m_StageNameText.text == string.Empty)
                {
                    if (m_LevelToLoad == "ShopScreen")
                    {
                        m_StageNameText.text = "Shop Loading";
                    }
                    if (m_LevelToLoad == "mainMenu")
                    {
                        m_StageNameText.text = "Main Menu Loading";
                    }
                    if (m_LevelToLoad.Contains("FMV"))
                    {
                        m_StageNameText.text = "Cutscene Loading";
                    }
                }

                if (m_StageNameText.text == string.Empty)
                    m_StageNameText.text = "Loading";
            }
            else
            {
                // The wave shown is OnslaughtLevel + 1, so level 0 reads Survival Wave 1.
                m_StageNameText.text = "Survival Wave " + (PlayerData.OnslaughtLevel + 1);
            }

            // Tip

            m_LoadTipText = AVUtility.CreateNewGameObject("Tip Text").AddComponent<GUIText>();
            m_LoadTipText.font = AVFontManager.GetFont("Woodstamp", "White", 50);
            m_LoadTipText.transform.localScale = Vector3.zero;
            m_LoadTipText.transform.position = new Vector3(0, 0, 1);
            
            // Longer tips, which wrap to more lines, sit higher: up to 30 characters at y 113, 31
            // to 60 at 133, over 60 at 153. The length includes the inserted newlines.
            if (tipToDisplay.Length > 30)
            {
                if (tipToDisplay.Length > 60)
                {
                    m_LoadTipText.pixelOffset = new Vector2(220, 153);
                }
                else
                {
                    m_LoadTipText.pixelOffset = new Vector2(220, 133);
                }
            }
            else
            {
                m_LoadTipText.pixelOffset = new Vector2(220, 113);
            }
            m_LoadTipText.gameObject.AddComponent<GUITextScaleScript>();

            m_LoadTipText.text = tipToDisplay;
        }
	}

    void Update()
    {
        if (m_Timer < m_TimeToLoadLevel)
        {
            m_Timer += Time.deltaTime;
		}
        else
        {
            AVDynamicAdManager adManager = AVDynamicAdManager.GetInstance();
            if (adManager != null)
            {
                // While ads load, each frame adds to the advert wait and returns early. Once that
                // wait reaches ten seconds, the tip becomes a slow-connection notice and loading
                // goes ahead. A null ad manager skips this wait.
                if (adManager.IsLoadingAds())
                {
                    m_TimeSpentLoadingAdverts += Time.deltaTime;

                    if (m_TimeSpentLoadingAdverts < MaxTimeAllowedLoadingAdverts)
                    {
                        return;
                    }
                    else
                    {
                        if (m_LoadTipText != null)
                        {
                            m_LoadTipText.text = "A slow internet connection may be\ncausing slow loading times.";
                        }
                    }
                }
            }

            // The null check runs LoadLevelAsync only once, since Update keeps running during the
            // async load. A null result sends the player through LoadLevel to the main menu, which
            // opens the loader scene again.
            if (m_AsyncOp == null)
            {
                m_AsyncOp = Application.LoadLevelAsync(m_LevelToLoad);

                if (m_AsyncOp == null)
                    LoadLevel("mainMenu");
            }
        }
	}

    /// <summary>
    /// Callable from any scene. Setting timeScale to 1 lets the loader's timer advance, because
    /// scaled Time.deltaTime stays 0 while time is paused. Only the current mode's health is
    /// checked, and a value of 0 or below is reset to the maximum before saving.
    /// </summary>
    public static void LoadLevel(string level)
    {
        AVAdvertInterface.HideAds();
        PlayerData.LoadData();
        m_Timer = 0;
        Time.timeScale = 1;
        if (PlayerData.StoryMode)
        {
            if (PlayerData.StoryHealth <= 0)
            {
                PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            }
        }
        else
        {
            if (PlayerData.OnslaughtHealth <= 0)
            {
                PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            }
        }
        PlayerData.SaveData();

        // Stored before the scene switch, since the loader's Start reads it.
        m_LevelToLoad = level;
        Application.LoadLevel(LOADER_LEVEL);
    }

    /// <summary>
    /// Returns the selector's x in screen pixels, one sixth of the screen width per region, from
    /// Ice at 0 to Jetpack at five sixths. Checks run in order, so a name that matches several
    /// keywords takes the first match; a name with no match returns -500.
    /// </summary>
    private float GetMapPosition()
    {
        if (m_LevelToLoad.Contains("Ice"))
        {
            return 0;
        }
        else if (m_LevelToLoad.Contains("Base"))
        {
            return Screen.width / 6;
        }
        else if (m_LevelToLoad.Contains("Carrier"))
        {
            return Screen.width / 6 * 2;
        }
        else if (m_LevelToLoad.Contains("Berlin"))
        {
            return Screen.width / 6 * 3;
        }
        else if (m_LevelToLoad.Contains("Bunker"))
        {
            return Screen.width / 6 * 4;
        }
        else if (m_LevelToLoad.Contains("Jetpack"))
        {
            return (Screen.width / 6 * 5);
        }
        return -500;
    }
}
