// Stand-in for the Orthello 2D plug-in (OT, OTObjectType, OTSprite, OTAnimatingSprite, OTContainer,
// OTSpriteAtlasCocos2D, OTAtlasData, OTAnimation, OTView): only the members the game calls. Nothing is
// drawn: a sprite keeps what is set on it, an atlas reads its Cocos2D plist data, an animating sprite
// steps through its animation's frames over time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Sprites here are plain GameObjects that keep their state in fields and in the transform. An
/// atlas parses its plist into named frame sizes in Start, and again in Update whenever reloadData
/// is set. A sprite given a container and frame index scales itself to that frame until a size is
/// set directly. An animating sprite multiplies elapsed time by fps to get an index across its
/// animation's framesets. Each Update it passes that container and frame to the sprite, wrapping
/// when looping and otherwise stopping on the last frame.
/// </summary>
public static class OTObjectType
{
	public const string Sprite = "Sprite";
	public const string AnimatingSprite = "AnimatingSprite";
}

public static class OT
{
	static int s_Created;

	public static bool isValid { get { return true; } }

	public static OTView view { get { return UnityEngine.Object.FindObjectOfType(typeof(OTView)) as OTView; } }

	public static void RuntimeCreationMode() { }

	public static GameObject CreateObject(string objectType)
	{
		GameObject go = new GameObject(objectType + " " + (++s_Created));
		if (objectType == OTObjectType.AnimatingSprite) go.AddComponent<OTAnimatingSprite>();
		else go.AddComponent<OTSprite>();
		return go;
	}

	public static OTContainer ContainerByName(string name) { return ByName(typeof(OTContainer), name) as OTContainer; }

	public static OTAnimation AnimationByName(string name) { return ByName(typeof(OTAnimation), name) as OTAnimation; }

	static UnityEngine.Object ByName(Type type, string name)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(type))
			if (o.name == name) return o;
		return null;
	}
}

public class OTAtlasData
{
	public string name;
	public Vector2 size;
}

public class OTContainer : MonoBehaviour
{
	public struct Frame
	{
		public Vector2 size;
	}

	public Texture texture;

	public virtual int frameCount { get { return 0; } }
	public virtual Frame GetFrame(int index) { return new Frame(); }
	public Texture GetTexture() { return texture; }
}

// A sprite atlas with its frames in a Cocos2D plist: frames/NAME/frame = {{x,y},{w,h}}.
public class OTSpriteAtlasCocos2D : OTContainer
{
	public TextAsset atlasDataFile;
	public bool reloadData;
	public OTAtlasData[] atlasData = new OTAtlasData[0];

	void Start() { Read(); }

	void Update() { if (reloadData) Read(); }

	void Read()
	{
		reloadData = false;
		if (atlasDataFile == null) return;
		List<OTAtlasData> frames = new List<OTAtlasData>();
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(atlasDataFile.text);
		XmlNode root = doc.SelectSingleNode("/plist/dict");
		XmlNode list = Value(root, "frames");
		for (XmlNode key = list == null ? null : list.FirstChild; key != null; key = key.NextSibling)
		{
			if (key.Name != "key") continue;
			XmlNode frame = Value(key.NextSibling, "frame");
			float[] n = Numbers(frame == null ? "" : frame.InnerText);
			if (n.Length < 4) continue;
			frames.Add(new OTAtlasData { name = key.InnerText, size = new Vector2(n[2], n[3]) });
		}
		atlasData = frames.ToArray();
	}

	static XmlNode Value(XmlNode dict, string key)
	{
		for (XmlNode n = dict == null ? null : dict.FirstChild; n != null; n = n.NextSibling)
			if (n.Name == "key" && n.InnerText == key) return n.NextSibling;
		return null;
	}

