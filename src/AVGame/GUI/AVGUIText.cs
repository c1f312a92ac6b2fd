using UnityEngine;

/// <summary>
/// All behaviour comes from GUIControl.
/// </summary>
public class AVGUIText : GUIControl {
	
	// Use this for initialization 
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
