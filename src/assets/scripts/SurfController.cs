/*
 * Drives an endless downhill scroll in which two slope tiles, two background tiles and two
 * midground tiles each leapfrog one another as they leave the left edge. A pool of tree sprites is
 * recycled to a spawn point at random intervals. Update also binds to the player and enemy
 * generator found in the scene. Outside cutscene scenes it runs a countdown, after which enemy
 * spawning stops and, once no enemies remain, the level exit object is moved onto the player.
 */
using System;
using UnityEngine;

public class SurfController : MonoBehaviour
{
	public const float SnowSpeed = 1.5f;
	
	/// <summary>
	/// Background drift in world units per second, scaled by Time.deltaTime.
	/// </summary>
	private float m_BackgroundSpeed = 10.0f;
	/// <summary>
	/// Midground drift in world units per second, ten times the background's.
	/// </summary>
	private float m_MidgroundSpeed = 100.0f;
	
	public OTSprite SlopeA;
	public OTSprite SlopeB;
	
	public OTSprite BackgroundA;
	public OTSprite BackgroundB;
	
	public OTSprite MidgroundA;
	public OTSprite MidgroundB;
	
	public OTSprite[] Trees;
	/// <summary>
	/// Next pooled tree to reposition; it wraps after index 4, so only the first five entries of
	/// Trees are recycled and Trees needs at least five.
	/// </summary>
	private int m_TreeIndex = 0;
	private float m_TreeSpawnTime = 0.0f;
	/// <summary>
	/// Seconds until the next tree; the first comes after 3, later ones after a random 0.2 to 2.0.
	/// </summary>
	private float m_TimeToNextTree = 3.0f;
	
	PlayerSpriteCharController m_Player;
	private EnemyGenerator generator;
	
	/// <summary>
	/// Set when the loaded scene name contains FMV; suppresses the countdown and exit placement.
	/// </summary>
	private bool m_Cutscene = false;

	// Use this for initialization
	void Start()
	{
		// Tiles start 1024 apart, the width used by all the wrap tests below; SlopeB starts lower
		// to continue the slope's drop.
		SlopeA.transform.position = new Vector3(0.0f, -220.0f, 80f);
		SlopeB.transform.position = new Vector3(1024.0f, -426.0f, 80f);
		
		BackgroundA.transform.position = new Vector3(0.0f, -50.0f, 80f);
		BackgroundB.transform.position = new Vector3(1024.0f, -50.0f, 80f);
		
		MidgroundA.transform.position = new Vector3(0.0f, 0.0f, 80f);
		MidgroundB.transform.position = new Vector3(1024.0f, 0.0f, 80f);
		
		if (Application.loadedLevelName.Contains("FMV"))
		{
			m_Cutscene = true;
		}
	}
	
	/// <summary>
	/// Seconds, counted down only outside cutscenes, before enemy spawning is switched off.
	/// </summary>
	private float TimeToFinish = 87f;
	
