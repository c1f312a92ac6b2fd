// Stand-in for Unity's immediate-mode GUI, GUI elements, textures, fonts, materials, text meshes and cameras.
// Nothing is drawn: what a frame would show is recorded for the host to print and to tap.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D.Apply does nothing here, while Unity's Apply uploads the changed pixels to the
	/// GPU.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }
	public enum TextAlignment { Left, Center }
	public enum ScaleMode { ScaleAndCrop }

	public static class GUI
	{
		// One thing drawn in OnGUI; the rect is in GUI space (y counts from the top of the screen).
		public sealed class Record
		{
			public string Kind, Text;
			public Rect Position;
		}

		internal static List<Record> s_Records = new List<Record>();
		internal static List<Record> s_Current = new List<Record>();
		static Vector2? s_Click, s_Press;
		internal static Vector2? s_Down;
		internal static Stack<GUILayout.Area> s_Areas = new Stack<GUILayout.Area>();

		public static int depth { get; set; }
		public static GUISkin skin { get; set; }

		internal static void BeginFrame()
		{
			s_Current.Clear();
			s_Areas.Clear();
			s_Click = null; s_Press = null;
			foreach (Touch t in Input.touches)
			{
				Vector2 p = new Vector2(t.position.x, Screen.height - t.position.y);
				if (t.phase == TouchPhase.Began) s_Down = p;
				if (t.phase == TouchPhase.Ended) s_Click = p; else s_Press = p;
			}
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (Input.GetMouseButtonDown(0)) s_Down = mouse;
			if (Input.MouseUp) s_Click = mouse;
			else if (Input.GetMouseButton(0)) s_Press = mouse;
		}

		internal static void EndFrame()
		{
			s_Records.Clear();
			s_Records.AddRange(s_Current);
		}

		internal static Rect Place(Rect r)
		{
			if (s_Areas.Count == 0) return r;
			GUILayout.Area a = s_Areas.Peek();
			return new Rect(r.x + a.Rect.x, r.y + a.Rect.y, r.width, r.height);
		}

		internal static Rect Add(string kind, Rect position, string text)
		{
			Rect r = Place(position);
			s_Current.Add(new Record { Kind = kind, Text = text ?? "", Position = r });
			return r;
		}

		// As in Unity, a button is clicked when the press both went down and came up inside it.
		internal static bool Clicked(Rect r)
		{
			if (s_Click == null || !r.Contains(s_Click.Value) || s_Down == null || !r.Contains(s_Down.Value)) return false;
			s_Click = null;
			return true;
		}

		static string Name(Texture t) { return (object)t == null ? "" : t.name; }

		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Add("Button", position, text)); }
		public static bool Button(Rect position, string text) { return Clicked(Add("Button", position, text)); }
		public static void DrawTexture(Rect position, Texture image) { Add("Texture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Add("Texture", position, Name(image)); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, text); }
		public static void Label(Rect position, string text) { Add("Label", position, text); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Add("Texture", position, Name(image)); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect r = Add("Slider", position, "");
			if (s_Press != null && r.Contains(s_Press.Value) && r.width > 0)
				value = leftValue + Mathf.Lerp(0, 1, (s_Press.Value.x - r.x) / r.width) * (rightValue - leftValue);
			s_Current[s_Current.Count - 1].Text = value.ToString("0.##");
			return value;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			Rect r = Add("Scrollbar", position, "");
			if (s_Press != null && r.Contains(s_Press.Value) && r.height > 0)
				value = topValue + Mathf.Lerp(0, 1, (s_Press.Value.y - r.y) / r.height) * (bottomValue - topValue);
			s_Current[s_Current.Count - 1].Text = value.ToString("0.##");
			return value;
		}
	}

	public sealed class GUILayoutOption
	{
		internal float m_MaxWidth = -1, m_MaxHeight = -1;
	}

	// Automatic layout: controls stack from the top of the current area.
	public static class GUILayout
	{
		internal sealed class Area { internal Rect Rect; internal float Cursor; }

		static Area Current()
		{
			if (GUI.s_Areas.Count == 0) GUI.s_Areas.Push(new Area { Rect = new Rect(0, 0, Screen.width, Screen.height) });
			return GUI.s_Areas.Peek();
		}

		/// <summary>
		/// Every layout control gets the full width of its area, a fixed height and a 4 pixel gap
		/// below it. Unity sizes layout controls from their style and content instead, so rects
		/// placed here can differ from Unity's.
		/// </summary>
		static Rect Next(float height, GUILayoutOption[] options)
		{
			Area a = Current();
			float width = a.Rect.width;
			foreach (GUILayoutOption o in options)
			{
				if (o.m_MaxWidth >= 0) width = Math.Min(width, o.m_MaxWidth);
				if (o.m_MaxHeight >= 0) height = Math.Min(height, o.m_MaxHeight);
			}
			Rect r = new Rect(0, a.Cursor, width, height);
			a.Cursor += height + 4;
			return r;
		}

		public static void BeginArea(Rect screenRect) { GUI.s_Areas.Push(new Area { Rect = GUI.Place(screenRect) }); }
		public static void EndArea() { if (GUI.s_Areas.Count > 0) GUI.s_Areas.Pop(); }
		public static void Space(float pixels) { Current().Cursor += pixels; }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption { m_MaxWidth = maxWidth }; }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption { m_MaxHeight = maxHeight }; }

		public static void Box(Texture image, params GUILayoutOption[] options)
		{
			GUI.Add("Box", Next((object)image == null ? 40 : image.height, options), (object)image == null ? "" : image.name);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Clicked(GUI.Add("Button", Next(style != null && style.fixedHeight > 0 ? style.fixedHeight : 40, options), text));
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
		public GUIStyleState hover { get; } = new GUIStyleState();
		public GUIStyleState active { get; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public Vector2 contentOffset { get; set; }
		public float fixedHeight { get; set; }
		public float fixedWidth { get; set; }
		public Font font { get; set; }
		public bool stretchHeight { get; set; }
		public bool wordWrap { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle horizontalScrollbarThumb { get; } = new GUIStyle();
		public GUIStyle horizontalSliderThumb { get; } = new GUIStyle();
		public GUIStyle verticalScrollbarThumb { get; } = new GUIStyle();
	}

	public class GUIElement : Behaviour { }

	// Placed in screen space: transform.position in viewport units plus the pixel inset (y from the bottom).
	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
	}

	public sealed class GUIText : GUIElement
	{
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public Font font { get; set; }
		public Vector2 pixelOffset { get; set; }
		public string text { get; set; } = "";
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width; m_Height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public void Apply() { }

		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
		/// repeats them according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return new Color();
			x = Math.Min(Math.Max(x, 0), m_Width - 1); y = Math.Min(Math.Max(y, 0), m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
		}
	}

	public sealed class Font : Object
	{
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material(Shader.Find("GUI/Text Shader")) { name = name }); } }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// A new shader is returned for any name, including a name no shader has. Unity's
		/// Shader.Find returns null when it finds no shader by that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; private set; }

		/// <summary>
		/// Only _MainTex is kept, and any other property name is ignored. Unity stores a texture
		/// under whatever property name is given.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class ParticleRenderer : Renderer { }

	public sealed class TextMesh : Component
	{
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public Font font { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public string text { get; set; } = "";
	}

	// An orthographic camera at one world unit a pixel, centred on its position.
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.LiveComponents(typeof(Camera)))
					if (c.gameObject.tag == "MainCamera") return (Camera)c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(position.x - p.x + Screen.width / 2f, position.y - p.y + Screen.height / 2f, position.z - p.z);
		}
	}
}
