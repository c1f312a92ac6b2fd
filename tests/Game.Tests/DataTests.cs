using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
	public class StartAndSaveTests
	{
		[Fact]
		public void FirstRunStartsANewStoryGameAndTheNextRunTheMainMenu()
		{
			using (Play first = new Play(Player.Scenes.First))
			{
				Assert.Contains("IceLevelA", first.Output);
				Assert.Equal(0, PlayerPrefs.GetInt("StoryLevel", -1));
				Assert.Equal(PlayerData.LivesBaseNum, PlayerPrefs.GetInt("StoryLives", 0));
				Assert.Equal(PlayerData.GetMaxHealth(), PlayerPrefs.GetFloat("StoryHealth", 0));
				Play again = new Play(Player.Scenes.First, first.Prefs);
				Assert.Contains("== scene mainMenu ==", again.Output);
			}
		}

		[Fact]
		public void WhatWasSavedComesBackAfterTheGameIsStartedAgain()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				PlayerData.LoadData();
				PlayerData.Monies = 1234;
				PlayerData.StoryLevel = 5;
				PlayerData.StoryHardMode = true;
				PlayerData.EquippedRangedWeapon = 4;
				PlayerData.StoryAmmo[2] = 17;
				UpgradeManager.Manager.Upgrades[13].Purchased = true; // MP-40
				PlayerData.SaveData();

				new Play("HighScoresGUI", play.Prefs);
				UpgradeManager.Manager.Upgrades[13].Purchased = false;
				PlayerData.Monies = 0;
				PlayerData.LoadData();

				Assert.Equal(1234, PlayerData.Monies);
				Assert.Equal(5, PlayerData.StoryLevel);
				Assert.True(PlayerData.StoryHardMode);
				Assert.Equal(17, PlayerData.StoryAmmo[2]);
				Assert.True(UpgradeManager.Manager.Upgrades[13].Purchased);
				Assert.True(EquipmentManager.RangedWeapons[4].Unlocked);
				Assert.Same(EquipmentManager.RangedWeapons[4], EquipmentManager.CurrentRangedWeapon);
				Assert.True(EquipmentManager.MeleeWeapons[1].Unlocked); // the knife stays the knife's
			}
		}

		[Fact]
		public void ArmourRaisesMaxHealthAndGunsShareTheirAmmo()
		{
			PlayerData.EquippedHeadArmour = 1;
			PlayerData.EquippedBodyArmour = -1;
			Assert.Equal(PlayerData.BaseHealth + 20, PlayerData.GetMaxHealth());
			PlayerData.EquippedBodyArmour = 3;
			Assert.Equal(PlayerData.BaseHealth + 200, PlayerData.GetMaxHealth());

			PlayerData.StoryAmmo[2] = 0;
			PlayerData.GiveAmmo(4); // MP-40 bullets are the pistol's
			Assert.Equal(PlayerData.AmmoPerPurchase, PlayerData.StoryAmmo[2]);
		}

		[Fact]
		public void AQualityChosenAndSavedStandsOverTheDetectedOne()
		{
			using (Play play = new Play("HighScoresGUI", null, 320, 240))
			{
				QualityManager.DetectDeviceQuality();
				Assert.False(QualityManager.CanUse(QualityManager.MEDIUM));
				QualityManager.SetDeviceQuality(QualityManager.QualityType.HIGH);
				PlayerData.SaveData();
				new Play("HighScoresGUI", play.Prefs, 320, 240);
				QualityManager.DetectDeviceQuality();
				Assert.True(QualityManager.CanUse(DeviceQuality.Platform.HigherThanMedium));
			}
		}

		[Fact]
		public void EveryLevelSendsAnEnemyOtherThanKamikazesAndOnlyStoryLevelsHaveTitles()
		{
			Assert.Equal(25, LevelData.Formations.Length);
			foreach (LevelData.EnemyFormations f in new System.Collections.Generic.List<LevelData.EnemyFormations>(LevelData.Formations) { LevelData.OnslaughtFormation })
				Assert.True(f.Soldier + f.HelmetSoldier + f.ArmouredSoldier + f.GasSoldier + f.Runner + f.Parachuter + f.HelmetParachuter + f.GermanCitizen + f.GermanCitizenFemale + f.JetpackZombie + f.JetpackArmoured > 0);
			Assert.Equal("BaseLevelE", LevelData.StoryModeLevels[8].levelFileName);
			Assert.NotEqual(string.Empty, LevelData.GetNiceStoryLevelName("BunkerLevelC"));
			Assert.Equal(string.Empty, LevelData.GetNiceStoryLevelName("ShopScreen"));
		}
	}
}
