/*
 * Checks the AVUtility helpers for Orthello atlases and sprites on an atlas built in code from the
 * effect sheet's texture and data file. One frame has to run before the atlas can be looked up by
 * name.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OrthelloTests
	{
		[Fact]
		public void AVUtilityFindsAtlasFramesAndBuildsSprites()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				OTSpriteAtlasCocos2D atlas = new GameObject("effect_SpriteSheet").AddComponent<OTSpriteAtlasCocos2D>();
				atlas.texture = AVUtility.LoadTextureFromResources("effect_SpriteSheet");
				atlas.atlasDataFile = Resources.Load("effect_SpriteSheetData", typeof(TextAsset)) as TextAsset;
				play.Do("frames 1");

				// A found frame returns 1 along with its data, which here has size 40x64; a
				// missing frame returns -1 and sets the data to null.
				Assert.Equal(1, AVUtility.GetAtlasDataFromContainer(OT.ContainerByName("effect_SpriteSheet"), "QuestionMark", out OTAtlasData data));
				Assert.Equal(new Vector2(40, 64), data.size);
				string log = play.Do();
				Assert.Equal(-1, AVUtility.GetAtlasDataFromContainer(atlas, "Nothing", out data));
				Assert.Null(data);

				// Building a sprite from an atlas sets its frame index and its container; a
				// texture name that does not load gives a sprite with no image.
				OTSprite fromAtlas = AVUtility.ConstructSprite(atlas, 1);
				Assert.Equal(1, fromAtlas.frameIndex);
				Assert.Same(atlas, fromAtlas.spriteContainer);
				OTSprite fromTexture = AVUtility.ConstructSprite("controls_Money");
				Assert.Equal(128, fromTexture.image.width);
				Assert.Equal("controls_Money", fromTexture.name);
				Assert.Null(AVUtility.ConstructSprite("no_such_texture").image);
			}
		}
	}
}
