/*
 * Plays the story flow: cutscene cards, the intro, tutorial slides, the cork-board opening and the
 * timed surf and parachute levels. Story opens a HighScoresGUI session only to get a Prefs file.
 * It loads PlayerData, sets StoryLevel, saves it, and then opens the wanted scene on that file, so
 * the scene starts at the chosen level. Tests move time on with "frames" commands and taps at
 * screen centre 480,320. They then read the transcript or inspect live objects found with
 * FindObjectOfType.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoryTests
	{
		/// <summary>
		/// PlayerData is loaded, given the level and saved between the two Play constructions, so
		/// the saved level is in the file before the second session reads it.
		/// </summary>
		static Play Story(string scene, int storyLevel)
		{
			Play seed = new Play("HighScoresGUI");
			PlayerData.LoadData();
			PlayerData.StoryLevel = storyLevel;
			PlayerData.SaveData();
			return new Play(scene, seed.Prefs);
		}

		[Theory]
		[InlineData("IceLevelFMV", "The White Chariot")]
		[InlineData("BaseLevelFMVA", "The Metal Cave")]
		[InlineData("BaseLevelFMV", "The Bird Of Steel")]
		[InlineData("CarrierLevelFMV", "The Descent from Heaven")]
		[InlineData("BerlinLevelFMVA", "The Catacombs of Death")]
		[InlineData("BerlinLevelFMVB", "The City of Death")]
		[InlineData("JetpackLevelFMV", "Flight of the Valkyries")]
		public void ACutsceneCardFadesInThenATapSendsThePlayerOffIntoTheNextLevel(string scene, string title)
		{
			using (Play card = Story(scene, 1))
			{
				// After 30 frames the card has no prompt yet. By frame 280 both the title label
				// and "Press to Continue..." are drawn.
				Assert.DoesNotContain("Press to Continue", card.Do("frames 30", "screen"));
				string shown = card.Do("frames 250", "screen");
				Assert.Contains("Label \"" + title + "\"", shown);
				Assert.Contains("Press to Continue...", shown);
				// Every case uses story level 1, and every card's tap leads through LevelLoader to
				// IceLevelB within 300 frames.
				string next = card.Do("tap 480 320", "frames 300");
				Assert.Contains("== scene LevelLoader ==", next);
				Assert.Contains("== scene IceLevelB ==", next);
			}
		}

		[Fact]
		public void TheIntroPlaysIntoTheFirstLevelAndSkipGoesThereOnce()
		{
			// Left alone, the intro reaches IceLevelA within 900 frames.
			using (Play intro = new Play("IntroScene"))
				Assert.Contains("== scene IceLevelA ==", intro.Do("frames 900"));
			using (Play intro = new Play("IntroScene"))
			{
				// Skip is pressed at frame 150, and two frames later the button is gone. Over the
				// next 200 frames LevelLoader must appear exactly once, so skipping does not add a
				// second load to the timed one.
				string skipped = intro.Do("frames 150", "press Skip", "frames 2");
				Assert.DoesNotContain("Skip", intro.Do("screen"));
				skipped += intro.Do("frames 200");
				Assert.Single(Regex.Matches(skipped, "== scene LevelLoader =="));
				Assert.Contains("== scene IceLevelA ==", skipped);
			}
		}

		[Fact]
		public void TheTutorialSlidesAdvanceOnATapOrInTimeAndTheLastLoadsTheFirstLevel()
		{
			using (Play tutorial = new Play("TutorialScript"))
			{
				// A tap moves from intro1 to intro2. Then 220 frames with no tap move on to intro3
				// by time alone. Six more taps reach the last slide, which shows Next.
				Assert.Contains("Texture \"intro1\"", tutorial.Do("frames 10", "screen"));
				Assert.Contains("Texture \"intro2\"", tutorial.Do("tap 480 320", "frames 40", "screen"));
				Assert.Contains("Texture \"intro3\"", tutorial.Do("frames 220", "screen"));
				for (int i = 0; i < 6; i++) tutorial.Do("tap 480 320", "frames 10");
				Assert.Contains("Button \"Next\"", tutorial.Do("screen"));
				Assert.Contains("== scene LevelLoader ==", tutorial.Do("press Next", "frames 2"));
			}
			using (Play tutorial = new Play("TutorialScript"))
			{
				// A tap just before a slide's time is up gives the next slide its full time
				Assert.DoesNotContain("intro3", tutorial.Do("frames 200", "tap 480 320", "frames 20", "screen"));
				// Skip loads LevelLoader straight from an early slide.
				Assert.Contains("== scene LevelLoader ==", tutorial.Do("press Skip", "frames 2"));
			}
		}

		[Fact]
		public void TheCorkBoardOpensTheFirstStoryLevelAndATapLetsItPlay()
		{
			// At story level 0 IceLevelA opens on the cork board with the enemy generator held
			// off. Twelve taps, 90 frames apart, clear the board and start spawning.
			using (Play level = Story("IceLevelA", 0))
			{
				Assert.Contains("Texture \"cutscene_CorkBoard\"", level.Do("frames 150", "screen"));
				EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
				Assert.False(generator.Spawning);
				for (int i = 0; i < 12; i++) level.Do("tap 480 320", "frames 90");
				Assert.DoesNotContain("cutscene_CorkBoard", level.Do("screen"));
				Assert.True(generator.Spawning);
			}
		}

		/// <summary>
		/// Only enemies that are in use (IsAvailable false) and still alive are hit, each with
		/// 100000 damage.
		/// </summary>
		static void KillAll()
		{
			foreach (EnemySpriteCharController enemy in Object.FindObjectsOfType(typeof(EnemySpriteCharController)))
				if (!enemy.IsAvailable && enemy.Health > 0) enemy.TakeDamage(100000);
		}

		[Theory]
		[InlineData("IceLevelD", 87)]
		[InlineData("BerlinLevelA", 100)]
		public void TheSurfAndParachuteLevelsHoldThePlayerSendEnemiesAndEndAfterTheirTimeNotByWalking(string scene, int seconds)
		{
			using (Play level = Story(scene, 3))
			{
				level.Do("frames 5");
				// The player's health is raised so that the 600 frames with enemies cannot end the
				// run early.
				PlayerSpriteCharController.PLAYER.Health = 100000;
				level.Do("frames 600");
				Assert.True(PlayerSpriteCharController.PLAYER.IsBound);
				Assert.NotEmpty(System.Array.FindAll(Object.FindObjectsOfType(typeof(EnemySpriteCharController)) as EnemySpriteCharController[], e => !e.IsAvailable));
				Assert.False(PlayerSpriteCharController.PLAYER.HasLevelFinished());
				// The loop counts 30 frames as one second, so the 600 frames already run count as
				// 20. Each pass clears enemies, restores health and holds 278,83 for one second.
				// For IceLevelD (87) it stops at second 147 at the latest.
				int second = 20;
				for (; second < seconds + 60 && !PlayerSpriteCharController.PLAYER.HasLevelFinished(); second++)
				{
					KillAll();
					PlayerSpriteCharController.PLAYER.Health = 1000;
					level.Do("hold 278 83 30");
				}
				Assert.True(PlayerSpriteCharController.PLAYER.HasLevelFinished());
				// The level must not end by the input alone. For IceLevelD it has to last past
				// second 82.
				Assert.True(second > seconds - 5);
			}
		}
	}
}
