using UnityEngine;

public class ShelfMoveHeightScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Integer division: on a 640-pixel-high screen y becomes 80, and x and z are kept.
		transform.position = new Vector3(transform.position.x, Screen.height / 8, transform.position.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
