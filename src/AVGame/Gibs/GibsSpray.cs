using UnityEngine;

/// <summary>
/// Every entry point returns early when QualityManager.CanUse(2) is false. In that case Start never
/// fetches the emitter, and the guards keep the emitter from being read.
/// </summary>
public class GibsSpray : MonoBehaviour {

	
	public ParticleEmitter emitter;	
	
	float XVelocity = 750;
	
	public float AliveTime;
	public float SprayTime;
	
	// Internal reference for performance
	private Transform m_Transform;
	
	// Use this for initialization
	void Start () 
	{
		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;

		
		emitter = GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		
		m_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;

		
		
		// Emission stops once AliveTime reaches SprayTime.
		if (emitter.emit == true)
		{
			AliveTime += Time.deltaTime;
			
			if (AliveTime >= SprayTime)
			{
				emitter.emit = false;
			}
		}
	}
	
	public void SetPosition(Vector3 pos)
	{
		
		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;

		
		if (m_Transform != null)
		{
			m_Transform.position = pos;
		}
	}

	public void Spray(float time, bool left) {
		
		// Skip when the quality level does not allow effects
		if (!QualityManager.CanUse(2))
			return;

		
		SprayTime = time;
		AliveTime = 0;
		
		// Only the x velocity and its random spread follow the direction; the upward 250 and 500
		// are the same both ways.
		if (left) {
			emitter.localVelocity = new Vector3(-XVelocity, 250, 0);
			emitter.rndVelocity = new Vector3(-XVelocity * 0.5f, 500, 0);
		}
		else {
			emitter.localVelocity = new Vector3(XVelocity, 250, 0);
			emitter.rndVelocity = new Vector3(XVelocity * 0.5f, 500, 0);
		}
		
		
		// The integer Random.Range excludes its maximum, so 1 to 4 particles.
		emitter.Emit(Random.Range(1,5));
	}
}
