/*
 * Runs a single shop pop-up for upgrades: ShowMenu sets its button states for one UpgradeTouch and
 * HideMenu hides and clears it. While the menu is open, Update hit-tests taps against the Cancel
 * and Buy sprites. After closing, CanOpen stays false for a short cool-down, so the tap that
 * closed the menu cannot reopen it at once. The shared PlayerData.ShopWindowOpen flag and the
 * movement arrow textures are switched along with the menu.
 */
using System;
using UnityEngine;

public class UpgradeMenuScript : MonoBehaviour
{
	//UI Elements
	public TextMesh menuInfo;
	public TextMesh menuItemDesc, menuItemName, menuItemNameShadow, menuItemPrice, menuItemPriceShadow;
	public OTSprite menuBackground, menuBuyButton, menuEquipButton, menuCancelButton, menuItemSprite, menuMoneyIcon;
	
	//GUITextures
	public GUITexture moveLeftTexture;
	public GUITexture moveRightTexture;
	
	//Utility
	private UnityEngine.Camera mainCamera;
	
	public bool menuOpen;
	public UpgradeTouch[] upgrades;
	/// <summary>
	/// Upgrade passed to the last ShowMenu; a Buy tap acts on it.
	/// </summary>
	private UpgradeTouch m_CurrentUpgrade;
	
	/// <summary>
	/// Read by callers through CanOpen; false while open and until the cool-down after closing has
	/// passed.
	/// </summary>
	private bool m_CanOpen = true;
	/// <summary>
	/// Cool-down in seconds: at 60 frames per second it takes about seven Updates after closing
	/// before CanOpen turns true.
	/// </summary>
	private float m_MinTimeSinceClose = 0.1f;
	private float m_TimeSinceClose;
	
	//Unity Functions
	void Start ()
	{
		// Starts hidden, which also clears ShopWindowOpen and the text fields.
		HideMenu();
		upgrades = FindObjectsOfType(typeof(UpgradeTouch)) as UpgradeTouch[];
		// Whichever Camera is found first projects button positions for hit tests; OnGUI
		// separately uses Camera.main.
		mainCamera = FindObjectOfType(typeof(Camera)) as UnityEngine.Camera;
		
		UpgradeManager.Manager.LoadUpgrades();
	}
	
	void Update ()
	{
		if (menuOpen)
		{
			m_CanOpen = false;
			m_TimeSinceClose = 0f;
			if (TouchInputManager.sm_Touches.Count > 0)
			{
				//get close button info
				Vector3 tempVec = mainCamera.WorldToScreenPoint(menuCancelButton.transform.position);
			
				// Button rectangles in screen pixels: the projected centre plus or minus half the
				// sprite's local scale, so that scale is taken as the on-screen size in pixels.
				PlayerControls.GUIRectangle cancelButton = new PlayerControls.GUIRectangle
				{
					x1 = (int)(tempVec.x - (menuCancelButton.transform.localScale.x / 2.0f)),
					x2 = (int)(tempVec.x + (menuCancelButton.transform.localScale.x / 2.0f)),
					y1 = (int)(tempVec.y - (menuCancelButton.transform.localScale.y / 2.0f)),
					y2 = (int)(tempVec.y + (menuCancelButton.transform.localScale.y / 2.0f))
				};		 
			
				//get buy button info
				tempVec = mainCamera.WorldToScreenPoint(menuBuyButton.transform.position);
			
				PlayerControls.GUIRectangle buyButton = new PlayerControls.GUIRectangle
				{
					x1 = (int)(tempVec.x - (menuBuyButton.transform.localScale.x / 2.0f)),
					x2 = (int)(tempVec.x + (menuBuyButton.transform.localScale.x / 2.0f)),
					y1 = (int)(tempVec.y - (menuBuyButton.transform.localScale.y / 2.0f)),
					y2 = (int)(tempVec.y + (menuBuyButton.transform.localScale.y / 2.0f))
				};	 
				
				// Cancel is tested before Buy, so a tap inside both closes without buying; the
				// first tap hitting either ends the loop. The Equip button has no hit test here.
				foreach (AceTouchInput touch in TouchInputManager.sm_Touches)
				{
					if (touch.TouchType == AceTouchType.TAP)
					{
						if (PlayerControls.RectangleHit(touch.Position, cancelButton.Pad(10)))
						{
							HideMenu();
							break;
						}
						
						if (PlayerControls.RectangleHit(touch.Position, buyButton.Pad(10)))
						{
							// The menu closes after a Buy tap even when no upgrade is current.
							if (m_CurrentUpgrade != null)
							{
								m_CurrentUpgrade.BuyUpgrade();
							}
							
							HideMenu();
							break;
						}
					}
				}
			}
		}
		else
		{
			// Counts closed time up to the cool-down, then allows reopening.
			if (m_TimeSinceClose >= m_MinTimeSinceClose)
			{
				m_CanOpen = true;
			}
			else
			{
				m_TimeSinceClose += Time.deltaTime;
			}
		}
	}
	
	public bool CanOpen()
	{
		return m_CanOpen;
	}
	
	public void OnGUI()
	{
		// Keeps the menu at the main camera's x and z and at Screen.height / 16 in y by integer
		// division, 40 on a 640-high screen; this runs on every GUI event, not once per frame.
		transform.position = new Vector3(UnityEngine.Camera.main.transform.position.x, Screen.height / 16, UnityEngine.Camera.main.transform.position.z);
	}
	
	//Public Functions
	public void ShowMenu(UpgradeTouch upgrade)
	{
		PlayerData.ShopWindowOpen = true;
		m_CurrentUpgrade = upgrade;
		
		// A purchased upgrade shows Equip in place of Buy.
		if (m_CurrentUpgrade.thisUpgrade.Purchased == true)
		{
			menuBuyButton.visible = false;
			menuEquipButton.visible = true;
		}
		else
		{
			menuBuyButton.visible = true;
			menuEquipButton.visible = false;
		}
		
		menuBackground.visible = true;
		menuCancelButton.visible = true;
		menuItemSprite.visible = true;
		menuMoneyIcon.visible = true;
		menuOpen = true;
		
		// Arrow textures are optional; when present they are hidden while the menu is open and
		// shown again by HideMenu.
		if (moveLeftTexture != null)
		{
			moveLeftTexture.enabled = false;
		}
		
		if (moveRightTexture != null)
		{
			moveRightTexture.enabled = false;
		}
	}
	
	public void HideMenu()
	{			
		PlayerData.ShopWindowOpen = false;
		menuBackground.visible = false;
		menuBuyButton.visible = false;
		menuEquipButton.visible = false;
		menuCancelButton.visible = false;
		menuItemSprite.visible = false;
		menuMoneyIcon.visible = false;
		
		// Text is cleared so a later ShowMenu does not display the previous item's details.
		menuItemDesc.text = string.Empty;
		menuItemName.text = string.Empty;
		menuItemNameShadow.text = string.Empty;
		menuItemPrice.text = string.Empty;
		menuItemPriceShadow.text = string.Empty;
		
		menuOpen = false;
		
		if (moveLeftTexture != null)
		{
			moveLeftTexture.enabled = true;
		}
		
		if (moveRightTexture != null)
		{
			moveRightTexture.enabled = true;
		}
	}
	
}
