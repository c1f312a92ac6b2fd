/*
 * Cutscene before the city level: instead of walking the player, it holds the controller's
 * fallTime at 0 until the first continue and at 0.75 afterwards. From two seconds after
 * continuing, it moves the level exit onto this object every frame.
 */
using UnityEngine;

public class ParachuteCutscene : CutsceneScript
{
	private const float VinniMoveSpeed = 0.75f;
	private const float FinishTime = 2.0f;
	
	private bool			m_StartMoving = false;
	private float			m_FinishTimer;
	
	private PlayerSpriteCharController controller;

	public OTSprite	parachute;
    // Use this for initialization
	private void Start()
	{
		txt_CutSceneTitle = "The City of Death";
		txt_CutSceneMainText = "As Vinny touched the ground, he found himself inside a strange city. An evil moon shone above and bloodthirsty eyes gleamed through the darkness, soulless beings under the influence of the Crystal Skull. Vinny braced his weapons and marched in. Grubber couldn't be that far ...";
		
		// Looked up here as well as in Update, because the else branch below writes to the
		// controller from the very first frame.
		if (controller == null)
		{
			controller = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));
		}

        ProcessText();
    }

    // Update is called once per frame
    protected override void Update()
    {
		if (controller == null)
		{
			controller = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));	
		}
		
	    if (m_StartMoving)
	    {
		    if (controller == null)
		    {
			    controller = (PlayerSpriteCharController)FindObjectOfType(typeof(PlayerSpriteCharController));
		    }
			
		    // VinniMoveSpeed is 0.75 in this class and is used directly as the fall time.
		    controller.fallTime = VinniMoveSpeed;
	    } 
		else
		{
			// Needs a PlayerSpriteCharController in the scene, since FindObjectOfType gives null
			// when none is found.
			controller.fallTime = 0.0f;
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
