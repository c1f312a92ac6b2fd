using UnityEngine;
using System.Collections;

[RequireComponent (typeof (EnemySpriteCharController))]
public class EnemyBehaviour : MonoBehaviour
{
    public enum BehaviourPattern
    {
        Idle,
        WalkLeft,
        WalkRight,
        AttackPlayer,
        Confused,
        Digging,
        Resetting
    }
	
	public void UpdatePattern(BehaviourPattern pattern)
	{
        if(pattern == BehaviourPattern.AttackPlayer && m_Cutscene)
        {
            return;
        }

		Pattern = pattern;

        if(EnemyCharacterController == null)
        {
            EnemyCharacterController = this.GetComponent< EnemySpriteCharController >();
        }

        EnemyCharacterController.IsDigging = false;

        if(Pattern == BehaviourPattern.Idle)
        {
            idleTime = 0;
        }

		if(Pattern == BehaviourPattern.WalkLeft)
		{
			#if DEBUG_ENEMY
			Debug.Log("Walk Left");
			#endif
		}

		if(Pattern == BehaviourPattern.WalkRight)
		{
			#if DEBUG_ENEMY
			Debug.Log("Walk Right");
			#endif
		}
		
		if(Pattern == BehaviourPattern.AttackPlayer)
		{
			#if DEBUG_ENEMY
			Debug.Log("Attack");
			#endif
		}

		if(Pattern == BehaviourPattern.Confused)
		{
			#if DEBUG_ENEMY
			Debug.Log("Confused");
			#endif
		}

		if(Pattern == BehaviourPattern.Digging)
		{
            EnemyCharacterController.IsDigging = true;
		}		
	}

	private IEnumerator IdlePattern()
	{
        EnemyCharacterController.SetIdle();
		
        if(m_Cutscene == false && this.PlayerCharacterController != null)
		{
	        CurrentDistance = Mathf.Abs( this.PlayerCharacterController.transform.position.x - this.transform.position.x );
	        if(CurrentDistance < Range)
	        {
                if(PlayerCharacterController.IsHiding() == false)
                {
                    UpdatePattern(BehaviourPattern.AttackPlayer);
  
                    FacePlayer();

			        yield return new WaitForSeconds(1.0f);
                }
			}
	        else if(EnemyCharacterController.IsAvailable == false)
	        {
                idleTime++;

                if(idleTime >= 1)
                {
                    EnemyCharacterController.Reset();
                }

			}
		}

		yield return null;
	}

	private IEnumerator WalkLeftPattern()
	{
        EnemyCharacterController.MoveLeft();

		if(this.PlayerCharacterController != null)
		{
            CurrentDistance = Mathf.Abs( this.PlayerCharacterController.transform.position.x - this.transform.position.x );
	        if(CurrentDistance < Range)
	        {
                if(PlayerCharacterController.IsHiding() == false)
                {
                    UpdatePattern(BehaviourPattern.AttackPlayer);
  
                    FacePlayer();

                    yield return new WaitForSeconds(1.0f);
                }
            }
            else
            {
                UpdatePattern(BehaviourPattern.Idle);
            }
		}

		yield return null;
	}

    private IEnumerator ResettingPattern()
    {
        yield return StartCoroutine(Flip());

        UpdatePattern(BehaviourPattern.AttackPlayer);

        yield return null;
    }

    private IEnumerator Flip()
    {
        yield return new WaitForSeconds(0.2f);

        bool facingLeft = EnemyCharacterController.IsFacingLeft();

        if(facingLeft == true) //Flip
        {
            EnemyCharacterController.MoveRight();

            EnemyCharacterController.SetIdle();

            yield return new WaitForSeconds(Random.Range(ResetMinTime, ResetMaxTime));
        }
        else
        {
            EnemyCharacterController.MoveLeft();

            EnemyCharacterController.SetIdle();

            yield return new WaitForSeconds(Random.Range(ResetMinTime, ResetMaxTime));
        }

    }

