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
			// Lost in the Ice: its levels are not in this repository, only the menus that load them.
			{ "IceStageA", () => MainCamera() },
			{ "cutscene", () => MainCamera() },
			{ "construct", () => MainCamera() },
			{ "moreGames", () => { MainCamera(); Script<MoreGamesGUI>("MoreGamesGUI", s => s.skin = new GUISkin()); } },
			{ "instructions", () => { MainCamera(); Script<InstructionsGUI>("InstructionsGUI", s => s.skin = new GUISkin()); } },
		};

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

		// An empty scene with a camera and one script, for screens that no code loads.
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
			MainCamera();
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

		static T Script<T>(string name, Action<T> inspector) where T : Component
		{
			T script = new GameObject(name).AddComponent<T>();
			inspector(script);
			return script;
		}
	}
}
