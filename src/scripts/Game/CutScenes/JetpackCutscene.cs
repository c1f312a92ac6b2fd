/*
 * Cutscene before the flying level. After the first continue, the player walks right every frame
 * and the gruberAnimation object slides right at 600 units per second. From two seconds after
 * continuing, the level exit is moved to this object's position each frame.
 */
using UnityEngine;

public class JetpackCutscene : CutsceneScript
{
	private const float VinniMoveSpeed = 0.5f;
	private const float FinishTime = 2.0f;
	public const float gruberSpeed = 600;
	
	private bool			m_StartMoving = false;
	private float			m_FinishTimer;
	
	private PlayerSpriteCharController controller;

	public GameObject gruberAnimation;
    // Use this for initialization
	private void Start()
    {
		txt_CutSceneTitle = "Flight of the Valkyries";
		txt_CutSceneMainText = "Cornered, panicked and with his underground in ruins, the Despicable Grubber launched himself to the air, desperate to escape. Yet there no escape was to be found from Vinny as the son of Vin launched into the sky determined to end this chase once and for all...";

        ProcessText();
    }

    // Update is called once per frame
    protected override void Update()
    {
	    if (m_StartMoving)
	    {
		    if (controller == null)
		    {
			    // The player is found on the first moving frame and cached after that.
			    controller = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));
		    }
			
		    controller.MoveRight();
			// The Grubber animation is optional; leaving it unassigned just skips the slide.
			if (gruberAnimation != null)
			{
				// Displacement is scaled by deltaTime, so at 60 fps each frame moves 10 units.
				gruberAnimation.transform.position += new Vector3(gruberSpeed * Time.deltaTime, 0, 0);
			}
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
