/*
 * Works the shop scene through its shelves, the item window and the coin store. Shop saves the
 * given coins and a story level of 3 through a throwaway scene, then opens "ShopScreen" on the
 * same prefs and runs 40 frames. Buy opens an upgrade's window directly and presses its Buy
 * button. Results are checked in PlayerData and the prefs, and a second shop on the same file
 * shows what a restart keeps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// "ShopScreen": shelves of upgrades, the item window and the coin store.
	public class ShopTests
	{
		static Play Shop(int monies)
		{
			Play seed = new Play("HighScoresGUI");
			PlayerData.LoadData();
			PlayerData.Monies = monies;
			PlayerData.StoryLevel = 3;
			PlayerData.SaveData();
			Play shop = new Play("ShopScreen", seed.Prefs);
			shop.Do("frames 40");
			return shop;
		}

		static ShopScript Script { get { return Object.FindObjectOfType(typeof(ShopScript)) as ShopScript; } }

		// Opens an upgrade's window, as tapping it on its shelf does, and taps Buy.
		static string Buy(Play shop, int upgrade)
		{
			Script.OpenMenu(upgrade);
			return shop.Do("frames 1", "press Buy Button", "frames 1");
		}

		static string[] Prices()
		{
			// The prices are the TextMesh objects whose names start with "Text: ".
			return Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Where(t => t.name.StartsWith("Text: ")).Select(t => t.text).ToArray();
		}

		[Fact]
		public void TheShelvesShowEveryItemWithItsPriceAndAnItemOpensItsWindow()
		{
			using (Play shop = Shop(0))
			{
				string[] prices = Prices();
				// Every upgrade but one has a price on the shelves.
				Assert.Equal(UpgradeManager.Manager.Upgrades.Length - 1, prices.Length);
				Assert.Contains("LOCKED", prices);
				Assert.Contains("Touchable \"Buy Button\"", shop.Do("press Extra   Berserk Sprite", "frames 1", "screen"));
				Assert.True(PlayerData.ShopWindowOpen);
				shop.Do("press Cancel Button", "frames 1");
				Assert.False(PlayerData.ShopWindowOpen);
			}
		}

		[Fact]
		public void BuyingTakesThePriceGivesTheItemAndKeepsItAfterARestart()
		{
			using (Play shop = Shop(200000))
			{
				Buy(shop, 25);  // Chainmail
				Buy(shop, 1);   // Sword
				Buy(shop, 11);  // Pistol
				Buy(shop, 11);  // its ammo, and the window stays for more
				shop.Do("press Cancel Button", "frames 1");
				Buy(shop, 29);  // a berserk
				Buy(shop, 36);  // a life
				Assert.Equal(0, PlayerData.EquippedBodyArmour);
				Assert.Equal(PlayerData.BaseHealth + 60, PlayerSpriteCharController.PLAYER.MaxHealth);
				// The six purchases cost 4000 + 2000 + 100 + 250 + 1000 + 3000 = 10350 in total.
				Assert.Equal(200000 - 4000 - 2000 - 100 - 250 - 1000 - 3000, PlayerData.Monies);
				// After the pistol and its ammo have both been bought, the pistol's slot holds
				// twice AmmoPerPurchase.
				Assert.Equal(2 * PlayerData.AmmoPerPurchase, PlayerData.StoryAmmo[2]);

				// Play's constructor replaces the upgrade manager, so the purchases read here must
				// have been saved to the shared prefs.
				Play again = new Play("ShopScreen", shop.Prefs);
				Assert.True(UpgradeManager.Manager.Upgrades[1].Purchased);
				Assert.True(EquipmentManager.RangedWeapons[2].Unlocked);
				Assert.Equal(0, PlayerData.EquippedBodyArmour);
				Assert.Equal(1, PlayerData.BeserksBought);
				Assert.Equal(1, PlayerData.LivesBought);
				Assert.Equal(200000 - 10350, PlayerData.Monies);
				// Leaving the shop at story level 3 loads IceLevelD.
				Assert.Contains("== scene IceLevelD ==", again.Do("frames 40", "press EXIT SHOP", "frames 200"));
				Assert.Equal(PlayerData.BaseHealth + 60, PlayerSpriteCharController.PLAYER.MaxHealth); // the chainmail's health comes along
			}
		}

		[Fact]
		public void AnOwnedWeaponIsEquippedFreeAndTooFewCoinsOpenTheCoinStore()
		{
			using (Play shop = Shop(0))
			{
				UpgradeManager.Manager.Upgrades[1].Purchased = true;
				// An upgrade that is already owned equips without cost, and no coins are spent.
				Buy(shop, 1);
				Assert.Equal(2, PlayerData.EquippedMeleeWeapon);
				UpgradeManager.Manager.Upgrades[25].Purchased = true;
				Buy(shop, 25);  // Chainmail
				Assert.Equal(0, PlayerData.EquippedBodyArmour);
				Assert.False(PlayerData.DrawingInAppPurchases);
				Assert.Equal(0, PlayerData.Monies);
				// Upgrade 2 with no coins opens the coin store.
				Buy(shop, 2);
				Assert.True(PlayerData.DrawingInAppPurchases);
			}
			using (Play shop = Shop(4000))
			{
				Buy(shop, 36);  // a life for 3,000, then the next costs 6,000
				Buy(shop, 36);
				Assert.Equal(1, PlayerData.LivesBought);
				Assert.True(PlayerData.DrawingInAppPurchases);
			}
		}

		[Fact]
		public void TheCoinStoreAnswersUnpaidUnlessBillingPays()
		{
			using (Play shop = Shop(100))
			{
				// The coin button sits under the last product, which the same touch asks for
				string store = shop.Do("press controls_BuyCoins", "frames 20", "screen");
				foreach (string price in new[] { "$0.99", "$1.49", "$2.49", "$6.99", "$13.99", "$34.99" })
					Assert.Contains("Label \"" + price + "\"", store);
				// An unpaid purchase shows "Please Wait", then leaves 100 coins both in memory and
				// in the prefs.
				Assert.Contains("Please Wait", shop.Do("press 5,000", "frames 1", "screen"));
				shop.Do("frames 20");
				Assert.Equal(100, PlayerData.Monies);
				Assert.Equal(100, PlayerPrefs.GetInt("Monies", 0));
				Assert.DoesNotContain("Please Wait", shop.Do("screen"));

				// Play's constructor does not reset this flag, so the finally turns it off even if
				// the press throws.
				AVAndroidInterface.SetTestPurchasesPay(true);
				try { shop.Do("press 5,000", "frames 20"); }
				finally { AVAndroidInterface.SetTestPurchasesPay(false); }
				// A paid purchase adds 5,000 to the 100 coins.
				Assert.Equal(5100, PlayerPrefs.GetInt("Monies", 0));
				Assert.False(PlayerData.DrawingInAppPurchases);

				shop.Do("press controls_BuyCoins", "frames 20", "press Close", "frames 1");
				Assert.False(PlayerData.DrawingInAppPurchases);
			}
		}

		[Fact]
		public void TheRatingIsAskedOnceAfterTwoPurchases()
		{
			using (Play shop = Shop(100000))
			{
				Buy(shop, 29);
				Buy(shop, 36);
				Buy(shop, 34);
				// Three purchases must ask for a rating exactly once.
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(shop.Output, "RateGame"));
			}
		}

		[Fact]
		public void ExitShopGoesOnToTheNextStoryLevel()
		{
			using (Play shop = Shop(0))
				Assert.Contains("== scene IceLevelD ==", shop.Do("press EXIT SHOP", "frames 200"));
		}
	}
}

namespace Game.Tests
{
	// The older upgrade pop-up over the shop's shelves, with the sprites and texts its inspector gives it.
	public class UpgradeMenuTests
	{
		/// <summary>
		/// The pop-up gets no inspector values here, so reflection fills each of its public
		/// TextMesh and OTSprite fields with a new object.
		/// </summary>
		[Fact]
		public void ThePopUpShowsBuyOrEquipAndItsBuyBuysAsTheShopDoes()
		{
			using (Play seed = new Play("HighScoresGUI"))
			{
				PlayerData.Monies = 5000;
				PlayerData.SaveData();
				Play shop = new Play("ShopScreen", seed.Prefs);
				UpgradeMenuScript menu = new GameObject("Upgrade Menu").AddComponent<UpgradeMenuScript>();
				foreach (System.Reflection.FieldInfo f in typeof(UpgradeMenuScript).GetFields())
				{
					if (f.FieldType == typeof(TextMesh)) f.SetValue(menu, new GameObject(f.Name).AddComponent<TextMesh>());
					if (f.FieldType == typeof(OTSprite)) f.SetValue(menu, OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>());
				}
				// The Buy and Cancel buttons are placed 100 units either side of the camera's x,
				// each 80 by 80.
				menu.menuBuyButton.position = new Vector2(Camera.main.transform.position.x - 100, 250);
				menu.menuCancelButton.position = new Vector2(Camera.main.transform.position.x + 100, 250);
				menu.menuBuyButton.size = menu.menuCancelButton.size = new Vector2(80, 80);
				shop.Do("frames 40");
				UpgradeTouch sword = System.Array.Find(Object.FindObjectsOfType(typeof(UpgradeTouch)) as UpgradeTouch[], u => u.UpgradeIndex == 1);

				shop.Do("press Throwing   Axe Sprite", "frames 5");
				int axes = PlayerData.StoryAmmo[1];
				menu.ShowMenu(sword);
				Assert.True(menu.menuBuyButton.visible);
				shop.Do("tap 380 570", "frames 1");
				Assert.False(menu.menuOpen);
				Assert.True(UpgradeManager.Manager.Upgrades[1].Purchased);
				// The sword costs 2000 of the 5000 coins and leaves the thrown-axe ammo unchanged.
				Assert.Equal(3000, PlayerData.Monies);
				Assert.Equal(axes, PlayerData.StoryAmmo[1]);

				shop.Do("press Cancel Button", "frames 10");
				// Once the sword is owned, the pop-up shows Equip instead of Buy.
				menu.ShowMenu(sword);
				Assert.True(menu.menuEquipButton.visible);
				shop.Do("tap 580 570", "frames 1");
				Assert.False(menu.menuOpen);
			}
		}
	}
}
