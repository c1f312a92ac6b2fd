using UnityEngine;

public class MainMenuGUI : MonoBehaviour {

    //****** Member Variables ******
    public GUISkin skin;
    /// <summary>
    /// True only when a saved-game key existed at Start; it gates the Continue button.
    /// </summary>
    bool m_CanContinue;
    //******************************

    // Use this for initialization
    void Start()
    {
        //if this key appears, the user has a game saved
        if (PlayerPrefs.HasKey("canContinue"))
        {
            // HasKey is read before the prefs are cleared below, so this run still sees the key
            // left by the previous run.
            m_CanContinue = true;
        }
        Debug.LogWarning("TODO: THIS MUST BE DELETED FOR RELEASE");
        PlayerPrefs.DeleteAll();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (skin != null) //Check if the skin is attached
        {
            GUI.skin = skin;
        }
        else
        {
            Debug.Log("MainMenuGUI: GUI Skin object missing");
        }

//		++++++ Start Button
		if (GUI.Button (CreateButtonRect (0.25f, 0.25f, 0, 0, 0.75f), "New Game")) {
			Application.LoadLevel ("IceStageA");
		}
//		++++++

//		++++++ More Games Button
        if (GUI.Button(CreateButtonRect(0.25f, 0.5f, 0, 0, 0.75f), "More Games"))
        {
            Application.LoadLevel("moreGames");
        }
//		++++++

//		++++++ Instructions Button
        if (GUI.Button(CreateButtonRect(0.25f, 0.75f, 0, 0, 0.75f), "Instructions"))
        {
            Application.LoadLevel("instructions");
        }
//		++++++

//		++++++ Continue Button
		if (m_CanContinue && GUI.Button (CreateButtonRect (0.75f, 0.5f, 0, 0, 0.75f), "Continue")) {
			Application.LoadLevel ("construct");
		}
//		++++++
	}

	/// <summary>
	/// x and y are screen fractions, with y measured from the bottom, and the rect is centred on
	/// that point. With scale 0.75 the button is 213.75x43.5, so y 0.25 on a 640-high screen puts
	/// its top at 480 - 21.75 = 458.25.
	/// </summary>
	Rect CreateButtonRect (float x, float y, float xOffset, float yOffset, float scale)
	{
		return new Rect (Screen.width * x + xOffset - (285.0f * scale) / 2, Screen.height - (Screen.height * y) + yOffset - (58.0f * scale) / 2, 285 * scale, 58 * scale);
	}
}
