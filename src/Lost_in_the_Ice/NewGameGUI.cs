/*
 * Shows a new-game screen with Story and Survival buttons over a backdrop. Once a Story load has
 * begun, every later OnGUI call draws only the loading backdrop.
 */
using UnityEngine;

public class NewGameGUI : MonoBehaviour {

    public Texture2D Backdrop;
    public Texture2D LoadingBackdrop;
    public Texture2D LoadingMeter;
    public GUISkin skin;

    AsyncOperation m_LoadLevelOperation;

    // Use this for initialization
    void Start () 
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
        
    }

	void OnGUI () 
    {
        // A non-null operation means a Story load is in progress, so the buttons are no longer
        // drawn and cannot start a second load.
        if (m_LoadLevelOperation == null)
        {
            if (skin != null) //Check if the skin is attached
            {
                GUI.skin = skin;
            }
            else
            {
                Debug.Log("NewGameGUI: GUI Skin object missing");
            }

            //Draw the backdrop
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Backdrop, ScaleMode.ScaleAndCrop);

//++++++++++++++++ Story Button
            if (GUI.Button(new Rect(Screen.width / 2 - 140, Screen.height - 40 - 128, 285, 58), "Story Mode"))
            {
                // Story mode always restarts from level zero, overwriting any value saved under
                // this key.
                PlayerPrefs.SetInt("CurrentStoryLevel", 0);

                // Storing the operation is what switches later frames to the loading branch.
                m_LoadLevelOperation = Application.LoadLevelAsync("cutscene");
            }
//++++++++++++++++

//++++++++++++++++ Survival Button
            if (GUI.Button(new Rect(Screen.width / 2 - 140, Screen.height - 160 - 128, 285, 58), "Survival Mode"))
            {
                // This load is synchronous and leaves the field null, so no loading backdrop is
                // drawn.
                Application.LoadLevel("construct");
            }
//++++++++++++++++
        }
        else
        {
            //Draw the backdrop
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingBackdrop, ScaleMode.ScaleAndCrop);
        }
    }
}