	static float[] Numbers(string s)
	{
		List<float> numbers = new List<float>();
		foreach (string part in s.Split(new[] { '{', '}', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			numbers.Add(float.Parse(part, CultureInfo.InvariantCulture));
		return numbers.ToArray();
	}

	public override int frameCount { get { return atlasData.Length; } }

	public override Frame GetFrame(int index) { return new Frame { size = atlasData[index].size }; }
}

public class OTSprite : MonoBehaviour
{
	bool m_Collidable, m_Sized;
	int m_FrameIndex;
	OTContainer m_Container;
	public bool visible = true;
	public bool flipHorizontal;
	public Color tintColor = Color.white;
	public float alpha = 1f;
	public string materialReference = "transparent";
	public Vector2 pivotPoint;
	public float collisionSize = 1f;
	public float collisionDepth;
	public Texture image;
	public bool meshDirty;
	Material m_Material;

	public Material material
	{
		get { return m_Material ?? (m_Material = new Material(Shader.Find(materialReference))); }
		set { m_Material = value; }
	}

	// Until a size is given, a sprite takes the size of its container's frame.
	public int frameIndex
	{
		get { return m_FrameIndex; }
		set { m_FrameIndex = value; FitFrame(); }
	}

	public OTContainer spriteContainer
	{
		get { return m_Container; }
		set { m_Container = value; FitFrame(); }
	}

	void FitFrame()
	{
		if (!m_Sized && m_Container != null && m_FrameIndex >= 0 && m_FrameIndex < m_Container.frameCount)
			transform.localScale = new Vector3(m_Container.GetFrame(m_FrameIndex).size.x, m_Container.GetFrame(m_FrameIndex).size.y, 1);
	}

	// Orthello places a sprite in world x/y; its depth is z, its size the transform's scale.
	public Vector2 position
	{
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}

	public int depth
	{
		get { return (int)transform.position.z; }
		set { Vector3 p = transform.position; transform.position = new Vector3(p.x, p.y, value); }
	}

	public Vector2 size
	{
		get { return transform.localScale; }
		set { m_Sized = true; transform.localScale = new Vector3(value.x, value.y, 1); }
	}

	public float rotation
	{
		get { return transform.localEulerAngles.z; }
		set { transform.localEulerAngles = new Vector3(0, 0, value); }
	}

	// A collidable sprite carries a box collider of its size.
	public bool collidable
	{
		get { return m_Collidable; }
		set
		{
			m_Collidable = value;
			BoxCollider box = GetComponent<BoxCollider>();
			if (value && box == null) box = gameObject.AddComponent<BoxCollider>();
			if (box != null) box.enabled = value;
		}
	}
}

[Serializable]
public class OTAnimationFrameset
{
	public string name;
	public OTContainer container;
	public int startFrame;
	public int endFrame;
}

// Frames played in order: each frameset's range of its container's frames.
public class OTAnimation : MonoBehaviour
{
	public float fps = 30f;
	public OTAnimationFrameset[] framesets = new OTAnimationFrameset[0];

	internal int FrameCount
	{
		get
		{
			int n = 0;
			foreach (OTAnimationFrameset f in framesets) n += Math.Abs(f.endFrame - f.startFrame) + 1;
			return n;
		}
	}

	internal void FrameAt(int index, out OTContainer container, out int frame)
	{
		container = null; frame = 0;
		foreach (OTAnimationFrameset f in framesets)
		{
			int count = Math.Abs(f.endFrame - f.startFrame) + 1;
			if (index < count)
			{
				container = f.container;
				frame = f.startFrame + (f.endFrame >= f.startFrame ? index : -index);
				return;
			}
			index -= count;
		}
	}
}

public class OTAnimatingSprite : OTSprite
{
	public OTAnimation animation;
	public bool looping = true;
	public bool playOnStart = true;
	float m_Time;
	bool m_Playing;

	public bool isPlaying { get { return m_Playing; } }

	public void Play()
	{
		m_Time = 0;
		m_Playing = animation != null;
		ShowFrame(0);
	}

	public void Stop() { m_Playing = false; }

	void Start() { if (playOnStart && !m_Playing) Play(); }

	void Update()
	{
		if (!m_Playing || animation == null) return;
		int count = animation.FrameCount;
		m_Time += Time.deltaTime;
		int index = (int)(m_Time * animation.fps);
		if (index >= count)
		{
			if (!looping) { ShowFrame(count - 1); m_Playing = false; return; }
			index %= Math.Max(count, 1);
		}
		ShowFrame(index);
	}

	void ShowFrame(int index)
	{
		if (animation == null || animation.FrameCount == 0) return;
		animation.FrameAt(index, out OTContainer container, out int frame);
		if (container != null) spriteContainer = container;
		frameIndex = frame;
	}
}

// The view: Orthello's camera; its position is the camera's.
public class OTView : MonoBehaviour
{
	public Vector2 position
	{
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}
}
