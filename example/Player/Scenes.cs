using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	// The player's scene list: for each scene name the code loads, the objects it holds, the scripts on
	// them and the inspector values those scripts read. No scene files: this list is the scene loading.
	public static class Scenes
	{
		public const string First = "Preloader";

		static readonly Dictionary<string, Action> s_List = new Dictionary<string, Action>
		{
			{ First, () => { MainCamera(); Script<PreloaderScript>("Preloader", s => { }); } },
			{ "mainMenu", () => { MainCamera().AddComponent<CameraFade>(); Script<MainMenuScript>("MainMenu", s => s.m_MainMenuSkin = new GUISkin()); } },
			{ "LevelLoader", () => { MainCamera(); Script<LevelLoaderScript>("LevelLoader", s => { }); } },
			// The older main menu: its music plays from the scene's audio source
			{ "MenuScript", () => { MainCamera().AddComponent<CameraFade>(); new GameObject("Menu Music").AddComponent<AudioSource>(); Script<MenuScript>("MenuScript", s => { s.skin = new GUISkin(); s.FadeTime = 1.0f; }); } },
			// Lost in the Ice: its levels are not in this repository, only the menus that load them.
			{ "IceStageA", () => MainCamera() },
			{ "cutscene", () => MainCamera() },
			{ "construct", () => MainCamera() },
			{ "moreGames", () => { MainCamera(); Script<MoreGamesGUI>("MoreGamesGUI", s => s.skin = new GUISkin()); } },
			{ "instructions", () => { MainCamera(); Script<InstructionsGUI>("InstructionsGUI", s => s.skin = new GUISkin()); } },
			// The studio's helper scripts, each on what its code reads
			{ "GUITextureMenuScript", TextureMenu },
			{ "AnimationTest", () => { MainCamera(); Script<AnimationTest>("AnimationTest", a => { a.transform.position = new Vector3(200, -100, 0); a.spriteContainer = Atlas("effect_SpriteSheet", "effect_SpriteSheet"); a.spriteAnimation = Effect(8, a.spriteContainer); a.digSpritePrototype = DigHole(); }); } },
			{ "AVSpriteAtlasInitializer", () => { MainCamera(); Atlas("effect_Swipe", "effect_Swipe").gameObject.AddComponent<AVSpriteAtlasInitializer>(); } },
			{ "GUIManager", GUIManagerExample },
			{ "BackgroundScaleScript", () => { MainCamera(); Script<OTSprite>("Background", b => { b.image = Resources.Load("backdrop_MenuSD", typeof(Texture2D)) as Texture2D; b.size = new Vector2(960, 640); b.gameObject.AddComponent<BackgroundScaleScript>(); }); } },
		};

		// A menu of text buttons on a GUITexture: a scene, a level through the loader, quit, and Back
		static void TextureMenu()
		{
			MainCamera();
			GameObject menu = new GameObject("GUITextureMenuScript");
			menu.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 400, 600);
			GUITextureMenuScript script = menu.AddComponent<GUITextureMenuScript>();
			script.WidthMultiplier = script.HeightMultiplier = 1;
			script.BackButton = true;
			script.BackScene = "moreGames";
			script.Buttons = new[]
			{
				new GUITextureMenuScript.MenuButton { text = "Instructions", scene = "instructions" },
				new GUITextureMenuScript.MenuButton { text = "Play", scene = "IceLevelA", UseLoader = true },
				new GUITextureMenuScript.MenuButton { text = "Quit", scene = "quit" },
			};
		}

		// The studio's GUI library: a manager with a text image and a button whose function the scene hands in
		static void GUIManagerExample()
		{
			GameObject camera = MainCamera();
			camera.AddComponent<TouchInputManager>();
			camera.AddComponent<OTView>();
			GUIManager manager = new GameObject("GUIManager").AddComponent<GUIManager>();
			AVGUIText title = manager.CreateTextControl("menuText_Title");
			title.xPos = 0.5f; title.yPos = 0.75f; title.xSize = 400; title.ySize = 100;
			AVGUIButton pause = manager.CreateButtonControl("Pause", "controls_Pause");
			pause.xPos = 0.5f; pause.yPos = 0.25f; pause.xSize = 100; pause.ySize = 100;
			pause.AddFunction((sender, e) => Debug.Log("GUIManager example: Pause pressed"));
		}

		static Scenes()
		{
			foreach (LevelData.Level level in LevelData.StoryModeLevels) s_List[level.levelFileName] = () => Level(new Vector3(0, -50, 0));
			s_List["ShopScreen"] = Shop;
			s_List["IceLevelD"] = () => Level(new Vector3(0, -50, 0), Surf, true);
			s_List["BerlinLevelA"] = () => Level(new Vector3(0, -50, 0), Parachute, true);
			s_List["IntroScene"] = () => Level(new Vector3(0, -50, 0), Intro, true);
			s_List["BaseLevelE"] = () => Level(new Vector3(0, -50, 0), Robot, true);
			s_List["JetpackLevelB"] = () => Level(new Vector3(0, -50, 0), Gruber, true);
			// The story's cutscene cards, each in its own scene
			Card<IceLevelCutscene>("IceLevelFMV");
			Card<BaseLevelCutsceneA>("BaseLevelFMVA");
			Card<BaseLevelCutscene>("BaseLevelFMV");
			Card<CarrierLevelCutscene>("CarrierLevelFMV");
			Card<BerlinCutscene>("BerlinLevelFMVA");
			Card<ParachuteCutscene>("BerlinLevelFMVB", 0);
			Card<JetpackCutscene>("JetpackLevelFMV");
		}

		public static bool Has(string name) { return s_List.ContainsKey(name); }

		public static bool Build(string name)
		{
			if (!s_List.TryGetValue(name, out Action build)) return false;
			Begin(name);
			build();
			return true;
		}

		static void Begin(string name)
		{
			Engine.BeginScene(name);
			Engine.Output.WriteLine("== scene " + name + " ==");
		}

		// An empty scene with the game's camera (with CameraFade) and one script, for screens that no code loads.
		public static bool BuildScript(string className)
		{
			Type type = typeof(Scenes).Assembly.GetReferencedAssemblies()
				.Select(Assembly.Load).SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => typeof(MonoBehaviour).IsAssignableFrom(t) && string.Equals(t.Name, className, StringComparison.OrdinalIgnoreCase));
			if (type == null)
			{
				Debug.LogError("Level '" + className + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			Begin(type.Name);
			MainCamera().AddComponent<CameraFade>();
			Component script = new GameObject(type.Name).AddComponent(type);
			foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType == typeof(GUISkin)))
				f.SetValue(script, new GUISkin());
			return true;
		}

		static GameObject MainCamera()
		{
			GameObject go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			go.AddComponent<Camera>();
			return go;
		}

		// A card stands ahead of the player who walks right from x 0 (the parachute card: where he lands);
		// its script moves the level exit onto itself.
		static void Card<T>(string scene, float x = 1000) where T : CutsceneScript
		{
			s_List[scene] = () => Level(new Vector3(0, -50, 0), () => Script<T>(typeof(T).Name, c => c.transform.position = new Vector3(x, -50, -200)));
		}

		// The surf level: the slopes, backgrounds and trees that SurfController scrolls around the player.
		static void Surf()
		{
			Script<SurfController>("Surf", s =>
			{
				s.SlopeA = Sprite("SlopeA"); s.SlopeB = Sprite("SlopeB");
				s.BackgroundA = Sprite("BackgroundA"); s.BackgroundB = Sprite("BackgroundB");
				s.MidgroundA = Sprite("MidgroundA"); s.MidgroundB = Sprite("MidgroundB");
				s.Trees = new[] { Sprite("Tree"), Sprite("Tree"), Sprite("Tree"), Sprite("Tree"), Sprite("Tree") };
			});
		}

		// The parachute level: clouds of the effect sheet rising past the falling player.
		static void Parachute()
		{
			Script<ParachuteController>("Parachute", p =>
			{
				p.Foreground = Sprite("Foreground");
				p.Foreground.transform.position = new Vector3(0, -250, 0);
				p.CloudContainer = OT.ContainerByName("effect_SpriteSheet") as OTSpriteAtlasCocos2D;
				p.NumClouds = 6;
				p.generator = UnityEngine.Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
			});
		}

		// The intro: the ice crack, the fist and the skull, and the particles it emits.
		static void Intro()
		{
			EnemyGenerator generator = UnityEngine.Object.FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
			generator.Spawning = false;
			Script<IntroCutscene>("Intro", i =>
			{
				i.SpawnGenerator = generator;
				i.m_IceCrackSprite = Sprite("IceCrack");
				i.m_IceFistSprite = Sprite("IceFist");
				i.m_IceSkullSprite = Sprite("IceSkull");
				i.m_IceParticles = new GameObject("Ice Particles").AddComponent<ParticleEmitter>();
				i.m_GlowParticles = new GameObject("Glow Particles").AddComponent<ParticleEmitter>();
			});
		}

		// The bosses: a JAnimation of their own atlas and animation XML, and a collider to be hit on.
		static void Robot()
		{
			Script<RobotBoss>("RobotBoss", r =>
			{
				r.transform.position = new Vector3(700, 247, -50);
				r.m_Container = Atlas("RobotBoss", "robot_Boss");
				r.m_AnimationXML = Resources.Load("robot_Animation", typeof(TextAsset)) as TextAsset;
				r.DustEmitter = new GameObject("Dust").AddComponent<ParticleEmitter>();
				r.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 500, 1);
			});
		}

		static void Gruber()
		{
			Script<GruberBoss>("GruberBoss", g =>
			{
				g.m_Container = Atlas("GruberBoss", "gruber_Boss");
				g.m_AnimationXML = Resources.Load("gruber_Animation", typeof(TextAsset)) as TextAsset;
				g.MissileSprite = Sprite("Missile");
				g.MissileSprite.collidable = true;
				g.MissileSprite.position = new Vector2(-10000, -10000);
				g.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 300, 1);
			});
		}

		static OTSprite Sprite(string name)
		{
			OTSprite sprite = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
			sprite.name = name;
			sprite.size = new Vector2(128, 128);
			return sprite;
		}

		static readonly string[] Effects = { "effect_BloodSplatter", "effect_JetpackFlame", "enemy_Shock", "effect_Electricity", "effect_Flamethrower", "effect_Icebeam", "effect_Sunbeam", "effect_Lightning", "effect_DigHole" };

		// The effect animations, two frames each of the effect sheet
		static OTAnimation Effect(int i, OTSpriteAtlasCocos2D effects)
		{
			return Script<OTAnimation>(Effects[i], a => a.framesets = new[] { new OTAnimationFrameset { name = a.name, container = effects, startFrame = 2 + i * 2, endFrame = 3 + i * 2 } });
		}

		static GameObject DigHole()
		{
			GameObject digHole = Engine.Template("DigHole");
			digHole.AddComponent<OTAnimatingSprite>().animation = OT.AnimationByName("effect_DigHole");
			return digHole;
		}

		// The level exit of a scene whose own script moves it (the cards, the shop, the scripted levels)
		const float OutOfReach = -1000000;

		// The shared layout of the ordinary levels: camera, atlases and effect animations, ground, particles,
		// the player and enemy generators, the pause screen, a hiding point and the level exit. A scene of
		// its own (the shop) puts its objects and an exit where the enemies, hiding point and exit would be.
		static void Level(Vector3 start, Action scene = null, bool withEnemies = false)
		{
			GameObject camera = MainCamera();
			camera.AddComponent<CameraFade>();
			camera.AddComponent<OTView>();
			camera.AddComponent<PauseScreen>().guiSkin = new GUISkin();
			OTSpriteAtlasCocos2D character = Atlas("character_SpriteSheet", "character_SpriteSheet");
			OTSpriteAtlasCocos2D enemies = Atlas(EnemyAnimations.EnemyAtlasName, "enemy_SpriteSheet");
			OTSpriteAtlasCocos2D effects = Atlas("effect_SpriteSheet", "effect_SpriteSheet");
			OTSpriteAtlasCocos2D explosion = Atlas("effect_Explosion", "effect_Explosion");
			Atlas("effect_Swipe", "effect_Swipe");
			for (int i = 0; i < Effects.Length; i++)
				Effect(i, effects);

			GameObject ground = new GameObject("Ground");
			ground.tag = "Ground";
			ground.transform.position = new Vector3(0, start.y - 200, 0);
			ground.AddComponent<BoxCollider>().size = new Vector3(100000, 200, 1);
			foreach (Type particles in new[] { typeof(BloodParticleScript), typeof(CoinParticleScript), typeof(IceParticleScript), typeof(SnowParticleScript), typeof(ZombieBurningScript) })
				new GameObject(particles.Name).AddComponent(particles);

			GameObject gibs = Engine.Template("GibSpray");
			gibs.AddComponent<ParticleEmitter>();
			gibs.AddComponent<GibsSpray>();
			GameObject digHole = DigHole();

			if (scene != null && !withEnemies)
			{
				scene();
				Script<LevelExitScript>("LevelExit", x => { x.transform.position = new Vector3(OutOfReach, 0, 0); x.transform.localScale = new Vector3(200, 640, 1); });
			}
			// The camera (and with it Orthello's view) rides on the object that becomes the player
			Script<PlayerGenerator>("PlayerGenerator", p =>
			{
				p.transform.position = start;
				camera.transform.parent = p.transform;
				p.Container = character;
				p.MuzzleFlashContainer = explosion;
				p.XmlAnimation = Resources.Load("player_Animation", typeof(TextAsset)) as TextAsset;
				p.GibPrefab = gibs;
			});
			if (scene != null && !withEnemies)
				return;
			Script<EnemyGenerator>("EnemyGenerator", e =>
			{
				e.Container = enemies;
				e.DigHoleAnimationProto = digHole;
				e.GibPrefab = gibs;
				e.XmlAnimation = Resources.Load("enemy_Animation", typeof(TextAsset)) as TextAsset;
				e.Framesets = new[]
				{
					Frameset("Idle", 0, 8), Frameset("Walking", 9, 17), Frameset("Attacking", 18, 26), Frameset("Shoot", 27, 29),
					Frameset("Throw", 30, 35), Frameset("Fists", 36, 39), Frameset("Hit", 40, 44), Frameset("Dying", 45, 53), Frameset("Parachute", 54, 57)
				};
			});
			if (scene != null) scene();
			Script<HidingPointScript>("HidingPoint", h => { h.transform.position = new Vector3(900, -50, 0); h.transform.localScale = new Vector3(150, 200, 1); });
			Script<LevelExitScript>("LevelExit", x => { x.transform.position = new Vector3(scene == null ? 3000 : OutOfReach, 0, 0); x.transform.localScale = new Vector3(200, 640, 1); });
		}

		// The shop: the level layout with the player, ten shelves of upgrades and the coin store.
		static void Shop()
		{
			Level(new Vector3(-300, -200, 0), () =>
			{
				Script<ShopScript>("Shop", s =>
				{
					s.numStands = 10;
					s.FadeTime = 1.0f;
					s.ShopPropsAtlas = Atlas("ShopProps", "shop_Props");
					s.ShopItemsAtlas = Atlas("ShopItems", "shop_Items");
				});
				Script<InAppPurchaseMenu>("InAppPurchaseMenu", s => { });
			});
		}

		static OTSpriteAtlasCocos2D Atlas(string name, string data)
		{
			return Script<OTSpriteAtlasCocos2D>(name, a =>
			{
				a.texture = Resources.Load(data, typeof(Texture2D)) as Texture2D;
				a.atlasDataFile = Resources.Load(data + "Data", typeof(TextAsset)) as TextAsset;
			});
		}

		static FlashAnimation.FlashFrameset Frameset(string name, int start, int end)
		{
			return new FlashAnimation.FlashFrameset { Name = name, StartFrame = start, EndFrame = end, BaseFPS = 16 };
		}

		static T Script<T>(string name, Action<T> inspector) where T : Component
		{
			T script = new GameObject(name).AddComponent<T>();
			inspector(script);
			return script;
		}
	}
}
