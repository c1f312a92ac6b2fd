using UnityEngine;

/// <summary>
/// In app purchase menu
/// </summary>
public class InAppPurchaseMenu : MonoBehaviour
{

		const string TestString = "android.test.purchased";
		/// <summary>
		/// PurchaseMoney1 to PurchaseMoney6 add the same coin amounts that products A to F show on
		/// their buttons, A at top-left through F at bottom-right.
		/// </summary>
		public const string AndroidPurchaseAString = "1st_vinny_the_viking_5000coins";
		public const string AndroidPurchaseBString = "1st_vinny_the_viking_20000coins";
		public const string AndroidPurchaseCString = "1st_vinny_the_viking_30000coins";
		public const string AndroidPurchaseDString = "1st_vinny_the_viking_100000coins";
		public const string AndroidPurchaseEString = "1st_vinny_the_viking_250000coins";
		public const string AndroidPurchaseFString = "1st_vinny_the_viking_1000000coins";

		/// <summary>
		/// The android no billing message.
		/// </summary>
		public const string AndroidNoBillingMessage = "Unfortunately your phone does not support in-app billing, please get a better phone.";

		Texture2D m_TexAdButton;
		Texture2D m_TexBottom;
		Texture2D m_TexMoneyIconA;
		Texture2D m_TexMoneyIconB;
		Texture2D m_TexMoneyIconC;
		Texture2D m_TexMoneyIconD;
		Texture2D m_TexMoneyIconE;
		Texture2D m_TexMoneyIconF;
		Texture2D m_TexTop;
		Texture2D m_Overlay;
		Texture2D m_TexBonus20;
		Texture2D m_TexBonus100;
		float m_TopTexHeight;
		float m_BottomTexHeight;
		float m_ButtonWidth;
		float m_ButtonHeight;
		float m_ButtonHorizontalGap;
		float m_ButtonVerticalGap;

		float m_CloseButtonWidth;
		float m_CloseButtonHeight;

		float m_MoneyIconOffsetX;
		float m_MoneyIconOffsetY;

		float m_WidthDivider;
		float m_HeightDivider;
		float m_MoneyIconWidth;
		float m_MoneyIconHeight;
		float m_BonusIconWidth;
		float m_BonusIconHeight;
		float m_BonusIconOffsetX;
		float m_BonusIconOffsetY;
		float m_AdIconWidth;
		float m_AdIconHeight;

		private Font m_YellowMoneyFont;
		private Font m_BlackMoneyFont;

		/// <summary>
		/// The buy button style.
		/// </summary>
		public GUIStyle BuyButtonStyle;
		/// <summary>
		/// The close button style.
		/// </summary>
		public GUIStyle CloseButtonStyle;
		/// <summary>
		/// The cash price style.
		/// </summary>
		public GUIStyle CashPriceStyle;
		/// <summary>
		/// The cash price shadow style.
		/// </summary>
		public GUIStyle CashPriceShadowStyle;
		/// <summary>
		/// The coin amount style.
		/// </summary>
		public GUIStyle CoinAmountStyle;
		/// <summary>
		/// The coin amount shadow style.
		/// </summary>
		public GUIStyle CoinAmountShadowStyle;


		private bool m_PurchaseLock = false;


		private PlayerControls m_PlayerControls;



