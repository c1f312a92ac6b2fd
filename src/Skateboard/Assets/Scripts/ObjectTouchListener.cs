/*
 * Raises events when a tap or touch-down from TouchInputManager lands on this object's box in
 * screen space. Each frame the object's world position is projected to the screen and a box is
 * built around it. The first matching touch in the list raises its event and ends the scan.
 */
using UnityEngine;

public class ObjectTouchListener : MonoBehaviour 
{
	
	public int padding = 20;
	
	public event ObjectTouch OnTouch;
	public event ObjectTouch OnTouchDown;
	
	private int divider;
	
	void Start()
	{
		// On screens under 800 pixels wide, the half-size is a quarter of the scale; otherwise it
		// is half. A scale of 100 gives ±25 or ±50 pixels.
		if ( Screen.width < 800 )
		{
			divider = 4;
		}
		else
		{
			divider = 2;
		}
	}
	
	
	void Update()
	{
		
		if( TouchInputManager.sm_Touches.Count > 0 )
		{
			
			Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint( gameObject.transform.position );
			
			PlayerControls.GUIRectangle rect = new PlayerControls.GUIRectangle();
			
			rect.x1 = (int)( screenPosition.x - gameObject.transform.localScale.x / divider );
			rect.x2 = (int)( screenPosition.x + gameObject.transform.localScale.x / divider );
			rect.y1 = (int)( screenPosition.y - gameObject.transform.localScale.y / divider );
			rect.y2 = (int)( screenPosition.y + gameObject.transform.localScale.y / divider );
			
			foreach( AceTouchInput touchInput in TouchInputManager.sm_Touches )
			{
				
				if ( touchInput.TouchType == AceTouchType.TAP )
				{
				
					if( PlayerControls.RectangleHit( touchInput.Position, rect.Pad( padding ) ) )
					{
						// then invoke the event
						if( OnTouch != null )
						{
							OnTouch( this, System.EventArgs.Empty );
						}
						// Only the first hit of either kind is handled each frame.
						break;
					}
				}
				
				else if ( touchInput.TouchType == AceTouchType.DOWN )
				{
				
					if( PlayerControls.RectangleHit( touchInput.Position, rect.Pad( padding ) ) )
					{
						// then invoke the event
						if( OnTouchDown != null )
						{
							OnTouchDown( this, System.EventArgs.Empty );
						}
						break;
					}
				}
			}
		}
	}
}
