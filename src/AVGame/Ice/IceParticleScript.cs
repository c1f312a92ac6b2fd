using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class IceParticleScript : MonoBehaviour 
{
	/// <summary>
	/// The last instance to Awake wins. Emit does nothing when there is no instance or when Start
	/// skipped fetching the emitter.
	/// </summary>
	private static IceParticleScript Instance = null;

	private ParticleEmitter m_Emitter = null;

	// Emits particles at the given position through the active instance
	public static void Emit(Vector2 position)
	{

		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;


		if (Instance != null)
		{
			Instance.EmitParticles(position);
		}
	}
	
	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{

		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;
		
		m_Emitter = GetComponent<ParticleEmitter>();
	}

	// Private emit function
	private void EmitParticles(Vector2 position)
	{

		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;

		if (m_Emitter != null)
		{
			// Only x and y come from the caller; z is always -1000.
			m_Emitter.transform.position = new Vector3(position.x, position.y, -1000);
		
			m_Emitter.Emit();
		}
	}

	void Destroy()
	{
		Instance = null;
	}
}
