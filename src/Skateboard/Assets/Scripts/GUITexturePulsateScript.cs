/*
 * Makes a GUITexture grow and shrink between MinScale and MaxScale, centred on its starting inset
 * position. Start records the original inset, and Update steps the scale by ScaleSpeed per second
 * and rebuilds the inset.
 */
using UnityEngine;

[ RequireComponent ( typeof ( GUITexture ) ) ]
public class GUITexturePulsateScript : MonoBehaviour
{
	
	bool m_Upsizing;
	GUITexture m_Texture;

	float m_OriginalWidth;
	float m_OriginalHeight;
	float m_OriginalXOffset;
	float m_OriginalYOffset;

	public float CurrentScale = .5f;
	public float MaxScale = 1.0f;
	public float MinScale = .5f;
	public float ScaleSpeed = 0.01f;

	// Use this for initialization
	void Start ()
	{
		m_Texture = GetComponent( typeof( GUITexture ) ) as GUITexture;
		m_OriginalWidth = m_Texture.pixelInset.width;
		m_OriginalHeight = m_Texture.pixelInset.height;

		m_OriginalXOffset = m_Texture.pixelInset.x;
		m_OriginalYOffset = m_Texture.pixelInset.y;

		// The texture starts growing only when CurrentScale equals MinScale exactly; any other
		// starting value makes it shrink first.
		if ( CurrentScale == MinScale )
		{
			m_Upsizing = true;
		}
		else
		{	
			m_Upsizing = false;
		}
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		CurrentScale += (m_Upsizing) ? ScaleSpeed*Time.deltaTime : -ScaleSpeed*Time.deltaTime;
		
		if ( CurrentScale >= MaxScale  )
		{
			CurrentScale = MaxScale;
			m_Upsizing = false;							
		}	
		
		if( CurrentScale <= MinScale  )
		{
			CurrentScale = MinScale;
			m_Upsizing = true;							
		}

		// An original width of 100 at scale 0.5 gives width 50 and x = original x - 25 - 20.
		m_Texture.pixelInset = new Rect( m_OriginalXOffset - (m_OriginalWidth * CurrentScale) / 2 - 20, m_OriginalYOffset - (m_OriginalHeight * CurrentScale) / 2 - 20, m_OriginalWidth * CurrentScale, m_OriginalHeight * CurrentScale );
	}
}
