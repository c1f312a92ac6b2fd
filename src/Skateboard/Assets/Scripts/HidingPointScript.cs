/*
 * Turns this object into a touchable hiding point. Start attaches an ObjectTouchListener with no
 * padding and subscribes to touch-down. Each touch passes this point's position and the point
 * itself to the player controller. A one-way flag records whether items have been handed out.
 */
using UnityEngine;

public class HidingPointScript : MonoBehaviour 
{
	
	Transform m_Transform;
	ObjectTouchListener m_TouchListener;
	PlayerSpriteCharController m_PlayerScript;
	
	public Texture2D GizmoTexture;
	
	bool m_HasGivenItems = false;
	
	// Use this for initialization
	void Start()
	{
		
		if( m_TouchListener == null )
		{
			m_TouchListener = gameObject.AddComponent( typeof( ObjectTouchListener ) ) as ObjectTouchListener;
			
			if( m_TouchListener != null )
			{
				m_TouchListener.OnTouchDown += new ObjectTouch( OnTouch );
				m_TouchListener.padding = 0;
			}
		}
		
		m_Transform = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_PlayerScript == null )
		{
			// Keeps searching every frame until a player controller exists.
			m_PlayerScript = FindObjectOfType( typeof( PlayerSpriteCharController ) ) as PlayerSpriteCharController;
		}
	}
	
	void OnDestroy()
	{
		// A new delegate built from the same method matches the one added in Start, so this
		// removes it.
		m_TouchListener.OnTouchDown -= new ObjectTouch( OnTouch );
	}
	
	void OnDrawGizmos()
	{
		if( GizmoTexture != null )
		{
			Gizmos.DrawGUITexture( new Rect( transform.position.x - transform.localScale.x/2, transform.position.y + transform.localScale.y/2, transform.localScale.x, -transform.localScale.y ), GizmoTexture );
		}
	}
	
	void OnTouch( object sender, System.EventArgs e )
	{
		Debug.Log( "Hiding point ontouch" );
		m_PlayerScript.ActivateHidingPoint( m_Transform.position, this );
	}
	
	public bool HasGivenItems()
	{
		return m_HasGivenItems;
	}
	
	public void ItemsGiven()
	{
		m_HasGivenItems = true;
	}
}
