/*
 * Checks enemies in IceLevelA by sampling the pool between runs of frames; Active gathers every
 * EnemySpriteCharController whose IsAvailable is false. The tests cover wave size and patterns,
 * arm hits counted in whole Soldier damage, and a kill's count and single achievement. They also
 * cover how long a body lasts under each PersistantBodies setting, and a survival wave saving the
 * next wave number.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnemyTests
	{
		static PlayerSpriteCharController Player { get { return PlayerSpriteCharController.PLAYER; } }

		static List<EnemySpriteCharController> Active()
		{
			List<EnemySpriteCharController> active = new List<EnemySpriteCharController>();
			foreach (EnemySpriteCharController enemy in Object.FindObjectsOfType(typeof(EnemySpriteCharController)))
				if (!enemy.IsAvailable) active.Add(enemy);
			return active;
		}

		[Fact]
		public void StoryWavesSpawnTheFormationFromTheSidesAndTheGroundAndWalkToThePlayer()
		{
			using (Play play = new Play("IceLevelA"))
			{
				HashSet<EnemyBehaviour.BehaviourPattern> seen = new HashSet<EnemyBehaviour.BehaviourPattern>();
				int most = 0;
				for (int i = 0; i < 60; i++)
				{
					play.Do("frames 10");
					// most ends as the largest active count of any sample: samples of 3, 5 and 2
					// leave it at 5.
					most = Mathf.Max(most, Active().Count) > most ? (int)Mathf.Max(most, Active().Count) : most;
					foreach (EnemySpriteCharController enemy in Active())
					{
						seen.Add(enemy.GetComponent<EnemyBehaviour>().Pattern);
						Assert.Contains("Soldier", enemy.name);
					}
				}
				Assert.InRange(most, 2, 5);
				Assert.Contains(EnemyBehaviour.BehaviourPattern.Digging, seen);
				Assert.Contains(EnemyBehaviour.BehaviourPattern.AttackPlayer, seen);
				float distance = float.MaxValue;
				foreach (EnemySpriteCharController enemy in Active())
					distance = Mathf.Min(distance, Mathf.Abs(enemy.transform.position.x - Player.transform.position.x));
				Assert.True(distance < 480);
			}
		}

		[Fact]
		public void AnEnemyNextToThePlayerAttacksWithItsArm()
		{
			using (Play play = new Play("IceLevelA"))
			{
				play.Do("frames 40");
				float health = Player.Health;
				int damage = EnemyData.GetEnemyStats(EnemyData.EnemyType.Soldier).damage;
				for (int i = 0; i < 90 && Player.Health == health; i++) play.Do("frames 10");
				Assert.True(Player.Health < health);
				// The loss must be a whole number of Soldier hits: with a damage of 10, a loss of
				// 30 passes and 25 fails.
				Assert.Equal(0, (health - Player.Health) % damage);
				Assert.True(Player.Health < health);
			}
		}

		[Fact]
		public void AKilledEnemyPaysCountsAwardsOnceAndGoesBackToThePool()
		{
			using (Play play = new Play("IceLevelA"))
			{
				play.Do("frames 40");
				EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
				generator.Spawning = false;
				// From 8, three kills must give exactly 11, and the log must hold the
				// AwardAchievement call only once over all three.
				PlayerData.TotalZombiesKilled = 8;
				SettingsData.PersistantBodies = SettingsData.BasicSettings.High;
				for (int i = 0; i < 3; i++)
				{
					EnemySpriteCharController enemy = generator.SpawnCutsceneEnemy(new Vector3(Player.transform.position.x + 300, -50, -200), EnemyData.EnemyType.Soldier);
					enemy.TakeDamage(1000);
					play.Do("frames 5");
					Assert.Equal("Dying", enemy.GetComponent<FlashAnimation>().GetLayerByName("Body").ani_frameset.Name);
				}
				Assert.Equal(11, PlayerData.TotalZombiesKilled);
				Assert.True(PlayerData.StoryBeserkSouls > 0);
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.Output, "AwardAchievement\\(1666682\\)"));
				play.Do("frames 300");
				Assert.Empty(Active());
			}
		}

		// Frames from the kill until the enemy is back in the pool.
		static int Death(Play play, EnemySpriteCharController enemy)
		{
			enemy.TakeDamage(100000);
			int frames = 0;
			// Counts in steps of 5 and gives up at 600, so a body that never goes back to the pool
			// reads 600.
			for (; frames < 600 && !enemy.IsAvailable; frames += 5) play.Do("frames 5");
			return frames;
		}

		/// <summary>
		/// So Low must be back within 60 frames, Med between 90 and 300, and High must reach the
		/// 600-frame cap.
		/// </summary>
		[Theory]
		[InlineData(SettingsData.BasicSettings.Low, 0, 60)]
		[InlineData(SettingsData.BasicSettings.Med, 90, 300)]
		[InlineData(SettingsData.BasicSettings.High, 600, 600)]
		public void ABodyVanishesFadesOrStaysAsTheSettingSaysOnEveryLife(SettingsData.BasicSettings bodies, int least, int most)
		{
			using (Play play = new Play("IceLevelA"))
			{
				SettingsData.PersistantBodies = bodies;
				play.Do("frames 40");
				EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
				generator.Spawning = false;
				// The pool was made before the setting; a pooled enemy's next life takes it
				for (int life = 0; life < 2; life++)
				{
					EnemySpriteCharController enemy = generator.SpawnCutsceneEnemy(new Vector3(Player.transform.position.x + 300, -50, -200), EnemyData.EnemyType.Soldier);
					int frames = Death(play, enemy);
					// Only the second life's timing counts; the first only cycles the enemy
					// through the pool once.
					if (life == 1) Assert.InRange(frames, least, most);
				}
			}
		}

		[Fact]
		public void ASurvivalWaveSpawnsAndFinishingItSavesTheNextWave()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				PlayerData.StoryMode = false;
				PlayerData.OnslaughtLevel = 40;
				PlayerData.SaveData();
				Play wave = new Play("IceLevelA", play.Prefs);
				wave.Do("frames 400");
				Assert.True(Active().Count >= 3);
				// With the player moved to x 2950, ten frames later the prefs must hold wave 41,
				// one past the 40 saved.
				Player.transform.position = new Vector3(2950, -50, 0);
				wave.Do("frames 10");
				Assert.Equal(41, PlayerPrefs.GetInt("OnslaughtLevel", -1));
			}
		}
	}
}
