/*
 * Exercises the shared helper scripts by starting a scene in a Play host, adding components to new
 * or found objects, and then checking either those objects' fields or the text the host printed.
 * Each Play starts from reset static managers and gets its own prefs file. "frames" commands run
 * before each assertion so that the per-frame code of the added components has acted. "scene" and
 * "screen" dumps are searched for markers such as "(emitted 0), Name" or a scene banner.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The studio's shared helpers, on the objects a scene gives them.
	public class HelperTests
	{
		[Fact]
		public void GUITextureMenuButtonsLoadTheirScenesOrQuitAndBackLoadsTheBackScene()
		{
			// The two arrays are paired by index, so "Back" at index 2 must lead to "moreGames";
			// reordering one array without the other breaks the test.
			string[] presses = { "Instructions", "Play", "Back", "Quit" };
			string[] shows = { "== scene instructions ==", "== scene LevelLoader ==", "== scene moreGames ==", "== quit ==" };
			// A new Play is made for each press, so a scene change from one button cannot affect
			// the next button.
			for (int i = 0; i < presses.Length; i++)
				using (Play play = new Play("GUITextureMenuScript"))
					Assert.Contains(shows[i], play.Do("frames 1", "press " + presses[i]));
		}

		[Fact]
		public void ATouchOnAListenedObjectRaisesItsEventsAndOneElsewhereNothing()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				Camera.main.gameObject.AddComponent<TouchInputManager>();
				GameObject target = new GameObject("Target");
				// The tap at 580,420 is 100 px right of and above the 960x640 screen's centre
				// (480,320), the same offset as this target's position, while 100,100 lands well
				// away from the target.
				target.transform.position = new Vector3(100, 100, 0);
				target.transform.localScale = new Vector3(100, 100, 1);
				ObjectTouchListener listener = target.AddComponent<ObjectTouchListener>();
				int taps = 0, downs = 0;
				listener.OnTouch += (s, e) => taps++;
				listener.OnTouchDown += (s, e) => downs++;
				play.Do("frames 1", "tap 580 420", "frames 1");
				Assert.Equal(1, taps);
				// Touch-down only has to fire at least once, while the tap count must be exactly
				// one.
				Assert.True(downs >= 1);
				play.Do("tap 100 100", "frames 1");
				Assert.Equal(1, taps);
			}
		}

		[Fact]
		public void TheScaleHoverAndHeightScriptsFollowTheScreen()
		{
			// A 480x320 screen is half the default 960x640, so the scale scripts should halve
			// pixel values: inset (100,50,200,100) becomes (50,25,100,50) and offset (100,50)
			// becomes (50,25).
			using (Play play = new Play("HighScoresGUI", null, 480, 320))
			{
				GameObject gt = new GameObject("Texture");
				GUITexture texture = gt.AddComponent<GUITexture>();
				texture.texture = AVUtility.LoadTextureFromResources("controls_Pause");
				texture.pixelInset = new Rect(100, 50, 200, 100);
				gt.AddComponent<GUITextureScaleScript>();
				GUIText text = new GameObject("Text").AddComponent<GUIText>();
				text.pixelOffset = new Vector2(100, 50);
				text.gameObject.AddComponent<GUITextScaleScript>();
				GUITexture pulsing = new GameObject("Pulse").AddComponent<GUITexture>();
				pulsing.pixelInset = new Rect(100, 100, 100, 100);
				GUITexturePulsateScript pulse = pulsing.gameObject.AddComponent<GUITexturePulsateScript>();
				// The pulse starts at its maximum scale of 1 with speed 1, so after the 10 frames
				// its width must be below the starting 100.
				pulse.MinScale = 0.5f; pulse.MaxScale = 1f; pulse.CurrentScale = 1f; pulse.ScaleSpeed = 1f;
				SpriteHoverScript hover = new GameObject("Hover").AddComponent<SpriteHoverScript>();
				ShelfMoveHeightScript shelf = new GameObject("Shelf").AddComponent<ShelfMoveHeightScript>();

				play.Do("frames 10");
				Assert.Equal(new Rect(50, 25, 100, 50).ToString(), texture.pixelInset.ToString());
				Assert.Equal(new Vector2(50, 25).ToString(), text.pixelOffset.ToString());
				Assert.True(pulsing.pixelInset.width < 100);
				Assert.True(hover.transform.position.y > 0);
				Assert.Equal(40f, shelf.transform.position.y);
			}
		}

		[Fact]
		public void GetFontPicksTheNearestSizeForTheScreenAndNothingForAnUnknownFamily()
		{
			using (Play play = new Play("HighScoresGUI", null, 480, 320))
			{
				// On the 480x320 screen a request for size 72 returns the 32 variant, and an
				// unknown family or colour returns null instead of some other font.
				Assert.Equal("PoplarWhite32", AVFontManager.GetFont("Poplar", "White", 72).name);
				Assert.Null(AVFontManager.GetFont("Comic", "White", 72));
				Assert.Null(AVFontManager.GetFont("Poplar", "Purple", 72));
			}
		}

		[Fact]
		public void AVUtilityFormatsWrapsComparesAndBuilds()
		{
			using (Play play = new Play("HighScoresGUI"))
			{
				Assert.Equal("1,234,567", AVUtility.PriceStringFromInt(1234567));
				// 3725 seconds is 1 hour, 2 minutes and 5 seconds.
				Assert.Equal("01:02:05", AVUtility.TimeStringFromFloat(3725));
				Assert.DoesNotContain(System.Array.Find(AVUtility.WrapSentance("Zombies are stupid, try hiding from them.", 12).Split('\n'), l => l.Length > 14) ?? "", "x");
				// Wrapping the 41-character sentence at 12 must break it at least once.
				Assert.Contains("\n", AVUtility.WrapSentance("Zombies are stupid, try hiding from them.", 12));
				// Red has alpha 1, so these two colours differ only in alpha; they compare equal
				// with the flag false and unequal with it true.
				Assert.True(AVUtility.ColorCompare(new Color(1, 0, 0, 0.5f), Color.red, false));
				Assert.False(AVUtility.ColorCompare(new Color(1, 0, 0, 0.5f), Color.red, true));
				// (10,30) lies inside the rect's y range of 20 to 40, yet only (10,10) counts as a
				// hit, so RectangleHit does not read the rect's y the way Rect.Contains does.
				Assert.True(AVUtility.RectangleHit(new Vector2(10, 10), new Rect(0, 20, 20, 20)));
				Assert.False(AVUtility.RectangleHit(new Vector2(10, 30), new Rect(0, 20, 20, 20)));
				Assert.Null(AVUtility.LoadTextureFromResources("no_such_texture"));
				Assert.NotNull(AVUtility.LoadPrefab("AudioManager").GetComponent<AVAudioManager>());
				Assert.Null(AVUtility.LoadPrefab("NoSuchPrefab"));
				TextMesh text = AVUtility.ConstructText("Hi", new Vector3(1, 2, 3), 2, AVFontManager.GetFont("Poplar", "White"), TextAnchor.MiddleCenter, TextAlignment.Center, null);
				Assert.Equal("Hi", text.text);
				Assert.Equal(new Vector3(1, 2, 3), text.transform.position);
			}
		}

		[Fact]
		public void AGUIManagerButtonFiresWhenTappedAndTheControlsFollowTheView()
		{
			using (Play play = new Play("GUIManager"))
			{
				play.Do("frames 2");
				AVGUIButton button = Object.FindObjectOfType(typeof(AVGUIButton)) as AVGUIButton;
				Vector3 at = Camera.main.WorldToScreenPoint(button.transform.position);
				// The button's screen point is recorded, then the OT view is moved; after two
				// frames the button must be at the same screen point, so the controls follow the
				// view.
				OT.view.position = new Vector2(300, 100);
				play.Do("frames 2");
				Assert.Equal(at, Camera.main.WorldToScreenPoint(button.transform.position));
				// A tap 200 px to the right of the button must not fire it, and a tap on the
				// button must log the press exactly once.
				Assert.DoesNotContain("Pause pressed", play.Do("tap " + (at.x + 200) + " " + at.y, "frames 1"));
				string tapped = play.Do("tap " + at.x + " " + at.y, "frames 1");
				Assert.Single(tapped.Split('\n'), l => l.Contains("GUIManager example: Pause pressed"));
			}
		}

		[Fact]
		public void ParticleScriptsEmitWhereAskedAtTheQualityTheyCheck()
		{
			using (Play play = new Play("IceLevelA"))
			{
				play.Do("frames 2");
				IceParticleScript.Emit(new Vector2(50, 60));
				SnowParticleScript.Emit(new Vector2(50, 60));
				ZombieBurningScript.Emit(new Vector2(50, 60));
				string scene = play.Do("scene");
				// Play's constructor sets device quality to HIGH, and at that quality each of the
				// three emitters must have emitted something.
				foreach (string script in new[] { "IceParticleScript", "SnowParticleScript", "ZombieBurningScript" })
					Assert.DoesNotContain("(emitted 0), " + script, scene);
				// At MEDIUM quality the ice emitter must leave the scene dump unchanged.
				QualityManager.SetDeviceQuality(QualityManager.QualityType.MEDIUM);
				IceParticleScript ice = Object.FindObjectOfType(typeof(IceParticleScript)) as IceParticleScript;
				string before = play.Do("scene");
				IceParticleScript.Emit(new Vector2(50, 60));
				Assert.Equal(before, play.Do("scene"));
			}
		}

		[Fact]
		public void TheHelperScenesCloneTheTemplateReloadTheAtlasAndGrowTheBackground()
		{
			using (Play play = new Play("AnimationTest"))
			{
				play.Do("frames 2");
				// The clone is found by its Unity "(Clone)" name among all the transforms.
				Transform clone = System.Array.Find(Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == "DigHole(Clone)");
				Assert.Equal(new Vector3(200, -100, 0), clone.position);
			}
			using (Play play = new Play("AVSpriteAtlasInitializer"))
			{
				Assert.Contains("OTSpriteAtlasCocos2D (1 frames), AVSpriteAtlasInitializer", play.Do("frames 2", "scene"));
				Assert.DoesNotContain("[Exception]", play.Output);
			}
			// At 1920x1280 the background should be scaled to the full screen size.
			using (Play play = new Play("BackgroundScaleScript", null, 1920, 1280))
				Assert.Contains("Background at (0.0, 0.0, 0.0) scaled (1920.0, 1280.0, 1.0)", play.Do("frames 2", "scene"));
			using (Play play = new Play("HighScoresGUI"))
			{
				GibsSpray gibs = new GameObject("Gibs").AddComponent<GibsSpray>();
				// A ParticleEmitter is added to the same object before any frame runs; the spray
				// is then checked with the same "(emitted 0)" marker.
				gibs.gameObject.AddComponent<ParticleEmitter>();
				play.Do("frames 2");
				gibs.Spray(1.0f, true);
				Assert.DoesNotContain("(emitted 0), GibsSpray", play.Do("scene"));
			}
		}
	}
}
