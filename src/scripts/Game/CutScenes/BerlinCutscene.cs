/*
 * Cutscene before the catacombs level, keeping the base class's 0.7 overlay. After the first
 * continue it makes the player walk right each frame, and once two seconds have passed since
 * continuing, it moves the level exit to this object's position on every frame.
 */
using UnityEngine;

public class BerlinCutscene : CutsceneScript
{
	private const float VinniMoveSpeed = 0.5f;
	private const float FinishTime = 2.0f;

	private bool			m_StartMoving = false;
	private float			m_FinishTimer;

	private PlayerSpriteCharController controller;
    // Use this for initialization
	private void Start()
    {
		txt_CutSceneTitle = "The Catacombs of Death";
		txt_CutSceneMainText = "Vinny carved a bloody trail through the possessed city until he was brought before a set of great doors, behind which Grubber thought he could hide. With a mighty kick, Vinny broke them open and charged in...";

        // Must follow the text assignment, because the base method splits the main text and needs
        // it set.
        ProcessText();
    }

    // Update is called once per frame
    protected override void Update()
    {
	    if (m_StartMoving)
	    {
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
