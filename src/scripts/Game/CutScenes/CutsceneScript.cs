/*
 * Base for the story cutscenes: it draws a darkened full-screen overlay, black bars at top and
 * bottom, a title and a body text. The title fades in after one second and the body after three.
 * After eight seconds a touch calls OnContinue, which subclasses override, and from then on Update
 * fades both texts and the overlay out. Subclasses set the two text fields and call ProcessText in
 * their Start, then run their own per-frame logic before calling base.Update.
 */
using UnityEngine;

public class CutsceneScript : MonoBehaviour
{
    private const int ScreenDivisionToCover		= 7;
	private const float AlphaFadeSpeed			= 1.0f;
	private const float TimeUntilTitleAppears	= 1;
	private const float TimeUntilTextAppears	= 3;
	private const float BarLiftSpeed			= 100;

	private const float MinTime					= 8;

	private Texture2D					    m_BarsTexture;
	public Texture2D						m_FadeTexture;		// Colour to fade to.
		

	protected string						txt_CutSceneTitle;
	protected string						txt_CutSceneMainText;

	private float						    m_TitleAlpha;
	private float							m_TextAlpha;

	private float							m_TextTimer;
	protected bool						    m_HasContinued			= false;

	private float							m_BarOffset;
	private bool							m_LiftingBars			= false;
	private float							m_Timer;

	public GUIStyle							m_TextStyle				= new GUIStyle();
	public GUIStyle							m_TextStyleSmall		= new GUIStyle();

	protected float							m_TouchTextOffset		= 400;

