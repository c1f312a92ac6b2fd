/*
 * Turns an OTSprite into a touchable button: Start adds an ObjectTouchListener to the sprite's
 * object and subscribes the control's GuiFunction to its OnTouch event.
 */
using UnityEngine;
using System;

public class AVGUIButton : GUIControl {
	
	private OTSprite m_ControlSprite;
	private ObjectTouchListener m_TouchListener;
	
	// Use this for initialization
	void Start () {
		m_ControlSprite = GetComponent<OTSprite>();
		
		m_TouchListener = m_ControlSprite.gameObject.AddComponent<ObjectTouchListener>();
		// Adds the delegate held at this moment, so a function set through AddFunction after Start
		// is not subscribed.
		m_TouchListener.OnTouch += GuiFunction;
	}

	void HandleM_TouchListenerOnTouch (object sender, EventArgs e)
	{
		Debug.Log ("Touch listener");
	}

	public override void CheckTouch(AceTouchInput touch)
	{
	}
	
	private Rect ConstructRectFromOTSprite()
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(m_ControlSprite.transform.position);
		
		Debug.Log ("ConstructRectFromOTSprite() - * Sprite Location: "+ pos +" Size: "+ m_ControlSprite.size +"*");
		
		Rect rect = new Rect(pos.x - m_ControlSprite.size.x/2, pos.y - m_ControlSprite.size.y/2,
			m_ControlSprite.size.x, m_ControlSprite.size.y);
		
		return rect;
	}
}
