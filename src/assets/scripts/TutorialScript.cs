/*
 * Shows a sequence of full-width slides, advanced by a touch or automatically every seven seconds,
 * with the outgoing slide drawn over the new one and swept off to the left. The last slide waits
 * for a Next button instead. Pressing Next there, or Skip on any earlier slide, sets the end flag,
 * on which Update loads the first level. Update owns the index and timers, OnGUI draws from them
 * and handles the buttons, and FireScreen starts each sweep.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
	//controls
	private const float MaxTimerDelay = 0.2f;
	/// <summary>
	/// Sweep speed in screen widths per second, so a slide clears the screen in about half a
	/// second.
	/// </summary>
	private const float ScreenSpeed = 2.0f;
	/// <summary>
	/// Seconds a slide stays before advancing on its own; an accepted touch restarts this wait.
	/// </summary>
	private const float DelayBetweenSlides = 7.0f;
	
	//data
	private int m_ScreenShowing = 0;
	/// <summary>
	/// Once true, Update calls LevelLoaderScript.LoadLevel on every frame it runs.
	/// </summary>
	private bool m_HasTutorialEnded = false;
	/// <summary>
	/// Time since the last accepted touch; touches within 0.2 s of it are ignored.
	/// </summary>
	private float m_DelayTimer;
	private bool m_FiringScreen;
	/// <summary>
	/// X position of the outgoing slide, starting at 0 and decreasing.
	/// </summary>
	private float m_ScreenXOffset;
	private float m_SlideDelayTimer;
	private float m_ScreenWidth;
	private float m_ScreenHeight;
	private float m_ScreenPosY;
	private float m_ButtonWidth;
	private float m_ButtonHeight;
	/// <summary>
	/// Eight intro slides followed by the final tutorial slide, which is the only one showing the
	/// Next button.
	/// </summary>
	private Texture2D[] m_TutorialTextures;
	
	//textures
	private Texture2D m_ButtonTex, m_ButtonTexShadow;
	
	//styles
	private GUIStyle m_ButtonStyle = new GUIStyle();
	
	// Use this for initialization
	void Start ()
	{
		m_TutorialTextures = new Texture2D[9];		
		m_TutorialTextures[0] =	AVUtility.LoadTextureFromResources("intro1");
		m_TutorialTextures[1] =	AVUtility.LoadTextureFromResources("intro2");
		m_TutorialTextures[2] =	AVUtility.LoadTextureFromResources("intro3");
		m_TutorialTextures[3] =	AVUtility.LoadTextureFromResources("intro4");	
		m_TutorialTextures[4] =	AVUtility.LoadTextureFromResources("intro5");	
		m_TutorialTextures[5] =	AVUtility.LoadTextureFromResources("intro6");	
		m_TutorialTextures[6] =	AVUtility.LoadTextureFromResources("intro7");	
		m_TutorialTextures[7] =	AVUtility.LoadTextureFromResources("intro8");	
		m_TutorialTextures[8] =	AVUtility.LoadTextureFromResources("tutorial_ScreenA");
		m_ButtonTex = AVUtility.LoadTextureFromResources("button_MediumBlank");
		m_ButtonTexShadow = AVUtility.LoadTextureFromResources("button_MediumBlankHover");
		
		m_ButtonStyle.normal.background = m_ButtonTex;
		m_ButtonStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_ButtonStyle.hover.background = m_ButtonTex;
		m_ButtonStyle.hover.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_ButtonStyle.active.background = m_ButtonTexShadow;
		m_ButtonStyle.active.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Asks for 60 at the 960-wide design size; GetFont rescales it, so a 1136-wide screen asks
		// for about 71 and gets the 72 face.
		m_ButtonStyle.font = AVFontManager.GetFont("Woodstamp", "White", 60);

		m_ButtonStyle.alignment = TextAnchor.MiddleCenter;
		
		AVAudioManager.PlayMusic("music_shop");
		
		// Everything scales by Screen.width / 960, so slides always fill the width at a 3:2 ratio:
		// on 1136 x 640 the slide is 1136 x 757.3 and a button 189.3 x 94.7.
		m_ScreenWidth = 960.0f * (Screen.width / 960.0f);
		m_ScreenHeight = 640.0f * (Screen.width / 960.0f);
		m_ButtonWidth = 160.0f * (Screen.width / 960.0f);
		m_ButtonHeight = 80.0f * (Screen.width / 960.0f);
		
		// Centres the slide vertically; with the numbers above this is (640 - 757.3) / 2 = -58.7,
		// cropping top and bottom equally.
		m_ScreenPosY = (Screen.height - m_ScreenHeight)/2;
	}
	
	void OnGUI()
	{
		GUI.depth = 0;
		// After Next moves the index past the end, the last slide keeps being drawn until the
		// level loads.
		if (m_ScreenShowing < m_TutorialTextures.Length)
		{
			GUI.DrawTexture(new Rect(0.0f, m_ScreenPosY, m_ScreenWidth, m_ScreenHeight), m_TutorialTextures[m_ScreenShowing]);
		}
		else
		{
			GUI.DrawTexture(new Rect(0.0f, m_ScreenPosY, m_ScreenWidth, m_ScreenHeight), m_TutorialTextures[m_TutorialTextures.Length - 1]);
		}
		
		// Drawn after the current slide so it covers it until swept away; index minus one is the
		// slide just left.
		if (m_FiringScreen)
		{
			GUI.depth = -100;
			GUI.DrawTexture(new Rect(m_ScreenXOffset, m_ScreenPosY, m_ScreenWidth, m_ScreenHeight), m_TutorialTextures[m_ScreenShowing - 1]);
		}
			
		// Skip appears on every slide but the last.
		if (m_ScreenShowing < m_TutorialTextures.Length - 1)
		{
			if(GUI.Button(new Rect(Screen.width - m_ButtonWidth - 2.0f, 2.0f, m_ButtonWidth, m_ButtonHeight), "Skip", m_ButtonStyle))
			{
				m_HasTutorialEnded = true;
			}
		}
		
		if (m_ScreenShowing < m_TutorialTextures.Length - 1)
		{
		
			
		}
		else
		{
			// Only the last slide has Next; it moves the index past the end, which ends the
			// tutorial.
			if(GUI.Button(new Rect(Screen.width / 2 - m_ButtonWidth/2 - 2.0f, Screen.height - m_ButtonHeight - 2.0f, m_ButtonWidth, m_ButtonHeight), "Next", m_ButtonStyle))
			{
				m_ScreenShowing++;
				if (m_ScreenShowing >= m_TutorialTextures.Length)
				{
					m_HasTutorialEnded = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the sweep of the slide just left, from the left edge.
	/// </summary>
	void FireScreen()
	{
		m_FiringScreen = true;
		m_ScreenXOffset = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_DelayTimer += Time.deltaTime;
		// Automatic and touch advances stop at the last slide, so only Next or Skip can end the
		// tutorial.
		if (m_ScreenShowing < m_TutorialTextures.Length - 1)
		{
			if (m_DelayTimer >= MaxTimerDelay)
			{		
				// Only the first new touch in a frame counts; the break ignores the rest.
				for (int i = 0; i < Input.touchCount; ++i)
				{
			        if (Input.GetTouch(i).phase == TouchPhase.Began)
			        {
						m_ScreenShowing++;		
						FireScreen();
						m_DelayTimer = 0.0f;
						m_SlideDelayTimer = 0.0f;
						if (m_ScreenShowing >= m_TutorialTextures.Length)
						{
							m_HasTutorialEnded = true;
						}
						break;
					}
				}
			}
			
			// Touch and timer cannot both advance in one frame, since an accepted touch has just
			// reset this timer.
			m_SlideDelayTimer += Time.deltaTime;
			if (m_SlideDelayTimer >= DelayBetweenSlides)
			{
				m_ScreenShowing++;
				FireScreen();
				m_SlideDelayTimer = 0.0f;
			}
		}	
	
		if (m_FiringScreen)
		{
			// The sweep ends once the slide has moved more than one screen width left.
			if (m_ScreenXOffset < -Screen.width)
			{
				m_FiringScreen = false;
			}
			else if (m_ScreenShowing < m_TutorialTextures.Length)
			{
				m_ScreenXOffset -= (Screen.width * Time.deltaTime * ScreenSpeed);
			}
		}
		
		if (m_HasTutorialEnded)
		{
			LevelLoaderScript.LoadLevel("IceLevelA");
		}
	}
}
