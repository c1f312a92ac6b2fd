/*
 * Plays the cutscene for the descent: it sets its text, and after the player touches to continue,
 * it moves the player right every frame. m_FinishTimer counts from that continue, and once it
 * reaches two seconds the level exit is moved to this object each frame.
 */
using UnityEngine;

public class CarrierLevelCutscene : CutsceneScript
{
	private const float VinniMoveSpeed = 0.5f;
	private const float FinishTime = 2.0f;

	private bool			m_StartMoving = false;
	private float			m_FinishTimer;

	private PlayerSpriteCharController controller;
    // Use this for initialization
	private void Start()
    {
		txt_CutSceneTitle = "The Descent from Heaven";
		txt_CutSceneMainText = "Just as Vinny reached the front of the steel bird, the vile Grubber jumped into the night void, hanging by a strange contraption of cloth and wire. Red with anger, Vinny grabbed one of the strange packs and jumped after his prey...";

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
		// Only the first continue starts the walk; later touches also reach the base method, which
		// ignores them too.
		if (!m_HasContinued)
		{
			m_StartMoving = true;
		}

		base.OnContinue();
	}
}
