/*
 * Drives the older MenuScript menu in its own scene: the settings page, the stage picker, the
 * onslaught start and a finished story. Each test checks screen dumps, scene banners and the prefs
 * that the choices save, and some also check that nothing printed an exception.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The older main menu, MenuScript, in its scene.
	public class MenuScriptTests
	{
		[Fact]
		public void TheSettingsPageDrawsItsSlidersAndBackReturnsToTheMainPage()
		{
			using (Play menu = new Play("MenuScript"))
			{
				// 60,580 is the settings button near the bottom left of the 960x640 screen.
				string settings = menu.Do("frames 2", "tap 60 580", "frames 1", "screen");
				Assert.Contains("Slider", settings);
				Assert.Contains("Label \"MUSIC\"", settings);
				Assert.Contains("Button \"Story\"", menu.Do("press Back", "frames 1", "screen"));
				Assert.DoesNotContain("[Exception]", menu.Output);
			}
		}

		[Fact]
		public void TheStagePickerStartsTheChosenStageThroughTheLoader()
		{
			using (Play menu = new Play("MenuScript"))
			{
				menu.Do("frames 2", "press Story", "frames 1", "press New Game", "frames 1");
				System.Collections.Generic.List<string> stages = new System.Collections.Generic.List<string>();
				for (int i = 0; i < 6; i++)
				{
					// The picker's current stage is read from the button drawn at 662,344;
					// pressing it moves the picker on.
					string stage = System.Text.RegularExpressions.Regex.Match(menu.Do("screen"), "Button \"([^\"]+)\" at 662,344").Groups[1].Value;
					stages.Add(stage);
					menu.Do("press " + stage, "frames 1");
				}
				// Six readings give five distinct names and the sixth repeats the first, so the
				// picker cycles through five stages.
				Assert.Equal(5, new System.Collections.Generic.HashSet<string>(stages).Count);
				Assert.Equal(stages[0], stages[5]);
				menu.Do("press " + stages[0], "frames 1");
				Assert.Contains("== scene LevelLoader ==", menu.Do("press Start!", "frames 120"));
				// The chosen stage saves a story level of 4 and loads BaseLevelA.
				Assert.Equal(4, PlayerPrefs.GetInt("StoryLevel", -1));
				Assert.Contains("== scene BaseLevelA ==", menu.Do("frames 200"));
			}
		}

		[Fact]
		public void OnslaughtStartsAtTheFirstWave()
		{
			using (Play menu = new Play("MenuScript"))
			{
				Assert.Contains("== scene LevelLoader ==", menu.Do("frames 2", "press Onslaught", "frames 1", "press New Onslaught", "frames 120"));
				Assert.Equal(0, PlayerPrefs.GetInt("OnslaughtLevel", -1));
				Assert.Equal(0, PlayerPrefs.GetInt("StoryMode", 1));
			}
		}

		[Fact]
		public void AFinishedStoryOffersNoContinue()
		{
			using (Play seed = new Play("HighScoresGUI"))
			{
				// A saved story level of -2 leaves the Story page with no Continue.
				PlayerData.StoryLevel = -2;
				PlayerData.SaveData();
				Play menu = new Play("MenuScript", seed.Prefs);
				Assert.DoesNotContain("Continue", menu.Do("frames 2", "press Story", "frames 1", "screen"));
				Assert.DoesNotContain("[Exception]", menu.Output);
			}
		}
	}
}
