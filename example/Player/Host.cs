/*
 * Runs the game headless from typed commands and reports what is on screen. The Host constructor
 * points the static Engine at the output, prefs file and Scenes callbacks, then resets it. Run
 * parses each command into frame steps or one-frame inputs, always giving input to Engine.SetInput
 * before Engine.Step and clearing it afterwards. Shown.All gathers drawn GUI records and active
 * on-screen components into bottom-up touch coordinates; screen lists them and press taps the
 * matching centre. Prefs are saved whenever a command ends with the game quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	// Plays the Unity player's part: starts a scene, runs frames of 1/30 s and turns typed commands into input.
	public class Host
	{
		/// <summary>
		/// Each Engine.Step advances game time by this much, so 30 frames make one second.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		readonly TextWriter m_Out;

		public Host(TextWriter output, string prefsFile, int seed = 0, int width = 960, int height = 640)
		{
			m_Out = output;
			Engine.Output = output;
			Engine.PrefsFile = prefsFile;
			Engine.SceneBuilder = Scenes.Build;
			Engine.HasScene = Scenes.Has;
			// VINNY_ASSET_HOST (host:port) stands in for the download hosts the code names
			string assets = Environment.GetEnvironmentVariable("VINNY_ASSET_HOST");
			// Engine's settings are static, so the map is emptied first; with the variable unset
			// it stays empty.
			Engine.HostMap.Clear();
			if (!string.IsNullOrEmpty(assets))
				foreach (string named in new[] { "downloads.example", "assets.example", "www.studio.example" })
					Engine.HostMap[named] = assets;
			Engine.Reset(seed);
			Engine.SetScreen(width, height);
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		// A scene of the host's list, or the name of one script class: a camera and that script alone.
		public bool Start(string scene)
		{
			// Any scene but the first is entered with the saved game loaded, as the loading screen does
			if (scene != Scenes.First) PlayerData.LoadData();
			// Names found in the scene list load as scenes; anything else is tried as a script
			// class name.
			bool started = Scenes.Has(scene) ? Engine.LoadScene(scene) : Scenes.BuildScript(scene);
			// One frame runs so the new scene has drawn something that screen and press can read.
			if (started) Frames(1);
			return started;
		}

		public void Frames(int n)
		{
			// Stops early once the game quits. After each step the input is cleared but the mouse
			// position is kept, so a key set by Key lasts one step.
			for (int i = 0; i < n && !Quit; i++)
			{
				Engine.Step(FrameTime);
				Engine.SetInput(new Touch[0], Input.mousePosition, false, false, false, new KeyCode[0]);
				if (Quit) m_Out.WriteLine("== quit ==");
			}
		}

		void Touch(float x, float y, TouchPhase phase) { Touch(x, y, phase, new Vector2()); }

		void Touch(float x, float y, TouchPhase phase, Vector2 delta)
		{
			Vector3 p = new Vector3(x, y, 0);
			Touch t = Engine.MakeTouch(0, new Vector2(x, y), delta, phase);
			// Held is true for every phase but Ended, down only on Began and up only on Ended.
			// Input is cleared after the step, so each phase lasts exactly one frame.
			Engine.SetInput(new[] { t }, p, phase != TouchPhase.Ended, phase == TouchPhase.Began, phase == TouchPhase.Ended, new KeyCode[0]);
			Engine.Step(FrameTime);
			Engine.SetInput(new Touch[0], p, false, false, false, new KeyCode[0]);
			if (Quit) m_Out.WriteLine("== quit ==");
		}

		/// <summary>
		/// Runs frames + 1 frames: for 3 that is Began, two Stationary and Ended. A count of 0 or
		/// less acts like 1.
		/// </summary>
		public void Hold(float x, float y, int frames)
		{
			Touch(x, y, TouchPhase.Began);
			for (int i = 1; i < frames && !Quit; i++) Touch(x, y, TouchPhase.Stationary);
			if (!Quit) Touch(x, y, TouchPhase.Ended);
		}

		public void Tap(float x, float y) { Hold(x, y, 1); }

		// A finger put down at X,Y and moved by DX,DY over N frames, then lifted.
		public void Drag(float x, float y, float dx, float dy, int frames)
		{
			Touch(x, y, TouchPhase.Began);
			Vector2 step = new Vector2(dx / frames, dy / frames);
			// The last Moved frame already reaches X+DX, and Ended repeats that point. For drag
			// 100 100 30 0 3 the Moved points are 110, 120 and 130, each with delta 10, then Ended
			// at 130.
			for (int i = 1; i <= frames && !Quit; i++) Touch(x + step.x * i, y + step.y * i, TouchPhase.Moved, step);
			if (!Quit) Touch(x + dx, y + dy, TouchPhase.Ended);
		}

		// Runs one typed command; false once the game has quit.
		public bool Run(string line)
		{
			// Splitting drops repeated spaces. rest keeps the inner spacing after the command
			// word, so press can match text of several words.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return !Quit;
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try
			{
				switch (words[0])
				{
					// A missing argument throws IndexOutOfRangeException and a bad number
					// FormatException; the catch below turns both into the usage line.
					case "frames": Frames(int.Parse(words[1])); break;
					case "tap": Tap(F(words[1]), F(words[2])); break;
					case "hold": Hold(F(words[1]), F(words[2]), int.Parse(words[3])); break;
					case "drag": Drag(F(words[1]), F(words[2]), F(words[3]), F(words[4]), int.Parse(words[5])); break;
					case "press": Press(rest); break;
					case "key": Key(words.Skip(1)); break;
					case "screen": foreach (string s in Screen()) m_Out.WriteLine(s); break;
					case "scene": Scene(); break;
					// Sorting by ordinal key and formatting with the invariant culture keeps the
					// listing the same from run to run.
					case "prefs": foreach (KeyValuePair<string, object> p in Engine.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)) m_Out.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)); break;
					// Returns at once, so the save after the switch doesn't run a second time.
					case "quit": PlayerPrefs.Save(); m_Out.WriteLine("== quit =="); return false;
					default: m_Out.WriteLine("unknown command: " + words[0] + " (frames N, tap X Y, hold X Y N, drag X Y DX DY N, press TEXT, key NAME, screen, scene, prefs, quit)"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				m_Out.WriteLine("usage: frames N | tap X Y | hold X Y N | drag X Y DX DY N | press TEXT | key NAME | screen | scene | prefs | quit");
			}
			// Covers a quit the game itself asked for during the command.
			if (Quit) PlayerPrefs.Save();
			return !Quit;
		}

		/// <summary>
		/// The invariant culture makes "1.5" parse whatever the machine's locale is.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		void Key(IEnumerable<string> names)
		{
			// Key names match without regard to case. An unknown name throws FormatException,
			// which Run reports as usage.
			KeyCode[] keys = names.Select(n => Enum.TryParse(n, true, out KeyCode k) ? k : throw new FormatException(n)).ToArray();
			Engine.SetInput(new Touch[0], Input.mousePosition, false, false, false, keys);
			Frames(1);
		}

		// Taps the centre of what the screen showed last frame with that text (or texture name).
		public bool Press(string text)
		{
			// An exact match anywhere wins over a loose one. Within a pass the first in list order
			// wins, so GUI records come before objects.
			foreach (Shown s in Shown.All())
				if (s.Text == text) { Tap(s.X, s.Y); return true; }
			foreach (Shown s in Shown.All())
				if (string.Equals(s.Text.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase)) { Tap(s.X, s.Y); return true; }
			m_Out.WriteLine("nothing on screen says \"" + text + "\"");
			return false;
		}

		public static IEnumerable<string> Screen()
		{
			return Shown.All().Select(s => s.ToString());
		}

		void Scene()
		{
			m_Out.WriteLine("scene " + Engine.LoadedLevel);
			foreach (GameObject go in Engine.Objects)
			{
				string scripts = string.Join(", ", Engine.ComponentsOf(go).Where(c => !(c is Transform)).Select(c => Engine.Describe(c) + (c is OTContainer atlas ? " (" + atlas.frameCount + " frames)" : "")));
				// The scale is shown only when it differs from 1,1,1.
				string scale = go.transform.localScale == new Vector3(1, 1, 1) ? "" : " scaled " + go.transform.localScale;
				m_Out.WriteLine("  " + go.name + (go.active ? "" : " (inactive)") + " at " + go.transform.position + scale + (scripts.Length > 0 ? ": " + scripts : ""));
			}
		}
	}

	// One thing on screen, with its centre in touch coordinates (y from the bottom).
	public class Shown
	{
		public string Kind, Text;
		public float X, Y, Width, Height;

		public override string ToString()
		{
			// The "0" format rounds each value to a whole number.
			return Kind + " \"" + Text + "\" at " + X.ToString("0") + "," + Y.ToString("0") + " (" + Width.ToString("0") + "x" + Height.ToString("0") + ")";
		}

		public static List<Shown> All()
		{
			List<Shown> all = new List<Shown>();
			// GUI rects measure y from the top, so Y is flipped. With h 640, a rect at y 100 with
			// height 40 has its centre 120 from the top, giving Y 520.
			int h = UnityEngine.Screen.height, w = UnityEngine.Screen.width;
			foreach (GUI.Record r in Engine.Drawn)
				all.Add(new Shown { Kind = r.Kind, Text = r.Text, X = r.Position.x + r.Position.width / 2, Y = h - (r.Position.y + r.Position.height / 2), Width = r.Position.width, Height = r.Position.height });
			foreach (GameObject go in Engine.Objects)
			{
				// The component list is copied with ToArray before it is walked.
				if (!go.active) continue;
				foreach (Component c in Engine.ComponentsOf(go).ToArray())
				{
					Vector3 p = go.transform.position;
					if (c is GUITexture t && t.enabled && (object)t.texture != null)
					{
						Rect r = t.pixelInset;
						// The position is a fraction of the screen plus the pixel inset. With w
						// 960, p.x 0.5 and an inset at x -50 of width 100, X is 480.
						all.Add(new Shown { Kind = "GUITexture", Text = t.texture.name, X = p.x * w + r.x + r.width / 2, Y = p.y * h + r.y + r.height / 2, Width = r.width, Height = r.height });
					}
					else if (c is GUIText g && g.enabled)
						all.Add(new Shown { Kind = "GUIText", Text = g.text, X = p.x * w + g.pixelOffset.x, Y = p.y * h + g.pixelOffset.y });
					else if ((c is TextMesh || c is ObjectTouchListener) && Camera.main != null)
					{
						// World-space text, and what listens for touches, where the camera shows them
						Vector3 s = Camera.main.WorldToScreenPoint(p);
						// Only points that fall inside the screen are listed. TextMesh and
						// touch-listener entries get no width or height.
						if (s.x >= 0 && s.x < w && s.y >= 0 && s.y < h)
							all.Add(new Shown { Kind = c is TextMesh ? "TextMesh" : "Touchable", Text = c is TextMesh t3 ? t3.text : go.name, X = s.x, Y = s.y });
					}
				}
			}
			return all;
		}
	}
}
