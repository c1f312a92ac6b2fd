using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The player in "IceLevelA", through the HUD as a user touches it.
	public class PlayerTests
	{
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
				Assert.Equal(PlayerData.StartingThrownAmmo - 1, PlayerData.StoryAmmo[1]);
				Assert.NotNull(Object.FindObjectOfType(typeof(ProjectileScript)));

				EquipmentManager.RangedWeapons[2].Unlocked = true;
				play.Do("frames 10", "press controls_RangedWeapon", "frames 1");
				Assert.Equal(2, PlayerData.EquippedRangedWeapon);
				Assert.Equal("Pistol", EquipmentManager.CurrentRangedWeapon.WeaponName);
				play.Do("tap " + Ranged);
				Assert.Equal(0, PlayerData.StoryAmmo[2]);
				Assert.Equal(0, PlayerData.BulletsFired);
			}
		}

		[Fact]
		public void BerserkSpendsTheSoulsForItsTime()
		{
			using (Play play = Level())
			{
				PlayerData.StoryBeserkSouls = PlayerData.BeserkSoulsNeeded;
				play.Do("press controls_Beserk");
				Assert.True(Player.IsBeserk);
				Assert.Equal(0, PlayerData.StoryBeserkSouls);
				play.Do("frames 200");
				Assert.False(Player.IsBeserk);
			}
		}
	}
}
