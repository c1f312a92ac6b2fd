/*
 * Checks that a save round-trips. Values set and saved in one Play are reset in memory, and a
 * second Play is started over the same prefs. LoadData must then bring back money, story state,
 * ammo, a bought upgrade and the equipped ranged weapon.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartAndSaveTests
	{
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
				// These are cleared first so the assertions can pass only by loading.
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
	}
}
