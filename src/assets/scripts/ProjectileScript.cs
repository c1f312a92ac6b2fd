/*
 * Moves a sprite along a ballistic path after an optional delay and destroys it when its lifetime,
 * horizontal travel or height limit is passed. Initialize sets up the sprite, tag, collision
 * values and motion, and parents the object under one shared container object. Update counts down
 * the fire delay, then applies velocity, spin and gravity each frame. Destroy removes the sprite
 * and this object, and when asked, moves the optional explosion to the sprite's last position and
 * activates it.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
	/// <summary>
	/// Static, so every projectile shares one container, created by the first Initialize that finds
	/// none.
	/// </summary>
	static GameObject ProjectileContainer;
	
	public float MaxAliveTime;
	public float MaxDistance;
	public float MinHeight = -10000;
	public float DestroyTimer = 0.0f;
	public float RotationVelocity;
	public ExplosionScript Explosion = null;
	
	private float m_CurrentTime;
	private float m_TimeToFire;
	private Vector2 m_Velocity;
	private Vector2 m_Gravity;
	private OTSprite m_ProjectileSprite;
	private Vector2 m_StartPosition;
	private float distanceCovered = 0.0f;
	
	private Material mat;
	
	public void Initialize(
		OTSpriteAtlasCocos2D Container,
		int frameIndex,
		Vector2 position,
		float rotation,
		Vector2 size,
		Vector2 velocity,
		Vector2 gravity,
		float timeToFire)
	{
		m_ProjectileSprite = GetComponent<OTSprite>();
		if (!m_ProjectileSprite)
		{
			m_ProjectileSprite = AVUtility.ConstructSprite(Container, frameIndex);
		}
		
		mat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		mat.SetTexture("_MainTex", Container.texture);
		
		m_ProjectileSprite.gameObject.name = "RangedProjectileSprite";
		// The tag depends on whether Explosion is already set, so AddExplosion must run before
		// Initialize for the explosive tag to be used.
		if (!Explosion)
			m_ProjectileSprite.gameObject.tag = "prp";
		else
			m_ProjectileSprite.gameObject.tag = "pep";
		// Parked far away so a delayed projectile is not seen at the origin before it fires.
		m_ProjectileSprite.position = new Vector2(-10000, -10000);
		m_StartPosition = position;
		
		m_ProjectileSprite.rotation = rotation;
		m_ProjectileSprite.size = size;
		m_ProjectileSprite.depth = -1000;
		// With a delay the sprite stays hidden and parked; Update shows it and moves it to the
		// start point once the delay runs out.
		if (timeToFire > 0.0f)
			m_ProjectileSprite.visible = false;
		else
			m_ProjectileSprite.position = m_StartPosition;
		
		m_ProjectileSprite.collidable = true;
		m_ProjectileSprite.collisionSize = 10000;
		m_ProjectileSprite.collisionDepth = -4500;
		
		m_Velocity = velocity;
		m_Gravity = gravity;
		m_TimeToFire = timeToFire;
		
		if (!ProjectileContainer)
		{
			ProjectileContainer = AVUtility.CreateNewGameObject("Projectile Container");
		}
		
		if (ProjectileContainer)
		{
			transform.parent = ProjectileContainer.transform;
		}
	}
	
	public void AddExplosion(float explosionDelay)
	{
		Explosion = AVUtility.CreateNewGameObject("Explosion").AddComponent<ExplosionScript>();
		Explosion.tag = "pex";
		Explosion.transform.position = new Vector3(-10000, 10000, 0);
		Explosion.SetTimer(explosionDelay);
	}
	
	void Update()
	{
		if (m_ProjectileSprite.frameIndex != 0)
			m_ProjectileSprite.material = mat;
		if (m_TimeToFire > 0.0f)
		{
			m_TimeToFire -= Time.deltaTime;
			if (m_TimeToFire <= 0.0f)
			{
				m_ProjectileSprite.visible = true;
				m_ProjectileSprite.position = m_StartPosition;
			}
		}
		else
		{
			// The public MaxAliveTime is spent directly, so it holds the remaining lifetime.
			MaxAliveTime -= Time.deltaTime;
			
			// DestroyTimer is not changed here; any negative value set on it ends the projectile
			// with its explosion on the next frame.
			if (DestroyTimer < 0.0f)
			{
				Destroy(true);
				return;
			}
			
			if (MaxAliveTime < 0.0f)
			{
				Destroy(false);
				return;
			}
			
			// Only horizontal travel counts, with sign: velocity.x -200 and MaxDistance 300 passes
			// -300 after 1.5 seconds.
			if (distanceCovered > MaxDistance || distanceCovered < -MaxDistance)
			{
				Destroy(false);
				return;
			}
			
			if (m_ProjectileSprite != null)
			{
				// Motion stops below MinHeight; dropping under it during this step ends the
				// projectile with its explosion.
				if (m_ProjectileSprite.position.y > MinHeight)
				{
					m_ProjectileSprite.position += m_Velocity * Time.deltaTime;
					
					m_ProjectileSprite.rotation += RotationVelocity * Time.deltaTime;
					distanceCovered += m_Velocity.x * Time.deltaTime;
					
					// Gravity is added after the move, so it affects the next frame's step.
					m_Velocity += m_Gravity * Time.deltaTime;
					
					if (m_ProjectileSprite.position.y < MinHeight)
						Destroy(true);
				}
			}
		}
	}
	
	void OnDestroy(){
		Destroy(false);
	}
	
	/// <summary>
	/// trigger chooses whether the explosion fires; lifetime and distance limits pass false,
	/// DestroyTimer and MinHeight pass true.
	/// </summary>
	public void Destroy(bool trigger)
	{
		if(m_ProjectileSprite != null)
		{
			DestroyObject(m_ProjectileSprite.gameObject);
			if(trigger && Explosion != null){
				Explosion.transform.position = m_ProjectileSprite.position;
				Explosion.Activate();
			}
		}
		
		if(gameObject != null)
		{
			DestroyObject(gameObject);
		}
	}
}
