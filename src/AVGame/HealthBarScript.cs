using UnityEngine;

/// <summary>
/// Holds bar settings only; Start and Update do nothing.
/// </summary>
public class HealthBarScript : MonoBehaviour {
	
	public float Max;
	public float Min;
	
	public GUISkin skin;
	
	public float barDisplay; // between 0 and 1
	
	public Texture2D emptyTex;
	public Texture2D fullTex;
	
	public Vector2 pos = new Vector2(20,40);
	public Vector2 size = new Vector2(60,20);
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
