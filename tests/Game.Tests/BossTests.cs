/*
 * Fights the two bosses through Play scripts. Boss writes a save at a story level for the chosen
 * scene, starts that scene over the same prefs and stops the EnemyGenerator spawning. Arm gives
 * the player the pistol, 1000 ammo and huge health. Each test lets the boss act under held input
 * and checks what it did. It then raises the pistol's damage, fires until the boss dies, and
 * checks the payout and what follows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BossTests
	{
		static PlayerSpriteCharController Player { get { return PlayerSpriteCharController.PLAYER; } }

		static Play Boss(string scene)
		{
			// The first play exists only to load, change and save PlayerData; its prefs then seed
			// the boss scene.
			Play seed = new Play("HighScoresGUI");
			PlayerData.LoadData();
			PlayerData.StoryLevel = scene == "BaseLevelE" ? 8 : 24;
			PlayerData.SaveData();
			Play play = new Play(scene, seed.Prefs);
			play.Do("frames 5");
			(Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator).Spawning = false;
			return play;
		}

		// The pistol with plenty of ammo, and the player made to last.
		static void Arm(Play play)
		{
			Player.Health = 1000000;
			EquipmentManager.RangedWeapons[2].Unlocked = true;
			PlayerData.StoryAmmo[2] = 1000;
			Player.ChangeRangedWeapon(2);
			play.Do("frames 40");
		}

		[Fact]
		public void TheRobotRunsItsPatternTakesDamageHurtsWithItsFistAndItsDeathOpensTheExit()
		{
			using (Play play = Boss("BaseLevelE"))
			{
				Arm(play);
				RobotBoss robot = Object.FindObjectOfType(typeof(RobotBoss)) as RobotBoss;
				HashSet<RobotBoss.BossBehaviour> seen = new HashSet<RobotBoss.BossBehaviour>();
				for (int i = 0; i < 60; i++)
				{
					// Health is reset on every pass so the boss cannot end the run while its
					// pattern is sampled.
					Player.Health = 1000000;
					play.Do("hold 278 83 10");
					seen.Add(robot.behaviour);
				}
				Assert.False(Player.HasLevelFinished());
				foreach (RobotBoss.BossBehaviour b in new[] { RobotBoss.BossBehaviour.IDLE, RobotBoss.BossBehaviour.FLYING, RobotBoss.BossBehaviour.DROPPING, RobotBoss.BossBehaviour.FIRE_A })
					Assert.Contains(b, seen);

				// The fist sprite is found by its rbf tag; moved onto the player for one frame, it
				// must take exactly FistDamage.
				OTSprite fist = System.Array.Find(Object.FindObjectsOfType(typeof(OTSprite)) as OTSprite[], s => s.tag == "rbf");
				float health = Player.Health;
				fist.transform.position = Player.transform.position;
				play.Do("frames 1");
				Assert.Equal(health - RobotBoss.FistDamage, Player.Health);

				int monies = PlayerData.Monies;
				// Damage goes back to 10 in finally even if the fight fails, because RangedWeapons
				// is static and later tests would inherit it.
				EquipmentManager.RangedWeapons[2].Damage = 10000;
				try
				{
					for (int i = 0; i < 200 && robot.behaviour != RobotBoss.BossBehaviour.DEATH; i++)
					{
						Player.Health = 1000000;
						robot.transform.position = new Vector3(Player.transform.position.x + 400, robot.transform.position.y, -50);
						play.Do("tap 878 83", "frames 10");
					}
				}
				finally { EquipmentManager.RangedWeapons[2].Damage = 10; }
				Assert.Equal(RobotBoss.BossBehaviour.DEATH, robot.behaviour);
				Assert.True(PlayerData.Monies > monies);
				play.Do("frames 200");
				Assert.True(Player.HasLevelFinished());
			}
		}

		[Fact]
		public void GruberAttacksFallsAndItsEndingFinishesTheStory()
		{
			using (Play play = Boss("JetpackLevelB"))
			{
				Arm(play);
				GruberBoss gruber = Object.FindObjectOfType(typeof(GruberBoss)) as GruberBoss;
				float missileX = gruber.MissileSprite.position.x;
				bool missileMoved = false;
				for (int i = 0; i < 60; i++)
				{
					Player.Health = 1000000;
					play.Do("hold 278 83 10");
					missileMoved |= gruber.MissileSprite.position.x != missileX;
				}
				Assert.False(Player.HasLevelFinished());
				Assert.True(missileMoved);
				Assert.True(Player.IsJetpack);

				EquipmentManager.RangedWeapons[2].Damage = 10000;
				try
				{
					// Each pass puts Gruber 400 to the player's right and shoots; the loop stops
					// once StoryLevel is -2 or after 300 passes.
					for (int i = 0; i < 300 && PlayerData.StoryLevel != -2; i++)
					{
						Player.Health = 1000000;
						gruber.transform.position = new Vector3(Player.transform.position.x + 400, Player.transform.position.y, 0);
						play.Do("tap 878 83", "frames 5");
					}
				}
				finally { EquipmentManager.RangedWeapons[2].Damage = 10; }
				Assert.Equal(-2, PlayerData.StoryLevel);
				Assert.Equal(1, PlayerData.StoryHardModeCompletes);
				string ending = "";
				// The screen is sampled every 10 frames, at most 100 times, until its last ending
				// line shows; that same text must hold the Grubber line.
				for (int i = 0; i < 100 && !ending.Contains("The End ?..."); i++) ending = play.Do("frames 10", "screen");
				Assert.Contains("The End of Grubber", ending);
				Assert.DoesNotContain("== scene", play.Do("frames 60"));
				Assert.False(Player.HasLevelFinished());
				Assert.Contains("== scene mainMenu ==", play.Do("tap 480 320", "frames 300"));
				// The -2 must be in PlayerPrefs too, not only in PlayerData, and Story must then
				// offer no Continue.
				Assert.Equal(-2, PlayerPrefs.GetInt("StoryLevel", 0));
				Assert.DoesNotContain("Continue", play.Do("press Story", "frames 1", "screen"));
			}
		}
	}
}
