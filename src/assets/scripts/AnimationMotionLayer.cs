/*
 * Drives one OTSprite as a layer of a parent FlashAnimation: it tracks a current and a next
 * keyframe from its keyframe array, and UpdateTransformation places and rotates the sprite
 * relative to a parent Transform, interpolating between the two keyframes by ani_time. The parent
 * animation supplies the frameset FPS, the Sprites table that maps keyframes to sprite frames and
 * sizes, and the per-frame SpriteOffsets. The container, pivot and depth setters only store their
 * values until Start finds the sprite and applies them. Facing left mirrors x offsets and
 * rotation, and a frame override replaces the keyframe-driven frame.
 */
using UnityEngine;

public class AnimationMotionLayer : MonoBehaviour
{
    private const int DEBUG_MODE = 0x01;

    public string DisplayName;
    public bool ani_looping = true;
    public int OverrideIndex;
    public bool UsingInterpolation = true;
    public bool IsActive = true;

    /// <summary>
    /// Shared by every layer; Start calls Shader.Find only while this is null, so a failed lookup
    /// is retried by the next layer to start.
    /// </summary>
    public static Shader AlphaSpriteShader = null;

    // Public Fields
    public FlashAnimation.FlashFrameset ani_frameset;   // frameset we are at
    public int ani_frame;   // current frame
    public int ani_nextFrame;   // the next frame;
    public int ani_framesetPlays;   // played how many times
    /// <summary>
    /// UpdateTransformation multiplies this by the parent frameset's FPS to get the interpolation
    /// fraction; nothing in this class advances it.
    /// </summary>
    public float ani_time;      // time between frames.

    private string m_Name;
    private bool m_FacingLeft;

    private int m_CurrentFrame;
    private int m_NextFrame;

    public bool m_IsSpriteOverriden = false;
    public int m_SpriteFrameIndexOverride = 0;

    private FlashKeyframe[] m_FlashKeyframes;
    private FlashKeyframe m_CurrentKeyFrame;
    private FlashKeyframe m_NextKeyFrame;
    public float m_PosX;
    public float m_PosY;
    public float m_PivotX;
    public float m_PivotY;
    public float m_Rotation;

    public Transform m_ParentTransform;

    private int m_Depth;
    public int m_ParentDepth;

    /// <summary>
    /// Added without negation in both facings; SetSpriteFrameIndexOverride resets it on every call,
    /// so a value assigned from outside lasts only until the next such call.
    /// </summary>
    public float RotationOffset = 0f;

    private OTSprite m_DisplayedSprite;
    private OTContainer m_SpriteContainer;

    private FlashAnimation m_ParentAnimation;

    /// <summary>
    /// Per-override x shift, added when facing right and subtracted when facing left.
    /// </summary>
    private float xOffsetPivoted = 0f;
    private float newX = 0f;
    private float newY = 0f;
    private int displayedSpriteIndex = 0;

