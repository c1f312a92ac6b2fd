/*
 * Plays a cut-out animation loaded from XML. Initialize builds a holder object, ParseXML reads the
 * sprite list and motion layers (one sprite object with an AnimationMotionLayer per layer, placed
 * under that holder), and then the Idle frameset is selected. Each Update advances a global frame
 * counter at the current frameset's BaseFPS. While Playing, it also advances a separate per-layer
 * counter that can follow its own frameset and looping flag. Framesets are picked by name from the
 * Framesets array, and the SetFrameset overloads restart either all layers or one. Colour, alpha,
 * facing, depth and showing are forwarded to every layer.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One Key element of a layer: the frame it belongs to, which entry of the Sprites list it shows,
/// and an offset, rotation and scale. Y and rotation are stored negated from the XML. Scales
/// default to 1, so an absent sX or sY leaves the sprite size unchanged.
/// </summary>
public class FlashKeyframe
{
	public int Index;
	public int SpriteIndex;
	public float X, Y;
	public float Rotation;
	public float ScaleX = 1.0f, ScaleY = 1.0f;
}

/// <summary>
/// A sprite named in the SpriteList. GameSpriteIndex and Scale are filled in after parsing by
/// looking the name up in an atlas, and stay zero when the enemy lookup finds nothing.
/// </summary>
public class FlashSprite
{
	public string Name;
	public int Index;
	public int GameSpriteIndex;
	public Vector2 Scale;
}


[RequireComponent(typeof(TextAsset))]
public class FlashAnimation : MonoBehaviour
{
	
	// Editor assignables
	public TextAsset xmlAnimation = null;
	public GameObject MotionLayerPrefab = null;
	public GameObject MotionLayerProto = null;
	public string SpriteSheetFileName;
	public string SpriteSheetDataFileName;
	
	public OTAnimation  Animation 			= null;
	public OTSpriteAtlasCocos2D Container 	= null;
	
	/// <summary>
	/// Set only once Initialize has parsed a non-null xmlAnimation.
	/// </summary>
	public bool Initialized = false;
	/// <summary>
	/// Depth last given through SetDepth. ParseLayers derives each new layer's parent depth from
	/// it, so calling SetDepth before Initialize affects the layers built there.
	/// </summary>
	private int m_ParentDepth = 0;
	// Public names
	public string Name = "Unnamed";
	
	public List<FlashSprite> Sprites = new List<FlashSprite>();
	
	public List<FlashMotionLayer> Layers = new List<FlashMotionLayer>();
	public List<AnimationMotionLayer> MotionLayers = new List<AnimationMotionLayer>();
	/// <summary>
	/// Layers by name, filled by ParseLayers with each layer's GameObject name and by
	/// GetLayerByName with the queried names it resolves.
	/// </summary>
	private Dictionary<string,AnimationMotionLayer> m_LayerMap
		= new Dictionary<string, AnimationMotionLayer>();
	
	/// <summary>
	/// A named, inclusive frame range; the counters step from StartFrame to EndFrame at BaseFPS
	/// frames per second, with the global counter wrapping back to StartFrame.
	/// </summary>
	[Serializable]
	public class FlashFrameset
	{
		public string Name;
		public int StartFrame;
		public int EndFrame;
		public float BaseFPS;
	}
	
	public FlashFrameset[] Framesets;
	public Vector2[] SpriteOffsets;
	private bool _Visible = true;
	public bool Visible
	{
		get
		{
			return _Visible;
		}
		set
		{
			if (value != _Visible)
			{
				_Visible = value;
			}
		}
	}
	/// <summary>
	/// When false, neither counter advances, though the global time still accumulates and layer
	/// positions are still refreshed each frame.
	/// </summary>
	public bool Playing = true;
	public bool Looping = true;
	/// <summary>
	/// Frame being shown; it trails m_NextFrame by one step and is only assigned when the global
	/// counter ticks.
	/// </summary>
	public int Frame = 0;
	/// <summary>
	/// Seconds since the last global tick, reset to zero on each tick and on a frameset change; it
	/// is also handed to every layer's UpdateTransformation.
	/// </summary>
	public float time = 0.0f;
	
	private bool _Looping = true;
	private FlashFrameset m_CurrentFrameSet;
	private int m_NextFrame = 1;
	/// <summary>
	/// Counts how many times the global counter has wrapped from EndFrame back to StartFrame; reset
	/// when a different frameset becomes current.
	/// </summary>
	public int TimesFramesetPlayed = 0;
	
	// store the sprites in a central location
	private GameObject m_SpriteStore;
	/// <summary>
	/// True only between an outside call to UpdateLayerPositions and the next Update, which then
	/// skips its own refresh once.
	/// </summary>
	private bool FramesUpdated = false;
	public void SetLooping(bool flag) 
	{ 
		Looping = flag; 
	}
	
	void Start() 
	{
	}
	/// <summary>
	/// Container must be set, since its texture is read first. The holder is created before
	/// ParseXML because ParseLayers parents every layer object to it. The holder sits under this
	/// object's parent, so layers are siblings of the animation rather than children. If no
	/// frameset is named Idle, nothing is selected and Update logs a warning every frame.
	/// </summary>
	public void Initialize()
	{
		// setup the animation
		if (Container.texture == null)
		{
			Debug.LogError("FlashAnimation: Initialize() - * Container.texture == null *");
		}
		
		m_SpriteStore = AVUtility.CreateNewGameObject("MotionLayers (" + gameObject.name + ")");
		m_SpriteStore.transform.parent = gameObject.transform.parent;
		
		if(xmlAnimation != null)
		{
			ParseXML();
			SetFrameset("Idle");
			UpdateLayerPositions();
			Initialized = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Process animation
		if (Visible)
		{		
			// increment
			time += Time.deltaTime;
			
			// calculate frame number
			if (m_CurrentFrameSet != null)
			{
				// The global counter ticks once a full period has passed; BaseFPS 12 gives about
				// 0.083 s, and a BaseFPS of 0 gives an infinite period, so it never ticks. Time
				// past the period is dropped by the reset. With StartFrame 3 and EndFrame 6, Frame
				// shows 3, 4, 5, 6 while m_NextFrame runs ahead and wraps from 7 back to 3,
				// counting one play.
				if (Playing)
				if(time >= 1.0f/m_CurrentFrameSet.BaseFPS)
				{
					time = 0.0f;
					Frame = m_NextFrame;
					m_NextFrame++;
					
					if (m_NextFrame > m_CurrentFrameSet.EndFrame)
					{
						m_NextFrame = m_CurrentFrameSet.StartFrame;
						TimesFramesetPlayed++;
					}
				}
				
				// update layer positions
				if (!FramesUpdated)
					UpdateLayerPositions();
				// Cleared every frame, so an outside call suppresses only one refresh.
				FramesUpdated = false;
				
			}
			else
			{
				Debug.LogWarning("FlashAnimation: Update() - * m_CurrentFrameSet == null *");
			}
			
			// After consuming generic transform data,
			// ** proceed to apply optional per-object logic (bouncing, looking around, flapping ...
			if (Playing)
			{
			// Each layer keeps its own clock and frameset, so a layer given a different frameset
			// through the per-layer SetFrameset runs independently of the global counter. This
			// check uses a strict comparison where the global tick uses >=.
			for (int i = 0; i < MotionLayers.Count; i ++)
			{
				AnimationMotionLayer layer = MotionLayers[i];
				
				// The clock accumulates even for a layer with no frameset, which then never ticks.
				layer.ani_time += Time.deltaTime;
				if (layer.ani_frameset != null)
				if (layer.ani_time > 1.0f/layer.ani_frameset.BaseFPS)
				{
					layer.ani_time = 0.0f;
					
					layer.ani_frame = layer.ani_nextFrame;
					layer.ani_nextFrame ++;
					// frameset timeline support
					if (layer.ani_nextFrame > layer.ani_frameset.EndFrame)
					{
						if (layer.ani_looping)
						{
							layer.ani_nextFrame = layer.ani_frameset.StartFrame;
						}
						else
						{
							// A non-looping layer holds at EndFrame. Each later tick pushes
							// nextFrame past EndFrame again and clamps it back, so
							// ani_framesetPlays grows by one per tick once the end is reached.
							layer.ani_nextFrame = layer.ani_frameset.EndFrame;
						}
						layer.ani_framesetPlays ++;
					}
					
					// Set frame index (without global animation)
					layer.SetFrameIndex(layer.ani_frame);
					layer.SetNextFrameIndex(layer.ani_nextFrame);
					
					if (_Looping != Looping)
					{
						_Looping = Looping;
					}
				}
			}
			}
			
		}
	}
	void OnDestroy()
	{
		// Layer objects live under the holder, not under this object, so they are destroyed with
		// it here.
		DestroyObject(m_SpriteStore);
	}
	
	public void UpdateLayerPositions()
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].UpdateTransformation(time);
		}
		
		FramesUpdated = true;
	}
	
	public float GetCurrentFramesetFPS()
	{
		// Needs a current frameset; before one is set this dereferences null.
		return m_CurrentFrameSet.BaseFPS;
	}
	
	public void SetTintColour(Color color)
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].SetTintColour(color);
		}
	}
	public void SetAlpha(float alpha)
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].SetAlpha(alpha);
		}
	}
	public void SetDepth(int depth)
	{
		m_ParentDepth = depth;
		foreach (AnimationMotionLayer layer in MotionLayers)
		{
			// JUST GIVE LAYERS THEIR *BASE* PARENT DEPTH!
			layer.SetParentDepth(depth);
		}
	}
	
	// Getter
	public int GetParentDepth()
	{
		return m_ParentDepth;
	}
	
	public void SetFrameset(string frameset)
	{
		SetFrameset(frameset, false);
	}
	public void SetFrameset(string frameset, bool immediate)
	{
		// Skipped when the name matches the current frameset, so repeated calls with the same name
		// don't restart it. An unknown name yields null, which the overload below ignores.
		if (m_CurrentFrameSet == null || frameset.CompareTo(m_CurrentFrameSet.Name) != 0)
		{
			FlashFrameset fs = GetFrameset(frameset);
			SetFrameset(fs, immediate, false);
		}
	}
	public void SetFrameset(FlashFrameset frameset)
	{
		SetFrameset(frameset, false, false);
	}
	/// <summary>
	/// Every layer not already on this frameset (or every layer when ignoreCurrent is set) restarts
	/// at StartFrame with its clock and play count cleared. The global counter restarts only when
	/// this frameset differs from the current one.
	/// </summary>
	public void SetFrameset(FlashFrameset frameset, bool immediate, bool ignoreCurrent)
	{
		if (frameset == null)
			return;
		
		// iterate over any sublayer who might use multiple framesets
		for (int i = 0; i < MotionLayers.Count; i ++)
		{
			if (!ignoreCurrent && MotionLayers[i].ani_frameset == frameset)
				continue;
			
			MotionLayers[i].ani_frameset = frameset;
			MotionLayers[i].ani_nextFrame = frameset.StartFrame;
			MotionLayers[i].SetNextFrameIndex(frameset.StartFrame, immediate);
			MotionLayers[i].ani_time = 0;
			MotionLayers[i].ani_framesetPlays = 0;
		}
		
		if (frameset != m_CurrentFrameSet)
		{
			m_CurrentFrameSet = frameset;
			m_NextFrame = frameset.StartFrame;
			time = 0;
			TimesFramesetPlayed = 0;
		}
	}
	
	public void SetFrameset(FlashFrameset frameset,
		AnimationMotionLayer layer, bool immediate)
	{
		SetFrameset(frameset, layer, immediate, false);
	}
	/// <summary>
	/// Restarts just one layer, leaving the global counter and the other layers as they are; a null
	/// frameset or layer only logs a warning.
	/// </summary>
	public void SetFrameset(FlashFrameset frameset,
		AnimationMotionLayer layer, bool immediate, bool ignoreCurrent)
	{
		if (frameset != null)
		{
			if (layer != null)
			{
				if (!ignoreCurrent && layer.ani_frameset == frameset)
					return;
				
				layer.ani_frameset = frameset;
				layer.ani_nextFrame = frameset.StartFrame;
				layer.SetNextFrameIndex(frameset.StartFrame, immediate);
				layer.ani_time = 0;
				layer.ani_framesetPlays = 0;
			}
			else
				Debug.LogWarning("FlashAnimation: SetFrameset() - * layer == null *");
		}
		else
		{
			Debug.LogWarning("FlashAnimation: SetFrameset() - * frameset == null *");
		}
		
	}
	/// <summary>
	/// Linear search by exact name. The first match wins when names repeat, and null is returned
	/// when none matches or Framesets is unset.
	/// </summary>
	public FlashFrameset GetFrameset(string frameset)
	{
		if (Framesets != null)
		{
			foreach (FlashFrameset fs in Framesets)
			{
				if (fs.Name == frameset)
				{
					return fs;
				}
			}
		}
		else
		{
			Debug.LogError("FlashAnimation: GetFrameset - * Framesets == null *");
		}
		return null;
	}
	public FlashFrameset GetCurrentFrameset()
	{
		return m_CurrentFrameSet;
	}
	
	/// <summary>
	/// Checks the cache first, then scans the layers by object name and caches a hit under the
	/// queried name. Misses are not cached, so each miss rescans the list.
	/// </summary>
	public AnimationMotionLayer GetLayerByName(string layerName)
	{
		// See if I have this layer
		if (m_LayerMap.ContainsKey(layerName))
		{
			return m_LayerMap[layerName];
		}
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			if (MotionLayers[i].GetObjectName().CompareTo(layerName) == 0)
			{
				m_LayerMap.Add(layerName, MotionLayers[i]);
				return MotionLayers[i];
			}
		}
		return null;
	}
	
	public void SetFacingLeft()
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].SetFacingLeft();
		}
	}
	public void SetFacingRight()
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].SetFacingRight();
		}
	}
	
	// Master show/hide
	public void Hide()
	{
	}
	public void Show()
	{
		for (int i = 0; i < MotionLayers.Count; i++)
		{
			MotionLayers[i].Show();
		}
	}
	
	/// <summary>
	/// Elements are matched by name anywhere in the document. The Animation element must come
	/// before SpriteList, because ParseSpriteList chooses its atlas lookup from Name.
	/// </summary>
	void ParseXML()
	{
		StringReader stringReader = new StringReader(xmlAnimation.text);
		stringReader.Read();

		// Now create the XmlReader object for this string.
		XmlReader xmlReader = XmlReader.Create(stringReader);
		if (xmlReader != null)
		{
			// loop through all nodes in xml
			while (xmlReader.Read())
			{
				// Check if a new node has been found
				if(xmlReader.NodeType == XmlNodeType.Element)
				{
					if(xmlReader.Name == "Animation")
					{
						// loop through this node's attributes
						for(int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							
							if (xmlReader.Name == "name")
							{
								Name = xmlReader.Value;
							}
						}
					}
					if (xmlReader.Name == "SpriteList")
					{
						// The sub-parsers advance this same reader past their own end tag, so this
						// loop resumes after that section.
						ParseSpriteList(xmlReader);
					}
					if (xmlReader.Name == "MotionLayers")
					{
						ParseLayers(xmlReader);
					}
				}
			}
		}
	}
	void ParseSpriteList(XmlReader xmlReader)
	{
		while(xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				if(xmlReader.Name == "Sprite")
				{
					FlashSprite sprite = new FlashSprite();
					
					// loop through this node's attributes
					for(int i = 0; i < xmlReader.AttributeCount; i++)
					{
						xmlReader.MoveToAttribute(i);
						if (xmlReader.Name == "index")
						{
							// int.Parse throws on a non-integer index, which ends the whole parse.
							sprite.Index = int.Parse(xmlReader.Value);
						}
						if (xmlReader.Name == "name")
						{
							sprite.Name = xmlReader.Value;
						}
					}
					
					Sprites.Add(sprite);
				}
			}
			
			if (xmlReader.NodeType == XmlNodeType.EndElement &&
				xmlReader.Name == "SpriteList")
			{
				break;
			}
		}
		
		// Every entry in Sprites is resolved again here, including any added by an earlier call.
		// An animation named Enemy looks names up through EnemyAnimations and keeps index and size
		// at zero when the lookup gives -1. Any other name uses Container and assigns whatever
		// that lookup returns.
		foreach (FlashSprite sprite in Sprites)
		{
			if (Name == "Enemy")
			{
			OTAtlasData atlasData;
				int spriteIndex = EnemyAnimations.GetAtlasDataFromStringName(sprite.Name, out atlasData);
				if (spriteIndex > -1)
				{
					sprite.GameSpriteIndex = spriteIndex;
					sprite.Scale = atlasData.size;
				}
			}
			else
			{
			OTAtlasData atlasData;
			int spriteIndex = AVUtility.GetAtlasDataFromContainer(Container, sprite.Name, out atlasData);
			sprite.GameSpriteIndex = spriteIndex;
			sprite.Scale = atlasData.size;
			}
		}
	}
	
	void ParseLayers(XmlReader xmlReader)
	{	
		while(xmlReader.Read())
		{
			
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				if(xmlReader.Name == "Layer")
				{
					// Each Layer element becomes its own sprite object using Container and the
					// alpha material, parented to the holder.
					GameObject go = OT.CreateObject(OTObjectType.Sprite);
					OTSprite updateSprite = go.GetComponent(typeof(OTSprite)) as OTSprite;
					updateSprite.spriteContainer = Container;
					updateSprite.frameIndex = 0;
					updateSprite.materialReference = "alpha";
					go.AddComponent(typeof(AnimationMotionLayer));
					go.transform.parent = m_SpriteStore.transform;
					AnimationMotionLayer layerScript = go.GetComponent(typeof(AnimationMotionLayer)) as AnimationMotionLayer;
					layerScript.SetParentTransform(transform);
					layerScript.SetParent(this);
					// Integer division comes before negation: a stored depth of 25 gives 25/10 =
					// 2, so -2, and depths 0 to 9 give 0.
					layerScript.SetParentDepth(m_ParentDepth/10*-1);
					
					if (layerScript != null)
					{
						this.MotionLayers.Add(layerScript);
						// Depth equals the layer's position counted from 1, so later layers get
						// larger depths.
						layerScript.SetDepth(MotionLayers.Count);
						
						// Attributes missing from the element leave these at zero.
						float x = 0; float y = 0; float transX = 0; float transY = 0; float rot = 0;
						// loop through this node's attributes
						for(int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							if (xmlReader.Name == "name")
							{
								layerScript.SetObjectName(xmlReader.Value);
							}
							if (xmlReader.Name == "x")
							{
								x = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
							}
							if (xmlReader.Name == "y")
							{
								// y and rot are negated and transX/transY halved; for example,
								// y="10" and transX="30" become -10 and 15. The invariant culture
								// makes a decimal point read the same on every locale.
								y = -float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
							}
							if (xmlReader.Name == "transX")
							{
								transX = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture)/2.0f;
							}
							if (xmlReader.Name == "transY")
							{
								transY = -float.Parse(xmlReader.Value, CultureInfo.InvariantCulture)/2.0f;
							}
							if (xmlReader.Name == "rot")
							{
								rot = -float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
							}
						}
						layerScript.SetTransformationData(x, y, transX, transY, rot);
						// Dictionary.Add throws if two layer objects share a name. The keyframe
						// parse that follows reads up to this layer's end tag.
						m_LayerMap.Add(layerScript.name, layerScript);
						// parses keyframes
						layerScript.SetLayerKeyframes(ParseKeyframes(xmlReader).ToArray());
						
					}
					else
					{
						Debug.LogError("FlashAnimation: ParseLayers - * layerScript == null *");
					}
				}
			}
			
			if (xmlReader.NodeType == XmlNodeType.EndElement &&
				xmlReader.Name == "MotionLayers")
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Collects Key elements in document order until the enclosing Layer closes. Keyframes keep
	/// their XML order, and an index or sp value that isn't an integer throws.
	/// </summary>
	List<FlashKeyframe> ParseKeyframes(XmlReader xmlReader)
	{
		List<FlashKeyframe> keyframes = new List<FlashKeyframe>();
		while(xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				if(xmlReader.Name == "Key")
				{
					FlashKeyframe keyframe = new FlashKeyframe();
					// loop through this node's attributes
					for(int i = 0; i < xmlReader.AttributeCount; i++)
					{
						xmlReader.MoveToAttribute(i);
						if (xmlReader.Name == "index")
						{
							keyframe.Index = int.Parse(xmlReader.Value);
						}
						if (xmlReader.Name == "sp")
						{
							keyframe.SpriteIndex = int.Parse(xmlReader.Value);
						}
						if (xmlReader.Name == "x")
						{
							keyframe.X = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
						}
						if (xmlReader.Name == "y")
						{
							// Y and rotation are negated the same way as the layer's own
							// attributes.
							keyframe.Y = -float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
						}
						if (xmlReader.Name == "rot")
						{
							keyframe.Rotation = -float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
						}
						// **I HAVE FLIPPED REFERENCING ON THE SCALES BECAUSE YOU SEE; 
						//   FLASH'S X INFLUENCES TO HORIZONTAL SCALE, 
						//   UNITY'S HORIZONTAL SCALE IS CONTROLLED BY Y!
						if (xmlReader.Name == "sX")
						{
							keyframe.ScaleY = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
						}
						if (xmlReader.Name == "sY")
						{
							keyframe.ScaleX = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
						}
					}
					keyframes.Add(keyframe);
				}
			}
			
			if (xmlReader.NodeType == XmlNodeType.EndElement &&
				xmlReader.Name == "Layer")
			{
				break;
			}
		}
		return keyframes;
	}
	
	
	// Loosely mapping atlas sourcefiles to stateless file implementation 
	int GetVikingSpriteIndexFromString(string frame)
	{
		switch (frame)
		{
		
		case "VikingEyebrows.png": return 7;
		case "VikingHead.png": return 8;
		case "VikingHelmets.png": return 11;
		case "VikingLeftSideArm.png": return 17;
		case "VikingLeftSideFoot.png": return 18;
		case "VikingLeftSideFoot2.png": return 19;
		case "VikingLeftSideHand.png": return 20;
		case "VikingPonytail.png": return 26;
		case "VikingRightSideArm.png": return 27;
		case "VikingRightSideFoot.png": return 28;
		case "VikingRightSideFoot2.png": return 29;
		case "VikingShadow.png": return 30;
		case "VikingSpikedWristband.png": return 12;
		case "vikingBody.png": return 0;
		
		case "VikingRightFoot3.png": return 34;
		case "VikingLeftFoot3.png": return 33;
		}
		
		return 0;
	}
	Vector2 GetVikingSpriteSizeFromString(string frame)
	{
		switch (frame)
		{
		case "VikingEyebrows.png": return new Vector2(40.55f, 8.95f);
		case "VikingHead.png": return new Vector2(71.25f, 85.85f);
		case "VikingHelmets.png": return new Vector2(98.6f, 49.4f);
		case "VikingLeftSideArm.png": return new Vector2(57.05f, 89.8f);
		case "VikingLeftSideFoot.png": return new Vector2(36.0f, 34.0f);
		case "VikingLeftSideFoot2.png": return new Vector2(36.0f, 41.0f);
		case "VikingLeftSideHand.png": return new Vector2(30.0f, 39.0f);
		case "VikingPonytail.png": return new Vector2(59.65f, 38.05f);
		case "VikingRightSideArm.png": return new Vector2(67.4f, 85.9f);
		case "VikingRightSideFoot.png": return new Vector2(36.0f, 34.0f);
		case "VikingRightSideFoot2.png": return new Vector2(36.0f, 41.0f);
		case "VikingShadow.png": return new Vector2(150.0f, 16.0f);
		case "VikingSpikedWristband.png": return new Vector2(37.0f, 26.0f);
		case "vikingBody.png": return new Vector2(79.95f, 104.5f);
		}
		
		return new Vector2(1,1);
	}
}
