/*
 * Plays the opening scene as two coroutines started together. Cutscene scripts the sequence of
 * sprites, camera pans, spawned enemies and player moves, while ThrowSkull flies the skull sprite
 * in parallel. Once Grubber is spawned, Update pins the skull to his arm every frame. The end of
 * the sequence, or the Skip button at any time, leads to a camera fade that loads the IceLevelA
 * scene.
 */
using UnityEngine;
using System.Collections;

public class IntroCutscene : MonoBehaviour
{
	public EnemyGenerator			SpawnGenerator;
	public PlayerSpriteCharController	player;
	public ParticleEmitter		    m_IceParticles;
	public ParticleEmitter			m_GlowParticles;
	public OTSprite					m_IceCrackSprite;
	public OTSprite					m_IceFistSprite;
	public OTSprite					m_IceSkullSprite;

	/// <summary>
	/// Skull velocity in per-frame steps; it is scaled by SkullSpeed, so (5, 5) starts at 375 units
	/// per second on each axis.
	/// </summary>
	private Vector2					m_Velocity			= new Vector2( 5.0f, 5.0f );

	private EnemySpriteCharController m_EnemyA;
	private EnemySpriteCharController m_EnemyB;
	private AnimationMotionLayer GruberArm;

	private const int CrackXPos		= -140;
	private const int CrackYPos		= -80;

	private const int FistStartXPos	= -100;
	private const int FistEndXPos	= -50;
	private const int FistStartYPos	= -40;
	private const int FistEndYPos	= 50;

	private const float FistSpeed	= 500.0f;

	private const float Gravity		= -0.0008f;

	private const float SkullSpeed		= 75.0f;

	private const float CameraSpeed		= 800.0f;

	private float					m_ButtonWidth;
	private float					m_ButtonHeight;

