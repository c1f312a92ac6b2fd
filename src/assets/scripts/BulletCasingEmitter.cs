/*
 * Initialize must run before Shoot or SetPosition, which do nothing until then. It caches the
 * emitter and transform and turns continuous emission off, so casings appear only in the bursts
 * that Shoot asks for.
 */
using UnityEngine;

/// <summary>
/// Ejects spent casings from the "BulletCasingParticles" prefab's particle emitter.
/// </summary>
public class BulletCasingEmitter : MonoBehaviour
{
	private ParticleEmitter m_Emitter;
	private Transform m_Transform;

	public void Initialize()
	{
		m_Emitter = GetComponent<ParticleEmitter>();
		m_Transform = transform;
		if (m_Emitter == null)
		{
			Debug.LogError("BulletCasingEmitter: Initialize() - * ParticleEmitter not found *");
			return;
		}
		m_Emitter.emit = false;
	}

	public void Shoot(int count)
	{
		if (m_Emitter != null)
		{
			m_Emitter.Emit(count);
		}
	}

	public void SetPosition(Vector3 position)
	{
		if (m_Transform != null)
		{
			m_Transform.position = position;
		}
	}
}
