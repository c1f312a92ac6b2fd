/*
 * Plays a keyframed sprite animation described by an XML text asset. At Start the XML is parsed
 * into a tree of JAnimationChild nodes, each holding keyframes tagged with a frame number, plus a
 * list of texture records that map sprite indices to texture names. One sprite is then created per
 * node, all parented to this object. Each Update first poses every sprite from the keyframe
 * matching m_CurrentFrame, then advances the frame counter at 16 frames per second between
 * startFrame and endFrame, forward or backward. Texture names become atlas frames through the
 * overridable FrameFromName, and facing left mirrors positions, pivots and rotations.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// One node of the sprite tree. Child elements at the same tree position in different XML frames
/// merge into one node, so its sprite persists and only its keyframes differ.
/// </summary>
[System.Serializable]
public class JAnimationChild
{
	public OTSprite Sprite;
	/// <summary>
	/// Path key built by ReadChild from the ancestors' keys, the sibling position and the reader
	/// depth. FindChild matches on it to merge nodes across frames.
	/// </summary>
	public string UniqueName = string.Empty;
	/// <summary>
	/// UpdateChild uses the first keyframe whose _frameNum equals the current frame, and hides the
	/// sprite if none matches.
	/// </summary>
	public List<JAnimationFrame> m_Frames = new List<JAnimationFrame>();
	public List<JAnimationChild> m_Children = new List<JAnimationChild>();
}
[System.Serializable]
public class JAnimationFrame
{
	/// <summary>
	/// Matched against JTextureData.Index to find the texture name.
	/// </summary>
	public int _spriteIndex;
	public int _frameNum;
	public float _x;
	public float _y;
	public float _sx = 1;
	public float _sy = 1;
	/// <summary>
	/// UpdateChildTransform subtracts 0.5 from the anchor to get the pivot, so 0.5 centres the
	/// sprite and the parsed default ay of 1 gives a pivot y of 0.5.
	/// </summary>
	public float _ax;
	public float _ay;
	/// <summary>
	/// Stored negated from the XML value, and negated again when facing left.
	/// </summary>
	public float _r;
	public float _alpha = 1;
	/// <summary>
	/// Sibling position within the parent, used as negative z, so later siblings get a smaller z.
	/// </summary>
	public float _depth;
}

public class JAnimation : MonoBehaviour
{
#region member variables
	/// <summary>
	/// Texture record from a "tex" element. ReadXMLFile keeps it only if both its index and name
	/// were read.
	/// </summary>
	[System.Serializable]
	public class JTextureData 
	{
		public int Index = -1;
		public string TextureName = string.Empty;
	}

	/// <summary>
	/// 16 frames per second gives ani_FrameRate of 0.0625 seconds per frame.
	/// </summary>
	private const float FRAME_RATE = 16.0f;

	public TextAsset m_AnimationXML;

	/// <summary>
	/// With the default bounds of 28 to 36 playing forward, the counter starts here at 1, counts up
	/// to 36, then wraps to 28 when Looping.
	/// </summary>
	public int m_NextFrame = 1;
	public int m_CurrentFrame;

	protected float ani_FrameRate = 1 / FRAME_RATE;
	/// <summary>
	/// Multiplies keyframe positions and sprite sizes.
	/// </summary>
	protected float m_Scale = 1.0f;

	public OTSpriteAtlasCocos2D m_Container;
	private int childrenCreated = 0;
	private Material m_ContainerMat;

	private int startFrame = 28;
	private int endFrame = 36;
	private float ani_Time = 0;

	/// <summary>
	/// Added to every keyframe position before the left-facing mirror is applied.
	/// </summary>
	public Vector2 Offset = new Vector2();

	public bool Looping	= true;

	private bool m_PlayingBackward = false;
	private bool m_FacingLeft = false;

	public List<JTextureData> m_TextureData = new List<JTextureData>();
	private Dictionary<string, int> m_FrameIndices = new Dictionary<string, int>();

	public int Width = 960;
	public int Height = 640;

	public List<JAnimationChild> m_Children = new List<JAnimationChild>();

	private int m_DirtyChecks = 10;

#endregion

#region start/update methods
	// Use this for initialization
	protected virtual void Start ()
	{
		// The order matters: sprites need the parsed tree, and GetFrameIndices needs the texture
		// list.
		ReadXMLFile();
		CreateSprites();
		m_ContainerMat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		m_ContainerMat.SetTexture("_MainTex", m_Container.texture);
		GetFrameIndices();
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		// Posing runs before the counter advances, so sprites show the frame chosen on an earlier
		// tick.
		UpdateChildren();
		ani_Time += Time.deltaTime;
		if (ani_Time >= ani_FrameRate)
		{
			// The timer is reset to zero rather than reduced by the interval, so extra time is
			// dropped and at most one frame advances per Update.
			ani_Time = 0.0f;
			m_CurrentFrame = m_NextFrame;

			if(!m_PlayingBackward)
			{
				// Forward play: once the next frame reaches endFrame it wraps to startFrame when
				// Looping, and otherwise stays at endFrame.
				if (m_NextFrame >= endFrame)
				{
					if (Looping)
					{
						m_NextFrame = startFrame;
					}
				}
				else
				{
					m_NextFrame++;
				}
			}
			else
			{
				// Backward play counts down and wraps once endFrame is reached. For example,
				// bounds of 36 to 28 show 36, 35 … 28, then 36 again.
				if (m_NextFrame <= endFrame)
				{
					if (Looping)
					{
						m_NextFrame = startFrame;
					}
				}
				else
				{
					m_NextFrame--;
				}
			}
		}
		if (m_DirtyChecks > 0)
		{
			m_DirtyChecks --;
		}
	}
#endregion

#region


	protected void FaceLeft()
	{
		m_FacingLeft = true;
		foreach(JAnimationChild child in m_Children)
		{
			FlipChild (child, true);
		}
	}

	/// <summary>
	/// Recursively applies the horizontal flip to a node and every descendant.
	/// </summary>
	private void FlipChild(JAnimationChild child, bool flag)
	{
		child.Sprite.meshDirty = true;
		child.Sprite.flipHorizontal = flag;
		child.Sprite.meshDirty = true;
		foreach(JAnimationChild childChild in child.m_Children)
		{
			FlipChild (childChild, flag);
		}
	}
	
	protected void FaceRight()
	{
		m_FacingLeft = false;
		foreach(JAnimationChild child in m_Children)
		{
			FlipChild (child, false);
		}
	}

	public bool IsFacingLeft()
	{
		return m_FacingLeft;
	}
	
	
	protected void SetFrameBounds(int start, int end)
	{
		SetFrameBounds(start, end, true);
	}

	/// <summary>
	/// A start above end selects backward play. If immediate is false, the counter keeps its
	/// current value and wraps to start only after reaching end.
	/// </summary>
	protected void SetFrameBounds(int start, int end, bool immediate)
	{
		if (start > end)
		{
			m_PlayingBackward = true;
		}
		else
		{
			m_PlayingBackward = false;
		}
		startFrame = start;
		endFrame = end;
		if (immediate)
		{
			m_CurrentFrame = start;
			m_NextFrame = start;
		}
	}
	
#endregion
	
#region protected methods
	private void UpdateChildren()
	{
		foreach(JAnimationChild child in m_Children)
		{
			UpdateChild(child);
		}
	}

	/// <summary>
	/// nextFrame is never assigned here, so it reaches UpdateChildTransform as null. A parent is
	/// posed before its children.
	/// </summary>
	private void UpdateChild(JAnimationChild child)
	{
		JAnimationFrame currentFrame = null;
		JAnimationFrame nextFrame = null;
		int spriteIndex = -1;
		foreach(JAnimationFrame frame in child.m_Frames)
		{
			if(frame._frameNum == m_CurrentFrame)
			{
				spriteIndex = frame._spriteIndex;
				currentFrame = frame;
				break;
			}
		}
		UpdateChildTransform(child, currentFrame, nextFrame, spriteIndex);
		foreach(JAnimationChild children in child.m_Children)
		{
			UpdateChild(children);
		}
	}

	private void UpdateChildTransform(JAnimationChild child, JAnimationFrame currentFrame, JAnimationFrame nextFrame, int spriteIndex)
	{
		// A node with no keyframe for this frame is hidden rather than left at its last pose.
		if (currentFrame == null || spriteIndex < 0)
		{
			if(child.Sprite.visible)
			{
				child.Sprite.visible = false;
			}
			return;
		}

		string textureName = string.Empty;
		// If no texture record matches the sprite index, the name stays empty, which FrameFromName
		// maps to -1, hiding the sprite.
		foreach(JTextureData data in m_TextureData)
		{
			if(data.Index == spriteIndex)
			{
				textureName = data.TextureName;
				break;
			}
		}

		int frame = FrameFromName(textureName);

		if (frame >= 0)
		{
			if (!child.Sprite.visible)
			{
				child.Sprite.visible = true;
			}
			child.Sprite.frameIndex = frame;
			// The pivot is the anchor minus 0.5, with x mirrored when facing left. For example, ax
			// 0.2 and ay 1 facing left give a pivot of (0.3, 0.5).
			child.Sprite.pivotPoint = new Vector2((currentFrame._ax - 0.5f) * ((m_FacingLeft) ? -1 : 1) , currentFrame._ay - 0.5f);

			Vector2 frameSize = new Vector2();
			// If the frame is past the atlas or the lookup throws, frameSize stays zero and the
			// finally block still applies a zero size.
			try
			{
				if (frame < m_Container.frameCount)
				{
					frameSize = m_Container.GetFrame(frame).size;
				}
				else
				{
					Debug.LogWarning("JAnimation: UpdateChildTransform() - * frame(" + frame + ") >= m_Container.frameCount(" + m_Container.frameCount + ") *");
				}
			}
			catch(System.IndexOutOfRangeException iore)
			{
				Debug.LogError ("JAnimation: UpdateChildTransform() - * IndexOutOfRangeException checking framesize * \nEx: " + iore.ToString ());
			}
			catch(System.Exception gex)
			{
				Debug.LogError ("JAnimation: UpdateChildTransform() - * Exception checking framesize * \nEx: " + gex.ToString ());
			}
			finally
			{
				child.Sprite.size = new Vector2(frameSize.x * currentFrame._sx * m_Scale, frameSize.y * currentFrame._sy * m_Scale);
			}
			// Every sprite is parented to this object, so the parent position is this object's
			// world position. For example, Offset.x 10, _x 5 and scale 1 facing left give x -15
			// plus that position.
			child.Sprite.transform.position = new Vector3((Offset.x + (currentFrame._x * m_Scale)) * ((m_FacingLeft) ? -1 : 1), (Offset.y + currentFrame._y * m_Scale), -currentFrame._depth) + child.Sprite.transform.parent.position;
			child.Sprite.rotation = currentFrame._r * ((m_FacingLeft) ? -1 : 1);
			if (child.Sprite.alpha != currentFrame._alpha)
			{
				child.Sprite.alpha = currentFrame._alpha;
			}
		}
		else
		{
			if (child.Sprite.visible)
			{
				child.Sprite.visible = false;
			}
		}
	}



	private void GetFrameIndices()
	{
		for (int i = 0; i < m_TextureData.Count; i++)
		{
			int frame = FrameFromName(m_TextureData[i].TextureName);
			m_FrameIndices.Add(m_TextureData[i].TextureName, frame);
		}
	}

	/// <summary>
	/// Maps a texture name to an atlas frame index, where -1 hides the sprite. The method is
	/// virtual, so a subclass can supply its own table.
	/// </summary>
	protected virtual int FrameFromName(string name)
	{
		switch (name)
		{
		case "container":
			return -1;
		case "GrubberFlameA":
			return 0;
		case "GrubberLeftFoot":
			return 1;
		case "GruberBody":
			return 2;
		case "GruberFlame":
			return 3;
		case "GruberGun":
			return 4;
		case "GruberHat":
			return 5;
		case "GruberHead":
			return 6;
		case "GruberHeadFull":
			return 7;
		case "GruberRightArm":
			return 8;
		case "GruberRightFoot":
			return 9;
		default:
			return -1;
		}
	}
	
	private void CreateSprites()
	{
		foreach(JAnimationChild child in m_Children)
		{
			CreateChildSprites(child);
		}
	}

	private void CreateChildSprites(JAnimationChild child)
	{
		OT.RuntimeCreationMode();

		child.Sprite = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
		child.Sprite.spriteContainer = m_Container;
		// This is the raw sprite index of the first keyframe, which UpdateChildTransform later
		// replaces with the mapped atlas frame. The node needs at least one keyframe.
		child.Sprite.frameIndex = child.m_Frames[0]._spriteIndex;
		child.Sprite.name = child.UniqueName;
		child.Sprite.transform.position = new Vector2(child.m_Frames[0]._x, child.m_Frames[0]._y);
		child.Sprite.depth = (int)child.m_Frames[0]._depth;
		child.Sprite.materialReference = "alpha";
		// Nested nodes are also parented directly to this object, which UpdateChildTransform
		// relies on when it adds the parent position.
		child.Sprite.transform.parent = this.transform;

		foreach(JAnimationChild children in child.m_Children)
		{
			CreateChildSprites(children);
		}
	}

	private void ReadXMLFile()
	{
		// The first character of the text is read and discarded before XML parsing begins.
		StringReader reader = new StringReader(m_AnimationXML.text);
		reader.Read();
		XmlReader xmlReader = XmlReader.Create(reader);

		if(xmlReader != null)
		{
			while(xmlReader.Read())
			{
				if(xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name == "tex")
					{
						JTextureData data = new JTextureData();
						for(int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							if (xmlReader.Name == "i")
							{
								data.Index = int.Parse (xmlReader.Value);
							}
							if (xmlReader.Name == "n")
							{
								data.TextureName = xmlReader.Value;
							}
						}
						if (data.Index != -1 && data.TextureName != string.Empty)
						{
							m_TextureData.Add(data);
						}
						else
						{
							Debug.LogWarning ("Texture data was not collected correctly: " + data.Index + " - " + data.TextureName);
						}
					}
					if (xmlReader.Name == "tex")
					{
						for(int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							if (xmlReader.Name == "width")
							{
								Width = int.Parse(xmlReader.Value);
							}
							if (xmlReader.Name == "height")
							{
								Height = int.Parse(xmlReader.Value);
							}
						}
					}
					if (xmlReader.Name == "frame")
					{
						ReadFrame(xmlReader);
					}
				}
			}
		}
		foreach(JAnimationChild child in m_Children)
		{
			Debug.Log ("Child: " + child.UniqueName + " - Frames: " + child.m_Frames.Count);
		}
	}

	/// <summary>
	/// Reads the "number" attribute (-1 if absent), then numbers each direct child element 0, 1, 2
	/// up to the closing frame tag. ReadChild consumes nested children itself, so only direct
	/// children reach this loop.
	/// </summary>
	private void ReadFrame(XmlReader xmlReader)
	{
		int frameNum = -1;
		int childrenRead = 0;
		for(int i = 0; i < xmlReader.AttributeCount; i++)
		{
			xmlReader.MoveToAttribute(i);
			if (xmlReader.Name == "number")
			{
				frameNum = int.Parse(xmlReader.Value);
			}
		}
		
		while(xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				if (xmlReader.Name == "child")
				{
					ReadChild(xmlReader, null, childrenRead, frameNum);
					childrenRead++;
				}
			}
			if(xmlReader.NodeType == XmlNodeType.EndElement)
			{
				if (xmlReader.Name == "frame")
				{
					return;
				}
			}
		}
	}

	private JAnimationChild ReadChild(XmlReader xmlReader, JAnimationChild parent, int parentChildrenRead, int frameIndex)
	{
		string spriteIndex = "0";
		string x = "0.0";
		string y = "0.0";
		string sx = "1.0";
		string sy = "1.0";
		string r = "0.0";
		string ax = "0.0";
		string ay = "1.0";
		string alpha = "1.0";

		for(int i = 0; i < xmlReader.AttributeCount; i++)
		{
			xmlReader.MoveToAttribute(i);
			if (xmlReader.Name == "s")
			{
				spriteIndex = xmlReader.Value;
			}
			if (xmlReader.Name == "x")
			{
				x = xmlReader.Value;
			}
			if (xmlReader.Name == "y")
			{
				y = xmlReader.Value;
			}
			if (xmlReader.Name == "sx")
			{
				sx = xmlReader.Value;
			}
			if (xmlReader.Name == "sy")
			{
				sy = xmlReader.Value;
			}
			if (xmlReader.Name == "r")
			{
				r = xmlReader.Value;
			}
			if (xmlReader.Name == "ax")
			{
				ax = xmlReader.Value;
			}
			if (xmlReader.Name == "ay")
			{
				ay = xmlReader.Value;
			}
			if (xmlReader.Name == "alpha")
			{
				alpha = xmlReader.Value;
			}
		}

		// For the second top-level child at reader depth D the key is "Parent Index: 1/XML Depth:
		// D". A first child under it gets that key plus "/Parent Index: 0/XML Depth: " and its own
		// depth. The same position in a later frame yields the same key, so the node is reused.
		string key = (parent == null) ? string.Empty : parent.UniqueName + "/";
		key += "Parent Index: " + parentChildrenRead + "/";
		key += "XML Depth: " + xmlReader.Depth;


		JAnimationChild newChild = FindChild(key);

		if(newChild == null)
		{
			newChild = new JAnimationChild();
			newChild.UniqueName = key;
			childrenCreated++;

			if (parent == null)
			{
				m_Children.Add(newChild);
			}
			else
			{
				parent.m_Children.Add(newChild);
			}
		}
		
		// y and rotation are negated. Floats parse with the invariant culture, so "1.5" reads the
		// same under any locale, and a malformed number throws out of Start.
		newChild.m_Frames.Add(new JAnimationFrame(){
			_spriteIndex = int.Parse(spriteIndex),
			_frameNum = frameIndex,
			_x = float.Parse(x, CultureInfo.InvariantCulture),
			_y = -float.Parse(y, CultureInfo.InvariantCulture),
			_sx = float.Parse(sx, CultureInfo.InvariantCulture),
			_sy = float.Parse(sy, CultureInfo.InvariantCulture),
			_ax = float.Parse(ax, CultureInfo.InvariantCulture),
			_ay = float.Parse(ay, CultureInfo.InvariantCulture),
			_r = -float.Parse(r, CultureInfo.InvariantCulture),
			_alpha = float.Parse(alpha, CultureInfo.InvariantCulture),
			_depth = parentChildrenRead
		});
		
		// The attribute loop leaves the reader on an attribute, where IsEmptyElement is false. A
		// self-closing child has no end tag, so without this check the loop below would consume
		// its siblings.
		xmlReader.MoveToElement();
		if (xmlReader.IsEmptyElement)
		{
			return newChild;
		}
		
		int childReadCount = 0;
		
		// Reads nested children until this child's closing tag. If the input ends first it returns
		// null, and the caller then does not count that child.
		while(xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				if (xmlReader.Name == "child")
				{
					JAnimationChild result = ReadChild(xmlReader, newChild, childReadCount, frameIndex);
					if (result != null)
					{
						childReadCount++;
					}
				}
			}
			else if(xmlReader.NodeType == XmlNodeType.EndElement)
			{
				if (xmlReader.Name == "child")
				{
					return newChild;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Depth-first search of the whole tree by UniqueName, returning null if no node matches.
	/// </summary>
	private JAnimationChild FindChild(string name)
	{
		foreach(JAnimationChild child in m_Children)
		{
			JAnimationChild found = FindChild(name, child);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	private JAnimationChild FindChild(string name, JAnimationChild child)
	{
		if (child.UniqueName == name)
		{
			return child;
		}
		foreach(JAnimationChild childCheck in child.m_Children)
		{
			if (childCheck.UniqueName == name)
			{
				return childCheck;
			}
			else
			{
				JAnimationChild found = FindChild(name, childCheck);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}
#endregion
}
