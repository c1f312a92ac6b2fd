/*
 * Shows a short-lived sprite from an atlas at a given spot and shrinks it every frame until its
 * timer runs out. Initialize must run first to build the sprite and its alpha-blended material;
 * until then Flash, FlashFollow and Update do nothing. Flash sets position, scale, lifetime and
 * shrink factor, and Update counts the lifetime down, hides the sprite when it ends and then parks
 * it at (-10000, -10000).
 */
using UnityEngine;

public class MuzzleFlashScript : MonoBehaviour
{
	public OTSpriteAtlasCocos2D Container;
	public int FrameIndex = 0;
	public Vector2 SpriteDimensions;
	private float m_AliveTime = 0.01f;
	private float m_Decrement = 0.0f;
	
	private OTSprite m_MuzzleFlashSprite;
	private Material m_FlashMaterial;
	
	public void Initialize()
	{
		m_MuzzleFlashSprite = AVUtility.ConstructSprite(Container, FrameIndex);
		
		m_FlashMaterial = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		m_FlashMaterial.SetTexture("_MainTex", Container.texture);
		
		m_MuzzleFlashSprite.material = m_FlashMaterial;
		m_MuzzleFlashSprite.visible = false;
		
		m_MuzzleFlashSprite.gameObject.name = "Muzzle flash sprite";
		m_MuzzleFlashSprite.position = new Vector2(-10000, -10000);
	}
	
	public void Flash(Vector3 position, float size, float time, float sizeDecrement)
	{
		if (m_MuzzleFlashSprite != null)
		{
			m_MuzzleFlashSprite.transform.position = position;
			// Size is relative to SpriteDimensions: dimensions (32, 16) with size 2 gives (64,
			// 32).
			m_MuzzleFlashSprite.size = SpriteDimensions * size;
			m_AliveTime = time;
			m_Decrement = sizeDecrement;
			m_MuzzleFlashSprite.visible = true;
		}
	}
	
	public void FlashFollow(Vector3 position)
	{
		if (m_MuzzleFlashSprite != null)
		{
			m_MuzzleFlashSprite.transform.position = position;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_MuzzleFlashSprite != null)
		{
			if (m_AliveTime > 0.0f)
			{
				m_AliveTime -= Time.deltaTime;
				
				m_MuzzleFlashSprite.material = m_FlashMaterial;
				m_MuzzleFlashSprite.material.SetTexture("_MainTex", Container.texture);
				
				// The shrink factor applies once per frame, not per second: with 0.9, three frames
				// leave 0.9^3, about 0.73 of the start size.
				m_MuzzleFlashSprite.size *= m_Decrement;
				
				if (m_AliveTime <= 0.0f)
				{
					m_MuzzleFlashSprite.visible = false;
				}
			}
			else
			{
				m_MuzzleFlashSprite.position = new Vector2(-10000, -10000);
			}
		}
	}
}
