using UnityEngine;

public class AnimationTest : MonoBehaviour 
{
	public GameObject digSpritePrototype;
	public OTSpriteAtlasCocos2D spriteContainer;
	public OTAnimation spriteAnimation;
	
	// Use this for initialization
	void Start () 
	{
		// Creates one copy of the prototype at this object's position on start.
		GameObject obj = Instantiate(digSpritePrototype) as GameObject;
		obj.transform.position = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