	// Update is called once per frame
	void Update()
	{
		// Looked up each frame until found, so a player spawned after Start is still picked up;
		// IsBound is set once, on the frame it is found.
		if (m_Player == null)
		{
			m_Player = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
			if (m_Player != null)
			{
				m_Player.IsBound = true;
			}
		}
		
		if (generator == null)
		{
			generator = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
		}
		
		m_TreeSpawnTime += Time.deltaTime;
		
		if (m_TreeSpawnTime >= m_TimeToNextTree)
		{
			// Respawns a tree at a fixed point on the right; all trees then travel 2304 units left
			// and 330 up per second.
			Trees[m_TreeIndex].transform.position = new Vector3(845.0f, -230.0f, -300.0f);
			m_TreeIndex++;
			
			if (m_TreeIndex >= 5)
			{
				m_TreeIndex = 0;
			}
			
			m_TreeSpawnTime = 0.0f;
			m_TimeToNextTree = UnityEngine.Random.Range(0.2f, 2.0f);
		}
		
		foreach(OTSprite sprite in Trees)
		{
			sprite.transform.position += new Vector3(-2304.0f * Time.deltaTime, 330.0f * Time.deltaTime, 0f);
		}
		
		// Slopes move a fixed amount per frame rather than per second, a net (60 - 1536) / 75 =
		// -19.68 in x and 300 / 75 = 4 in y, so their speed follows frame rate. A zero time scale
		// freezes them while paused; trees and backdrops stop anyway because deltaTime is then 0.
		float scalarMovement = (1.0f / 75.0f);
		
		if (Time.timeScale <= 0.0f)
		{
			scalarMovement = 0.0f;
		}
		
		SlopeA.transform.position += new Vector3(60.0f * scalarMovement, 0.0f, 0.0f);
		SlopeB.transform.position += new Vector3(60.0f * scalarMovement, 0.0f, 0.0f);
		
		SlopeA.transform.position += new Vector3(-1536.0f * scalarMovement, 300.0f * scalarMovement, 0.0f);
		SlopeB.transform.position += new Vector3(-1536.0f * scalarMovement, 300.0f * scalarMovement, 0.0f);

        // A slope that has passed -1024 is placed 1018 to the right of the other, a 6-unit
        // overlap, and its y is reset to -426 because both tiles keep rising as they move.
        if (SlopeA.transform.position.x <= -1024.0f)
        {
            SlopeA.transform.position = new Vector3(SlopeB.transform.position.x + 1018.0f, -426.0f, 80f);
        }

        if (SlopeB.transform.position.x <= -1024.0f)
        {
            SlopeB.transform.position = new Vector3(SlopeA.transform.position.x + 1018.0f, -426.0f, 80f);
        }
		
		BackgroundA.transform.position += new Vector3(-m_BackgroundSpeed * Time.deltaTime, 0.0f, 0.0f);
		BackgroundB.transform.position += new Vector3(-m_BackgroundSpeed * Time.deltaTime, 0.0f, 0.0f);
		
		// Background and midground tiles wrap to exactly 1024 right of their partner, keeping the
		// partner's y and z.
		if (BackgroundA.transform.position.x <= -1024.0f)
        {
            BackgroundA.transform.position = BackgroundB.transform.position + new Vector3(1024.0f, 0f, 0f);
        }

        if (BackgroundB.transform.position.x <= -1024.0f)
        {
            BackgroundB.transform.position = BackgroundA.transform.position + new Vector3(1024.0f, 0f, 0f);
        }

		MidgroundA.transform.position += new Vector3(-m_MidgroundSpeed * Time.deltaTime, 0.0f, 0.0f);
		MidgroundB.transform.position += new Vector3(-m_MidgroundSpeed * Time.deltaTime, 0.0f, 0.0f);
		
		if (MidgroundA.transform.position.x <= -1024.0f)
        {
            MidgroundA.transform.position = MidgroundB.transform.position + new Vector3(1024.0f, 0f, 0f);
        }

        if (MidgroundB.transform.position.x <= -1024.0f)
        {
            MidgroundB.transform.position = MidgroundA.transform.position + new Vector3(1024.0f, 0f, 0f);
        }
		
		//spawn exit:
		if (!m_Cutscene)
		{
			if (TimeToFinish > 0.0f)
			{
				TimeToFinish -= Time.deltaTime;
			}
			
			// Runs every frame once the countdown expires; generator, m_Player and a
			// LevelExitScript are used here without null checks, so a non-FMV scene must contain
			// all three.
			if (TimeToFinish <= 0.0f)
			{
				generator.Spawning = false;
				// From the moment no enemies remain, the exit is moved onto the player every
				// frame, so it follows the player.
				if (generator.ActiveEnemies <= 0)
				{
					LevelExitScript exitScript = FindObjectOfType(typeof(LevelExitScript)) as LevelExitScript;
					exitScript.transform.position = m_Player.transform.position;
				}
			}
		}
	}
}