		// Use this for initialization
		void Start ()
		{
			// Layout values below are authored for a 960x640 screen and divided by these ratios to
			// scale them. For example, on 1920x1280 both dividers are 0.5, so the 450 button width
			// becomes 900 px.
			m_WidthDivider = 960f / Screen.width;
			m_HeightDivider = 640f / Screen.height;
	
			// May find nothing if no PlayerControls exists yet; HidePurchaseScreen searches again.
			m_PlayerControls = FindObjectOfType (typeof(PlayerControls)) as PlayerControls;
	
			m_TexAdButton = AVUtility.LoadTextureFromResources ("inapp_AdButton");
	
			m_TexBottom = AVUtility.LoadTextureFromResources ("inapp_Bottom");
			m_TexMoneyIconA = AVUtility.LoadTextureFromResources ("inapp_MoneyIconA");
			m_TexMoneyIconB = AVUtility.LoadTextureFromResources ("inapp_MoneyIconB");
			m_TexMoneyIconC = AVUtility.LoadTextureFromResources ("inapp_MoneyIconC");
			m_TexMoneyIconD = AVUtility.LoadTextureFromResources ("inapp_MoneyIconD");
			m_TexMoneyIconE = AVUtility.LoadTextureFromResources ("inapp_MoneyIconE");
			m_TexMoneyIconF = AVUtility.LoadTextureFromResources ("inapp_MoneyIconF");
			m_TexTop = AVUtility.LoadTextureFromResources ("inapp_Top");
			m_TexBonus20 = AVUtility.LoadTextureFromResources ("inapp_20Bonus");
			m_TexBonus100 = AVUtility.LoadTextureFromResources ("inapp_100Bonus");
	
			// A 1x1 texture stretched over the whole screen as the black backdrop. Apply is needed
			// for the SetPixel change to reach the GPU.
			m_Overlay = new Texture2D (1, 1);
	
			if (m_Overlay != null) {
				m_Overlay.SetPixel (0, 0, new Color (0, 0, 0, 1f));
				m_Overlay.Apply ();
			}
	
	
			// Buy button style
			BuyButtonStyle.font = AVFontManager.GetFont ("Poplar", "White", 50);
			BuyButtonStyle.active.textColor = Color.white;
			BuyButtonStyle.hover.textColor = Color.white;
			BuyButtonStyle.normal.textColor = Color.white;
			// The text x offset scales with width, but the 10 px y offset does not scale.
			BuyButtonStyle.contentOffset = new Vector2 ((85.0f / m_WidthDivider), 10.0f);
	
			// Close button style
			CloseButtonStyle.font = AVFontManager.GetFont ("Woodstamp", "LightBlue");
	
			// Texture heights
			m_TopTexHeight = 117f / m_WidthDivider;
			m_BottomTexHeight = 49f / m_HeightDivider;
	
			// Purchase button size
			m_ButtonWidth = 450f / m_WidthDivider;
			m_ButtonHeight = 145f / m_HeightDivider;
	
			// Button gaps
			m_ButtonHorizontalGap = 15f / m_WidthDivider;
			m_ButtonVerticalGap = 10f / m_HeightDivider;
	
			// Close button size
			m_CloseButtonWidth = (180f / m_WidthDivider) * 0.9f;
			m_CloseButtonHeight = (92f / m_HeightDivider) * 0.9f;
	
			// Money icon offset
			m_MoneyIconOffsetX = -10f / m_WidthDivider;
			m_MoneyIconOffsetY = 20f / m_HeightDivider;
			// Icon sizes scale by height on both axes, so they keep their drawn aspect on any
			// screen shape.
			m_MoneyIconWidth = 113f / m_HeightDivider;
			m_MoneyIconHeight = 109f / m_HeightDivider;
	
			// Bonus icon
			m_BonusIconWidth = (96f / m_HeightDivider) * 1.2f;
			m_BonusIconHeight = (95f / m_HeightDivider) * 1.2f;
			m_BonusIconOffsetX = 0 / m_WidthDivider;
			m_BonusIconOffsetY = -15f / m_HeightDivider;
	
			// AD
			m_AdIconWidth = (88f / m_HeightDivider) * 1.1f;
			m_AdIconHeight = (40f / m_HeightDivider) * 1.1f;
	
			// Yellow Money font
			m_YellowMoneyFont = AVFontManager.GetFont ("Poplar", "Yellow", 40);
	
			CashPriceStyle.font = m_YellowMoneyFont;
			// Converts 0–255 channel values to the 0–1 range Color expects; 204 * (1/255) = 0.8.
			float fourThree = (1 / 255.0f);
			CashPriceStyle.normal.textColor = new Color (255 * fourThree, 204 * fourThree, 0 * fourThree, 255 * fourThree);
	
			// Cash price shadow style
			CashPriceShadowStyle.font = m_YellowMoneyFont;
			CashPriceShadowStyle.normal.textColor = new Color (0, 0, 0);
	
			// Coin amount style
			CoinAmountStyle.font = AVFontManager.GetFont ("Poplar", "White", 50);
			CoinAmountStyle.active.textColor = Color.white;
			CoinAmountStyle.hover.textColor = Color.white;
			CoinAmountStyle.normal.textColor = Color.white;
			CoinAmountStyle.contentOffset = new Vector2 ((85.0f / m_WidthDivider), 10.0f);
	
			// Coin amount shadow style
			CoinAmountShadowStyle.font = AVFontManager.GetFont ("Poplar", "Black", 50);
			CoinAmountShadowStyle.active.textColor = Color.black;
			CoinAmountShadowStyle.hover.textColor = Color.black;
			CoinAmountShadowStyle.normal.textColor = Color.black;
			// The shadow sits 2 px right of and 2 px lower than the main coin text.
			CoinAmountShadowStyle.contentOffset = new Vector2 ((85.0f / m_WidthDivider) + 2, 12.0f);
		}
	
