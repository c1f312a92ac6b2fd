/*
 * Plays the first ice level and checks the player's animation layers, the HUD, the enemies,
 * frameset stepping and audio, using screen and scene dumps and the host's full output. Say
 * captures only what a single direct call prints by cutting Output at the length it had before the
 * call.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		[Fact]
		public void ALevelBuildsThePlayerTheHudAndTheEnemies()
		{
			using (Play play = new Play("IceLevelA"))
			{
				// 130 frames give the level time to build its player, HUD and enemies before the
				// screen dump.
				string shown = play.Do("frames 130", "screen");
				PlayerSpriteCharController player = PlayerSpriteCharController.PLAYER;
				FlashAnimation animation = player.GetComponent<FlashAnimation>();
				Assert.Equal(9, animation.MotionLayers.Count);
				Assert.Equal("Idle", animation.GetLayerByName("Body").ani_frameset.Name);
				foreach (string hud in new[] { "controls_MoveLeft", "controls_MoveRight", "controls_AttackMelee", "controls_AttackRanged", "controls_Beserk", "controls_Pause", "controls_Money", "controls_Lives", "item_ThrowingAxe" })
					Assert.Contains("GUITexture \"" + hud + "\"", shown);
				// The thrown-ammo count is drawn as a GUIText that starts at the starting ammo.
				Assert.Contains("GUIText \"" + PlayerData.StartingThrownAmmo + "\"", shown);
				Assert.NotEmpty(Object.FindObjectsOfType(typeof(EnemySpriteCharController)));
				Assert.DoesNotContain("[Exception]", play.Output);
			}
		}

		[Fact]
		public void FlashAnimationStepsThroughAFramesetAndReportsOneItDoesNotHave()
		{
			using (Play play = new Play("IceLevelA"))
			{
				play.Do("frames 5");
				FlashAnimation animation = PlayerSpriteCharController.PLAYER.GetComponent<FlashAnimation>();
				AnimationMotionLayer body = animation.GetLayerByName("Body");
				animation.SetFrameset(animation.GetFrameset("WalkRanged"), body, true);
				play.Do("frames 2");
				// The ranged walk frameset is at frame 18 or 19 after 2 frames and at 21 or 22
				// after 6 more.
				Assert.InRange(body.ani_frame, 18, 19);
				play.Do("frames 6");
				Assert.InRange(body.ani_frame, 21, 22);
				// Asking for a frameset the animation lacks prints its "frameset == null" notice.
				Assert.Contains("FlashAnimation: SetFrameset() - * frameset == null *", Say(play, () => animation.SetFrameset(animation.GetFrameset("Cartwheel"), body, false)));
			}
		}

		[Fact]
		public void SoundsAndMusicPlayThroughTheAudioManagerPrefab()
		{
			using (Play play = new Play("IceLevelA"))
			{
				AVAudioManager.PlayMusic("music_kill");
				AVAudioManager.PlaySound("audio_pistol_a");
				string scene = play.Do("frames 1", "scene");
				Assert.Contains("Playing requested music: music_kill", play.Output);
				// The second sound is played after a frame has run, and the scene dump must then
				// show the audio manager prefab's clone together with the music and the last
				// sound.
				AVAudioManager.PlaySound("audio_pistol_a");
				scene = play.Do("scene");
				Assert.Contains("AudioManager(Clone)", scene);
				Assert.Contains("playing music_kill", scene);
				Assert.Contains("last sound audio_pistol_a", scene);
			}
		}

		static string Say(Play play, System.Action action)
		{
			int before = play.Output.Length;
			action();
			return play.Output.Substring(before);
		}
	}
}
