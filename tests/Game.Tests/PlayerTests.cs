/*
 * Plays "IceLevelA" after a 40-frame start and works the player through the HUD by tapping,
 * holding and pressing at the HUD's screen points. It then reads the player's state from the
 * static PLAYER, PlayerData and the saved prefs. EnemyHits steps single frames until the player's
 * health changes, so the tests about damage and death do not depend on a fixed wait.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The player in "IceLevelA", through the HUD as a user touches it.
	public class PlayerTests
	{
		/// <summary>
		/// Screen points of the four HUD buttons on the default 960x640 screen.
		/// </summary>
		const string MoveLeft = "83 83", MoveRight = "278 83", Melee = "683 83", Ranged = "878 83";

		static Play Level()
		{
			Play play = new Play("IceLevelA");
			play.Do("frames 40");
			return play;
		}

		static PlayerSpriteCharController Player { get { return PlayerSpriteCharController.PLAYER; } }

		static string BodyFrameset { get { return Player.GetComponent<FlashAnimation>().GetLayerByName("Body").ani_frameset.Name; } }

		[Fact]
		public void HoldingMoveWalksThePlayerAndLettingGoIdles()
		{
			using (Play play = Level())
			{
				float x = Player.transform.position.x;
				// Holding move right for 15 frames must carry the player more than 100 units.
				play.Do("hold " + MoveRight + " 15");
				Assert.True(Player.transform.position.x > x + 100);
				Assert.False(Player.IsFacingLeft());
				play.Do("frames 2");
				Assert.Equal("Idle", BodyFrameset);
				x = Player.transform.position.x;
				play.Do("hold " + MoveLeft + " 15");
				Assert.True(Player.transform.position.x < x - 100);
				Assert.True(Player.IsFacingLeft());
			}
		}

		[Fact]
		public void MeleeSwingsAndCanSwingAgainAfterTheCooldown()
		{
			using (Play play = Level())
			{
				play.Do("tap " + Melee);
				Assert.True(Player.AttackingMelee);
				// The melee swing has ended within 30 frames and can start again.
				play.Do("frames 30");
				Assert.False(Player.AttackingMelee);
				play.Do("tap " + Melee);
				Assert.True(Player.AttackingMelee);
			}
		}

		[Fact]
		public void RangedThrowsUsesAmmoAndTheWeaponButtonCycles()
		{
			using (Play play = Level())
			{
				play.Do("tap " + Ranged);
				// Slot 1 of the story ammo holds the thrown weapon, and one throw uses one.
				Assert.Equal(PlayerData.StartingThrownAmmo - 1, PlayerData.StoryAmmo[1]);
				Assert.NotNull(Object.FindObjectOfType(typeof(ProjectileScript)));

				// Unlocking weapon 2 lets the weapon button cycle to the pistol; with no pistol
				// ammo a shot fires no bullets.
				EquipmentManager.RangedWeapons[2].Unlocked = true;
				play.Do("frames 10", "press controls_RangedWeapon", "frames 1");
				Assert.Equal(2, PlayerData.EquippedRangedWeapon);
				Assert.Equal("Pistol", EquipmentManager.CurrentRangedWeapon.WeaponName);
				play.Do("tap " + Ranged);
				Assert.Equal(0, PlayerData.StoryAmmo[2]);
				Assert.Equal(0, PlayerData.BulletsFired);

				// The next level starts with the pistol held in the right hand alone
				PlayerData.SaveData();
				// A new level on the same prefs replaces PLAYER with its own player.
				new Play("IceLevelA", play.Prefs).Do("frames 1");
				Assert.False(Player.GetComponent<FlashAnimation>().GetLayerByName("LeftArm").GetSprite().visible);
			}
		}

		[Fact]
		public void BerserkSpendsTheSoulsForItsTime()
		{
			using (Play play = Level())
			{
				// Exactly the needed souls are given, berserk spends all of them, and it ends
				// within 200 frames.
				PlayerData.StoryBeserkSouls = PlayerData.BeserkSoulsNeeded;
				play.Do("press controls_Beserk");
				Assert.True(Player.IsBeserk);
				Assert.Equal(0, PlayerData.StoryBeserkSouls);
				play.Do("frames 200");
				Assert.False(Player.IsBeserk);
			}
		}

		[Fact]
		public void TouchingAHidingPointHidesThePlayerGivesAmmoAndConfusesTheEnemies()
		{
			using (Play play = Level())
			{
				// Walking right for 60 frames brings the player near the level's hiding point.
				play.Do("hold " + MoveRight + " 60", "frames 1");
				// With no hiding point found, the origin's screen point is tapped instead.
				Vector3 point = Camera.main.WorldToScreenPoint(Object.FindObjectOfType(typeof(HidingPointScript)) is HidingPointScript h ? h.transform.position : Vector3.zero);
				EquipmentManager.RangedWeapons[4].Unlocked = true;
				// The pistol's slot is emptied first so the refill from hiding can be counted
				// exactly.
				PlayerData.StoryAmmo[2] = 0;
				Player.ChangeRangedWeapon(4);
				play.Do("tap " + point.x + " " + point.y, "frames 60");
				Assert.True(Player.IsHiding());
				Assert.Equal(PlayerData.AmmoPerPurchase, PlayerData.StoryAmmo[2]); // the MP-40 takes the pistol's bullets
				foreach (EnemyBehaviour enemy in Object.FindObjectsOfType(typeof(EnemyBehaviour)))
					Assert.NotEqual(EnemyBehaviour.BehaviourPattern.AttackPlayer, enemy.Pattern);
			}
		}

		// Frames until an enemy of the level has come up and its swinging arm has hit the player
		static void EnemyHits(Play play)
		{
			float health = Player.Health;
			// Waits at most 600 frames and stops at the first frame on which health changes.
			for (int i = 0; i < 600 && Player.Health == health; i++) play.Do("frames 1");
		}

		[Fact]
		public void AnEnemyHitHurtsAndDeathSpendsALifeAndRetryStartsAtFullHealth()
		{
			using (Play play = Level())
			{
				float health = Player.Health;
				EnemyHits(play);
				Assert.True(Player.Health < health);
				Assert.Equal(Player.Health, PlayerData.StoryHealth);

				int lives = PlayerData.StoryLives;
				// Health 1 makes the next hit fatal.
				Player.Health = 1;
				EnemyHits(play);
				string menu = play.Do("frames 2", "screen");
				Assert.Equal(lives - 1, PlayerData.StoryLives);
				foreach (string button in new[] { "Retry", "Shop", "Main Menu" })
					Assert.Contains("Button \"" + button + "\"", menu);
				Assert.Contains("== scene IceLevelA ==", play.Do("press Retry", "frames 200"));
				Assert.Equal(PlayerData.GetMaxHealth(), Player.Health);
				// Retrying restores full health but does not give back the lost life.
				Assert.Equal(lives - 1, PlayerData.StoryLives);
			}
		}

		[Fact]
		public void WithNoLivesLeftItIsGameOverAndATouchGoesToTheMainMenu()
		{
			using (Play play = Level())
			{
				PlayerData.StoryLives = 0;
				Player.Health = 1;
				EnemyHits(play);
				play.Do("frames 120");
				// Game over sets the story level to -1.
				Assert.Equal(-1, PlayerData.StoryLevel);
				Assert.Contains("Touch to continue", play.Do("screen"));
				Assert.Contains("== scene mainMenu ==", play.Do("tap 480 320", "frames 5"));
			}
		}

		[Fact]
		public void PauseStopsTheGameAndContinueResumesAtFullSpeed()
		{
			using (Play play = Level())
			{
				play.Do("press controls_Pause", "frames 1");
				// Pause sets the time scale to 0, and Continue sets it back to 1.
				Assert.Equal(0f, Time.timeScale);
				play.Do("press Continue");
				Assert.Equal(1f, Time.timeScale);
				play.Do("press controls_Pause", "frames 1");
				Assert.Contains("== scene LevelLoader ==", play.Do("press Main Menu"));
			}
		}

		[Fact]
		public void ReachingTheExitEndsTheLevelAndSavesTheNextOne()
		{
			using (Play play = Level())
			{
				PlayerData.StoryLevel = 0;
				// The player is placed at x 2950, by the level's exit.
				Player.transform.position = new Vector3(2950, -50, 0);
				play.Do("frames 200");
				Assert.True(Player.HasLevelFinished());
				// Finishing level 0 saves 1 as the next story level.
				Assert.Equal(1, PlayerPrefs.GetInt("StoryLevel", -1));
				string tally = play.Do("screen");
				Assert.Contains("Completed Ice Stage 1", tally);
				Assert.Contains("== scene LevelLoader ==", play.Do("press Next"));
			}
		}
	}
}
