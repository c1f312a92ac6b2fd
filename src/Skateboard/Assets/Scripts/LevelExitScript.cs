/*
 * Draws an editor gizmo texture over the exit's area, using the position and scale captured once
 * in Start, so later moves don't show until Start runs again.
 */
using UnityEngine;

[ ExecuteInEditMode ]
public class LevelExitScript : MonoBehaviour
{
	
	public Texture2D GizmoTexture;
	
	float width;
	float height;
	
	float x;
	float y;

	// Use this for initialization
	void Start ()
	{
		width = transform.localScale.x;
		height = transform.localScale.y;
		
		x = transform.position.x;
		y = transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnDrawGizmos()
	{
		if( GizmoTexture != null )
		{
			Gizmos.DrawGUITexture( new Rect( x - width/2, y + height/2, width, -height ), GizmoTexture );
		}
	}
}