		void Update ()
		{
			// Mirrors the lock into the shared flag every frame, so the flag follows
			// m_PurchaseLock even if something else writes it.
			PlayerData.ProcessingInApp = m_PurchaseLock;
		}
	
		/// <summary>
		/// OnGUI is called for rendering and handling GUI events.
		/// </summary>
		void OnGUI ()
		{
			// This menu draws nothing until ShowPurchaseScreen sets the flag.
			if (PlayerData.DrawingInAppPurchases) { // Check if the IAP storefornt is being drawn
				GUI.depth = 0;
				// Later draws cover earlier ones, so the black overlay goes first and the bars
				// land on top of it.
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), m_Overlay);
				GUI.depth = 1;
				GUI.DrawTexture (new Rect (0, 0, Screen.width, m_TopTexHeight), m_TexTop);
				GUI.DrawTexture (new Rect (0, Screen.height - m_BottomTexHeight, Screen.width, m_BottomTexHeight), m_TexBottom);
	
				// While a purchase is pending only the wait text is drawn, so no buy button can
				// start a second request.
				if (m_PurchaseLock) { // Check if the loader should be drawn
					// The shadow label is drawn first so the main text covers it.
					GUI.Label (new Rect (0, 0, Screen.width, Screen.height), "Please Wait - Waiting for server response...\nDo not leave this screen.", CoinAmountShadowStyle);
					GUI.Label (new Rect (0, 0, Screen.width, Screen.height), "Please Wait - Waiting for server response...\nDo not leave this screen.", CoinAmountStyle);
				} else {
					// Button 1,1
					if (GUI.Button (GetButtonRect (0, 0), "", BuyButtonStyle)) { // Check to see if button 1,1 has been pressed
						// Rechecked because the later buttons are still drawn in the same OnGUI
						// pass after one of them sets the lock.
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							// Set before the request so the next frame shows the wait text instead
							// of the grid.
							m_PurchaseLock = true; // Lock the buttons
	
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseAString);
								// The coroutine runs on this component, so it stops if this object
								// is deactivated or destroyed.
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					// Drawn after the button so the coin text sits on top of it.
					GUI.Label (GetButtonRect (0, 0), "5,000", CoinAmountShadowStyle);
					GUI.Label (GetButtonRect (0, 0), "5,000", CoinAmountStyle);
	
					// Button 2,1
					if (GUI.Button (GetButtonRect (1, 0), "", BuyButtonStyle)) { // Check to see if button 2,1 has been pressed
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							m_PurchaseLock = true; // Lock the buttons
	
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseBString);
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					GUI.Button (GetButtonRect (1, 0), "20,000", CoinAmountShadowStyle);
					GUI.Button (GetButtonRect (1, 0), "20,000", CoinAmountStyle);
	
					// Button 1,2
					if (GUI.Button (GetButtonRect (0, 1), "", BuyButtonStyle)) { // Check to see if button 1,2 has been pressed
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							m_PurchaseLock = true; // Lock the buttons
	
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseCString);
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					GUI.Button (GetButtonRect (0, 1), "30,000", CoinAmountShadowStyle);
					GUI.Button (GetButtonRect (0, 1), "30,000", CoinAmountStyle);
	
					// Button 2,2
					if (GUI.Button (GetButtonRect (1, 1), "", BuyButtonStyle)) { // Check to see if button 2,2 has been pressed
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							m_PurchaseLock = true; // Lock the buttons
	
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseDString);
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					GUI.Button (GetButtonRect (1, 1), "100,000", CoinAmountShadowStyle);
					GUI.Button (GetButtonRect (1, 1), "100,000", CoinAmountStyle);
	
					// Button 1,3
					if (GUI.Button (GetButtonRect (0, 2), "", BuyButtonStyle)) { // Check to see if button 1,3 has been pressed
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							m_PurchaseLock = true; // Lock the buttons
	
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseEString);
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					GUI.Button (GetButtonRect (0, 2), "250,000", CoinAmountShadowStyle);
					GUI.Button (GetButtonRect (0, 2), "250,000", CoinAmountStyle);
	
					// Button 2,3
					if (GUI.Button (GetButtonRect (1, 2), "", BuyButtonStyle)) { // Check to see if button 2,3 has been pressed
						if (!m_PurchaseLock) { // Should the button be locked
							PlayerData.ProcessingInApp = true;
							m_PurchaseLock = true; // Lock the buttons
			
							if (AVAndroidInterface.CheckBillingSupported ()) {
								AVAndroidInterface.RequestProduct (AndroidPurchaseFString);
								StartCoroutine (AVAndroidInterface.WaitOnPurchaseResult ());
							} else {
								AVAndroidInterface.MakeAlert ("In-App Billing", AndroidNoBillingMessage);
							}
						}
					}
					GUI.Button (GetButtonRect (1, 2), "1,000,000", CoinAmountShadowStyle);
					GUI.Button (GetButtonRect (1, 2), "1,000,000", CoinAmountStyle);
	
					// Money Icons
					GUI.depth = 2;
					// Icon positions repeat GetButtonRect's column and row formula, plus the icon
					// offsets.
					GUI.DrawTexture (new Rect (m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap, m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconA);
					GUI.DrawTexture (new Rect ((Screen.width - m_ButtonWidth) - m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap, m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconB);
					GUI.DrawTexture (new Rect (m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap + (m_ButtonHeight + m_ButtonVerticalGap), m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconC);
					GUI.DrawTexture (new Rect ((Screen.width - m_ButtonWidth) - m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap + (m_ButtonHeight + m_ButtonVerticalGap), m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconD);
					GUI.DrawTexture (new Rect (m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap + ((m_ButtonHeight + m_ButtonVerticalGap) * 2), m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconE);
					GUI.DrawTexture (new Rect ((Screen.width - m_ButtonWidth) - m_ButtonHorizontalGap + m_MoneyIconOffsetX, m_MoneyIconOffsetY + m_TopTexHeight + m_ButtonVerticalGap + ((m_ButtonHeight + m_ButtonVerticalGap) * 2), m_MoneyIconWidth, m_MoneyIconHeight), m_TexMoneyIconF);
	
					// Money Text
					GUI.Label (GetButtonRect (0, 0, (m_ButtonWidth) / 2 + 40 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$0.99", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (0, 0, (m_ButtonWidth) / 2 + 40 / m_WidthDivider, 30 / m_HeightDivider), "$0.99", CashPriceStyle);
					GUI.Label (GetButtonRect (1, 0, (m_ButtonWidth) / 2 + 40 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$1.49", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (1, 0, (m_ButtonWidth) / 2 + 40 / m_WidthDivider, 30 / m_HeightDivider), "$1.49", CashPriceStyle);
					GUI.Label (GetButtonRect (0, 1, (m_ButtonWidth) / 2 + 40 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$2.49", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (0, 1, (m_ButtonWidth) / 2 + 40 / m_WidthDivider, 30 / m_HeightDivider), "$2.49", CashPriceStyle);
					GUI.Label (GetButtonRect (1, 1, (m_ButtonWidth) / 2 + 40 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$6.99", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (1, 1, (m_ButtonWidth) / 2 + 40 / m_WidthDivider, 30 / m_HeightDivider), "$6.99", CashPriceStyle);
					GUI.Label (GetButtonRect (0, 2, (m_ButtonWidth) / 2 + 32 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$13.99", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (0, 2, (m_ButtonWidth) / 2 + 32 / m_WidthDivider, 30 / m_HeightDivider), "$13.99", CashPriceStyle);
					GUI.Label (GetButtonRect (1, 2, (m_ButtonWidth) / 2 + 28 / m_WidthDivider + 2, 30 / m_HeightDivider + 2), "$34.99", CashPriceShadowStyle);
					GUI.Label (GetButtonRect (1, 2, (m_ButtonWidth) / 2 + 28 / m_WidthDivider, 30 / m_HeightDivider), "$34.99", CashPriceStyle);
	
					// Ad icons
					Rect adRect;
					// Only the position comes from GetButtonRect; width and height are replaced by
					// the ad icon size.
					adRect = GetButtonRect (0, 0, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
					adRect = GetButtonRect (1, 0, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
					adRect = GetButtonRect (0, 1, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
					adRect = GetButtonRect (1, 1, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
					adRect = GetButtonRect (0, 2, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
					adRect = GetButtonRect (1, 2, (m_ButtonWidth) / 2 + 30 / m_WidthDivider, 30 / m_HeightDivider + 40 / m_HeightDivider);
					adRect.width = m_AdIconWidth;
					adRect.height = m_AdIconHeight;
					GUI.DrawTexture (adRect, m_TexAdButton);
	
					// Bonus icons
					Rect bonusRect;
					// Bonus badges go on rows 1 and 2 only, 97 authored px in from each button's
					// right edge: the 20 badge on the middle row, the 100 badge on the bottom row.
					bonusRect = GetButtonRect (0, 1, m_ButtonWidth - 97f / m_WidthDivider, 0f);
					bonusRect.width = m_BonusIconWidth;
					bonusRect.height = m_BonusIconHeight;
					bonusRect.x += m_BonusIconOffsetX;
					bonusRect.y += m_BonusIconOffsetY;
					GUI.DrawTexture (bonusRect, m_TexBonus20);
					bonusRect = GetButtonRect (1, 1, m_ButtonWidth - 97f / m_WidthDivider, 0f);
					bonusRect.width = m_BonusIconWidth;
					bonusRect.height = m_BonusIconHeight;
					bonusRect.x += m_BonusIconOffsetX;
					bonusRect.y += m_BonusIconOffsetY;
					GUI.DrawTexture (bonusRect, m_TexBonus20);
					bonusRect = GetButtonRect (0, 2, m_ButtonWidth - 97f / m_WidthDivider, 0f);
					bonusRect.width = m_BonusIconWidth;
					bonusRect.height = m_BonusIconHeight;
					bonusRect.x += m_BonusIconOffsetX;
					bonusRect.y += m_BonusIconOffsetY;
					GUI.DrawTexture (bonusRect, m_TexBonus100);
					bonusRect = GetButtonRect (1, 2, m_ButtonWidth - 97f / m_WidthDivider, 0f);
					bonusRect.width = m_BonusIconWidth;
					bonusRect.height = m_BonusIconHeight;
					bonusRect.x += m_BonusIconOffsetX;
					bonusRect.y += m_BonusIconOffsetY;
					GUI.DrawTexture (bonusRect, m_TexBonus100);
	
					// Pinned to the top-right corner with a 5 authored px inset on both axes.
					if (GUI.Button (new Rect (Screen.width - m_CloseButtonWidth - 5f / m_WidthDivider, 5f / m_HeightDivider, m_CloseButtonWidth, m_CloseButtonHeight), "Close", CloseButtonStyle)) {
						HidePurchaseScreen ();
					}
				}
			}
		}
	
		/// <summary>
		/// Button rect for grid cell (x, y) with no offset.
		/// </summary>
		Rect GetButtonRect (int x, int y)
		{
			return GetButtonRect (x, y, 0f, 0f);
		}
	
		/// <summary>
		/// Any x other than 0 means the right column, flush to the right edge less the gap. Rows
		/// start below the top bar; at 960x640 the top of row 1 is 117 + 10 + (145 + 10) * 1 = 282.
		/// </summary>
		Rect GetButtonRect (int x, int y, float offsetX, float offsetY)
		{
			float xReal = 0;
			if (x == 0) {
				xReal = m_ButtonHorizontalGap;
			} else {
				xReal = (Screen.width - m_ButtonWidth) - m_ButtonHorizontalGap;
			}
	
			return new Rect (xReal + offsetX, m_TopTexHeight + m_ButtonVerticalGap + ((m_ButtonHeight + m_ButtonVerticalGap) * y) + offsetY, m_ButtonWidth, m_ButtonHeight);
		}
	
		void OnDestroy ()
		{
			// Clears the shared flag so it does not stay set after this menu is gone.
			PlayerData.DrawingInAppPurchases = false; // Hide the in-app purchase storefront
		}
	
		/// <summary>
		/// Shows the purchase screen.
		/// </summary>
		public void ShowPurchaseScreen ()
		{
			PlayerData.DrawingInAppPurchases = true; // Show the in-app purchase storefront
		}
	
		/// <summary>
		/// Hides the purchase screen.
		/// </summary>
		public void HidePurchaseScreen ()
		{
			PlayerData.DrawingInAppPurchases = false;//Hide the in-app purchase storefront
			// Start may have found no PlayerControls, so search again before restoring the
			// controls.
			if (m_PlayerControls == null) {//Check the player controls are not null
				m_PlayerControls = FindObjectOfType (typeof(PlayerControls)) as PlayerControls;//Find the player controls
			}
			if (m_PlayerControls != null) {//Check the player controls are still not null
				m_PlayerControls.ShowAllControls ();//Show the in game menus
			}
		}
	
		/// <summary>
		/// Purchases the money1.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney1 (bool success)
		{
			// The lock is released whether or not the purchase succeeded, so the grid comes back
			// after a failed or cancelled purchase.
			if (success) {//Check the money was bought
				PlayerData.Monies += 5000;//Increase the players money count by 5000
				PurchaseSuccess ();//Do successfull money buy actions
			}
	
			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the money2.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney2 (bool success)
		{
			if (success) {//Check the money was bought
				PlayerData.Monies += 20000;//Increase the players money count by 20000
				PurchaseSuccess ();//Do successfull money buy actions
			}
	
			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the money3.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney3 (bool success)
		{
			if (success) {//Check the money was bought
				PlayerData.Monies += 30000;//Increase the players money count by 30000
				PurchaseSuccess ();//Do successfull money buy actions
			}
	
			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the money4.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney4 (bool success)
		{
			if (success) {//Check the money was bought
				PlayerData.Monies += 100000;//Increase the players money count by 100000
				PurchaseSuccess ();//Do successfull money buy actions
			}
	
			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the money5.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney5 (bool success)
		{
			if (success) {//Check the money was bought
				PlayerData.Monies += 250000;//Increase the players money count by 250000
				PurchaseSuccess ();//Do successfull money buy actions
			}
	
			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the money6.
		/// </summary>
		/// <param name="success">if set to <c>true</c> success.</param>
		public void PurchaseMoney6 (bool success)
		{
			if (success) {//Check the money was bought
				PlayerData.Monies += 1000000;
				PurchaseSuccess ();
			}
	
			PurchaseEnded ();
		}
	
		/// <summary>
		/// Purchases success.
		/// </summary>
		public void PurchaseSuccess ()
		{
			// Hides the storefront and restores the player controls before the save below.
			HidePurchaseScreen ();
	
			PlayerData.HasInAppBeenPurchased = 1;//Set has bought in-app to true
			AVAdvertInterface.HideAds ();//Hide the banner ad if visible
			AVAudioManager.PlaySound ("audio_cashregister_a");//Play the cash register noise
			// Saved after the flag is set and after the caller added the coins, so both changes
			// are written.
			PlayerData.SaveData ();//Save the updated player data
	
			// Remove banner inapp
			if (m_PlayerControls.VinnyVikingBanner) {
				// Turns off the in-game purchase banner once any purchase has gone through.
				m_PlayerControls.VinnyVikingBanner.gameObject.active = false;
			}

			PurchaseEnded ();//Set the purchase lock to false
		}
	
		/// <summary>
		/// Purchases the ended.
		/// </summary>
		public void PurchaseEnded ()
		{
			// Releases both the shared flag and the lock; Update copies the lock into the flag
			// again on the next frame.
			PlayerData.ProcessingInApp = false;
			m_PurchaseLock = false;
		}
}
