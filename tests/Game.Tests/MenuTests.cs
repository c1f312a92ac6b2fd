/*
 * Drives the main menu and the loading screen through taps, button presses and keys, and checks
 * the scene banners, screen dumps and saved prefs. Menu builds a save by loading PlayerData under
 * a throwaway scene, setting FirstTimeOpen to 1 and applying the given changes, then writes it and
 * starts "mainMenu" on the same prefs file. Because Play's constructor resets the upgrade manager
 * and the device quality, any state a later run shows must have come back from that prefs file.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game's main menu (MainMenuScript in "mainMenu") and the loading screen.
	public class MainMenuTests
	{
		// A saved game set up by the action, then the main menu started on it.
		static Play Menu(Action saved = null)
		{
			// This Play exists to supply a fresh prefs file for PlayerData to save into.
			Play seed = new Play("HighScoresGUI");
			PlayerData.LoadData();
			PlayerData.FirstTimeOpen = 1;
			if (saved != null) saved();
			PlayerData.SaveData();
			// The menu shares the seed's prefs path, so disposing the returned Play deletes the
			// saved game.
			Play menu = new Play("mainMenu", seed.Prefs);
			menu.Do("frames 2");
			return menu;
		}

		[Fact]
		public void TheWholeStartGoesFromThePreloaderToTheFirstLevelThenToTheMenuAndANewGame()
		{
			// Fresh prefs send the first start straight to IceLevelA; the second start reuses that
			// prefs file and is driven through Story and New Game instead.
			using (Play first = new Play(Player.Scenes.First))
			{
				Assert.Contains("== scene IceLevelA ==", first.Output);
				Play again = new Play(Player.Scenes.First, first.Prefs);
				string start = again.Do("frames 3", "press Story", "frames 1", "press New Game", "frames 40");
				Assert.Contains("== scene LevelLoader ==", start);
				Assert.Contains("GUIText \"Ice Stage 1\"", again.Do("screen"));
				Assert.Contains("== scene IceLevelA ==", again.Do("frames 200"));
				Assert.Equal(0, PlayerData.StoryLevel);
			}
		}

		[Fact]
		public void ContinueResumesTheSavedStoryLevel()
		{
			using (Play menu = Menu(() => PlayerData.StoryLevel = 5))
			{
				// A saved story level of 5 continues in BaseLevelB.
				Assert.Contains("== scene BaseLevelB ==", menu.Do("press Story", "frames 1", "press Continue", "frames 250"));
			}
		}

		[Fact]
		public void HardModeAndStageSelectAppearOnceEarned()
		{
			// Without a checkpoint or a hard mode completion the Story page has no Stage Select;
			// checkpoint 9 plus one hard completion shows it.
			using (Play menu = Menu())
				Assert.DoesNotContain("Stage Select", menu.Do("press Story", "frames 1", "screen"));
			using (Play menu = Menu(() => { PlayerData.StoryCheckpointReached = 9; PlayerData.StoryHardModeCompletes = 1; }))
			{
				string story = menu.Do("press Story", "frames 1", "screen");
				Assert.Contains("Button \"Stage Select\"", story);
				menu.Do("press Hard Mode", "frames 40");
				Assert.True(PlayerData.StoryHardMode);
				// Hard mode is stored as 1 under "StoryHardMode".
				Assert.Equal(1, PlayerPrefs.GetInt("StoryHardMode", 0));
				Assert.Contains("GUIText \"Ice Stage 1\"", menu.Do("screen"));
			}
		}

		[Fact]
		public void SurvivalStartsAtTheFirstWaveAndContinuesASavedOne()
		{
			using (Play menu = Menu())
			{
				menu.Do("press Survival", "frames 1", "press Start", "frames 5");
				Assert.False(PlayerData.StoryMode);
				// A new survival run starts at wave 0 with story mode off.
				Assert.Equal(0, PlayerData.OnslaughtLevel);
			}
			using (Play menu = Menu(() => PlayerData.OnslaughtLevel = 12))
				Assert.Contains("== scene IceLevelC ==", menu.Do("press Survival", "frames 1", "press Continue: 13", "frames 250"));
		}

		[Fact]
		public void ShopSavesTheReturnFlagAndGoesThroughTheLoader()
		{
			using (Play menu = Menu())
			{
				string shop = menu.Do("press Shop", "frames 45");
				Assert.Equal(1, PlayerPrefs.GetInt("ShopReturnFlag", 0));
				Assert.Contains("== scene LevelLoader ==", shop);
				Assert.Contains("ShopScreen", shop);
			}
		}

		[Fact]
		public void SettingsSaveBothVolumesAndStatisticsShowTheRows()
		{
			using (Play menu = Menu(() => PlayerData.TotalZombiesKilled = 42))
			{
				// 911,585 is the statistics button near the bottom right of the 960x640 screen,
				// and 56,585 is settings near the bottom left.
				string stats = menu.Do("tap 911 585", "frames 1", "screen");
				Assert.Contains("Label \"Zombies Killed:\"", stats);
				Assert.Contains("Label \"42\"", stats);
				menu.Do("press Back", "tap 56 585", "frames 1", "tap 365 310", "tap 575 150", "press Back");
				// Each volume is compared after rounding to one decimal place.
				Assert.Equal(0.2f, PlayerPrefs.GetFloat("AudioSoundVolume", 1), 1);
				Assert.Equal(0.75f, PlayerPrefs.GetFloat("AudioMusicVolume", 1), 1);
			}
		}

		[Fact]
		public void TheHiddenQualityPageSetsAQualityThatLaterRunsKeep()
		{
			using (Play menu = Menu())
			{
				// Stats scrolled down one row, then Settings opened twice, then the bottom right corner
				menu.Do("tap 911 585", "frames 1", "drag 480 300 0 40 4", "tap 56 585", "frames 1", "tap 56 585", "frames 1", "tap 950 10", "frames 1");
				menu.Do("press Low Quality", "press Back");
				Play later = new Play("mainMenu", menu.Prefs);
				later.Do("frames 2");
				// Play's constructor resets quality to HIGH, so MEDIUM can only be unusable here
				// if the low setting came back from the shared prefs.
				Assert.False(QualityManager.CanUse(QualityManager.MEDIUM));
			}
		}

		[Fact]
		public void QWithPWipesTheSaveAndEscapeQuits()
		{
			using (Play menu = Menu(() => { PlayerData.Monies = 500; UpgradeManager.Manager.Upgrades[11].Purchased = true; }))
			{
				menu.Do("key Q P");
				// The default of -1 shows the key exists after the wipe and holds 0 rather than
				// being absent.
				Assert.Equal(0, PlayerPrefs.GetInt("Monies", -1));
				Assert.Equal(0, PlayerPrefs.GetInt(UpgradeManager.Manager.Upgrades[11].Name, -1));
				// "Esc" is not a key name the host accepts, so it prints its usage; only "Escape"
				// quits.
				Assert.Contains("usage:", menu.Do("key Esc"));
				Assert.Contains("== quit ==", menu.Do("key Escape"));
			}
		}
	}

	public class LevelLoaderTests
	{
		[Fact]
		public void TheLoaderShowsTheStageMapAndTipThenLoadsOrFallsBackToTheMainMenu()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				PlayerData.StoryMode = true;
				PlayerData.SaveData();
				// In story mode the loader shows the stage's title, its map and a tip button.
				LevelLoaderScript.LoadLevel("CarrierLevelB");
				string loading = play.Do("frames 2", "screen");
				Assert.Contains("GUIText \"Carrier Stage 2\"", loading);
				Assert.Contains("GUITexture \"loader_Map\"", loading);
				Assert.Contains("GUITexture \"loader_TipButton\"", loading);
				// The level must not have loaded after 100 frames but must have loaded within 60
				// more.
				Assert.DoesNotContain("== scene CarrierLevelB ==", play.Do("frames 100"));
				Assert.Contains("== scene CarrierLevelB ==", play.Do("frames 60"));

				// A level name that does not exist ends at the main menu.
				LevelLoaderScript.LoadLevel("NoSuchLevel");
				Assert.Contains("== scene mainMenu ==", play.Do("frames 200"));
			}
		}
	}
}
