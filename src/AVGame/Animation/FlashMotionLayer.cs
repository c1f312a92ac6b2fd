using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Indexes m_Keyframes directly by Frame, so every frame from 0 needs a key whose Index equals its
/// position. Otherwise it logs and keeps the previous sprite. Start needs at least one keyframe.
/// </summary>
public class FlashMotionLayer : MonoBehaviour
{
	// Public attributes
	public string Name; // name of first Motion layer reflects Entity's name
	public int Duration; // total duration in MS for motion layer (frame-time counter)
	
	public float X = 0, Y = 0;
	public float TransformX = 0, TransformY = 0;
	public float Rotation = 0;
	public int m_GroundObjectCollisions;
	public FlashAnimation Parent;
	public OTAnimatingSprite Sprite;
	
	public OTAnimation SpriteAnimation;
	public int Frame = 0;
	public int Depth = 0;
	public List<FlashKeyframe> m_Keyframes = new List<FlashKeyframe>();
	
	/// <summary>
	/// -1, so the first Update always applies frame data.
	/// </summary>
	private int PrevFrame = -1;
	
	// Using variable as another way to set framesets and reject Animation's
	// springy result after interpolating the position
	public int SpriteFrameIndexOverride = -1;
	
	// Use this for initialization
	void Start () 
	{
		Sprite = GetComponent(typeof(OTAnimatingSprite)) as OTAnimatingSprite;
		
		if (Sprite != null)
		{
			Sprite.pivotPoint = new Vector2(TransformX, TransformY);
			Sprite.position = new Vector2(m_Keyframes[0].X,
				m_Keyframes[0].Y);
			Sprite.rotation = Rotation;
			
			if (SpriteAnimation != null)
			{
				Sprite.animation = SpriteAnimation;
				Sprite.frameIndex = Parent.Sprites[m_Keyframes[0].SpriteIndex].GameSpriteIndex;
				Sprite.depth = Depth;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Update animator
		if (Frame != PrevFrame)
		{		
			PrevFrame = Frame;
			
			if(m_Keyframes[Frame].Index == Frame)
			{
				// update object position
				Sprite.pivotPoint = new Vector2(TransformX, TransformY);
				if (SpriteFrameIndexOverride > -1)
				{
					Sprite.frameIndex = SpriteFrameIndexOverride;
				}
				else
				{
					Sprite.frameIndex = Parent.Sprites[m_Keyframes[Frame].SpriteIndex].GameSpriteIndex;
				}
				Sprite.size = Parent.Sprites[m_Keyframes[Frame].SpriteIndex].Scale;
				// The keyframe's ScaleY scales width and ScaleX scales height, matching the swap
				// made when parsing.
				Sprite.size = new Vector2(Sprite.size.x*m_Keyframes[Frame].ScaleY,
					Sprite.size.y*m_Keyframes[Frame].ScaleX);
			}
			else
				Debug.Log("Incorrect frame in: " + Name);
			
			
		}
		
		// Mirror the transformation when the parent's local scale is flipped
		if (Sprite.transform.parent.localScale.x < 0)
		{
			// With a mirrored parent, the X offsets are negated so the layer mirrors around the
			// parent. Rotation is not negated.
			Sprite.rotation = Rotation + m_Keyframes[Frame].Rotation;
			Sprite.position = new Vector2(-X, Y) 	// axis offset
				+ new Vector2(-m_Keyframes[Frame].X, m_Keyframes[Frame].Y) // Interpolated positions
				+ new Vector2(transform.parent.position.x,
					transform.parent.position.y) // Parent offset
				;
		}
		else
		{
			Sprite.rotation = Rotation + m_Keyframes[Frame].Rotation;
			Sprite.position = new Vector2(X, Y) 	// axis offset
				+ new Vector2(m_Keyframes[Frame].X, m_Keyframes[Frame].Y) // Interpolated positions
				+ new Vector2(transform.parent.position.x,
					transform.parent.position.y) // Parent offset
				;
		}
	}
	
}
