/*
 * Drives the cutscene before the metal cave level: it sets its title and text and halves the base
 * overlay's darkness. Once continued, it walks the player right every frame, and after two seconds
 * it keeps placing the level exit at this object's position.
 */
using UnityEngine;

public class BaseLevelCutsceneA : CutsceneScript
{
	private const float VinniMoveSpeed = 0.5f;
	private const float FinishTime = 2.0f;

	private bool			m_StartMoving = false;
	private float			m_FinishTimer;

	private PlayerSpriteCharController controller;
    // Use this for initialization
	private void Start()
    {
		txt_CutSceneTitle = "The Metal Cave";
		txt_CutSceneMainText = "Grubber run into his metal cave, cowardly hiding behind soulless legions and metal beasts. Any regular man would have thought twice about going in but Vinny knew not the meaning of fear ...";

	    // Overrides the 0.7 alpha from the base Awake, which has already run when Start is called.
	    m_FadeTexture.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.35f));
	    m_FadeTexture.Apply();

        ProcessText();
    }

    // Update is called once per frame
    protected override void Update()
    {
	    if (m_StartMoving)
	    {
		    // The player is looked up only once movement starts, and is then cached.
		    if (controller == null)
		    {
			    controller = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));
		    }
			
		    controller.MoveRight();
	    }

        if (m_HasContinued)
        {
	        m_FinishTimer += Time.deltaTime;

	        if (m_FinishTimer >= FinishTime)
	        {
	            LiftBars();
		        LevelExitScript exitDoor = (LevelExitScript)FindObjectOfType(typeof(LevelExitScript));
		        exitDoor.transform.position = transform.position;
	        }
        }


        base.Update();
    }

	protected override void OnContinue()
	{
		if (!m_HasContinued)
		{
			m_StartMoving = true;
		}

		base.OnContinue();
	}
}
