/*
 * Drives a layered Flash-style character rig by switching which named frameset each body-part
 * layer plays. On Start it looks up nine framesets and nine motion layers on the sibling
 * FlashAnimation component and caches them in fields. Each public SetAnimation method is a pose
 * switch that calls FlashAnimation.SetFrameset once per layer. The walk, idle and shoot methods
 * inspect the layers' current frameset so the arms can keep a different action than the legs and
 * torso. A timed angry-face override swaps the head and eyebrow sprites and is cleared by
 * UpdateAngryFace once its countdown reaches zero.
 */
using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{
    /// <summary>
    /// Sprite frame indices passed to SetSpriteFrameIndexOverride on the head and eyebrow layers by
    /// SetAngryFace.
    /// </summary>
    protected const int m_AngryHeadFrameIndex = 40;
    protected const int m_AngryEyebrowFrameIndex = 68;

	/// <summary>
	/// Found lazily with GetComponent on the same GameObject; every SetAnimation method calls
	/// through it.
	/// </summary>
	protected FlashAnimation m_FlashAnimation = null;

    /// <summary>
    /// Each frameset is fetched by name in FindFramesets and compared by reference in the walk,
    /// idle and shoot methods to detect what a layer is currently playing.
    /// </summary>
    protected FlashAnimation.FlashFrameset m_FramesetIdle = null;
    protected FlashAnimation.FlashFrameset m_FramesetWalkMelee = null;
    protected FlashAnimation.FlashFrameset m_FramesetWalkRanged = null;
	protected FlashAnimation.FlashFrameset m_FramesetSwipe = null;
	protected FlashAnimation.FlashFrameset m_FramesetShoot = null;
	protected FlashAnimation.FlashFrameset m_FramesetThrow = null;
    protected FlashAnimation.FlashFrameset m_FramesetFists = null;
    protected FlashAnimation.FlashFrameset m_FramesetHit = null;
    protected FlashAnimation.FlashFrameset m_FramesetDeath = null;
    protected FlashAnimation.FlashFrameset m_FramesetParachute = null;

    /// <summary>
    /// One layer per body part, each fetched by name in FindAnimationLayers; every pose method sets
    /// each layer separately, so parts can run different framesets at once.
    /// </summary>
    protected AnimationMotionLayer m_MotionLayerHead = null;
    protected AnimationMotionLayer m_MotionLayerHelmet = null;
    protected AnimationMotionLayer m_MotionLayerEyebrows = null;
    protected AnimationMotionLayer m_MotionLayerPonytail = null;
    protected AnimationMotionLayer m_MotionLayerBody = null;
    protected AnimationMotionLayer m_MotionLayerLeftArm = null;
    protected AnimationMotionLayer m_MotionLayerRightArm = null;
    protected AnimationMotionLayer m_MotionLayerLeftFoot = null;
    protected AnimationMotionLayer m_MotionLayerRightFoot = null;

    public OTContainer Container = null;
    /// <summary>
    /// Seconds left before the angry-face override is removed; zero or below means no countdown is
    /// running.
    /// </summary>
    protected float m_AngryFaceTime = 0f;
    /// <summary>
    /// When false, SetAnimationWalk and SetAnimationWalkMelee change only the head, body, ponytail
    /// and feet and leave both arms on their current frameset.
    /// </summary>
    protected bool m_CanArmsWalk = true;

    // Use this for initialization
    void Start()
	{
        // Framesets are resolved before layers; every SetAnimation method needs both sets of
        // fields filled, so calling one before Start passes null fields to SetFrameset or
        // dereferences a null arm layer.
        FindFramesets();
        FindAnimationLayers();
    }

    /// <summary>
    /// Each lookup runs only while its field is still null, so a value already assigned (for
    /// example by a subclass before Start) is kept and calling this again costs nothing.
    /// </summary>
    protected void FindFramesets()
    {
        if(m_FlashAnimation == null)
        {
            m_FlashAnimation = GetComponent(typeof(FlashAnimation)) as FlashAnimation;
        }
        if(m_FramesetIdle == null)
        {
            m_FramesetIdle = m_FlashAnimation.GetFrameset("Idle");
        }
        if(m_FramesetWalkMelee == null)
        {
            m_FramesetWalkMelee = m_FlashAnimation.GetFrameset("WalkMelee");
        }
        if (m_FramesetWalkRanged == null)
        {
            m_FramesetWalkRanged = m_FlashAnimation.GetFrameset("WalkRanged");
        }
        if (m_FramesetSwipe == null)
        {
            m_FramesetSwipe = m_FlashAnimation.GetFrameset("Swipe");
        }
        if (m_FramesetShoot == null)
        {
            m_FramesetShoot = m_FlashAnimation.GetFrameset("Shoot");
        }
        if(m_FramesetThrow == null)
        {
            m_FramesetThrow = m_FlashAnimation.GetFrameset("Throw");
        }
        if(m_FramesetFists == null)
        {
            m_FramesetFists = m_FlashAnimation.GetFrameset("Fists");
        }
        if(m_FramesetHit == null)
        {
            // The names used here differ from the field names ("Getting Hit", "Dying"), so
            // renaming a frameset in the animation data means editing these strings.
            m_FramesetHit = m_FlashAnimation.GetFrameset("Getting Hit");
        }
        if(m_FramesetDeath == null)
        {
            m_FramesetDeath = m_FlashAnimation.GetFrameset("Dying");
        }
    }

    /// <summary>
    /// Repeats the component lookup so it can be called without FindFramesets first; unlike
    /// FindFramesets it skips all layer lookups when no FlashAnimation is present.
    /// </summary>
    protected void FindAnimationLayers()
    {
        if(m_FlashAnimation == null)
        {
            m_FlashAnimation = GetComponent(typeof(FlashAnimation)) as FlashAnimation;
        }
        if(m_FlashAnimation != null)
        {
            if(m_MotionLayerBody == null)
            {
                m_MotionLayerBody = m_FlashAnimation.GetLayerByName("Body");
            }
            if(m_MotionLayerEyebrows == null)
            {
                m_MotionLayerEyebrows = m_FlashAnimation.GetLayerByName("Eyebrows");
            }
            if(m_MotionLayerHead == null)
            {
                m_MotionLayerHead = m_FlashAnimation.GetLayerByName("Head");
            }
            if(m_MotionLayerHelmet == null)
            {
                // Layer names in the animation data do not match the field names: "Helmets" fills
                // the helmet field and "LeftLeg"/"RightLeg" fill the foot fields.
                m_MotionLayerHelmet = m_FlashAnimation.GetLayerByName("Helmets");
            }
            if(m_MotionLayerLeftArm == null)
            {
                m_MotionLayerLeftArm = m_FlashAnimation.GetLayerByName("LeftArm");
            }
            if(m_MotionLayerLeftFoot == null)
            {
                m_MotionLayerLeftFoot = m_FlashAnimation.GetLayerByName("LeftLeg");
            }
            if(m_MotionLayerPonytail == null)
            {
                m_MotionLayerPonytail = m_FlashAnimation.GetLayerByName("Ponytail");
            }
            if(m_MotionLayerRightArm == null)
            {
                m_MotionLayerRightArm = m_FlashAnimation.GetLayerByName("RightArm");
            }
            if(m_MotionLayerRightFoot == null)
            {
                m_MotionLayerRightFoot = m_FlashAnimation.GetLayerByName("RightLeg");
            }
        }
    }

    /// <summary>
    /// Does nothing when the FlashAnimation component is missing; otherwise head, helmet, eyebrows,
    /// ponytail, body and feet go straight to Idle, while the arms change only under the condition
    /// below.
    /// </summary>
    public void SetAnimationIdle()
    {
        if(m_FlashAnimation != null)
        {
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerHead, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerHelmet, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerEyebrows, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerPonytail, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerBody, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerLeftFoot, false);
            m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerRightFoot, false);

            // Only the left arm's state is checked, and the right arm follows it. Arms return to
            // idle if they were walking or their current frameset has played at least once, so a
            // shoot or swipe still in its first run is not cut off.
            if (m_MotionLayerLeftArm.ani_frameset == m_FramesetWalkRanged || m_MotionLayerLeftArm.ani_frameset == m_FramesetWalkMelee || m_MotionLayerLeftArm.ani_framesetPlays > 0)
            {
                m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerLeftArm, true);
                m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerRightArm, true);

                // Looping is forced back on here because SetAnimationMelee turns it off for both
                // arms.
                m_MotionLayerLeftArm.ani_looping = true;
                m_MotionLayerRightArm.ani_looping = true;
            }
        }
    }

	/// <summary>
	/// Same as SetAnimationIdle except that the ponytail plays the WalkRanged frameset while the
	/// rest of the body stands idle.
	/// </summary>
	public void SetAnimationIdleSurfing()
	{
		if(m_FlashAnimation != null)
		{
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerHead, false);
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerHelmet, false);
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerEyebrows, false);
			m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerPonytail, false);
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerBody, false);
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerLeftFoot, false);
			m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerRightFoot, false);
			
			if (m_MotionLayerLeftArm.ani_frameset == m_FramesetWalkRanged || m_MotionLayerLeftArm.ani_frameset == m_FramesetWalkMelee || m_MotionLayerLeftArm.ani_framesetPlays > 0)
			{
				m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerLeftArm, true);
				m_FlashAnimation.SetFrameset(m_FramesetIdle, m_MotionLayerRightArm, true);
				
				m_MotionLayerLeftArm.ani_looping = true;
				m_MotionLayerRightArm.ani_looping = true;
			}
		}
	}

    /// <summary>
    /// Legs, body, head and ponytail always switch to WalkMelee; the arms join only when they are
    /// idle or their current action has finished at least one play, and only if m_CanArmsWalk is
    /// set.
    /// </summary>
    public void SetAnimationWalkMelee()
    {
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerHead, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerHelmet, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerEyebrows, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerPonytail, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerBody, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerLeftFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerRightFoot, false);

        if(m_CanArmsWalk)
        {
            if (m_MotionLayerLeftArm.ani_frameset == m_FramesetIdle || m_MotionLayerLeftArm.ani_framesetPlays > 0)
            {
                m_MotionLayerLeftArm.ani_looping = true;
                m_MotionLayerRightArm.ani_looping = true;

                // This branch is reached only when the arms are on Shoot with at least one
                // completed play. It resumes the walk on the arms at the body's next frame, so the
                // arms stay in step with the legs. For example, with the body on frame 7 both arms
                // continue from frame 8.
                if (m_MotionLayerLeftArm.ani_frameset == m_FramesetShoot)
                {
                    // Passes false for both arms here, whereas the non-shoot branch and
                    // SetAnimationWalk pass true.
                    m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerLeftArm, false);
                    m_MotionLayerLeftArm.ani_nextFrame = m_MotionLayerBody.GetFrameIndex() + 1;
                    m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerRightArm, false);
                    m_MotionLayerRightArm.ani_nextFrame = m_MotionLayerBody.GetFrameIndex() + 1;
                }
                else
                {
                    m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerLeftArm, true);
                    m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerRightArm, true);
                }
            }
        }
    }

    /// <summary>
    /// Ranged walk: every layer uses WalkRanged except the ponytail, which uses WalkMelee. The arm
    /// rules match SetAnimationWalkMelee, including the m_CanArmsWalk gate.
    /// </summary>
    public void SetAnimationWalk()
    {
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerHead, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerHelmet, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerEyebrows, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkMelee, m_MotionLayerPonytail, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerBody, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerLeftFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerRightFoot, false);

        if(m_CanArmsWalk)
        {
            if (m_MotionLayerLeftArm.ani_frameset == m_FramesetIdle || m_MotionLayerLeftArm.ani_framesetPlays > 0)
            {
                m_MotionLayerLeftArm.ani_looping = true;
                m_MotionLayerRightArm.ani_looping = true;

                // After a finished shoot the arms restart the walk and are moved to the frame
                // after the body's current one, so arms and legs stay in step.
                if (m_MotionLayerLeftArm.ani_frameset == m_FramesetShoot)
                {
                    m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerLeftArm, true);
                    m_MotionLayerLeftArm.ani_nextFrame = m_MotionLayerBody.GetFrameIndex() + 1;
                    m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerRightArm, true);
                    m_MotionLayerRightArm.ani_nextFrame = m_MotionLayerBody.GetFrameIndex() + 1;
                }
                else
                {
                    m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerLeftArm, true);
                    m_FlashAnimation.SetFrameset(m_FramesetWalkRanged, m_MotionLayerRightArm, true);
                }
            }
        }
    }

    /// <summary>
    /// Head, body and feet switch to Shoot only when the body is idle. While walking, only the arms
    /// shoot and the legs keep walking, and the walk methods later move the arms back once the shot
    /// has played.
    /// </summary>
    public void SetAnimationShoot()
    {
        if (m_MotionLayerBody.ani_frameset == m_FramesetIdle)
        {
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerHead, false);
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerHelmet, false);
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerEyebrows, false);
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerBody, false);
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerLeftFoot, false);
            m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerRightFoot, false);
        }
        // The arms always switch, so a repeated call restarts the shot on the arms even when the
        // rest of the body is walking.
        m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerLeftArm, true);
        m_FlashAnimation.SetFrameset(m_FramesetShoot, m_MotionLayerRightArm, true);
    }

    /// <summary>
    /// Every layer except the ponytail switches to Throw with both flags true, so a throw replaces
    /// any walk or shoot on the arms.
    /// </summary>
    public void SetAnimationThrow()
    {
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerHead, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerHelmet, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerEyebrows, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerBody, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerLeftFoot, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerRightFoot, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerLeftArm, true, true);
        m_FlashAnimation.SetFrameset(m_FramesetThrow, m_MotionLayerRightArm, true, true);
    }

    /// <summary>
    /// Body layers pass false as the first flag and the arms pass true; the ponytail is left on
    /// whatever it was playing.
    /// </summary>
    public void SetAnimationMelee()
    {
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerHead, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerHelmet, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerEyebrows, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerBody, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerLeftFoot, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerRightFoot, false, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerLeftArm, true, true);
		m_FlashAnimation.SetFrameset(m_FramesetSwipe, m_MotionLayerRightArm, true, true);
        // Both arms are marked non-looping, so the swipe is not repeated. The idle and walk
        // methods set looping back to true when they take over the arms.
        m_MotionLayerLeftArm.ani_looping = false;
        m_MotionLayerRightArm.ani_looping = false;
    }

    /// <summary>
    /// Every layer except the ponytail switches to Fists with the same flags, including both arms.
    /// </summary>
    public void SetAnimationFists()
    {
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerHead, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerHelmet, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerEyebrows, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerBody, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerLeftFoot, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerRightFoot, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerLeftArm, false, true);
        m_FlashAnimation.SetFrameset(m_FramesetFists, m_MotionLayerRightArm, false, true);
    }

    /// <summary>
    /// All layers except the ponytail switch to the hit frameset with the single-flag SetFrameset
    /// overload.
    /// </summary>
    public void SetAnimationHit()
    {
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerHead, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerHelmet, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerEyebrows, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerBody, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerLeftFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerRightFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerLeftArm, false);
        m_FlashAnimation.SetFrameset(m_FramesetHit, m_MotionLayerRightArm, false);
    }

    /// <summary>
    /// This is the only pose that sets all nine layers, so the ponytail follows the death animation
    /// as well.
    /// </summary>
    public void SetAnimationDeath()
    {
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerHead, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerHelmet, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerEyebrows, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerPonytail, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerBody, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerLeftFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerRightFoot, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerLeftArm, false);
        m_FlashAnimation.SetFrameset(m_FramesetDeath, m_MotionLayerRightArm, false);
    }

    /// <summary>
    /// Virtual so a subclass can change which sprites are swapped. Calling it again while a
    /// countdown is running replaces the remaining time rather than adding to it. A time of zero or
    /// below still applies the override, but UpdateAngryFace's countdown never starts, so nothing
    /// here removes it.
    /// </summary>
    public virtual void SetAngryFace(float time)
    {
        if(m_MotionLayerHead != null)
        {
            // Only the head layer is checked for null, but the eyebrow layer is dereferenced as
            // well.
            m_AngryFaceTime = time;
            m_MotionLayerHead.SetSpriteFrameIndexOverride(m_AngryHeadFrameIndex);
            m_MotionLayerEyebrows.SetSpriteFrameIndexOverride(m_AngryEyebrowFrameIndex);
        }
    }

    /// <summary>
    /// Counts the timer down by the frame's Time.deltaTime and, when it reaches zero or below,
    /// clears both overrides by passing -1. For example, SetAngryFace(0.5f) at a steady 60 frames
    /// per second (about 0.0167 s per frame) ends after about 30 calls.
    /// </summary>
    protected virtual void UpdateAngryFace()
    {
        if(m_MotionLayerHead != null && m_AngryFaceTime > 0f)
        {
            m_AngryFaceTime -= Time.deltaTime;
            // Checked right after the subtraction, so the override is removed on the same frame
            // the timer runs out, and the outer check then prevents the -1 from being sent again
            // on later frames.
            if(m_AngryFaceTime <= 0f)
            {
                m_MotionLayerHead.SetSpriteFrameIndexOverride(-1);
                m_MotionLayerEyebrows.SetSpriteFrameIndexOverride(-1);
            }
        }
    }
}
