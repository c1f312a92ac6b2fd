using UnityEngine;

[ RequireComponent ( typeof ( GUIText ) ) ]
public class GUITextScaleScript : MonoBehaviour
{
	GUIText m_Text;
	
	public bool AllowUpsizing = false;
	public bool AllowDownsizing = false;
	
	// Use this for initialization
	void Start ()
	{

		m_Text = GetComponent<GUIText>();
		
		// Offsets are authored for a 960-pixel-wide screen; at 480 wide the multiplier is 0.5.
		float multiplier = Screen.width / 960.0f ;
		
		m_Text.pixelOffset = new Vector2( m_Text.pixelOffset.x * multiplier, m_Text.pixelOffset.y * multiplier );
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
