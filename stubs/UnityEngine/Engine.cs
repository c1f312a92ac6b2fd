// Stand-in for the Unity player's engine loop: the live scene, the script lifecycle, coroutines,
// destruction at the end of the frame, level loading and trigger overlaps. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.Hosting
{
	public static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		static List<Object> s_DestroyQueue = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool s_BuildingTemplate;
		internal static int s_Frame;
		internal static float s_Time;
		internal static string s_PendingLevel;
		internal static AsyncOperation s_PendingAsync;
		internal static string s_PendingAsyncLevel;

		// Set by the host.
		public static TextWriter Output = Console.Out;
		public static Func<string, bool> SceneBuilder, HasScene;
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		public static string PrefsFile;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; internal set; }

		// Everything back to a fresh player: no objects, time 0, no input, prefs reloaded from PrefsFile.
		public static void Reset(int seed)
		{
			foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
			s_Objects.Clear(); s_Scripts.Clear(); s_DestroyQueue.Clear(); Physics.s_Touching.Clear();
			s_Frame = 0; s_Time = 0; s_PendingLevel = null; s_PendingAsync = null; s_PendingAsyncLevel = null;
			QuitRequested = false;
			Time.timeScale = 1; Time.deltaTime = 0;
			Application.s_LoadedLevelName = "";
			Physics.s_Ignored.Clear();
			Input.Set(new Touch[0], new Vector3(), false, false, false, new KeyCode[0]);
			// This stub fixes the screen at 960 by 640 until SetScreen changes it, whereas Unity's
			// Screen size follows the actual display or window.
			Screen.width = 960; Screen.height = 640;
			GUI.s_Records.Clear(); GUI.s_Current.Clear(); GUI.s_Down = null;
			Resources.s_Cache.Clear();
			UnityEngine.Random.s_Random = new System.Random(seed);
			PlayerPrefs.Load();
		}

		// A prefab: an object kept out of the scene, for the scene's inspector values to hand to Instantiate.
		public static GameObject Template(string name)
		{
			s_BuildingTemplate = true;
			try { return new GameObject(name); }
			finally { s_BuildingTemplate = false; }
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static Touch MakeTouch(int fingerId, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			return new Touch { m_FingerId = fingerId, m_Position = position, m_Delta = delta, m_Phase = phase };
		}

		// Input for the next frame: touches, the mouse (position, held, went down, went up) and the keys held.
		public static void SetInput(Touch[] touches, Vector3 mouse, bool held, bool down, bool up, KeyCode[] keys)
		{
			Input.Set(touches, mouse, held, down, up, keys);
		}

		public static IEnumerable<KeyValuePair<string, object>> Prefs { get { return PlayerPrefs.All; } }

		// A component as the host's scene listing shows it.
		public static string Describe(Component c)
		{
			string state = "";
			if (c is ParticleEmitter p) state = " (emitted " + p.m_Emitted + ")";
			else if (c is AudioSource a) state = " (" + (a.isPlaying ? "playing " + a.clip.name : "stopped") + (a.m_LastOneShot != null ? ", last sound " + a.m_LastOneShot : "") + ")";
			else if (c is Behaviour b && !b.enabled) state = " (disabled)";
			else if (c is Collider col && !col.enabled) state = " (disabled)";
			return c.GetType().Name + state;
		}

		public static string LoadedLevel { get { return Application.loadedLevelName; } }
		public static IList<GUI.Record> Drawn { get { return GUI.s_Records; } }

		public static IEnumerable<GameObject> Objects
		{
			get { foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go; }
		}

		public static IEnumerable<Component> ComponentsOf(GameObject go) { return go.m_Components.ToArray(); }

		// Loads a scene now, as the player does for its first scene.
		public static bool LoadScene(string name)
		{
			if (SceneBuilder == null || !SceneBuilder(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			return true;
		}

		// Clears the scene and sets the level name; the host's SceneBuilder calls it before building.
		public static void BeginScene(string name)
		{
			foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
			s_Objects.Clear(); s_Scripts.Clear(); s_DestroyQueue.Clear(); Physics.s_Touching.Clear();
			Application.s_LoadedLevelName = name;
		}

		// One frame of the player.
		public static void Step(float dt)
		{
			s_Frame++;
			Time.deltaTime = dt * Time.timeScale;
			s_Time += Time.deltaTime;
			RunStarts();
			Physics.Step();
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
				if (mb.m_Started && Runs(mb)) Send(mb, "Update");
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
				if (mb.m_Started && Runs(mb)) Send(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
				if (mb.m_Started && Runs(mb)) Send(mb, "OnGUI");
			GUI.EndFrame();
			ResumeCoroutines(true);
			foreach (Object o in s_DestroyQueue.ToArray()) DestroyNow(o);
			s_DestroyQueue.Clear();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadScene(level);
			}
			else if (s_PendingAsync != null && s_PendingAsync.m_Frame < s_Frame)
			{
				AsyncOperation op = s_PendingAsync;
				s_PendingAsync = null;
				op.isDone = LoadScene(s_PendingAsyncLevel);
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.gameObject.m_ActiveSelf && mb.enabled; }

		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour mb in s_Scripts.ToArray())
				{
					if (mb.m_Started || !Runs(mb)) continue;
					mb.m_Started = true;
					again = true;
					object result = Send(mb, "Start");
					if (result is IEnumerator routine) StartCoroutine(mb, routine, "Start");
				}
			}
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				s_Scripts.Add(mb);
				// Added sends Awake without checking whether the object is active. Unity instead
				// holds Awake back until an inactive object is first activated.
				Send(mb, "Awake");
			}
		}

		internal static IEnumerable<Component> LiveComponents(Type type)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.m_ActiveSelf) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// A message is found by name on the runtime type, private ones too; the most derived declaration wins.
		internal static MethodInfo FindMessage(Type type, string name, int args)
		{
			if (s_Messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
				if (found != null) break;
			}
			s_Messages[(type, name)] = found;
			return found;
		}

		internal static object Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			string at = "";
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(e, false);
			if (trace.FrameCount > 0 && trace.GetFrame(0).GetMethod() is MethodBase where)
				at = " (at " + where.DeclaringType?.Name + "." + where.Name + ")";
			Output.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + at);
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.m_Destroyed && mb.gameObject.m_InScene) Send(mb, "OnDestroy");
				mb.m_Coroutines.Clear();
				s_Scripts.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
			owner.m_Coroutines.Add(c);
			Advance(c, false);
			return c;
		}

		static void Advance(Coroutine c, bool endOfFrame)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || c.m_Done)
			{
				c.m_Done = true;
				c.m_Owner.m_Coroutines.Remove(c);
				return;
			}
			c.m_Wait = c.m_Routine.Current;
			c.m_YieldFrame = s_Frame;
			c.m_YieldedAtEnd = endOfFrame;
			if (c.m_Wait is WaitForSeconds w) c.m_ResumeAt = s_Time + w.m_Seconds;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
			{
				foreach (Coroutine c in mb.m_Coroutines.ToArray())
				{
					if (c.m_Done || mb.m_Destroyed) continue;
					bool ready;
					switch (c.m_Wait)
					{
						case WaitForEndOfFrame _: ready = endOfFrame && !(c.m_YieldFrame == s_Frame && c.m_YieldedAtEnd); break;
						case WaitForSeconds _: ready = !endOfFrame && s_Time >= c.m_ResumeAt; break;
						case Coroutine inner: ready = !endOfFrame && inner.m_Done; break;
						case AsyncOperation op: ready = !endOfFrame && op.isDone; break;
						case WWW www: ready = !endOfFrame && www.WaitDone(); break;
						default: ready = !endOfFrame && c.m_YieldFrame < s_Frame; break;
					}
					if (ready) Advance(c, endOfFrame);
				}
			}
		}

		// Instantiate: a copy of the object, its components (their fields copied, references to the
		// original's own objects pointed at the copy's) and its children.
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(original, map, parent == null);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (parent != null) clone.transform.parent = parent;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Value is Component c && clone.m_InScene) Added(c);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Dictionary<object, object> map, bool root)
		{
			GameObject clone = new GameObject(root ? original.name + "(Clone)" : original.name);
			clone.tag = original.tag; clone.layer = original.layer; clone.m_ActiveSelf = original.m_ActiveSelf;
			clone.transform.m_LocalPosition = original.transform.m_LocalPosition;
			clone.transform.m_LocalScale = original.transform.m_LocalScale;
			clone.transform.m_LocalEuler = original.transform.m_LocalEuler;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = clone;
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.m_Children)
			{
				GameObject childClone = CloneTree(child.gameObject, map, false);
				childClone.transform.m_Parent = clone.transform;
				clone.transform.m_Children.Add(childClone.transform);
			}
			return clone;
		}

		// What Unity's serializer keeps: every field of the engine's own components; of a script, the
		// public and [SerializeField] fields of serializable types. The rest starts as a new script's does.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly != typeof(Engine).Assembly && !Serializer.Serialized(f)) continue;
					object v = f.GetValue(src);
					if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
					f.SetValue(dst, v);
				}
		}
	}

	// What Unity's serializer leaves in a new script's public (or [SerializeField]) fields.
	static class Serializer
	{
		internal static void SetDefaults(object target) { SetDefaults(target, 0); }

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) return false;
			// Array and List element types are not checked further here. So a multidimensional
			// array, an array of arrays, a list of lists, or a field of a class without
			// [Serializable] counts as kept. Unity's serializer leaves all of these out.
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>);
			return !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void SetDefaults(object target, int depth)
		{
			// Nested serializable classes stop being filled after three levels here, whereas
			// Unity's serializer goes down to a depth of ten.
			if (depth > 3) return;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					if (f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft == typeof(GUIStyle)) value = new GUIStyle();
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && (ft.Attributes & TypeAttributes.Serializable) != 0 && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && ft.Assembly != typeof(object).Assembly)
					{
						value = Activator.CreateInstance(ft);
						SetDefaults(value, depth + 1);
					}
					if (value != null) f.SetValue(target, value);
				}
		}
	}
}
