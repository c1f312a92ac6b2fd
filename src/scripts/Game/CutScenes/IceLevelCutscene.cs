/*
 * Cutscene before the ice level: after the first continue it glides this object toward (0, -50,
 * -200). From two seconds after continuing, it moves the level exit to this object's current
 * position every frame.
 */
using UnityEngine;

public class IceLevelCutscene : CutsceneScript
{
	private const float VinniMoveSpeed = 0.5f;
	private const float FinishTime = 2.0f;
	
	private Vector3			m_FinalVinni		= new Vector3( 00, -50, -200 );
	
	private bool			m_StartMoving		= false;
	private float			m_FinishTimer;
	
    // Use this for initialization
	private void Start()
    {
		txt_CutSceneTitle = "The White Chariot";
		txt_CutSceneMainText = "Like a lion did Vinny chase after the vile Gruber. The villain thought himself safe as he was speeding away on the metal beast he called 'truck', but as he would soon find out he was sorely mistaken...";
        ProcessText();
    }

    // Update is called once per frame
    protected override void Update()
    {
        if (m_StartMoving)
        {
            // Each frame covers deltaTime × 0.5 of the remaining gap, an exponential ease. At 60
            // fps that is about 0.83% of the distance per frame, so the object slows near the
            // target and never lands on it exactly.
            transform.position += (m_FinalVinni - transform.position) * ( Time.deltaTime * VinniMoveSpeed );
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
