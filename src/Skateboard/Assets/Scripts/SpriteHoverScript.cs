using UnityEngine;

public class SpriteHoverScript : MonoBehaviour
{
	public Vector3 position;
	private float MaxOffset = 10; //this is max offset in units
	public float Offset; //This is the current offset
	private float MinOffset = 0; // this is the min offset (for reference)
	private float Speed = 10;
	public bool floatUp = true; // controls it start by floating up, then going down. set to false for the opposite


	private Transform m_Transform;
	private float time = 0; //needed to change the update and stop total jerkiness


	// Use this for initialization
	void Start ()
	{
		// Starting at MinOffset with floatUp false makes the first frame clamp and turn upward.
		Offset = MinOffset;
		position = gameObject.transform.position;
		m_Transform = transform;
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		time += Time.deltaTime; // this makes sure we only update 16 times per second
		// Resetting to zero drops the overshoot, so actual updates fall a bit below 16 per second.
		if ( time >= 0.0625f )
		{
			time = 0; 
			m_Transform.position = new Vector3( position.x, position.y + Offset, position.z); //update the one with the offset
		}

		if( floatUp ) //Move upwards, changing directoin when 
		{
		  // At 10 units per second, a full sweep from 0 to 10 takes one second.
		  Offset += Speed * Time.deltaTime; // this is the amount we are moving
			if ( Offset >= MaxOffset ) 
			{
			Offset = MaxOffset;
			floatUp = false; // Maximum offset reached, we need to move our platform down
			}
		}

		else
		{
		Offset -= Speed * Time.deltaTime; // this is the amount we are moving

			if ( Offset <= MinOffset ) 
			{
			Offset = MinOffset;
			floatUp = true; // minimum offset reached, we need to move our platform up
			}
		}
	}
	
}
