// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs, Debug,
// coroutine yield instructions and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub, unlike Unity, where fixedDeltaTime can be
		/// assigned to change the physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position, m_Delta;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_Delta; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode { Escape, P, Q, Return }

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_Mouse;
		static bool s_Held, s_Down, s_Up;
		static KeyCode[] s_Keys = new KeyCode[0];

		internal static void Set(Touch[] touches, Vector3 mouse, bool held, bool down, bool up, KeyCode[] keys)
		{
			s_Touches = touches; s_Mouse = mouse; s_Held = held; s_Down = down; s_Up = up; s_Keys = keys;
		}

		internal static bool MouseUp { get { return s_Up; } }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 is ever reported as held in this stub, unlike Unity, which also reports
		/// the right and middle buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetKey(KeyCode key) { return Array.IndexOf(s_Keys, key) >= 0; }
		/// <summary>
		/// This stub returns true on every frame the key is held, unlike Unity, where GetKeyDown is
		/// true only in the frame the key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
		public static bool anyKeyDown { get { return s_Keys.Length > 0 || s_Down; } }
	}

	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		/// <summary>
		/// Always LandscapeLeft with no setter in this stub, unlike Unity, where Screen.orientation
		/// follows the device and can be assigned.
		/// </summary>
		public static ScreenOrientation orientation { get { return ScreenOrientation.LandscapeLeft; } }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		/// <summary>
		/// Always reports LinuxPlayer in this stub, whatever the host runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// The level changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }

		// A level that is not in the build gives no operation.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			if (Engine.HasScene == null || !Engine.HasScene(levelName))
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation { m_Frame = Engine.s_Frame };
			Engine.s_PendingAsync = op;
			Engine.s_PendingAsyncLevel = levelName;
			return op;
		}

		public static void Quit() { Engine.QuitRequested = true; }
	}

	// Kept in memory; Save() writes them to the host's file, which the next start reads back.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		internal static void Load()
		{
			s_Values.Clear();
			if (Engine.PrefsFile == null || !File.Exists(Engine.PrefsFile)) return;
			foreach (string line in File.ReadAllLines(Engine.PrefsFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string value = parts[2].Replace("\\n", "\n").Replace("\\t", "\t");
				if (parts[1] == "int") s_Values[parts[0]] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[1] == "float") s_Values[parts[0]] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_Values[parts[0]] = value;
			}
		}

		public static void Save()
		{
			if (Engine.PrefsFile == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture).Replace("\t", "\\t").Replace("\n", "\\n");
				lines.Add(pair.Key + "\t" + kind + "\t" + value);
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Engine.PrefsFile, lines);
		}

		internal static IEnumerable<KeyValuePair<string, object>> All { get { return s_Values; } }

		public static void DeleteAll() { s_Values.Clear(); }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { Engine.Output.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { Engine.Output.WriteLine("[Error] " + message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal object m_Wait;
		internal bool m_Done, m_YieldedAtEnd;
		internal int m_YieldFrame;
		internal float m_ResumeAt;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_Frame;
		public bool isDone { get; internal set; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	// Editor-only drawing: nothing to do in a player.
	public static class Gizmos
	{
		public static void DrawGUITexture(Rect screenRect, Texture texture) { }
	}
}
