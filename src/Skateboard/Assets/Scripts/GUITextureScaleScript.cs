/*
 * Once the GUITexture has a texture, scales its inset position and size by Screen.width / 960,
 * just once. At 480 pixels wide, everything is halved.
 */
using UnityEngine;
using System.Collections;

[ RequireComponent ( typeof ( GUITexture ) ) ]
public class GUITextureScaleScript : MonoBehaviour
{
	GUITexture m_Texture;
	public bool AllowUpsizing = false;
	public bool AllowDownsizing = false;

	SceneLoader loader;

	// Use this for initialization
	void Awake ()
	{
	
	}
	
	IEnumerator Start()
	{
	
		m_Texture = GetComponent( typeof( GUITexture ) ) as GUITexture;
 
		// Start is a coroutine, so it waits one frame at a time until a texture is assigned.
		while( m_Texture.texture == null )
		{
			yield return new WaitForEndOfFrame();
		}
		
		float originalWidth = m_Texture.pixelInset.width;
		float originalHeight = m_Texture.pixelInset.height;

		float multiplier = Screen.width / 960.0f ;
		
		m_Texture.pixelInset = new Rect( m_Texture.pixelInset.x * multiplier, m_Texture.pixelInset.y * multiplier, originalWidth * multiplier, originalHeight * multiplier );
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