	private IEnumerator WalkRightPattern()
	{
        EnemyCharacterController.MoveRight();

		if(this.PlayerCharacterController != null)
		{
            CurrentDistance = Mathf.Abs( this.PlayerCharacterController.transform.position.x - this.transform.position.x );
	        if(CurrentDistance < Range)
	        {
                if(PlayerCharacterController.IsHiding() == false)
                {
                    UpdatePattern(BehaviourPattern.AttackPlayer);
  
                    FacePlayer();

                    yield return new WaitForSeconds(1.0f);
                }
            }
            else
            {
                UpdatePattern(BehaviourPattern.Idle);
            }
		}

		yield return null;
	}

    private void FacePlayer()
    {
        bool playerLeft = (this.PlayerCharacterController.transform.position.x - this.transform.position.x) > 0 ? true : false;
        
        if(playerLeft == true)
        {
            EnemyCharacterController.MoveRight();
        }
        else
        {
            EnemyCharacterController.MoveLeft();
        }

        EnemyCharacterController.SetIdle();
    }

	private IEnumerator AttackPlayerPattern()
	{
		if(this.PlayerCharacterController != null)
		{
            if(PlayerCharacterController.IsHiding() == true && EnemyCharacterController.Health > 0) 
            {
                UpdatePattern(BehaviourPattern.Confused);
                yield break;
            }

            
                
            CurrentDistance = Mathf.Abs( this.PlayerCharacterController.transform.position.x - this.transform.position.x );
	        if(CurrentDistance < Range)
	        {
                IsInRange = true;
                bool playerLeft = (this.PlayerCharacterController.transform.position.x - this.transform.position.x) > 0 ? true : false;

		        if(Mathf.Abs(this.PlayerCharacterController.transform.position.x - this.transform.position.x) < AttackRange)
		        {
                    EnemyCharacterController.SetIdle();
                    yield return new WaitForSeconds(EnemyAttackDelay);

			        EnemyCharacterController.MeleeAttack();
                }
                else if(playerLeft == false)
                {
                    EnemyCharacterController.MoveLeft();
                }
                else
                {
                    EnemyCharacterController.MoveRight();
                }
            }
            else
            {
                EnemyCharacterController.SetIdle();
                UpdatePattern(BehaviourPattern.Idle);
                IsInRange = false;
            }
		}
        else
        {
            PlayerCharacterController = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
        }

		yield return null;
	}

    private IEnumerator ConfusedPattern()
    {
        EnemyCharacterController.DisplayQuestionMark();
        EnemyCharacterController.SetConfusedFace();

        bool facingLeft = (this.PlayerCharacterController.transform.position.x - this.transform.position.x) > 0 ? true : false;

        EnemyCharacterController.SetIdle(); //Reset idle anim

        yield return new WaitForSeconds(Random.Range(0.3f, 1.0f));

        int count = Random.Range(1,5);

        while(count > 0)
        {
            count--;

            facingLeft = (facingLeft == true) ? false : true; //Invert

            yield return StartCoroutine(Wait(facingLeft));
               
        }

        if(!facingLeft)
        {
            UpdatePattern(BehaviourPattern.WalkLeft);
        }
        else
        {
            UpdatePattern(BehaviourPattern.WalkRight);
        }

        EnemyCharacterController.HideQuestionMark();
        EnemyCharacterController.SetNormalFace();
    }

    private IEnumerator Wait(bool facingLeft)
    {
        if(facingLeft == true)
        {
            EnemyCharacterController.MoveRight();
        }
        else
        {
            EnemyCharacterController.MoveLeft();
        }

        EnemyCharacterController.SetIdle();
        
        yield return new WaitForSeconds(Random.Range(0.3f, 1.2f));
    }

