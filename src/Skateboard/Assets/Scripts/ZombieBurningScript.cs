/*
 * Gives static access to a single burning emitter. Awake registers the instance, OnDestroy clears
 * it, and Emit moves the emitter to the given point at z 0 and emits ten particles, but only when
 * QualityManager.CanUse(2) holds.
 */
using UnityEngine;

[ RequireComponent( typeof ( ParticleEmitter ) ) ]
public class ZombieBurningScript : MonoBehaviour
{	
	static ZombieBurningScript Instance;

	ParticleEmitter m_Emitter;

	public static void Emit( Vector2 position )
	{	
		if( !QualityManager.CanUse( 2 ) )
			return;
				
		if( Instance != null )
			Instance.EmitParticles( position );
	}

	// SETUP
	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		if( !QualityManager.CanUse( 2 ) )
			return;
				
		// When the check fails, the emitter is never fetched and stays null.
		m_Emitter = GetComponent<ParticleEmitter> ();
	
	}

	void EmitParticles( Vector2 position )
	{
		if( !QualityManager.CanUse( 2 ) )
			return;
		
		if (m_Emitter != null) {
			m_Emitter.transform.position = new Vector3 (position.x, position.y, 0);
			m_Emitter.Emit (10);
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}
}
