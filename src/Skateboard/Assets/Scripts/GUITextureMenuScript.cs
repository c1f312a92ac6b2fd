/*
 * Lays out a column of menu buttons inside the screen area covered by this object's GUITexture,
 * and loads a scene or quits when one is pressed. Start caches the texture and Update keeps the
 * spacing from going negative. OnGUI rebuilds the area on every GUI pass from the texture's
 * position, its pixel inset and the inspector fields, so edits also show in the editor.
 */
using UnityEngine;

[ ExecuteInEditMode ]
[ RequireComponent( typeof( GUITexture ) ) ]
public class GUITextureMenuScript : MonoBehaviour
{
	[ System.Serializable ]
	public class MenuButton
	{
		public string text;
		public string scene;
		public Texture2D texture;
		public bool UseLoader;
	}
	
	public GUISkin GuiSkin;
	
	public int MaxWidth = 0;
	public int MaxHeight = 0;
	
	public float ReduceWidth;
	public float ReduceHeight;
	
	public float WidthMultiplier;
	public float HeightMultiplier;
	
	public float XOffset;
	public float YOffset;
	
	public float SpaceBetweenButtons;
	
	public bool BackButton = false;
	public string BackScene;
	
	public MenuButton[] Buttons;
	
	GUITexture m_Texture;
	
	// Use this for initialization
	void Start ()
	{
		m_Texture = GetComponent( typeof( GUITexture ) ) as GUITexture;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( SpaceBetweenButtons < 0 )
			SpaceBetweenButtons = 0;
	
	}
	
	public void OnGUI()
	{
		
		if( GuiSkin != null )
		{
			GUI.skin = GuiSkin;
		}
		
		
		// X and Y are divided by the multipliers, while width and height are multiplied by them.
		// Example at 960 pixels wide: position.x 0.5, inset x -200, ReduceWidth 0.05 and
		// multiplier 1 give x = 480 - 200 + 48 = 328 and width = 400 - 96 = 304.
		Rect areaRect = new Rect( ( Screen.width * m_Texture.transform.position.x + m_Texture.pixelInset.x + ReduceWidth * Screen.width + XOffset * Screen.width ) / WidthMultiplier, (  Screen.height * m_Texture.transform.position.y + m_Texture.pixelInset.y + ReduceHeight * Screen.height + YOffset * Screen.height ) / HeightMultiplier , (m_Texture.pixelInset.width - ReduceWidth * Screen.width * 2 ) * WidthMultiplier, ( m_Texture.pixelInset.height - ReduceHeight * Screen.height * 2 ) * HeightMultiplier );
		
		GUILayout.BeginArea( areaRect );
		
		if( MaxWidth > 0 )
		{
			GUILayout.MaxWidth( MaxWidth );
		}
	
		if( MaxHeight > 0 )
		{
			GUILayout.MaxHeight( MaxHeight );
		}
		
		foreach( MenuButton button in Buttons )
		{
			
			// Entries with a texture are drawn as boxes that can't be clicked; only text entries
			// act as buttons.
			if( button.texture != null )
			{
				GUILayout.Box( button.texture );
			}
			else if( GUILayout.Button( button.text ) )
			{
			
				
				// EndArea is called before the early return so that BeginArea stays paired.
				if( button.scene == "quit" )
				{
					Application.Quit();
					GUILayout.EndArea();
					return;
				}
				else
				{
					if( button.UseLoader )
					{
						LevelLoaderScript.LoadLevel( button.scene );
					}
					else 
					{
				  		Application.LoadLevel( button.scene );
					}
				}
			}
			
			if( SpaceBetweenButtons > 0 )
			{
				// The spacing is a fraction of screen height.
				GUILayout.Space( SpaceBetweenButtons * Screen.height );
			}
		}
		
		GUILayout.EndArea();

		if( BackButton ) 
		{
		    // Uses a fixed pixel rectangle near the bottom left, outside the menu area, and always
		    // loads the scene directly.
		    if( GUI.Button( new Rect( 10, Screen.height - 80, 134, 70 ), "Back" ) )
		    {
				Application.LoadLevel( BackScene );
			} 
		} 
	}
}