	/// <summary>
	/// Replaces any inspector-assigned fade texture with a 1x1 texture that OnGUI stretches over
	/// the screen; both text colours start at alpha 0, so nothing shows until Update fades them in.
	/// </summary>
	protected virtual void Awake()
    {
		// The texture used to fade to black, 1 px by 1px
		m_FadeTexture = new Texture2D( 1, 1 );

		// Check We have a valid FadeTexture
		if ( m_FadeTexture != null )
		{
			// Set the texture to be black
			m_FadeTexture.SetPixel( 0, 0, new Color( 0, 0, 0, 0.7f ) );

			// Apply changes to the texture
			m_FadeTexture.Apply();
		}

		// The texture used for the bars, 1 px by 1px
		m_BarsTexture = new Texture2D(1, 1);

		// Check We have a valid BarsTexture
		if (m_BarsTexture != null)
		{
			// Set the texture to be black
			m_BarsTexture.SetPixel(0, 0, new Color(0, 0, 0, 1f));

			// Apply changes to the texture
			m_BarsTexture.Apply();
		}

		m_TextStyle.font = AVFontManager.GetFont( "Poplar", "White", 72 );
		m_TextStyle.normal.textColor = new Color( 1.0f, 0.8f, 0.2f, 0.0f );

		m_TextStyleSmall.font = AVFontManager.GetFont( "Poplar", "White", 50 );
		m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, 0.0f);
		m_TextStyleSmall.wordWrap = true;
    }

	/// <summary>
	/// Rejoins the words split on single spaces with two spaces after each, including a trailing
	/// pair, so "a b" becomes "a  b  ". Runs of spaces yield empty words and so grow wider, and
	/// calling it twice doubles the gaps again. The main text must be set first.
	/// </summary>
	protected void ProcessText()
	{
		// Basic algorithm for spacing out words rather than using spaces to get justify effect
		string newString = string.Empty;
		string[] splitStrings = txt_CutSceneMainText.Split( new char[]{' '} );

		foreach( string str in splitStrings )
		{
			newString += str;
			newString += "  ";
		}

		txt_CutSceneMainText = newString;
	}

    // Update is called once per frame
    protected virtual void Update()
    {
		m_TextTimer += Time.deltaTime;

		if ( m_HasContinued )
		{
			if ( m_TitleAlpha > 0f )
			{
				// With AlphaFadeSpeed at 1 each fade takes about a second, and the value can pass
				// 0 or 1 by up to one frame's step.
				m_TitleAlpha -= AlphaFadeSpeed * Time.deltaTime;
				m_TextStyle.normal.textColor = GetTitleColour( m_TitleAlpha );
			}

			if ( m_TextAlpha > 0f )
			{
				m_TextAlpha -= AlphaFadeSpeed * Time.deltaTime;
				m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, m_TextAlpha);
			}

			if( m_FadeTexture != null )
			{
				// Taking the minimum means the overlay only ever gets lighter; it follows the text
				// alpha down once that drops below the current overlay alpha.
				m_FadeTexture.SetPixel( 0, 0, new Color( 0, 0, 0, Mathf.Min( m_FadeTexture.GetPixel( 0, 0 ).a, m_TextAlpha ) ) );
				m_FadeTexture.Apply();
			}
		}
		else
		{
			if ( m_TextTimer >= TimeUntilTitleAppears && m_TitleAlpha < 1.0f )
			{
				m_TitleAlpha += AlphaFadeSpeed * Time.deltaTime;
				m_TextStyle.normal.textColor = GetTitleColour( m_TitleAlpha );
			}

			if ( m_TextTimer >= TimeUntilTextAppears && m_TextAlpha < 1.0f )
			{
				m_TextAlpha += AlphaFadeSpeed * Time.deltaTime;
				m_TextStyleSmall.normal.textColor = new Color(0.9254902f, 0.87058824f, 0.7411765f, m_TextAlpha);
			}
		}

		if ( m_LiftingBars )
		{
			m_BarOffset += BarLiftSpeed * Time.deltaTime;
		}

	    m_Timer += Time.deltaTime;
	    // Input.touchCount counts touches only. Holding a finger calls OnContinue every frame, and
	    // the m_HasContinued guard there absorbs the repeats.
	    if (m_Timer >= MinTime && Input.touchCount > 0)
	    {
			OnContinue();
	    }
	   
    }

	private Color GetTitleColour( float alpha )
	{
		// 255, 204 and 51 divided by 255 give 1, 0.8 and 0.2, the same gold set in Awake.
		return GetColour( 255, 204, 51, alpha );
	}

	private Color GetColour( float r, float g, float b, float a )
	{
		return new Color( r / 255f, g / 255f, b / 255f, a );
	}


	// Called every frame there is going to be drawn to our screen.
	protected virtual void OnGUI()
	{
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_FadeTexture );

		// Screen.height divided by the int 7 is integer division: at 720 pixels each bar is 102
		// high and the bottom one starts at 618. m_BarOffset pushes the bars off the top and
		// bottom.
		GUI.DrawTexture(new Rect(0, -m_BarOffset, Screen.width, Screen.height/ScreenDivisionToCover), m_BarsTexture);
		GUI.DrawTexture(new Rect(0, m_BarOffset + Screen.height - Screen.height / ScreenDivisionToCover, Screen.width, Screen.height / ScreenDivisionToCover), m_BarsTexture);

		GUI.Label(new Rect(5, 5 + Screen.height / ScreenDivisionToCover, Screen.width, Screen.height - Screen.height / ScreenDivisionToCover * 2), txt_CutSceneTitle, m_TextStyle);
		GUI.Label(new Rect(5, 5 + Screen.height / ScreenDivisionToCover *2, Screen.width, Screen.height - Screen.height / ScreenDivisionToCover *2), txt_CutSceneMainText, m_TextStyleSmall);

		if (m_Timer >= MinTime)
		{
			// At 720 pixels this puts the prompt at 618 + 25 = 643, inside the bottom bar.
			GUI.Label(new Rect(5, Screen.height - Screen.height / ScreenDivisionToCover + Screen.height / ScreenDivisionToCover / 4, Screen.width, Screen.height / ScreenDivisionToCover), "Press to Continue...", m_TextStyleSmall);
		}
	}

	protected void LiftBars()
	{
	}

	protected virtual void OnContinue()
	{
		if (!m_HasContinued)
		{
			m_HasContinued = true;
			m_TextTimer = 0f;
		}
	}
}
