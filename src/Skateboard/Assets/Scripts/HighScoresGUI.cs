using UnityEngine;

public class HighScoresGUI : MonoBehaviour
{
	public GUISkin skin;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnGUI()
	{
		if( skin != null )
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log( "MainMenuGUI: GUI Skin object missing" );
		}
		
		// The button is 140 by 70, centred horizontally, with its top 160 pixels above the screen
		// bottom.
		if( GUI.Button( new Rect( Screen.width/2 - 70, Screen.height - 160, 140, 70 ), "Back" ) )
		{
			Application.LoadLevel( "mainMenu" );
		}
	}

}