	private IEnumerator DiggingPattern()
	{
        EnemyCharacterController.EnemyActive = true;

		yield return StartCoroutine(Flip());

        int spawnInDirection = Random.Range(0,10);
        int xBounds = 480;
        int xPosition = 0;

        if(PlayerSpriteCharController.PLAYER.IsMoving && spawnInDirection > 2)
        {
            if(PlayerSpriteCharController.PLAYER.IsFacingLeft())
            {
                xPosition = Random.Range(-xBounds, -300);
            }
            else
            {
                xPosition = Random.Range(300, xBounds);
            }
        }
        else
        {
            xPosition = Random.Range(-xBounds, xBounds);

            while(xPosition >= -DistanceFromScreenBeforeResetting && xPosition <= DistanceFromScreenBeforeResetting)
            {
                xPosition = Random.Range(-xBounds, xBounds);
            }
        }

        this.transform.position = new Vector3(PlayerSpriteCharController.PLAYER.transform.position.x + xPosition, this.transform.position.y, this.transform.position.z);

		while(this.transform.position.y < EnemyCharacterController.HeightToDigTo)
		{
			this.transform.position += new Vector3(0, 800.0f * Time.deltaTime, 0);
	
            if(this.transform.position.y > EnemyCharacterController.HeightToDigTo - RockDistance && HasSpawnedRocks == false)
            {
                if(gen == null)
                {
                    gen = FindObjectOfType(typeof(EnemyGenerator)) as EnemyGenerator;
                }

                if(gen != null)
                {
                    HasSpawnedRocks = true;

                    gen.SpawnRockParticles((int)this.transform.position.x);
                }
            }

            if(this.transform.position.y > EnemyCharacterController.HeightToDigTo)
            {
                this.transform.position = new Vector3(this.transform.position.x, EnemyCharacterController.HeightToDigTo, this.transform.position.z);
            }

			yield return new WaitForEndOfFrame();
		}

        yield return new WaitForSeconds(0.1f);
        
        HasSpawned = true;

        UpdatePattern(BehaviourPattern.AttackPlayer);

		yield return null;
	}


    private IEnumerator BehaviourPatterns()
	{
		while(true)
		{
            if(Pattern == BehaviourPattern.Idle)
            {
                yield return StartCoroutine(IdlePattern());
            }

            if(Pattern == BehaviourPattern.WalkLeft)
            {
                yield return StartCoroutine(WalkLeftPattern());
            }

            if(Pattern == BehaviourPattern.WalkRight)
            {
                yield return StartCoroutine(WalkRightPattern());
            }

            if(Pattern == BehaviourPattern.AttackPlayer)
            {
                yield return StartCoroutine(AttackPlayerPattern());
            }

            if(Pattern == BehaviourPattern.Confused)
            {
                yield return StartCoroutine(ConfusedPattern());
            }

            if(Pattern == BehaviourPattern.Digging)
            {
                yield return StartCoroutine(DiggingPattern());
            }

            if(Pattern == BehaviourPattern.Resetting)
            {
                yield return StartCoroutine(ResettingPattern());
            }

			yield return new WaitForEndOfFrame();
		}
	}

	// Use this for initialization
	void Start ()
	{
		if(PlayerObject != null)
		{
            PlayerCharacterController = PlayerObject.GetComponent< PlayerSpriteCharController >();
		}

        EnemyCharacterController = this.GetComponent< EnemySpriteCharController >();
		
        Range = Random.Range(Screen.width + 100, Screen.width + 500);

		StartCoroutine(BehaviourPatterns());


	}
	
	// Update is called once per frame
	void Update ()
	{
        CheckOffscreen();

        if((bool)EnemyCharacterController) //Suppress assert errors
        {

            if(EnemyCharacterController.behaviour == null)
            {
                EnemyCharacterController.behaviour = this;
            }

            if(PlayerCharacterController == null)
            {
                PlayerCharacterController = PlayerSpriteCharController.PLAYER;
            }

            if(EnemyCharacterController.HasBeenHit == true && Pattern != BehaviourPattern.Resetting && Pattern != BehaviourPattern.Digging)
            {
                EnemyCharacterController.EnemyActive = true;
                HasSpawned = true;
                UpdatePattern(BehaviourPattern.AttackPlayer);


                if(EnemyCharacterController.IsSurfing == false && EnemyCharacterController.IsParachuting == false)
                {
                    if(this.transform.position.y < PlayerCharacterController.transform.position.y)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, PlayerCharacterController.transform.position.y, this.transform.position.z);
                    }
                }

                EnemyCharacterController.HasBeenHit = false;
            }
            