	private Texture2D[]				m_TutorialTextures;
	private Texture2D				m_ButtonTex;
	private Texture2D				m_ButtonTexShadow;
	private GUIStyle				m_ButtonStyle			= new GUIStyle();

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Cutscene());
		StartCoroutine(ThrowSkull());

		m_ButtonTex = AVUtility.LoadTextureFromResources( "button_MediumBlank" );
		m_ButtonTexShadow = AVUtility.LoadTextureFromResources( "button_MediumBlankHover" );

		// The style of the buttons/menu without any style overrides
		m_ButtonStyle.normal.background = m_ButtonTex;
		m_ButtonStyle.normal.textColor = new Color( 1 , 1, 1, 1 );

		m_ButtonStyle.hover.background = m_ButtonTex;
		m_ButtonStyle.hover.textColor = new Color( 1, 1, 1, 1 );

		m_ButtonStyle.active.background = m_ButtonTexShadow;
		m_ButtonStyle.active.textColor = new Color( 1, 1, 1, 1 );

		m_ButtonStyle.font = AVFontManager.GetFont( "Woodstamp", "White", 60 );

		m_ButtonStyle.alignment = TextAnchor.MiddleCenter;

		// Both sizes scale with screen width against 960: at 1920 pixels the button is 320 by 160.
		m_ButtonWidth = 160 * ( Screen.width / 960.0f );
		m_ButtonHeight = 80 * ( Screen.width / 960.0f );
	}

	// Update is called once per frame
	void Update ()
	{
		if (player == null)
		{
			// Falls back to a scene search when no player was assigned in the inspector.
			player = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));	
		}
		if (GruberArm != null && m_IceSkullSprite != null)
		{
			if (!m_IceSkullSprite.flipHorizontal)
			{
				// The offset depends on the flip set late in the sequence: -180 before it and +80
				// after.
				m_IceSkullSprite.position = GruberArm.GetSprite().position + new Vector2(-180, 0);
			}
			else
			{
				m_IceSkullSprite.position = GruberArm.GetSprite().position + new Vector2(80, 0);
			}
			
		}
		
	}

	private IEnumerator Cutscene()
	{
		yield return new WaitForSeconds( 3.0f );

		m_IceCrackSprite.transform.position = new Vector3(CrackXPos, CrackYPos, -210f);

		yield return new WaitForSeconds(1.0f);

		// Direction (50, 90) normalised is about (0.49, 0.87), so at 500 units per second the fist
		// rises up and to the right.
		Vector2 fistVelocity = new Vector2( FistEndXPos - FistStartXPos, FistEndYPos - FistStartYPos );
		fistVelocity.Normalize();

		m_IceParticles.Emit();

		// Both velocity components are positive, so the fist must start below and left of (-50,
		// 50); the clamps then let the exact comparison become true.
		while( m_IceFistSprite.transform.position.x != FistEndXPos || m_IceFistSprite.transform.position.y != FistEndYPos  )
		{
			m_IceFistSprite.position += fistVelocity * Time.deltaTime * FistSpeed;

			if( m_IceFistSprite.position.x > FistEndXPos )
			{
				m_IceFistSprite.position = new Vector2( FistEndXPos, m_IceFistSprite.position.y );
			}

			if( m_IceFistSprite.position.y > FistEndYPos )
			{
				m_IceFistSprite.position = new Vector2( m_IceFistSprite.position.x, FistEndYPos );
			}

			yield return new WaitForEndOfFrame();
		}

		// Wait for the skull to have thrown
		while (  m_IceSkullSprite.position.y > -100 && m_IceSkullSprite.position.y < 700 )
		{
			// The loop ends once ThrowSkull takes the skull out of the vertical band from -100 to
			// 700, or here once the skull passes x 500.
			if( m_IceSkullSprite.position.x > 500 )
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		m_IceSkullSprite.image = AVUtility.LoadTextureFromResources("ice_SkullSide");
		m_IceSkullSprite.position = new Vector2(980, -50);
		m_IceSkullSprite.depth = 2;

		OTView camView = OT.view;

		// The camera pans at 800 units per second in three legs, stopping at 400, 500 and 800, to
		// spawn the soldier and then Grubber ahead of it.
		while (camView.position.x < 400)
		{
			camView.position += new Vector2(CameraSpeed * Time.deltaTime, 0);

			yield return new WaitForEndOfFrame();
		}
		m_EnemyA = SpawnGenerator.SpawnCutsceneEnemy( new Vector3( 800, -30 ), EnemyData.EnemyType.SoldierHuman );
		m_EnemyA.MoveLeft();

		while (camView.position.x < 500.0f)
		{
			camView.position += new Vector2(CameraSpeed * Time.deltaTime, 0);

			yield return new WaitForEndOfFrame();
		}

		m_EnemyB = SpawnGenerator.SpawnCutsceneEnemy( new Vector3(1000, -30), EnemyData.EnemyType.Grubber);
		// Setting GruberArm makes Update start pinning the skull to this layer.
		GruberArm = m_EnemyB.animationController.GetLayerByName( "LeftArm" );
		m_EnemyB.MoveLeft();

		while (camView.position.x < 800.0f)
		{
			camView.position += new Vector2(CameraSpeed * Time.deltaTime, 0);

			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1.0f);
		m_GlowParticles.emit = true;

		yield return new WaitForSeconds(3.0f);

		foreach (AnimationMotionLayer layer in m_EnemyA.animationController.MotionLayers)
		{
			layer.SetSpriteFrameIndexOverride(-1);
		}
		m_GlowParticles.emit = false;

		// Places the player at x 280 and walks him right until x reaches 560.
		player.transform.position = new Vector3(1000.0f - 720.0f, 0, 0);
		m_EnemyA.UpdateHealthBarAmounts(1.0f, 1.0f);
		while (player.transform.position.x < 1000.0f - 440.0f)
		{
			player.MoveRight();
			
			yield return new WaitForEndOfFrame();
		}
		player.SetIdle();

		m_EnemyB.speed = 10;
		
		m_GlowParticles.emit = true;
		m_GlowParticles.transform.position = m_EnemyB.transform.position;
		
		yield return new WaitForSeconds(1.0f);
		
		// From here Update keeps the skull 80 units right of the arm instead of 180 to the left.
		m_IceSkullSprite.flipHorizontal = true;

		while (m_EnemyB.transform.position.x < 1500f)
		{
			m_GlowParticles.transform.position = m_EnemyB.transform.position;
			player.SetAngryFace(20);
			m_EnemyB.MoveRight();
			
			yield return new WaitForEndOfFrame();
		}
		
		player.speed = 10.0f;
		while (player.transform.position.x < 680)
		{
			m_EnemyB.MoveRight();
			player.MoveRight();
			
			yield return new WaitForEndOfFrame();
		}
		player.SetIdle();

		player.MeleeAttack();
		while (player.transform.position.x < 1500)
		{
			m_EnemyB.MoveRight();
			player.SetAngryFace(0.5f);
			player.MoveRight();
			yield return new WaitForEndOfFrame();
		}

		FadeLevelFinished();
	}
	
	private void FadeLevelFinished()
	{
		CameraFade cam = Camera.main.GetComponent<CameraFade>();

		if( cam != null )
		{
			// OnLevelFinished is handed to the fade as its callback, while the else branch loads
			// at once instead.
			cam.StartFade( Color.black, 1.0f, OnLevelFinished );
		}
		else
		{
			Debug.LogError( "Error: LevelExit function failed to find CameraFade script on main Camera - auto-changing level" );
			OnLevelFinished();
		}
	}
	
	private void OnLevelFinished()
	{
		LevelLoaderScript.LoadLevel( "IceLevelA" );
	}



	private IEnumerator ThrowSkull()
	{
		yield return new WaitForSeconds(4.0f);
		while (true)
		{
			m_IceSkullSprite.position += m_Velocity * Time.deltaTime * SkullSpeed ;
			// Gravity is a fixed 0.06 per frame, so the arc depends on frame rate; the downward
			// speed is capped at 5, which is 375 units per second.
			m_Velocity += new Vector2( 0, -0.06f );

			if( m_Velocity.y <= -5.0f )
			{
				m_Velocity.y = -5.0f;
			}

			// If we are going off the bottom of the screen or beyond its height, just stop
			if( m_IceSkullSprite.position.y <= -100  || m_IceSkullSprite.position.y > 1000 )
			{
				break;
			}

			// If we are going off the side of the screen, just stop
			if( m_IceSkullSprite.position.x > 500 )
			{
				break;
			}

			yield return new WaitForEndOfFrame();
		}
	}

	// Called every frame there is going to be drawn to our screen.
	void OnGUI()
	{
		if( GUI.Button( new Rect( Screen.width - m_ButtonWidth - 2f, 2f, m_ButtonWidth, m_ButtonHeight ), "Skip", m_ButtonStyle ) )
		{
			// Disabling the component stops OnGUI, so the button cannot start a second fade.
			enabled = false;
			FadeLevelFinished();
		}
	}
}
