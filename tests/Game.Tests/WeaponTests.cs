/*
 * Tests the player's weapons in IceLevelA against enemies placed at set distances. Level switches
 * off the generator's own spawning, waits 40 frames, and spawns one cutscene enemy the given
 * distance to the player's right. It then waits 5 more frames. Arm unlocks a ranged weapon by
 * index, sets its story ammo and equips it. Tests tap or hold the Melee and Ranged screen points,
 * then compare health, ammo, positions or the scene listing after a set number of frames.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The player's weapons against an enemy standing in front of the player in "IceLevelA".
	public class WeaponTests
	{
		/// <summary>
		/// These are screen points for the melee and ranged controls, used in tap and hold
		/// commands.
		/// </summary>
		const string Melee = "683 83", Ranged = "878 83";

		static PlayerSpriteCharController Player { get { return PlayerSpriteCharController.PLAYER; } }

		static Play Level(out EnemySpriteCharController enemy, float distance = 150, EnemyData.EnemyType type = EnemyData.EnemyType.Soldier)
		{
			Play play = new Play("IceLevelA");
			EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
			generator.Spawning = false;
			play.Do("frames 40");
			// x is the player's x plus distance, so the default of 150 puts a Soldier 150 units to
			// the right at y -50, z -200.
			enemy = generator.SpawnCutsceneEnemy(new Vector3(Player.transform.position.x + distance, -50, -200), type);
			play.Do("frames 5");
			return play;
		}

		static void Arm(int weapon, int ammo)
		{
			// The same index selects the weapon in RangedWeapons and its ammo in StoryAmmo.
			EquipmentManager.RangedWeapons[weapon].Unlocked = true;
			PlayerData.StoryAmmo[weapon] = ammo;
			Player.ChangeRangedWeapon(weapon);
		}

		[Fact]
		public void AMeleeSwingHurtsKnocksBackAndBloodiesTheEnemyInFront()
		{
			EnemySpriteCharController enemy;
			using (Play play = Level(out enemy, 70))
			{
				float health = enemy.Health, x = enemy.transform.position.x;
				play.Do("tap " + Melee, "frames 5");
				Assert.True(enemy.Health < health);
				// Knockback must move the enemy to a larger x, away from the player.
				Assert.True(enemy.transform.position.x > x);
				Assert.Contains("BloodParticleScript at", play.Do("scene"));
				// The blood emitter must not be listed with an emitted count of 0.
				Assert.DoesNotContain("(emitted 0), BloodParticleScript", play.Do("scene"));
			}
		}

		[Fact]
		public void AGunHitsTheNearestEnemyAheadEjectsACasingAndUsesAmmo()
		{
			EnemySpriteCharController near, far;
			// The near enemy is at 150 and the far one at 400. Weapon 2 gets 5 rounds, so one shot
			// hurts only the near enemy and leaves 4.
			using (Play play = Level(out near))
			{
				EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
				far = generator.SpawnCutsceneEnemy(new Vector3(Player.transform.position.x + 400, -50, -200), EnemyData.EnemyType.Soldier);
				play.Do("frames 5");
				Arm(2, 5);
				float nearHealth = near.Health, farHealth = far.Health;
				play.Do("frames 10", "tap " + Ranged, "frames 3");
				Assert.True(near.Health < nearHealth);
				Assert.Equal(farHealth, far.Health);
				Assert.Equal(4, PlayerData.StoryAmmo[2]);
				Assert.DoesNotContain("(emitted 0), BulletCasingEmitter", play.Do("scene"));
			}
		}

		[Fact]
		public void AThrownAxeHitsAndIsGoneAndAMissLeavesTheScreen()
		{
			EnemySpriteCharController enemy;
			using (Play play = Level(out enemy, 300))
			{
				float health = enemy.Health;
				// The default ranged attack throws a ProjectileScript at the enemy 300 away. After
				// the hit, no projectile remains.
				play.Do("tap " + Ranged, "frames 15");
				Assert.True(enemy.Health < health);
				Assert.Null(Object.FindObjectOfType(typeof(ProjectileScript)));

				// After a two-frame hold at 83,83 and 20 frames, the next throw finds no target.
				// Its projectile still exists 5 frames later and is gone within 150 more.
				play.Do("hold 83 83 2", "frames 20", "tap " + Ranged, "frames 5");
				Assert.NotNull(Object.FindObjectOfType(typeof(ProjectileScript)));
				play.Do("frames 150");
				Assert.Null(Object.FindObjectOfType(typeof(ProjectileScript)));
			}
		}

		[Fact]
		public void DynamiteExplodesAfterItsDelayAndHurtsEveryEnemyInTheBlastOnce()
		{
			EnemySpriteCharController a, b;
			using (Play play = Level(out a, 250))
			{
				EnemyGenerator generator = Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
				b = generator.SpawnCutsceneEnemy(new Vector3(Player.transform.position.x + 300, -50, -200), EnemyData.EnemyType.Soldier);
				Arm(7, 3);
				// Enemies at 250 and 300 are both in the blast. Health is read right after the
				// throw, so after 90 frames each must have lost Damage exactly once. For example,
				// 100 health with Damage 20 must read 80, not 60.
				play.Do("frames 5", "tap " + Ranged);
				float healthA = a.Health, healthB = b.Health;
				play.Do("frames 90");
				float damage = EquipmentManager.RangedWeapons[7].Damage;
				Assert.Equal(healthA - damage, a.Health);
				Assert.Equal(healthB - damage, b.Health);
			}
		}

		[Fact]
		public void ABeamHurtsWhileHeldAndStopsWhenItsTimeOrAmmoRunsOut()
		{
			EnemySpriteCharController enemy;
			using (Play play = Level(out enemy, 250))
			{
				// Weapon 8 gets 100 ammo. A 20-frame hold hurts the enemy and uses ammo. Ten
				// frames later the attack has stopped and the enemy takes no further damage.
				Arm(8, 100);
				float health = enemy.Health;
				play.Do("frames 5", "hold " + Ranged + " 20");
				Assert.True(enemy.Health < health);
				Assert.True(PlayerData.StoryAmmo[8] < 100);
				play.Do("frames 10");
				Assert.False(Player.AttackingRanged);
				health = enemy.Health;
				play.Do("frames 10");
				Assert.Equal(health, enemy.Health);

				// With only 2 ammo, a 10-frame hold drains it to 0. A further 30-frame hold
				// neither attacks nor does damage.
				PlayerData.StoryAmmo[8] = 2;
				play.Do("hold " + Ranged + " 10");
				Assert.Equal(0, PlayerData.StoryAmmo[8]);
				health = enemy.Health;
				play.Do("hold " + Ranged + " 30");
				Assert.False(Player.AttackingRanged);
				Assert.Equal(health, enemy.Health);

				// On a medium device the flames go out as well
				QualityManager.SetDeviceQuality(QualityManager.QualityType.MEDIUM);
				PlayerData.StoryAmmo[8] = 100;
				// The Body layer's override index must be 23 during a 5-frame hold and return to
				// -1 within 30 frames.
				AnimationMotionLayer body = enemy.GetComponent<FlashAnimation>().GetLayerByName("Body");
				play.Do("hold " + Ranged + " 5");
				Assert.Equal(23, body.GetOverrideIndex());
				play.Do("frames 30");
				Assert.Equal(-1, body.GetOverrideIndex());
			}
		}

		[Fact]
		public void AKamikazeBlastHurtsThePlayer()
		{
			EnemySpriteCharController enemy;
			// The Kamikaze stands 100 away. Killing it with 1000 damage must hurt the player
			// within 10 frames.
			using (Play play = Level(out enemy, 100, EnemyData.EnemyType.Kamikaze))
			{
				float health = Player.Health;
				enemy.TakeDamage(1000);
				play.Do("frames 10");
				Assert.True(Player.Health < health);
			}
		}

		[Fact]
		public void AKilledEnemyPaysCoinsAndAConfusedOneShowsTheQuestionMarkUntilItRecovers()
		{
			EnemySpriteCharController enemy;
			using (Play play = Level(out enemy))
			{
				// A kill must raise Monies and add exactly one to TotalZombiesKilled, and the coin
				// emitter must have emitted.
				int monies = PlayerData.Monies, kills = PlayerData.TotalZombiesKilled;
				enemy.TakeDamage(1000);
				play.Do("frames 5");
				Assert.True(PlayerData.Monies > monies);
				Assert.Equal(kills + 1, PlayerData.TotalZombiesKilled);
				Assert.DoesNotContain("(emitted 0), CoinParticleScript", play.Do("scene"));
			}
			using (Play play = Level(out enemy))
			{
				// A new session gives a fresh enemy. The icon is found by its name, "Question Mark
				// Icon: " plus the enemy's name. It must be visible after 5 frames and hidden 300
				// frames later.
				enemy.GetComponent<EnemyBehaviour>().UpdatePattern(EnemyBehaviour.BehaviourPattern.Confused);
				play.Do("frames 5");
				OTSprite mark = null;
				foreach (IconAppearScript icon in Object.FindObjectsOfType(typeof(IconAppearScript)))
					if (icon.name == "Question Mark Icon: " + enemy.name) mark = icon.GetComponent<OTSprite>();
				Assert.True(mark.visible);
				play.Do("frames 300");
				Assert.False(mark.visible);
			}
		}
	}
}
