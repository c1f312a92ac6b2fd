/*
 * Drives the menu screens through Play sessions by sending text commands and checking the returned
 * transcript for "== scene ... ==" markers, which show the scene a button loaded. A session's
 * Prefs is a file path that a second Play can reuse, so a fresh screen starts from the same stored
 * preferences. The Continue test writes that file itself before reopening the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LostInTheIceMenuTests
	{
		[Fact]
		public void MainMenuButtonsLoadTheirScenes()
		{
			using (Play play = new Play("MainMenuGUI"))
			{
				Assert.Contains("== scene moreGames ==", play.Do("press More Games"));
				// The first press has already left the main menu, so each further button is
				// pressed in a new main-menu session on the same Prefs file.
				Assert.Contains("== scene instructions ==", new Play("MainMenuGUI", play.Prefs).Do("press Instructions"));
				Assert.Contains("== scene IceStageA ==", new Play("MainMenuGUI", play.Prefs).Do("press New Game"));
			}
		}

		[Fact]
		public void ContinueIsDrawnOnlyWhenAGameWasSaved()
		{
			using (Play play = new Play("MainMenuGUI"))
			{
				Assert.DoesNotContain("\"Continue\"", play.Do("screen"));
				// The file holds one name, type and value per line, separated by tabs. Setting
				// canContinue to 1 before the next session opens is what makes Continue drawn.
				File.WriteAllText(play.Prefs, "canContinue\tint\t1\n");
				Play again = new Play("MainMenuGUI", play.Prefs);
				Assert.Contains("Button \"Continue\"", again.Do("screen"));
				Assert.Contains("== scene construct ==", again.Do("press Continue"));
			}
		}

		[Theory]
		[InlineData("MoreGamesGUI")]
		[InlineData("InstructionsGUI")]
		[InlineData("SettingsGUI")]
		[InlineData("HighScoresGUI")]
		public void BackLoadsTheMainMenu(string screen)
		{
			using (Play play = new Play(screen))
				Assert.Contains("== scene mainMenu ==", play.Do("press Back"));
		}

		[Fact]
		public void StoryModeSavesTheLevelAndLoadsTheCutsceneAsynchronously()
		{
			using (Play play = new Play("NewGameGUI"))
			{
				// The press alone must not bring in the cutscene, but it stores CurrentStoryLevel
				// 0 at once. The -1 default shows the key was really written. The scene arrives
				// one frame later.
				Assert.DoesNotContain("cutscene", play.Do("press Story Mode"));
				Assert.Equal(0, PlayerPrefs.GetInt("CurrentStoryLevel", -1));
				Assert.Contains("== scene cutscene ==", play.Do("frames 1"));
				// The loaded cutscene screen holds just one 960x640 texture centred at 480,320.
				Assert.Equal("Texture \"\" at 480,320 (960x640)", play.Do("screen").Trim());
			}
		}

		[Fact]
		public void SurvivalModeLoadsTheConstructScene()
		{
			using (Play play = new Play("NewGameGUI"))
				Assert.Contains("== scene construct ==", play.Do("press Survival Mode"));
		}
	}
}
