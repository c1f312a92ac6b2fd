/*
 * Callers reach the last instance to wake through Instance. EmitAtPosition moves its emitter to
 * the point at z 0 and emits 10 particles, unless QualityManager.CanUse(2) is false or Start has
 * not run yet.
 */
using UnityEngine;

[ RequireComponent( typeof ( ParticleEmitter ) ) ]
public class BloodParticleScript : MonoBehaviour
{
	public static BloodParticleScript Instance;
	ParticleEmitter m_Emitter;

	// SETUP
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		m_Emitter = GetComponent<ParticleEmitter>();
	}

	public void EmitAtPosition( Vector2 position )
	{
		if( !QualityManager.CanUse( 2 ) )
			return;

		if( m_Emitter != null )
		{
			m_Emitter.transform.position = new Vector3( position.x, position.y, 0 );
			m_Emitter.Emit( 10 );
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}
}
