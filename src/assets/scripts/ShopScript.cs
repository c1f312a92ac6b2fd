/*
 * Builds a shop scene: a row of shelf stands whose boxes each hold one upgrade, a detail window
 * that starts hidden, and an exit button. Purchases are applied to PlayerData and
 * EquipmentManager. Start loads fonts and textures. ConstructShelves then walks m_UpgradeOrder one
 * entry per box, creating item sprites, price labels and UpgradeTouch components. ConstructMenu
 * builds the window and hides it at once through CloseMenu. OpenMenu(index) fills the window from
 * UpgradeManager.Manager.Upgrades and stores that entry in m_UpgradeSelected, which the Buy and
 * Cancel touch handlers then act on. Most purchase paths end in CloseMenu, which restores
 * controls, re-tints bought items and saves PlayerData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ShopScript : MonoBehaviour
{
    /// <summary>
    /// Frame indices into ShopPropsAtlas for the shelf, the filled and empty box, the shelf foot
    /// and the info window sprites.
    /// </summary>
    private const int ShelfFrameIndex = 49;
    private const int BoxFrameIndex = 39;
    private const int EmptyBoxFrameIndex = 42;
    private const int ShelfBottomFrameIndex = 47;
    private const int InfoWindowFrameIndex = 46;
    /// <summary>
    /// Number of stands built left to right, 341 units apart. Each stand uses four m_UpgradeOrder
    /// entries, so the 40 entries cover ten stands.
    /// </summary>
    public int numStands;

    public OTSpriteAtlasCocos2D ShopPropsAtlas;
    public OTSpriteAtlasCocos2D ShopItemsAtlas;

    /// <summary>
    /// Loaded in Start, before ConstructMenu builds the window's buttons and money icon from them.
    /// </summary>
    private Texture2D m_BuyButtonTexture, m_EquipButtonTexture, m_CancelButtonTexture, m_MoneyIconTexture;

    public string GUIControlsLocation;


    /// <summary>
    /// Start overwrites these from Resources whatever the inspector holds. Price labels and menu
    /// texts take their materials from these fonts, so the fonts must be loaded before
    /// ConstructShelves and ConstructMenu run.
    /// </summary>
    public Font WhiteFont, WhiteFontSmall, BlackFont, BlackFontSmall, YellowFont, YellowFontSmall;

    /// <summary>
    /// Cursor into m_UpgradeOrder. ConstructShelves resets it to 0 and ConstructUpgrade advances it
    /// once per box, so the order in which boxes are built decides which upgrade lands in which
    /// box.
    /// </summary>
    private int m_CurrentUpgrade;

    /// <summary>
    /// Indices into UpgradeManager.Manager.Upgrades, used four per stand in box order top-left,
    /// top-right, bottom-left, bottom-right. For example, stand 1 gets entries 4 to 7, which are
    /// upgrades 0, 1, 10 and 11. A negative entry gives a hidden, inactive box with no item.
    /// </summary>
    private int[] m_UpgradeOrder = new int[]
    {   
        29, 34, 35, 36, 
        0, 1, 10, 11,   2, 3, 12, 13,   4, 5, 14, 15,   6, 7,  37, 38,   8,  18,
        16, 17, 19, 20,   21,   22, 23, 24,   30, 31, 33,   25, 32, 27, 26, -1,    28, -1      };
    /// <summary>
    /// Half-stand positions for divider sprites. A value k puts a divider at 341 * k / 2 in integer
    /// arithmetic: 1 gives 170, between stands 0 and 1, and 11 gives 1875, between stands 5 (1705)
    /// and 6 (2046).
    /// </summary>
    private int[] m_Dividers = new int[] { 1, 11, 13, 16, 18 };
    private GameObject m_MenuObjects;
    /// <summary>
    /// True while the detail window is shown. OpenMenu will not reopen it, CloseMenu does nothing
    /// when it is false, BuyPress ignores presses while it is false, and OnGUI hides the exit
    /// button while it is true.
    /// </summary>
    private bool m_MenuActive;
    private GameObject m_UpgradeObjects;
    /// <summary>
    /// The single large item sprite in the window; OpenMenu swaps its frame and size for each
    /// upgrade shown.
    /// </summary>
    private OTSprite m_UpgradeMenuItem;
    private OTSprite m_UpgradeMenuBuy, m_UpgradeMenuEquip, m_UpgradeMenuCancel;
    private TextMesh m_UpgradeMenuName, m_UpgradeMenuNameShadow, m_UpgradeMenuDesc, m_UpgradeMenuPrice, m_UpgradeMenuPriceShadow;
    /// <summary>
    /// Full-screen darkening sprite. It is not a child of m_MenuObjects, so OpenMenu and CloseMenu
    /// position and toggle it separately.
    /// </summary>
    private OTSprite backgroundOverlay;
    private CameraFade m_CameraFade;
    private String m_LevelToLoad;
    public float FadeTime;
    private PlayerSpriteCharController m_PlayerController;
    private PlayerControls m_PlayerControls;
    public GUIStyle m_ButtonStyle;
    /// <summary>
    /// Price labels and shelf item sprites, keyed by upgrade Name and filled by ConstructUpgrade.
    /// Add throws if two shelved upgrades share a name. Label updates after a purchase look their
    /// entries up here.
    /// </summary>
    private Dictionary<string, TextMesh> m_PriceTextMeshes = new Dictionary<string, TextMesh>();
    private Dictionary<string, OTSprite> m_ItemSprites = new Dictionary<string, OTSprite>();
    /// <summary>
    /// The upgrade the window and BuyPress act on. During construction it holds the upgrade being
    /// built; OpenMenu replaces it with the upgrade requested.
    /// </summary>
    private UpgradeManager.Upgrade m_UpgradeSelected;

    /// <summary>
    /// Name whose price label currently reads EQUIPPED, kept so EquipNewMeleeWeapon can turn that
    /// label back to BOUGHT.
    /// </summary>
    String CurrentlyEquippedWeaponName = string.Empty;
    /// <summary>
    /// Set by the exit button; once true, OpenMenu refuses to open the window.
    /// </summary>
    bool m_EndingLevel;

    private int dirtyChecks = 5;

    /// <summary>
    /// Static cache shared by every instance. Shader.Find is retried on each upgrade built until it
    /// returns a shader.
    /// </summary>
    public static Shader AlphaSpriteShader = null;

    /// <summary>
    /// Order matters here. Fonts load before ConstructShelves makes price labels from WhiteFont,
    /// and textures load before ConstructMenu builds buttons. ConstructShelves runs before
    /// ConstructMenu because the CloseMenu call that ends ConstructMenu re-tints the sprites in
    /// m_ItemSprites.
    /// </summary>
    private void Start()
    {
        WhiteFont = Resources.Load("PoplarWhite72", typeof(Font)) as Font;
        WhiteFontSmall = Resources.Load("PoplarWhite32", typeof(Font)) as Font;
        BlackFont = Resources.Load("PoplarBlack72", typeof(Font)) as Font;
        BlackFontSmall = Resources.Load("PoplarBlack32", typeof(Font)) as Font;
        YellowFont = Resources.Load("PoplarYellow72", typeof(Font)) as Font;
        YellowFontSmall = Resources.Load("PoplarYellow32", typeof(Font)) as Font;
        WhiteFont.material.color = Color.white;
        BlackFont.material.color = Color.black;
        BlackFontSmall.material.color = Color.black;
        // c is 1/255, which converts 8-bit channel values to Unity's 0 to 1 range: 253, 216, 73
        // become about 0.99, 0.85, 0.29, with full alpha.
        float c = 0.003921569f;
        YellowFont.material.color = new Color(253f * c, 216f * c, 73f * c, 255f * c);
        YellowFontSmall.material.color = new Color(253f * c, 216f * c, 73f * c, 255f * c);

        m_CameraFade = (CameraFade)Camera.main.GetComponent(typeof(CameraFade));
        m_CameraFade.SetScreenOverlayColor(Color.black);

        m_ButtonStyle.font = AVFontManager.GetFont("Poplar", "White", 42);

        m_BuyButtonTexture = AVUtility.LoadTextureFromResources("controls_Buy");
        m_EquipButtonTexture = AVUtility.LoadTextureFromResources("controls_Equip");
        m_CancelButtonTexture = AVUtility.LoadTextureFromResources("controls_Cancel");
        m_MoneyIconTexture = AVUtility.LoadTextureFromResources("controls_Money");

        ConstructShelves(new Vector2(this.transform.position.x, this.transform.position.y));

        ConstructMenu(-100);

        // These lookups run after ConstructMenu, so the CloseMenu call inside it had to find
        // PlayerControls through its own FindObjectOfType fallback.
        if (m_PlayerController == null)
        {
            m_PlayerController = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));

        }

        if (m_PlayerControls == null)
        {
            m_PlayerControls = (PlayerControls)FindObjectOfType(typeof(PlayerControls));

        }


    }

    void Update()
    {

        if (dirtyChecks > 0)
        {
            dirtyChecks--;
        }

        // While the reference is still null, it keeps retrying through the static
        // PlayerSpriteCharController.PLAYER, because OpenMenu and BuyPress dereference
        // m_PlayerController.
        if (m_PlayerController == null)
        {
            m_PlayerController = PlayerSpriteCharController.PLAYER;
        }
    }

    /// <summary>
    /// Tints every purchased upgrade that has a shelf sprite near-black, with a random alpha
    /// between 0.9 and 1. It runs on each CloseMenu. Since ConstructMenu ends in CloseMenu, it
    /// already runs at startup and replaces the reddish tint ConstructUpgrade gave items bought
    /// earlier.
    /// </summary>
    void UpdatePurchasedItems()
    {
        foreach (UpgradeManager.Upgrade upgrade in UpgradeManager.Manager.Upgrades)
        {
            if (upgrade.Purchased)
            {
                if (m_ItemSprites.ContainsKey(upgrade.Name))
                {
                    m_ItemSprites[upgrade.Name].materialReference = "alpha";

                    m_ItemSprites[upgrade.Name].tintColor = new Color(0.1f, 0.1f, 0.1f, 1f);
                    m_ItemSprites[upgrade.Name].alpha = UnityEngine.Random.Range(0.9f, 1f);
                }
            }
        }

    }

    /// <summary>
    /// The exit button is drawn only while the window is closed and no in-app purchase screen is
    /// drawn.
    /// </summary>
    void OnGUI()
    {
        if (!m_MenuActive && !PlayerData.DrawingInAppPurchases)
        {
            // Scale factors against a 960 by 640 layout. At exactly that size both are 1 and the
            // button rect is (480 - 160 + 30, 640 - 64 - 50, 180, 64) = (350, 526, 180, 64).
            float y = Screen.height / 640f;
            float x = Screen.width / 960f;
            if (GUI.Button(new Rect(Screen.width / 2 - (160 * x) + (30 * y), Screen.height - (64 * y) - (50 * y), 180 * x, 64 * y), "EXIT SHOP", m_ButtonStyle))
            {
                // Moves the LevelExitScript object onto the player and sets m_EndingLevel so
                // OpenMenu refuses from then on. The CloseMenu call that follows finds the window
                // already closed and does nothing.
                LevelExitScript exit = (LevelExitScript)FindObjectOfType(typeof(LevelExitScript));
                exit.transform.position = PlayerSpriteCharController.PLAYER.transform.position;
                m_EndingLevel = true;

                CloseMenu();
            }
        }
    }

    /// <summary>
    /// Builds numStands stands, then the dividers, then marks the current melee weapon's label as
    /// EQUIPPED. That last step needs every price label to exist already.
    /// </summary>
    private void ConstructShelves(Vector2 position)
    {
        m_CurrentUpgrade = 0;

        GameObject shelfObjs = new GameObject();
        shelfObjs.transform.position = Vector3.zero;
        shelfObjs.name = "Shelves";

        // Stand i sits 341 * i units right of the start and gets depth 200 - i, so stand 0 has 200
        // and stand 3 has 197.
        for (int i = 0; i < numStands; i++)
        {
            ConstructShelf(new Vector2(position.x + (341 * i), position.y), 200 - i, i).transform.parent = shelfObjs.transform;

        }

        for (int i = 0; i < m_Dividers.Length; i++)
        {
            // Dividers use props frame 48, size 38 by 286, z 99.5 and depth 100. They are not
            // parented to the Shelves object.
            OTSprite s = AVUtility.ConstructSprite(ShopPropsAtlas, 48);
            s.transform.position = new Vector3(position.x + (341 * m_Dividers[i] / 2), position.y + 2, 99.5f);
            s.transform.localScale = new Vector3(38, 287, 1f);
            s.size = new Vector2(38, 286);
            s.depth = 100;
        }


        // The weapon name is used as the label key, so a label only changes if it equals an
        // upgrade Name.
        EquipNewMeleeWeapon(EquipmentManager.CurrentMeleeWeapon.WeaponName);
    }

    /// <summary>
    /// Builds one stand: the shelf sprite, four boxes in the order A, B, C, D (using four
    /// m_UpgradeOrder entries in that order), and two shelf feet. Boxes sit 85 units left or right
    /// of the centre and 73 up or 71 down.
    /// </summary>
    private GameObject ConstructShelf(Vector2 position, int depth, int index)
    {
        GameObject shelfObj = new GameObject();
        shelfObj.name = "Shelf " + index;
        shelfObj.transform.position = Vector3.zero;

        OTSprite shelf = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite));
        shelf.spriteContainer = ShopPropsAtlas;
        shelf.frameIndex = ShelfFrameIndex;
        shelf.transform.position = position;
        shelf.size = new Vector2(364, 302);
        shelf.depth = depth;
        shelf.name = "Shelf";
        shelf.transform.parent = shelfObj.transform;




        int offset = 85;

        GameObject boxA = ConstructBox(new Vector2(position.x - offset, position.y + 73), depth);
        GameObject boxB = ConstructBox(new Vector2(position.x + offset, position.y + 73), depth);
        GameObject boxC = ConstructBox(new Vector2(position.x - offset, position.y - 71), depth);
        GameObject boxD = ConstructBox(new Vector2(position.x + offset, position.y - 71), depth);
        // A GameObject tests false when null or destroyed; otherwise each box is reparented under
        // the stand and renamed.
        if (boxA)
        {
            boxA.transform.parent = shelfObj.transform;
            boxA.name = "BoxA";
        }
        if (boxB)
        {
            boxB.transform.parent = shelfObj.transform;
            boxB.name = "BoxB";
        }
        if (boxC)
        {
            boxC.transform.parent = shelfObj.transform;
            boxC.name = "BoxC";
        }

        if (boxD)
        {
            boxD.transform.parent = shelfObj.transform;
            boxD.name = "BoxD";
        }

        // The feet sit 142 below the centre under each box column. They are not parented to
        // shelfObj and use a fixed depth of 250 instead of the stand's depth.
        OTSprite leftShelfBottom = AVUtility.ConstructSprite(ShopPropsAtlas, ShelfBottomFrameIndex);
        leftShelfBottom.size = new Vector2(33, 22);
        leftShelfBottom.position = new Vector2(position.x - offset, position.y - 142);
        leftShelfBottom.depth = 250;

        OTSprite rightShelfBottom = AVUtility.ConstructSprite(ShopPropsAtlas, ShelfBottomFrameIndex);
        rightShelfBottom.size = new Vector2(33, 22);
        rightShelfBottom.position = new Vector2(position.x + offset, position.y - 142);
        rightShelfBottom.depth = 250;


        return shelfObj;
    }

    /// <summary>
    /// Creates the box for the slot at m_CurrentUpgrade, then lets ConstructUpgrade fill it. The
    /// box reads the cursor before ConstructUpgrade advances it, so both see the same entry. Box
    /// depth is stand depth minus 101, e.g. 99 for stand 0.
    /// </summary>
    private GameObject ConstructBox(Vector2 position, int depth)
    {
        OTSprite box = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite));
        box.spriteContainer = ShopPropsAtlas;

        // Past the end of m_UpgradeOrder no frame index is assigned here and the box is left
        // visible.
        if (m_CurrentUpgrade < m_UpgradeOrder.Length)
        {
            int selected = m_UpgradeOrder[m_CurrentUpgrade];
            if (selected >= 0)
            {
                box.frameIndex = BoxFrameIndex;
            }
            else
            {
                // A negative entry gives the empty-box frame, and the box is hidden and
                // deactivated with its children.
                box.frameIndex = EmptyBoxFrameIndex;
                box.visible = false;
                box.gameObject.SetActiveRecursively(false);
            }
        }

        box.position = position;
        box.size = new Vector2(145, 137);
        box.depth = depth - 101;

        if (m_CurrentUpgrade < m_UpgradeOrder.Length)
        {
            if (m_UpgradeOrder[m_CurrentUpgrade] == -1)
            {
                box.visible = false;
            }
        }

        ConstructUpgrade(position, depth);

        return box.gameObject;
    }

    /// <summary>
    /// For a non-negative entry, builds the item sprite, a price label and, unless locked, an
    /// UpgradeTouch. These go under a per-upgrade GameObject inside a shared Upgrades root, and the
    /// label and sprite are registered by name. While the cursor is in range it is advanced even
    /// for negative entries.
    /// </summary>
    private void ConstructUpgrade(Vector2 position, int depth)
    {
        if (m_CurrentUpgrade < m_UpgradeOrder.Length)
        {
            int selected = m_UpgradeOrder[m_CurrentUpgrade];
            if (selected >= 0)
            {
                m_UpgradeSelected = UpgradeManager.Manager.Upgrades[selected];

                // The upgrade with frame index 30, marked in the code as the crystal skull, stays
                // locked until PlayerData.StoryHardModeCompletes is above zero.
                bool LockForFB = false;

                if (m_UpgradeSelected.FrameIndex == 30 /*Crystal skull*/)
                {
                    if(PlayerData.StoryHardModeCompletes <= 0)
                    {
                        LockForFB = true;
                    }

                }

                GameObject upgradeObj = AVUtility.CreateNewGameObject(m_UpgradeSelected.Name);
                // The shared Upgrades root is created on the first non-empty slot and reused after
                // that.
                if (m_UpgradeObjects == null)
                {
                    m_UpgradeObjects = AVUtility.CreateNewGameObject("Upgrades");
                }
                upgradeObj.transform.parent = m_UpgradeObjects.transform;



                OTSprite upgrade = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite));
                upgrade.spriteContainer = ShopItemsAtlas;
                upgrade.material.SetTexture("_MainTex", ShopItemsAtlas.texture);

                // The alpha-blended shader is cached in the static field; if Shader.Find returns
                // null, the sprite keeps its material's existing shader.
                if (AlphaSpriteShader == null)
                    AlphaSpriteShader = Shader.Find("Mobile/Particles/Alpha Blended");

                if (AlphaSpriteShader != null)
                    upgrade.material.shader = AlphaSpriteShader;

                // Depth chain per stand: shelf 200 - i, box 99 - i, item 98 - i, and the label's z
                // 97 - i, each a step smaller than the one before.
                upgrade.depth = depth - 102;
                upgrade.frameIndex = m_UpgradeSelected.FrameIndex;
                upgrade.size = m_UpgradeSelected.SpriteDimensions;
                upgrade.name = m_UpgradeSelected.Name + " Sprite";

                // Items already bought when the shop is built get a reddish tint at half alpha;
                // UpdatePurchasedItems replaces it on the first CloseMenu.
                if (m_UpgradeSelected.Purchased)
                {
                    upgrade.materialReference = "alpha";
                    upgrade.tintColor = new Color(0.4f, 0.1f, 0.1f, 1f);
                    upgrade.alpha = 0.5f;
                }

                // Per-upgrade offsets from the box centre. z is stand depth minus 2, e.g. 198 for
                // stand 0. Both the transform and the sprite's own position are set to this point.
                Vector3 pos = new Vector3(position.x + m_UpgradeSelected.ShopXOffset, position.y + m_UpgradeSelected.ShopYOffset, depth - 2);
                upgrade.transform.position = pos;
                upgrade.position = pos;
                upgrade.transform.parent = upgradeObj.transform;

                // Price label 55 right and 55 down from the box centre. With a MiddleRight anchor
                // the text ends at that point.
                GameObject priceObj = new GameObject();
                TextMesh price = (TextMesh)priceObj.AddComponent(typeof(TextMesh));
                MeshRenderer mr = (MeshRenderer)priceObj.AddComponent(typeof(MeshRenderer));
                mr.material = WhiteFont.material;
                price.font = WhiteFont;

                price.transform.position = new Vector3(position.x + 55f, position.y - 55f, depth - 103);
                price.transform.localScale = new Vector3(4f, 4f, 0f);

                // Default label: a bought ranged weapon reads AMMO, other bought items read
                // BOUGHT, and unbought items show their price. The three stat types below replace
                // this with prices that grow with each purchase.
                price.text = (m_UpgradeSelected.Purchased) ? ((m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE) ? "AMMO" : "BOUGHT") : AVUtility.PriceStringFromInt(m_UpgradeSelected.Price);

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_BESERK)
                {
                    // The berserk price doubles with each berserk held: Price * 2^(BeserksBaseNum
                    // + BeserksBought) / 2. With Price 1000, base 1 and none bought it is 1000;
                    // after one purchase it is 2000.
                    price.text = (m_UpgradeSelected.Purchased) ? "BOUGHT" : AVUtility.PriceStringFromInt((m_UpgradeSelected.Price * (int)Mathf.Pow(2, PlayerData.BeserksBaseNum + PlayerData.BeserksBought)) / 2);

                }

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_LIFE)
                {
                    // Life and horn prices grow linearly as Price * (bought + 1); e.g. Price 500
                    // with two lives bought costs 1500.
                    price.text = (m_UpgradeSelected.Purchased) ? "BOUGHT" : AVUtility.PriceStringFromInt(m_UpgradeSelected.Price * (PlayerData.LivesBought + 1));
                }

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_HORN)
                {
                    price.text = (m_UpgradeSelected.Purchased) ? "BOUGHT" : AVUtility.PriceStringFromInt(m_UpgradeSelected.Price * (PlayerData.HornsBought + 1));
                }

                // The object name records the text from before a possible LOCKED override.
                price.name = "Text: " + price.text;
                price.transform.parent = upgradeObj.transform;
                price.alignment = TextAlignment.Center;
                price.anchor = TextAnchor.MiddleRight;

                // Unlocked items get an UpgradeTouch carrying the upgrade index and this component
                // as Parent. A locked item gets none and shows LOCKED with a black,
                // half-transparent tint instead.
                if (LockForFB == false)
                {
                    UpgradeTouch ut = (UpgradeTouch)upgrade.gameObject.AddComponent(typeof(UpgradeTouch));
                    ut.UpgradeIndex = selected;
                    ut.Parent = this;
                }
                else
                {
                    price.text = "LOCKED";
                    upgrade.materialReference = "alpha";
                    upgrade.tintColor = new Color(0f, 0f, 0f, 1f);
                    upgrade.alpha = 0.5f;
                }

                // Throws on a duplicate Name, so each shelved upgrade needs a unique name.
                m_PriceTextMeshes.Add(m_UpgradeSelected.Name, price);
                m_ItemSprites.Add(m_UpgradeSelected.Name, upgrade);

            }
            // Advances the cursor so the next box takes the next m_UpgradeOrder entry.
            m_CurrentUpgrade++;
        }
    }

    /// <summary>
    /// Shows the detail window for UpgradeManager.Manager.Upgrades[upgrade]. It refuses while an
    /// in-app purchase screen is drawn, while the player moves, after the exit was pressed, while
    /// time is paused, or when the window is already open.
    /// </summary>
    public void OpenMenu(int upgrade)
    {
        if (PlayerData.DrawingInAppPurchases)
        {
            return;
        }

        if (m_PlayerController.IsMoving)
        {
            return;
        }

        if (m_EndingLevel == true)
        {
            return;
        }

        if (Time.timeScale > 0.0f && !m_MenuActive)
        {
            // Hides the on-screen controls, looking PlayerControls up again if the cached
            // reference is missing.
            if (m_PlayerControls)
            {
                m_PlayerControls.HideControls();
            }
            else
            {
                m_PlayerControls = (PlayerControls)FindObjectOfType(typeof(PlayerControls));
                if (m_PlayerControls)
                {
                    m_PlayerControls.HideControls();
                }
            }

            PlayerData.ShopWindowOpen = true;

            // The overlay centres on the camera and the window root sits 100 units below it; the
            // window's children move with their root.
            backgroundOverlay.position = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
            m_MenuObjects.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 100f, 0f);
            // Stored for BuyPress, which reads this entry instead of taking an index.
            m_UpgradeSelected = UpgradeManager.Manager.Upgrades[upgrade];

            m_UpgradeMenuName.text = m_UpgradeSelected.Name.ToUpper();
            m_UpgradeMenuNameShadow.text = m_UpgradeSelected.Name.ToUpper();
            m_UpgradeMenuDesc.text = m_UpgradeSelected.Description;
            m_UpgradeMenuItem.frameIndex = m_UpgradeSelected.FrameIndex;
            // The window's item sprite is 1.5 times the shelf sprite's dimensions and sits 235
            // left and 40 below the window root.
            m_UpgradeMenuItem.size = m_UpgradeSelected.SpriteDimensions * 1.5f;
            m_UpgradeMenuItem.position = new Vector2(m_MenuObjects.transform.position.x - 235, m_MenuObjects.transform.position.y - 40);

            // Three layouts. A bought ranged weapon offers ammo at AmmoPrice with Buy visible.
            // Other bought items show BOUGHT with Equip visible. Unbought items show a price with
            // Buy visible. Buy and Equip share one spot, so only one of them shows.
            if (m_UpgradeSelected.Purchased)
            {
                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE)
                {
                    // GIVE AMMO SCREEN
                    m_UpgradeMenuName.text += "   AMMO";
                    m_UpgradeMenuNameShadow.text += "   AMMO";
                    m_UpgradeMenuPrice.text = AVUtility.PriceStringFromInt(m_UpgradeSelected.AmmoPrice);
                    m_UpgradeMenuEquip.visible = false;
                    m_UpgradeMenuBuy.visible = true;
                }
                else
                {
                    m_UpgradeMenuPrice.text = "BOUGHT";
                    m_UpgradeMenuEquip.visible = true;
                    m_UpgradeMenuBuy.visible = false;
                }
            }
            else
            {
                m_UpgradeMenuPrice.text = AVUtility.PriceStringFromInt(m_UpgradeSelected.Price);

                // Same stat formulas as the shelf labels in ConstructUpgrade and the charges in
                // BuyPress; all three must change together.
                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_BESERK)
                {
                    m_UpgradeMenuPrice.text = AVUtility.PriceStringFromInt((m_UpgradeSelected.Price * (int)Mathf.Pow(2, PlayerData.BeserksBaseNum + PlayerData.BeserksBought)) / 2);

                }

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_LIFE)
                {
                    m_UpgradeMenuPrice.text = AVUtility.PriceStringFromInt(m_UpgradeSelected.Price * (PlayerData.LivesBought + 1));
                }

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_HORN)
                {
                    m_UpgradeMenuPrice.text = AVUtility.PriceStringFromInt(m_UpgradeSelected.Price * (PlayerData.HornsBought + 1));
                }

                if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.STAT_HEALTH)
                {
                    Debug.Log("Health selected");
                }

                m_UpgradeMenuEquip.visible = false;
                m_UpgradeMenuBuy.visible = true;
            }

            // The shadow copies whatever price text was chosen above, so the two always match.
            m_UpgradeMenuPriceShadow.text = m_UpgradeMenuPrice.text;
            backgroundOverlay.gameObject.SetActiveRecursively(true);
            m_MenuObjects.SetActiveRecursively(true);
            m_MenuActive = true;
        }
    }

    /// <summary>
    /// Undoes OpenMenu while the window is open: shows controls, hides the overlay and window, and
    /// re-tints bought shelf items. It may then prompt once for a rating and saves PlayerData. When
    /// the window is closed it does nothing, which is why ConstructMenu sets m_MenuActive first.
    /// </summary>
    public void CloseMenu()
    {
        if (m_MenuActive)
        {
            if (m_PlayerControls)
            {
                m_PlayerControls.ShowControls();
            }
            else
            {
                m_PlayerControls = (PlayerControls)FindObjectOfType(typeof(PlayerControls));
                if (m_PlayerControls)
                {
                    m_PlayerControls.ShowControls();

                }
            }
            backgroundOverlay.gameObject.SetActiveRecursively(false);
            PlayerData.ShopWindowOpen = false;
            m_MenuObjects.SetActiveRecursively(false);
            m_MenuActive = false;

            UpdatePurchasedItems();

            // Prompts only after at least two purchases. RatingAskedUser is set to 1 before the
            // call, so later closes skip it.
            if(PlayerData.RatingUpgradesPurchased >= 2 && PlayerData.RatingAskedUser == 0)
            {
                 PlayerData.RatingAskedUser = 1;

                AVAndroidInterface.RateGame("Vinny The Viking", "com.torriro.1stvinnytheviking");
            }


            // Saves on every close, including the one ConstructMenu triggers at startup.
            PlayerData.SaveData ();
        }
    }


    /// <summary>
    /// Handler for the Buy button; acts on m_UpgradeSelected according to its type. When funds are
    /// short it calls m_PlayerControls.SelectInApp and returns with the window still open, except
    /// for STAT_HEALTH, which closes it. Buying ammo also returns with the window open. Other paths
    /// end in CloseMenu.
    /// </summary>
    public void BuyPress(object sender, EventArgs e)
    {
        if (m_PlayerController == null)
        {
            m_PlayerController = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));

        }

        if (!m_MenuActive)
        {
            return;
        }

        switch (m_UpgradeSelected.Type)
        {

            case UpgradeManager.UpgradeType.EQUIPMENT_HEAD:

              

                // Only an unbought helmet is checked for funds; an owned one goes straight to
                // BuyHelmet, which just equips it.
                if (!m_UpgradeSelected.Purchased && PlayerData.Monies < m_UpgradeSelected.Price)
                {
                    m_PlayerControls.SelectInApp();
                    return;
                }

                BuyHelmet();

                break;
            case UpgradeManager.UpgradeType.EQUIPMENT_BODY:

              

                if (!m_UpgradeSelected.Purchased && PlayerData.Monies < m_UpgradeSelected.Price)
                {
                    m_PlayerControls.SelectInApp();
                    return;
                }

                BuyBodyArmour();

                break;
            case UpgradeManager.UpgradeType.STAT_BESERK:

                // Same doubling formula as the labels. With Price 1000, base 1 and one berserk
                // already bought, the charge is 1000 * 4 / 2 = 2000.
                int price = (m_UpgradeSelected.Price * (int)Mathf.Pow(2, PlayerData.BeserksBaseNum + PlayerData.BeserksBought)) / 2;
                Debug.Log(price);

                if (PlayerData.Monies < price)
                {
                    m_PlayerControls.SelectInApp();
                    return;
                }

                // Pays, raises BeserksBought, and recomputes StoryBeserks and both soul totals
                // from base plus bought. With BeserkSoulsNeeded 10 and a new total of 3, both soul
                // values become 30.
                if (PlayerData.Monies >= price)
                {

                    PlayerData.RatingUpgradesPurchased++;
                    AVAudioManager.PlaySound("audio_cashregister_a");
                    PlayerData.Monies -= price;
                    PlayerData.BeserksBought++;
                    PlayerData.StoryBeserks = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;

                    PlayerData.OnslaughtBeserkSouls = PlayerData.BeserkSoulsNeeded * (PlayerData.BeserksBaseNum + PlayerData.BeserksBought);
                    PlayerData.StoryBeserkSouls = PlayerData.BeserkSoulsNeeded * (PlayerData.BeserksBaseNum + PlayerData.BeserksBought);

                    if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
                    {
                        // The shelf label now shows the next, doubled price.
                        m_PriceTextMeshes[m_UpgradeSelected.Name].text = AVUtility.PriceStringFromInt((m_UpgradeSelected.Price * (int)Mathf.Pow(2, PlayerData.BeserksBaseNum + PlayerData.BeserksBought)) / 2);
                    }
                }

                CloseMenu();

                break;
            // Health is charged only when affordable and the current mode's health is below
            // GetMaxHealth; at full health nothing is charged. Unlike the other types, a short
            // balance calls SelectInApp and still closes the window.
            case UpgradeManager.UpgradeType.STAT_HEALTH:
                Debug.Log("Attempting to buy health");
               
                if (PlayerData.Monies >= m_UpgradeSelected.Price)       
                {

                    if (PlayerData.StoryMode)
                    {
                        if (PlayerData.StoryHealth < PlayerData.GetMaxHealth())
                        {
                            AVAudioManager.PlaySound("audio_cashregister_a");
                            PlayerData.Monies -= m_UpgradeSelected.Price;
                            PlayerData.StoryHealth = PlayerData.GetMaxHealth();
                            PlayerSpriteCharController.PLAYER.UpdateHealthBarAmounts(PlayerData.StoryHealth, PlayerData.GetMaxHealth());
                            Debug.Log("Story health = " + PlayerData.StoryHealth);
                        }
                    }
                    else
                    {
                        if (PlayerData.OnslaughtHealth < PlayerData.GetMaxHealth())
                        {
                            AVAudioManager.PlaySound("audio_cashregister_a");
                            PlayerData.Monies -= m_UpgradeSelected.Price;
                            PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
                            PlayerSpriteCharController.PLAYER.UpdateHealthBarAmounts(PlayerData.OnslaughtHealth, PlayerData.GetMaxHealth());
                            Debug.Log("Onslaught Health = " + PlayerData.OnslaughtHealth);
                        }
                    }


                }
                else
                {
                    m_PlayerControls.SelectInApp();
                }



                CloseMenu();
                break;

            // A short balance goes to SelectInApp. When PlayerData.UsingHorn is already true
            // nothing is charged and the window closes. The label reads BOUGHT but Purchased is
            // left false, so OpenMenu keeps offering the next, higher price.
            case UpgradeManager.UpgradeType.STAT_HORN:

                if (PlayerData.Monies < m_UpgradeSelected.Price * (PlayerData.HornsBought + 1))
                {
                    m_PlayerControls.SelectInApp();
                    return;
                }

                if (!PlayerData.UsingHorn && PlayerData.Monies >= m_UpgradeSelected.Price * (PlayerData.HornsBought + 1))
                {

                    PlayerData.Monies -= m_UpgradeSelected.Price * (PlayerData.HornsBought + 1);
                    PlayerData.HornsBought++;


                    PlayerData.UsingHorn = true;

                    PlayerData.RatingUpgradesPurchased++;
                    AVAudioManager.PlaySound("audio_cashregister_a");
                    if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
                    {
                        m_PriceTextMeshes[m_UpgradeSelected.Name].text = "BOUGHT";
                    }
                }

                CloseMenu();

                break;
            // Charges Price * (LivesBought + 1), then sets StoryLives to base plus bought. The
            // label then shows the next price, one step higher.
            case UpgradeManager.UpgradeType.STAT_LIFE:

                if (PlayerData.Monies < m_UpgradeSelected.Price * (PlayerData.LivesBought + 1))
                {
                    m_PlayerControls.SelectInApp();
                    return;
                }

                if (PlayerData.Monies >= m_UpgradeSelected.Price * (PlayerData.LivesBought + 1))
                {
                    PlayerData.Monies -= m_UpgradeSelected.Price * (PlayerData.LivesBought + 1);
                    PlayerData.LivesBought++;
                    PlayerData.StoryLives = PlayerData.LivesBaseNum + PlayerData.LivesBought;
                    PlayerData.RatingUpgradesPurchased++;
                    AVAudioManager.PlaySound("audio_cashregister_a");
                    if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
                    {
                        m_PriceTextMeshes[m_UpgradeSelected.Name].text = AVUtility.PriceStringFromInt(m_UpgradeSelected.Price * (PlayerData.LivesBought + 1));
                    }
                }



                CloseMenu();

                break;

            default:

                // Owned ranged weapons sell ammo, owned melee weapons are re-equipped for free,
                // and any other owned item just closes the window. Unowned items are bought.
                if (m_UpgradeSelected.Purchased)
                {
                    // Buying ammo pays AmmoPrice, gives ammo, switches to that weapon and returns
                    // without CloseMenu, so the window stays open for another purchase.
                    if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE)
                    {
                        if (PlayerData.Monies < m_UpgradeSelected.AmmoPrice)
                        {
                            m_PlayerControls.SelectInApp();
                            return;
                        }
                    }

                    if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE)
                    {
                        if (PlayerData.Monies >= m_UpgradeSelected.AmmoPrice)
                        {
                            AVAudioManager.PlaySound("audio_cashregister_a");
                            PlayerData.Monies -= m_UpgradeSelected.AmmoPrice;

                            PlayerData.GiveAmmo(m_UpgradeSelected.UpgradeIndex);

                            m_PlayerController.ChangeRangedWeapon(m_UpgradeSelected.UpgradeIndex);
                            return;
                        }
                    }

                    // EquipmentManager.CurrentMeleeWeapon is set before EquipNewMeleeWeapon,
                    // because that method hands CurrentMeleeWeapon to the player.
                    if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_MELEE)
                    {
                        EquipmentManager.CurrentMeleeWeapon = EquipmentManager.MeleeWeapons[m_UpgradeSelected.UpgradeIndex];
                        PlayerData.EquippedMeleeWeapon = m_UpgradeSelected.UpgradeIndex;
                        EquipNewMeleeWeapon(m_UpgradeSelected.Name);
                    }

                }
                else
                {
                    if (PlayerData.Monies < m_UpgradeSelected.Price)
                    {
                        m_PlayerControls.SelectInApp();
                        return;
                    }

                    if (PlayerData.Monies >= m_UpgradeSelected.Price)
                    {

                        // Buying the frame-30 item awards the crystal skull achievement.
                        if (m_UpgradeSelected.FrameIndex == 30)
                        {
                            AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_OBTAINED_THE_CRYSTAL_SKULL);


                        }


                        PlayerData.RatingUpgradesPurchased++;

                        AVAudioManager.PlaySound("audio_cashregister_a");

                        // Purchased is set on the shared upgrade entry, which OpenMenu,
                        // UpdatePurchasedItems and the shelf labels read.
                        m_UpgradeSelected.Purchased = true;

                        PlayerData.Monies -= m_UpgradeSelected.Price;

                        if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
                        {
                            if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE)
                            {
                                m_PriceTextMeshes[m_UpgradeSelected.Name].text = "AMMO";
                            }
                            else
                            {
                                m_PriceTextMeshes[m_UpgradeSelected.Name].text = "BOUGHT";
                            }
                        }

                        // A newly bought melee weapon is also unlocked and equipped at once.
                        if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_MELEE)
                        {
                            EquipmentManager.CurrentMeleeWeapon = EquipmentManager.MeleeWeapons[m_UpgradeSelected.UpgradeIndex];
                            PlayerData.EquippedMeleeWeapon = m_UpgradeSelected.UpgradeIndex;
                            EquipmentManager.CurrentMeleeWeapon.Unlocked = true;
                            EquipNewMeleeWeapon(m_UpgradeSelected.Name);
                        }

                        // A newly bought ranged weapon becomes the player's ranged weapon, is
                        // unlocked and gets its ammo.
                        if (m_UpgradeSelected.Type == UpgradeManager.UpgradeType.WEAPON_RANGE)
                        {
                            m_PlayerController.ChangeRangedWeapon(m_UpgradeSelected.UpgradeIndex);
                            EquipmentManager.CurrentRangedWeapon.Unlocked = true;
                            PlayerData.GiveAmmo(m_UpgradeSelected.UpgradeIndex);
                        }
                    }

                   // Reached only after a successful purchase, because a short balance returns
                   // earlier.
                   AVAchievementManager.CheckMeleeWeaponAchievement();
                   AVAchievementManager.CheckRangedWeaponAchievement();
                }

                CloseMenu();

                break;
        }

    }

    /// <summary>
    /// Moves the EQUIPPED label: the previous weapon's label goes back to BOUGHT and the new one
    /// becomes EQUIPPED, and names without a label are skipped. It also plays the reload sound and
    /// gives the player EquipmentManager.CurrentMeleeWeapon. weaponName only picks the label, so
    /// callers must set CurrentMeleeWeapon first.
    /// </summary>
    private void EquipNewMeleeWeapon(string weaponName)
    {
        AVAudioManager.PlaySound("audio_reload_a");
        if (m_PriceTextMeshes.ContainsKey(CurrentlyEquippedWeaponName))
        {
            m_PriceTextMeshes[CurrentlyEquippedWeaponName].text = "BOUGHT";
        }

        CurrentlyEquippedWeaponName = weaponName;

        if (m_PriceTextMeshes.ContainsKey(CurrentlyEquippedWeaponName))
        {
            m_PriceTextMeshes[CurrentlyEquippedWeaponName].text = "EQUIPPED";
        }

        // Skipped while the static player reference is null.
        if (PlayerSpriteCharController.PLAYER != null)
        {
            PlayerSpriteCharController.PLAYER.SetMeleeWeapon(EquipmentManager.CurrentMeleeWeapon);
        }
    }

    public void CancelPress(object sender, EventArgs e)
    {
        CloseMenu();
    }

    /// <summary>
    /// Buys the helmet if it is unowned and affordable, then equips it whenever it is owned. An
    /// unowned helmet the player can't afford is filtered out in BuyPress first. A purchase refills
    /// story and onslaught health to GetMaxHealth. The armour achievement check and CloseMenu run
    /// in every case.
    /// </summary>
    private void BuyHelmet()
    {
        if (!m_UpgradeSelected.Purchased && PlayerData.Monies >= m_UpgradeSelected.Price)
        {

            // Frame indices 36 and 14 award the two achievements named in these calls.
            if (m_UpgradeSelected.FrameIndex == 36)
            {
                AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_IM_A_WIZARD);
            }

            if (m_UpgradeSelected.FrameIndex == 14)
            {
                AVAchievementManager.AwardAchievement(AVAchievementManager.ACHIEVEMENT_THANK_YOU_WIKI);
            }


            PlayerData.RatingUpgradesPurchased++;
            AVAudioManager.PlaySound("audio_cashregister_a");
            PlayerData.Monies -= m_UpgradeSelected.Price;
            m_UpgradeSelected.Purchased = true;
            PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
            {
                m_PriceTextMeshes[m_UpgradeSelected.Name].text = "BOUGHT";
            }
        }

        if (m_UpgradeSelected.Purchased)
        {
            // Equips by UpgradeIndex and lets the player controller refresh its armour.
            PlayerData.EquippedHeadArmour = m_UpgradeSelected.UpgradeIndex;
            m_PlayerController.UpdateArmour();
        }

        AVAchievementManager.CheckBestArmourAchievement();

        CloseMenu();
    }

    /// <summary>
    /// Same flow as BuyHelmet for body armour, without the frame-based achievements.
    /// </summary>
    private void BuyBodyArmour()
    {
        if (!m_UpgradeSelected.Purchased && PlayerData.Monies >= m_UpgradeSelected.Price)
        {
            PlayerData.RatingUpgradesPurchased++;
            AVAudioManager.PlaySound("audio_cashregister_a");
            PlayerData.Monies -= m_UpgradeSelected.Price;
            m_UpgradeSelected.Purchased = true;
            PlayerData.OnslaughtHealth = PlayerData.GetMaxHealth();
            PlayerData.StoryHealth = PlayerData.GetMaxHealth();
            if (m_PriceTextMeshes.ContainsKey(m_UpgradeSelected.Name))
            {
                m_PriceTextMeshes[m_UpgradeSelected.Name].text = "BOUGHT";
            }
        }

        if (m_UpgradeSelected.Purchased)
        {
            PlayerData.EquippedBodyArmour = m_UpgradeSelected.UpgradeIndex;
            m_PlayerController.UpdateArmour();
        }

        AVAchievementManager.CheckBestArmourAchievement();

        CloseMenu();
    }

    /// <summary>
    /// Builds the hidden window under m_MenuObjects: background, Buy/Equip/Cancel buttons, money
    /// icon, item sprite with shadow, and the name, price and description texts. Positions are
    /// offsets around the origin that OpenMenu later moves to the camera. Only Buy and Cancel get
    /// an ObjectTouchListener.
    /// </summary>
    public void ConstructMenu(int depth)
    {
        m_MenuObjects = AVUtility.CreateNewGameObject("Menu");

        // An 80 percent black overlay, 1920 by 1280, at depth + 1, one step past the window
        // background at depth.
        backgroundOverlay = AVUtility.ConstructSprite("health_Blank");
        backgroundOverlay.size = new Vector2(1920, 1280);
        backgroundOverlay.materialReference = "alpha";
        backgroundOverlay.alpha = 0.8f;
        backgroundOverlay.tintColor = Color.black;
        backgroundOverlay.position = new Vector2(0f, 0f);
        backgroundOverlay.depth = depth + 1;

        ConstructSprite(ShopPropsAtlas, InfoWindowFrameIndex, new Vector2(), new Vector2(760, 310), depth, "Background", m_MenuObjects);
        // Buttons, icon and item use depth - 1, one step past the window background.
        m_UpgradeMenuBuy = ConstructSprite(m_BuyButtonTexture, new Vector2(175f, -100f), new Vector2(80, 80), depth - 1, "Buy Button", m_MenuObjects);
        ObjectTouchListener OTLb = (ObjectTouchListener)m_UpgradeMenuBuy.gameObject.AddComponent(typeof(ObjectTouchListener));
        OTLb.OnTouch += new ObjectTouch(this.BuyPress);
        m_UpgradeMenuEquip = ConstructSprite(m_EquipButtonTexture, new Vector2(175f, -100f), new Vector2(80, 80), depth - 1, "Equip Button", m_MenuObjects);

       
        m_UpgradeMenuCancel = ConstructSprite(m_CancelButtonTexture, new Vector2(300f, -100f), new Vector2(80f, 80f), depth - 1, "Cancel Button", m_MenuObjects);
        ObjectTouchListener OTLc = (ObjectTouchListener)m_UpgradeMenuCancel.gameObject.AddComponent(typeof(ObjectTouchListener));
        OTLc.OnTouch += new ObjectTouch(this.CancelPress);

        ConstructSprite(m_MoneyIconTexture, new Vector2(-75f, -100), new Vector2(50f, 50f), depth - 1, "Money Icon", m_MenuObjects);

        m_UpgradeMenuItem = ConstructSprite(ShopItemsAtlas, 0, new Vector2(-235f, -40f), new Vector2(100, 100), depth - 1, "Item", m_MenuObjects);
        ConstructSprite(Resources.Load("effect_Shadow") as Texture2D, new Vector2(-235f, -100f), new Vector2(128f, 16f) * 2f, depth - 1, "Item Shadow", m_MenuObjects);

        // Each shadow text sits 3 right and 3 down from its text, at depth - 1 against the text's
        // depth - 2.
        m_UpgradeMenuName = ConstructText("Item Name", new Vector3(-330f, 100, depth - 2), 10f, YellowFont, TextAnchor.MiddleLeft, TextAlignment.Center, m_MenuObjects);
        m_UpgradeMenuNameShadow = ConstructText("Item Name", new Vector3(-327f, 97, depth - 1), 10f, BlackFont, TextAnchor.MiddleLeft, TextAlignment.Center, m_MenuObjects);
        m_UpgradeMenuPrice = ConstructText("10000", new Vector3(-40f, -103f, depth - 2), 7.5f, WhiteFont, TextAnchor.MiddleLeft, TextAlignment.Center, m_MenuObjects);
        m_UpgradeMenuPriceShadow = ConstructText("10000", new Vector3(-37f, -106f, depth - 1), 7.5f, BlackFont, TextAnchor.MiddleLeft, TextAlignment.Center, m_MenuObjects);

        m_UpgradeMenuDesc = ConstructText("Description", new Vector3(-95f, 48, depth - 1), 5f, WhiteFont, TextAnchor.UpperLeft, TextAlignment.Left, m_MenuObjects);


        // Marking the window active lets CloseMenu run its full hide path, which also re-tints
        // items and saves data at startup.
        m_MenuActive = true;
        CloseMenu();
    }

    /// <summary>
    /// Creates a TextMesh object named after its initial text, scales it uniformly by size, renders
    /// it with the font's own material and optionally parents it.
    /// </summary>
    private TextMesh ConstructText(String text, Vector3 position, float size, Font font, TextAnchor anchor, TextAlignment alignment, GameObject parent)
    {
        GameObject textObj = AVUtility.CreateNewGameObject("Text: " + text);
        TextMesh textMesh = (TextMesh)textObj.AddComponent(typeof(TextMesh));
        textMesh.font = font;
        textMesh.text = text;
        textMesh.lineSpacing = 0.8f;
        textMesh.transform.localScale = new Vector3(size, size, size);
        textMesh.transform.position = position;
        textMesh.alignment = alignment;
        textMesh.anchor = anchor;
        MeshRenderer mr = (MeshRenderer)textObj.AddComponent(typeof(MeshRenderer));
        mr.material = font.material;
        if (parent != null) { textObj.transform.parent = parent.transform; }

        return textMesh;
    }

    /// <summary>
    /// Sprite builder that takes a frame from an atlas. The next overload takes a standalone
    /// texture. Both set size, world position, depth, name and an optional parent.
    /// </summary>
    private OTSprite ConstructSprite(OTContainer container, int frameIndex, Vector2 position, Vector2 size, int depth, string name, GameObject parent)
    {
        OTSprite sprite = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite));
        sprite.spriteContainer = container;
        sprite.frameIndex = frameIndex;
        sprite.size = size;
        sprite.transform.position = position;
        sprite.depth = depth;
        if (parent != null) { sprite.transform.parent = parent.transform; }
        sprite.name = name;

        return sprite;
    }

    /// <summary>
    /// Texture-based variant, used for the button, money icon and shadow images.
    /// </summary>
    private OTSprite ConstructSprite(Texture2D texture, Vector2 position, Vector2 size, int depth, string name, GameObject parent)
    {
        OTSprite sprite = (OTSprite)OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite));
        sprite.image = texture;
        sprite.size = size;
        sprite.transform.position = position;
        sprite.depth = depth;
        if (parent != null) { sprite.transform.parent = parent.transform; }
        sprite.name = name;

        return sprite;
    }
}