    // Use this for initialization
    void Start()
    {
        // With IsActive set, the UpdateTransformation calls below read the parent transform, the
        // parent animation and the current and next keyframes, so their setters need to run before
        // Start.
        m_DisplayedSprite = GetComponent(typeof(OTSprite)) as OTSprite;
        m_DisplayedSprite.material.SetTexture("_MainTex", m_DisplayedSprite.spriteContainer.GetTexture());

        if (AlphaSpriteShader == null)
        {
            AlphaSpriteShader = Shader.Find("Mobile/Particles/Alpha Blended");
        }

        if (AlphaSpriteShader != null)
        {
            m_DisplayedSprite.material.shader = AlphaSpriteShader;
        }

        // Setters called before Start only stored these values, because they skip while
        // m_DisplayedSprite is null; the values reach the sprite here.
        ApplyContainer();
        ApplyTransformation();
        ApplyDepth();

        // default;
        SetFacingLeft();
        // Turning left and then right always runs SetFacingRight's branch, whatever flip state the
        // sprite started with, so the layer ends unflipped and facing right, with pivot (m_PivotX,
        // m_PivotY) and a position computed for that facing.
        UpdateTransformation(0f);

        SetFacingRight();
        UpdateTransformation(0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetObjectName(string name)
    {
        if (name != null)
        {
            m_Name = name;
            DisplayName = name;
        }
        else
        {
            Debug.LogError("AnimationMotionLayer: SetObjectName() - *name == null*");
        }
    }

    public string GetObjectName()
    {
        return m_Name;
    }

    public void SetParent(FlashAnimation animation)
    {
        if (animation != null)
        {
            m_ParentAnimation = animation;
        }
    }

    public OTSprite GetSprite()
    {
        return m_DisplayedSprite;
    }

    public void SetTintColour(Color colour)
    {
        if (m_DisplayedSprite != null)
        {
            if (!AVUtility.ColorCompare(m_DisplayedSprite.tintColor, colour, false))
            {
                m_DisplayedSprite.tintColor = colour;
            }
        }
    }

    public void SetAlpha(float alpha)
    {
        if (m_DisplayedSprite != null)
        {
            if (m_DisplayedSprite.alpha != alpha)
            {
                m_DisplayedSprite.alpha = alpha;
            }
        }
        else
        {
            Debug.LogWarning("AnimationMotionLayer: SetAlpha() - * m_DisplayedSprite == null *");
        }
    }

    public int GetFrameIndex()
    {
        // Returns the ani_frame field as assigned from outside; the keyframe chosen by
        // SetNextFrameIndex is tracked separately in m_CurrentFrame.
        return ani_frame;
    }

    public void GetNewPositionLerp()
    {
        // The fraction is ani_time times the frameset FPS, and Mathf.Lerp clamps it to 0..1, so
        // past one frame's length the layer rests on the next keyframe. Example: 24 FPS and
        // ani_time 0.02 give 0.48, taking X from 10 toward 20 to 14.8.
        newX = Mathf.Lerp(m_CurrentKeyFrame.X, m_NextKeyFrame.X, ani_time*m_ParentAnimation.GetCurrentFramesetFPS());
        newY = Mathf.Lerp(m_CurrentKeyFrame.Y, m_NextKeyFrame.Y, ani_time*m_ParentAnimation.GetCurrentFramesetFPS());
    }

    public void GetNewPosition()
    {
        newX = m_CurrentKeyFrame.X;
        newY = m_CurrentKeyFrame.Y;
    }

    public void UpdateTransformation(float dTime)
    {
        if (IsActive)
        {
            if (UsingInterpolation)
                GetNewPositionLerp();
            else
                GetNewPosition();

            if (m_DisplayedSprite != null)
            {
                Vector3 pos = m_ParentTransform.position;

                // Facing left mirrors the layer offset and xOffsetPivoted about the parent's x,
                // but not the SpriteOffsets x. Example: m_PosX 10, newX 5, parent x 100, sprite
                // offset x 2 and xOffsetPivoted 4 give 121 facing right and 83 facing left; y is
                // the same in both.
                if (m_FacingLeft)
                {
                    // LerpAngle takes the shorter way round, so keyframe rotations 350 and 10 at
                    // fraction 0.5 give 360 rather than 180; facing left negates everything except
                    // RotationOffset.
                    m_DisplayedSprite.rotation = -m_Rotation - Mathf.LerpAngle(m_CurrentKeyFrame.Rotation, m_NextKeyFrame.Rotation, ani_time*m_ParentAnimation.GetCurrentFramesetFPS()) + RotationOffset;
                    m_DisplayedSprite.position = new Vector2(-(m_PosX + newX) + pos.x + m_ParentAnimation.SpriteOffsets[displayedSpriteIndex].x - xOffsetPivoted, m_PosY + newY + pos.y + m_ParentAnimation.SpriteOffsets[displayedSpriteIndex].y);
                }
                else
                {
                    m_DisplayedSprite.rotation = m_Rotation + Mathf.LerpAngle(m_CurrentKeyFrame.Rotation, m_NextKeyFrame.Rotation, ani_time*m_ParentAnimation.GetCurrentFramesetFPS()) + RotationOffset;
                    m_DisplayedSprite.position = new Vector2(m_PosX + newX + pos.x + m_ParentAnimation.SpriteOffsets[displayedSpriteIndex].x + xOffsetPivoted, m_PosY + newY + pos.y + m_ParentAnimation.SpriteOffsets[displayedSpriteIndex].y);
                }
            }
        }
    }

    public void SetTransformationData(float x, float y, float pivotX, float pivotY, float rotation)
    {
        m_PosX = x;
        m_PosY = y;

        m_PivotX = pivotX;
        m_PivotY = pivotY;

        m_Rotation = rotation;

        ApplyTransformation();
    }

    public void SetParentTransform(Transform trans)
    {
        if (trans != null)
        {
            m_ParentTransform = trans;
            ApplyTransformation();
        }
        else
        {
            Debug.LogError("AnimationMotionLayer: SetParentTransform() - *trans == null*");
        }
    }

    public void SetLayerKeyframes(FlashKeyframe[] frames)
    {
        // The array is kept by reference and the current and next indices are left unchanged; a
        // null or empty array is logged and the previous keyframes stay.
        if (frames != null)
        {
            if (frames.Length > 0)
            {
                m_FlashKeyframes = frames;
            }
            else
            {
                Debug.LogError("AnimationMotionLayer: SetLayerKeyframes() - *frames.Length == 0*");
            }
        }
        else
        {
            Debug.LogError("AnimationMotionLayer: SetLayerKeyframes() - *frames == null*");
        }
    }

    public void SetSpriteContainer(OTContainer container)
    {
        if (container != null)
        {
            m_SpriteContainer = container;
            ApplyContainer();
        }
        else
        {
            Debug.LogError("AnimationMotionLayer: SetSpriteContainer() - *container == null*");
        }
    }

    public void SetSpriteFrameIndexOverride(int index)
    {
        // A non-negative index shows that sprite frame in place of the keyframe's and keeps the
        // current size; a negative index restores keyframe-driven frames and sizes.
        if (index >= 0)
        {
            m_IsSpriteOverriden = true;
            m_SpriteFrameIndexOverride = index;
            OverrideIndex = index;
            // ApplyTransformationForFrame indexes m_FlashKeyframes, so SetLayerKeyframes must have
            // run first; the offsets below take effect at the next UpdateTransformation.
            ApplyTransformationForFrame();

            // Both adjustments are cleared first, so a listed index gets only its own value and
            // any other index gets zero. Example: index 44 gives xOffsetPivoted -15 and
            // RotationOffset 0, moving the sprite 15 left when facing right and 15 right when
            // facing left.
            xOffsetPivoted = 0;
            RotationOffset = 0f;

            if (index == 25)
            {
                xOffsetPivoted = 8;
            }

            if (index == 32)
            {
                xOffsetPivoted = 4;
            }

            if (index == 37)
            {
                xOffsetPivoted = 13;
            }
			
			if (index == 43)
            {
                xOffsetPivoted = -2;
            }
			
			if (index == 44)
            {
                xOffsetPivoted = -15;
            }
			
			if (index == 45)
            {
                xOffsetPivoted = -2;
            }
			
			if (index == 46)
            {
                xOffsetPivoted = -2;
            }
			
			if (index == 47)
            {
                xOffsetPivoted = -2;
            }

            if (index == 12)
            {
                RotationOffset = -40f;
            }
        }
        else
        {
            m_IsSpriteOverriden = false;
            // OverrideIndex keeps the raw negative argument, whereas GetOverrideIndex reports -1
            // for any disabled override.
            OverrideIndex = index;
            ApplyTransformationForFrame();

            xOffsetPivoted = 0;
            RotationOffset = 0f;
        }
    }

    public void Clean()
    {

    }

    public int GetOverrideIndex()
    {
        if (m_IsSpriteOverriden)
        {
            return m_SpriteFrameIndexOverride;
        }

        return -1;
    }

    public void SetFrameIndex(int index)
    {

    }

    public void SetNextFrameIndex(int index)
    {
        SetNextFrameIndex(index, false);
    }

    public void SetNextFrameIndex(int index, bool immediate)
    {
        if (m_FlashKeyframes != null)
        {
            if (index >= 0 && index < m_FlashKeyframes.Length)
            {
                // A non-immediate call moves the old target into the current slot, so motion runs
                // from it to the new one: with next at 3, passing 4 gives current 3 and next 4,
                // and the first such call starts from keyframe 0. Immediate sets both to the
                // index, so interpolation holds on one keyframe.
                if (immediate)
                {
                    m_CurrentFrame = index;
                }
                else
                {
                    m_CurrentFrame = m_NextFrame;
                }
                m_NextFrame = index;
                m_CurrentKeyFrame = m_FlashKeyframes[m_CurrentFrame];
                m_NextKeyFrame = m_FlashKeyframes[m_NextFrame];

                ApplyTransformationForFrame();
            }
            else
            {
                Debug.LogError("AnimationMotionLayer: SetFrameIndex(" + index + ") - * index > " + m_FlashKeyframes.Length + " *");
            }
        }
        else
        {
            Debug.LogError("AnimationMotionLayer: SetFrameIndex(" + index + ") - * m_FlashKeyframes == null *");
        }
    }

    public void SetFacingLeft()
    {
        m_FacingLeft = true;

        // The flip and the mirrored pivot are written only when the facing changes; the sprite is
        // used without a null check, so call this only after Start.
        if (!m_DisplayedSprite.flipHorizontal)
        {
            m_DisplayedSprite.flipHorizontal = true;
            m_DisplayedSprite.pivotPoint = new Vector2(-m_PivotX, m_PivotY);
        }
    }

    public void SetFacingRight()
    {
        m_FacingLeft = false;

        if (m_DisplayedSprite.flipHorizontal)
        {
            m_DisplayedSprite.flipHorizontal = false;
            m_DisplayedSprite.pivotPoint = new Vector2(m_PivotX, m_PivotY);
        }
    }

    public void SetDepth(int depth)
    {
        m_Depth = depth;
        ApplyDepth();
    }

    public void SetParentDepth(int depth)
    {
        m_ParentDepth = depth;
        ApplyDepth();
    }

    public int GetDepth()
    {
        if (m_DisplayedSprite != null)
        {
            return m_DisplayedSprite.depth;
        }

        return 0;
    }

    public void Hide()
    {
        if (m_DisplayedSprite != null)
        {
            if (m_DisplayedSprite.visible)
            {
                m_DisplayedSprite.visible = false;
            }
        }
    }

    public void Show()
    {
        if (m_DisplayedSprite != null)
        {
            if (!m_DisplayedSprite.visible)
            {
                m_DisplayedSprite.visible = true;
            }
        }
    }

    private void ApplyContainer()
    {
        if (m_DisplayedSprite != null)
        {
            if (m_SpriteContainer != null)
            {
                m_DisplayedSprite.spriteContainer = m_SpriteContainer;
            }
        }
    }

    private void ApplyTransformation()
    {
        if (m_DisplayedSprite != null)
        {
            m_DisplayedSprite.pivotPoint = new Vector2(m_PivotX, m_PivotY);
            gameObject.transform.position = m_DisplayedSprite.position;
        }
    }

    private void ApplyTransformationForFrame()
    {
        FlashKeyframe keyFrame = m_FlashKeyframes[m_CurrentFrame];

        if (m_DisplayedSprite != null)
        {
            // Without an override, the keyframe's SpriteIndex picks an entry of the parent's
            // Sprites table, and that entry's GameSpriteIndex is the frame shown.
            int frameIndex = (m_IsSpriteOverriden) ? m_SpriteFrameIndexOverride : m_ParentAnimation.Sprites[keyFrame.SpriteIndex].GameSpriteIndex;

            // Frame, displayedSpriteIndex and size are written only on a frame change, and an
            // override leaves the size as it was.
            if (m_DisplayedSprite.frameIndex != frameIndex)
            {
                m_DisplayedSprite.frameIndex = frameIndex;
                displayedSpriteIndex = frameIndex;

                if (!m_IsSpriteOverriden)
                {
                    m_DisplayedSprite.size = m_ParentAnimation.Sprites[keyFrame.SpriteIndex].Scale;
                }
            }
        }
    }

    private void ApplyDepth()
    {
        if (m_DisplayedSprite != null)
        {
            m_DisplayedSprite.depth = m_ParentDepth + m_Depth;
        }
    }
}