		    if(Pattern != BehaviourPattern.Digging && Pattern != BehaviourPattern.Resetting)
		    {    
                if(PlayerCharacterController == null)
                {
                    this.PlayerCharacterController = PlayerSpriteCharController.PLAYER;
                }

                if(EnemyCharacterController == null)
                {
                    EnemyCharacterController = this.GetComponent< EnemySpriteCharController >();
                }

                if(PlayerCharacterController != null && EnemyCharacterController != null && PlayerCharacterController.IsHiding() == false && PlayerCharacterController.characterController != null && PlayerCharacterController.characterController.isGrounded == true && EnemyCharacterController.IsSurfing == false && EnemyCharacterController.IsParachuting == false)
                {
                    if(EnemyCharacterController.transform.position.y < PlayerCharacterController.transform.position.y)
                    {
                        EnemyCharacterController.transform.position = new Vector3(EnemyCharacterController.transform.position.x, PlayerCharacterController.transform.position.y, EnemyCharacterController.transform.position.z);
                    }
                }
            }
        }

        if(EnemyCharacterController.EnemyActive == false && HasSpawned == true)
	    {
            if(this.PlayerCharacterController != null)
		    {
	            CurrentDistance = Mathf.Abs( this.PlayerCharacterController.transform.position.x - this.transform.position.x );
	            if(CurrentDistance < Range)
	            {
                    EnemyCharacterController.EnemyActive = true;
                    EnemyCharacterController.IsAvailable = false;
			    }
		    }
            else
            {
                PlayerCharacterController = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
            }
        }

	}


	

	private void CheckOffscreen()//To ensure players don't get screwed over by enemies
	{	
		if(m_Cutscene == true)
		{
			return;
		}

        if(EnemyCharacterController == null)
        {
            EnemyCharacterController = this.GetComponent< EnemySpriteCharController >();
        }

        if(EnemyCharacterController == null)
        {
            return;
        }

        if(PlayerCharacterController == null)
        {
            PlayerCharacterController = FindObjectOfType(typeof(PlayerSpriteCharController)) as PlayerSpriteCharController;
        }

        if(PlayerCharacterController == null)
        {
            return;
        }


		Vector3 ScreenPoint = Camera.main.WorldToScreenPoint(EnemyCharacterController.transform.position);
		
		if(ScreenPoint.x < -DistanceFromScreenBeforeResetting || ScreenPoint.x > Screen.width + DistanceFromScreenBeforeResetting)
		{
			m_TimeOffscreen += Time.deltaTime;

            if(PlayerCharacterController.IsHiding() == true)
            {
                m_TimeOffscreen = m_MaxTimeOffscreen;
            }
		}
		else
		{
			m_TimeOffscreen = 0;
		}

		if(m_TimeOffscreen >= m_MaxTimeOffscreen && EnemyCharacterController.IsAvailable == false)
		{
			EnemyCharacterController.Reset();
		}
	}

    private void CheckForDiggingHit()
    {

    }

	private const float m_MaxTimeOffscreen = 5;
	private const float EnemyAttackDelay = 0.1f;

	private const int DistanceFromScreenBeforeResetting = 200;
    private const float ResetMinTime = 0;
    private const float ResetMaxTime = 0.1f;
    public const float RockDistance = 100;


    private EnemySpriteCharController EnemyCharacterController;
    private PlayerSpriteCharController PlayerCharacterController;
	public GameObject PlayerObject;

    public BehaviourPattern Pattern;

	public int Range = 600; //Get around Unity seriailisation error.
	public int MaxRange = 1200;
    public int AttackRange = 75;
	public float RangeVariance = 1.5f;
  	public float CurrentDistance;
    
    public bool IsInRange;
    
    public float m_TimeOffscreen;
    public bool HasSpawned;
	public bool m_Cutscene = false;
    private int idleTime = 0;
    public bool HasSpawnedRocks = false;

	
    private EnemyGenerator gen;
}
