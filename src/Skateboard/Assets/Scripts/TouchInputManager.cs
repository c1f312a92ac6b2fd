/*
 * Rebuilds a shared static list of input events every frame from device touches and the left mouse
 * button, so scripts such as ObjectTouchListener can read presses and taps without calling Input
 * themselves. DOWN entries are also kept in a second list across frames. When the same finger, or
 * the mouse, is released within MaxTapDistance pixels of where it went down, a TAP entry is added
 * next to the UP entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class AceTouchInput
{
	public Vector2 Position;
	public AceTouchType TouchType;
	public int Age = 0;
	public int ID;
}

public class TouchInputManager : MonoBehaviour 
{
	/// <summary>
	/// Cleared at the start of every Update, so it holds only this frame's events.
	/// </summary>
	public static List<AceTouchInput> sm_Touches = new List<AceTouchInput>();
	/// <summary>
	/// Persists across frames; each press entry stays until its release is seen.
	/// </summary>
	private static List<AceTouchInput> sm_TouchBegins = new List<AceTouchInput>();
	private static bool sm_MouseDown = false;

    private Texture2D m_Begun;
    private Texture2D m_Hover;
    private Texture2D m_Stationary;
    private Texture2D m_End;

    /// <summary>
    /// Measured in screen pixels; the release must be strictly closer than this.
    /// </summary>
    public float MaxTapDistance = 50;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( sm_Touches == null )
			sm_Touches = new List<AceTouchInput>();
		else
			sm_Touches.RemoveRange( 0, sm_Touches.Count );
		
		// loop through all touch inputs
		for( int i = 0; i < Input.touchCount; i++ )
		{
			
			Touch newTouch = Input.GetTouch( i );
			
			if( newTouch.phase == TouchPhase.Began )
			{
				
				// Skips a finger that is already recorded this frame.
				bool addTouch = true;;
				
				foreach( AceTouchInput touch in sm_Touches )
				{
					if( touch.ID == newTouch.fingerId )
					{
						addTouch = false;
						break;
					}
				}
				
				if( addTouch )
				{
					AceTouchInput input = new AceTouchInput();
					input.Position = newTouch.position;
					input.TouchType = AceTouchType.DOWN;
					input.ID = newTouch.fingerId;
					
					sm_Touches.Add( input );
					sm_TouchBegins.Add( input );
				}
				
			}
			
			// Held touches add a position-only entry whose ID and TouchType keep their default
			// values.
			if( newTouch.phase == TouchPhase.Moved || newTouch.phase == TouchPhase.Stationary )
			{
				
				bool isStored = false;
				
				foreach( AceTouchInput touch in sm_Touches )
				{
					if( touch.ID == newTouch.fingerId )
					{
						isStored = true;
						break;
					}
				}
				
				if( !isStored )
				{
					AceTouchInput input = new AceTouchInput();
					input.Position = newTouch.position;
					sm_Touches.Add( input );
				}
				
			}
			
			if( newTouch.phase == TouchPhase.Ended )
			{
				
				bool addTouch = true;;
				
				foreach( AceTouchInput touch in sm_Touches )
				{
					if( touch.ID == newTouch.fingerId )
					{
						addTouch = false;
						break;
					}
				}
				
				if( addTouch )
				{
					AceTouchInput input = new AceTouchInput();
					input.Position = newTouch.position;
					input.TouchType = AceTouchType.UP;
					input.ID = newTouch.fingerId;
					
					sm_Touches.Add( input );
					
					for( int k = 0; k < sm_TouchBegins.Count; k ++ )
					{
						
						AceTouchInput tapInput = sm_TouchBegins[k];
						
						if( tapInput.ID == input.ID )
						{
							
							// The entry is removed whether or not the release counts as a tap.
							sm_TouchBegins.Remove( tapInput );
							
							// A press at (100,100) and a release at (130,140) are exactly 50
							// apart, so with the default of 50 no tap is added.
							if ( Vector2.Distance( tapInput.Position, input.Position ) < MaxTapDistance )
							{
							
								AceTouchInput tap = new AceTouchInput();
								tap.Position = input.Position;
								tap.TouchType = AceTouchType.TAP;
								tap.ID = input.ID;
								
								sm_Touches.Add( tap );
								
								break;
							}
						}
					}
					
					
				}
			}
		}
		
		if ( Input.GetMouseButton(0) )
		{
			
			// The first held frame becomes a DOWN entry; later held frames add position-only
			// entries.
			if( !sm_MouseDown )
			{
				AceTouchInput input = new AceTouchInput();
				input.Position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
				input.TouchType = AceTouchType.DOWN;
				
				sm_Touches.Add( input );
				sm_TouchBegins.Add( input );
				
				sm_MouseDown = true;
			}
			else
			{
				AceTouchInput input = new AceTouchInput();
				input.Position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
				sm_Touches.Add( input );
				sm_MouseDown = true;
			}
		}
		else if( sm_MouseDown )
		{
			 
			sm_MouseDown = false;
			
			foreach( AceTouchInput touch in sm_TouchBegins )
			{
				// Mouse entries never set an ID, so they carry 0.
				if ( touch.ID == 0 && touch.TouchType == AceTouchType.DOWN )
				{
					
					// find out if we are close enough...
					
					float dist = Vector2.Distance( touch.Position, new Vector2( Input.mousePosition.x, Input.mousePosition.y ) );
					
					if( dist < MaxTapDistance )
					{
						AceTouchInput tap = new AceTouchInput();
						tap.Position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
						tap.TouchType = AceTouchType.TAP;
				
						sm_Touches.Add( tap );	
					}	
					
					// The break right after Remove stops the foreach before it moves on over the
					// changed list.
					sm_TouchBegins.Remove( touch );
					
					break;
				}
			}
			
			// Add mouse up event
			AceTouchInput input = new AceTouchInput();
			input.Position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
			input.TouchType = AceTouchType.UP;
				
			sm_Touches.Add( input );
			
		}
	}
	
}
