/*
 * Keeps a fixed pool of enemy objects and brings them onto the battlefield on a timer. Start waits
 * for the sprite atlas to be ready. It then picks the level's formation, enemy cap and spawn
 * interval, and builds every pooled enemy far off screen through SpawnEnemy. Each frame Update
 * counts busy enemies and runs CheckSpawn, which counts down timeToSpawn and raises the Spawn flag
 * that makes SpawnOnScreen claim a free pooled enemy, place it and roll random stats for the
 * level. SpawnCutsceneEnemy does the same for a given type and exact position. Enemies are never
 * destroyed here; reuse depends on each controller's IsAvailable flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour {

    /// <summary>
    /// Floor for the Onslaught spawn interval; Start raises timeBetweenSpawns to this when the wave
    /// number pushes it lower.
    /// </summary>
    private const float MIN_SPAWN_TIME = 0.1f;
    /// <summary>
    /// Onslaught spawn interval at wave 0; Start subtracts 0.024 per OnslaughtLevel from it.
    /// </summary>
    private const float MAX_SPAWN_TIME = 2.5f;
    /// <summary>
    /// Used only in GetSpawnPosition, where it pushes off-screen spawns a further 100 units
    /// sideways when enemies are not dropping from above.
    /// </summary>
    private const int WAVE_TO_HIT_MIN_SPAWN_TIME = 100;
    /// <summary>
    /// Onslaught health scale per wave: health is raised by 30% times OnslaughtLevel, so wave 2
    /// adds 60%.
    /// </summary>
    private const float ONSLAUGHT_HEALTH_MULTIPLIER = 0.3f;
    /// <summary>
    /// Speed given to every enemy on IceLevelD, replacing the speed from its stats.
    /// </summary>
    private const float surfingSpeed = 2.5f;

    /// <summary>
    /// Jitter added each time timeToSpawn is reset; with a 2 second interval the next wait lands
    /// between 1.9 and 2.2 seconds.
    /// </summary>
    private const float SpawnRandomMin = -0.1f;
    private const float SpawnRandomMax = 0.2f;

    /// <summary>
    /// Subtracted from an enemy's base money before the level bonus is added; the result is then
    /// clamped to 0..base money.
    /// </summary>
    private const int MONEY_REDUCTION = 22;


    /// <summary>
    /// Cached in Start; its x is the centre around which off-screen and ground spawn positions are
    /// chosen.
    /// </summary>
    private Transform m_Transform;

    /// <summary>
    /// Raised by CheckSpawn when the timer runs out and consumed by Update, which then calls
    /// SpawnOnScreen; both spawn methods clear it.
    /// </summary>
    public bool Spawn;
    /// <summary>
    /// Master switch for CheckSpawn; while false the timer does not run and no enemies appear on
    /// their own.
    /// </summary>
    public bool Spawning = true;

    /// <summary>
    /// Sprite atlas shared by the pooled enemies; Start waits until it is assigned, has a texture
    /// and is not reloading before building the pool.
    /// </summary>
    public OTSpriteAtlasCocos2D Container;
    /// <summary>
    /// Instantiated for the hole effect in SpawnRockParticles; when null that step is skipped.
    /// </summary>
    public GameObject DigHoleAnimationProto;
    public GameObject GibPrefab;
    /// <summary>
    /// Replaced in Start by the emitter on the loaded RockParticles prefab, so an Inspector value
    /// does not survive.
    /// </summary>
    public ParticleEmitter RockParticleEmitter;
    /// <summary>
    /// Animation XML and framesets handed to each pooled enemy's FlashAnimation in SpawnEnemy.
    /// </summary>
    public TextAsset XmlAnimation;
    public FlashAnimation.FlashFrameset[] Framesets;
    /// <summary>
    /// Parent object created in Start that holds every pooled enemy.
    /// </summary>
    private GameObject m_EnemyStore;
    /// <summary>
    /// Running counter used only to give pooled enemies distinct names.
    /// </summary>
    private int m_EnemyNumber;
    public int randomRange;
    /// <summary>
    /// Seconds until the next spawn; starting at 3 means the first enemy arrives after about three
    /// seconds of eligible play once the pool exists.
    /// </summary>
    private float timeToSpawn = 3.0f;
    /// <summary>
    /// Base interval between spawns, derived in Start from the level formation in story mode or
    /// from the wave number in Onslaught.
    /// </summary>
    private float timeBetweenSpawns = 3.0f;
    /// <summary>
    /// When false, SpawnOnScreen uses only off-screen spawns; Start clears it for the scenes listed
    /// in its table.
    /// </summary>
    private bool CanSpawnFromGround = true;
    /// <summary>
    /// Pool size: 7 in Onslaught, 5 plus StoryLevel clamped to 5..7 in story mode.
    /// </summary>
    private int m_MaxEnemies = 7;
    /// <summary>
    /// Pooled objects and their controllers, appended together in SpawnEnemy so index i refers to
    /// the same enemy in both lists.
    /// </summary>
    private List<GameObject> m_EnemyList = new List<GameObject>();
    private List<EnemySpriteCharController> m_EnemyControllerList = new List<EnemySpriteCharController>();
    /// <summary>
    /// Formation handed to EnemyData.GetRandomStatsForLevel on every regular spawn.
    /// </summary>
    private LevelData.EnemyFormations m_LevelFormation;
    /// <summary>
    /// When true, off-screen spawns start at y 640 without the extra 100 unit margin instead of at
    /// y -50; Start sets it for BaseLevelC and BunkerLevelC.
    /// </summary>
    private bool m_DropFromAbove;
    private SceneLoader loader;

    /// <summary>
    /// Per-part sprite offsets given to each pooled enemy's FlashAnimation as SpriteOffsets,
    /// grouped under the part headers below.
    /// </summary>
    private Vector2[] EnemySpriteOffsets = new Vector2[]
                                    {
                                       //header
                                       new Vector2(34,-19),
                                       new Vector2(90,-20),
                                       new Vector2(34,-19),
                                       new Vector2(34,-19),
                                       new Vector2(16,0),
                                       new Vector2(34,-19),
                                       new Vector2(34,-19),
                                       new Vector2(34,-19),

                                       //body
                                       new Vector2(26,-5),
                                       new Vector2(26,-5),
                                       new Vector2(61,-10),
                                       new Vector2(61,-10),
                                       new Vector2(90,-40),
                                       new Vector2(5,-36),
                                       new Vector2(5,-36),
                                       new Vector2(5,-34),
//16
                                       new Vector2(5,-36),
                                       new Vector2(5,-36),        
                                       new Vector2(-1,0),      
                                       new Vector2(4,-36),
                                       new Vector2(5,-36),        
                                       new Vector2(4,-36),
                                       new Vector2(25,-45),
                                       new Vector2(5,-36),
                                       new Vector2(5,-36),
                                       new Vector2(-8,-30),
                                       new Vector2(24,-45),

                                       //leg
                                       new Vector2(0,0),
                                       new Vector2(1,-4),
                                       new Vector2(1,-10),
                                       new Vector2(-15,-4),
                                       new Vector2(1,-3),
                                       new Vector2(1,-3),
                                       new Vector2(1,-3),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(1,-4),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-4,26),
                                       new Vector2(-3,0),
                                       new Vector2(2,-5),
                                       new Vector2(2,-5),
                                       new Vector2(0,6),
                                       new Vector2(2,-5),
                                       new Vector2(2,-5),
                                       new Vector2(1,-10),
                                       new Vector2(1,-4),

                                       // lower arm left                                     
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(-2,0),
                                       new Vector2(5,4),
                                       new Vector2(-2,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(6,3),
                                       new Vector2(8,-2),
                                       new Vector2(8,-2),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(1,-3),
                                       new Vector2(1,-2),
                                       new Vector2(1,-2),
                                       new Vector2(1,-2),
                                       new Vector2(6,3),
                                       new Vector2(6,3),
                                       new Vector2(6,3),
                                       new Vector2(22,-2),
                                       new Vector2(22,-2),
                                       new Vector2(2,-4),
                                       new Vector2(-3,6),
                                       new Vector2(2,-4),

                                      // lower arm right                                      
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                       new Vector2(0,0),
                                    }; // EnemySpriteOffsets End

    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame for the atlas; Update may run meanwhile,
    /// but with the pool still empty CheckSpawn never ticks the timer.
    /// </summary>
    private IEnumerator Start() {
        while (Container == null) { 
            yield return new WaitForEndOfFrame();
        }
        // reloadData is polled as well, so the pool is not built while the atlas data is still
        // being reloaded.
        while (Container.texture == null || Container.reloadData) {
            yield return new WaitForEndOfFrame();
        }
        // The emitter comes from a prefab loaded at runtime; EmitRockParticles later moves it and
        // fires bursts from it.
        GameObject rockParticleObject = AVUtility.LoadPrefab("RockParticles");
        RockParticleEmitter = rockParticleObject.GetComponent<ParticleEmitter>();

        // Scenes whose name contains IceLevel swap the rock particle material for the snow one.
        if (Application.loadedLevelName.Contains("IceLevel"))
        {
            Material material_SnowParticle = Resources.Load("material_SnowRock", typeof(Material)) as Material;
            ParticleRenderer pRenderer = RockParticleEmitter.GetComponent<ParticleRenderer>();
            pRenderer.material = material_SnowParticle;
        }

        // Created before the pool so SpawnEnemy can parent each enemy to it.
        m_EnemyStore = new GameObject();
        m_EnemyStore.name = "Enemy Store";
        m_EnemyStore.transform.position = Vector3.zero;

        // Caching:
        m_Transform = GetComponent<Transform>();

        // Enemies are moved onto layer 8 when spawned, so disabling layer 8 against itself stops
        // enemies colliding with one another.
        Physics.IgnoreLayerCollision(8, 8);

        // Only switches drop-from-above on; nothing here switches it off.
        if(!m_DropFromAbove)
            if(Application.loadedLevelName.CompareTo("BaseLevelC") == 0 || Application.loadedLevelName.CompareTo("BunkerLevelC") == 0)
                m_DropFromAbove = true;

        // Story mode looks up the level's formation by scene name; Onslaught uses one shared
        // formation and scales with the wave number.
        if (PlayerData.StoryMode)
        {
            // Example: StoryLevel 1 gives 6 enemies, while StoryLevel 4 gives 9, which clamps to
            // 7.
            m_MaxEnemies = 5 + PlayerData.StoryLevel;
            m_MaxEnemies = Mathf.Clamp(m_MaxEnemies, 5, 7);

            int level = 0;
            switch (Application.loadedLevelName)
            {
                case "IceLevelA":
                    level = 0;
                    break;
                case "IceLevelB":
                    level = 1;
                    break;
                case "IceLevelC":
                    level = 2;
                    break;
                case "IceLevelD":
                    level = 3;
                    CanSpawnFromGround = false;
                    timeBetweenSpawns = timeBetweenSpawns / 1.25f;
                    break;
                case "BaseLevelA":
                    level = 4;
                    break;
                case "BaseLevelB":
                    level = 5;
                    break;
                case "BaseLevelC":
                    level = 6;
                    CanSpawnFromGround = false;
                    break;
                case "BaseLevelD":
                    level = 7;
                    break;
                case "BaseLevelE":
                    CanSpawnFromGround = false;
                    level = 8;
                    break;
                case "CarrierLevelA":
                    level = 9;
                    break;
                case "CarrierLevelB":
                    level = 10;
                    break;
                case "CarrierLevelC":
                    level = 11;
                    break;
                case "CarrierLevelD":
                    level = 12;
                    break;
                case "BerlinLevelA":
                    CanSpawnFromGround = false;
                    level = 13;
                    break;
                case "BerlinLevelB":
                    level = 14;
                    break;
                case "BerlinLevelC":
                    level = 15;
                    break;
                case "BerlinLevelD":
                    level = 16;
                    break;
                case "BerlinLevelE":
                    level = 17;
                    break;
                case "BunkerLevelA":
                    level = 18;
                    break;
                case "BunkerLevelB":
                    level = 19;
                    break;
                case "BunkerLevelC":
                    level = 20;
                    CanSpawnFromGround = false;
                    break;
                case "BunkerLevelD":
                    level = 21;
                    break;
                case "BunkerLevelE":
                    level = 22;
                    break;
                case "JetpackLevelA":
                    level = 23;
                    CanSpawnFromGround = false;
                    break;
                case "JetpackLevelB":
                    level = 24;
                    CanSpawnFromGround = false;
                    break;
                // Scene names not in the table fall back to formation 1.
                default:
                    level = 1;
                    break;
            }
            // m_CurrentLevel feeds the health and money formulas used when an enemy spawns.
            m_CurrentLevel = level;
            m_LevelFormation = LevelData.Formations[level];
            // The story interval sits half a second below the formation's SpawnTime, and hard mode
            // shortens it further; example: SpawnTime 3 gives 2.5 seconds before the hard mode
            // decrease.
            timeBetweenSpawns = m_LevelFormation.SpawnTime - 0.5f;
            if (PlayerData.StoryHardMode)
            {
                timeBetweenSpawns -= PlayerData.StoryHardModeSpawnTimeDecrease;
            }
        }
        else
        {
            // In Onslaught the wave number also serves as the level for the health and money
            // formulas.
            m_CurrentLevel = PlayerData.OnslaughtLevel;
            m_LevelFormation = LevelData.OnslaughtFormation;

            float waveSpawnSubtractor = 0.024f;
            // Example: OnslaughtLevel 50 gives 2.5 - 50 * 0.024 = 1.3 seconds; wave 100 reaches
            // 0.1, and waves past it would go below that.
            timeBetweenSpawns = MAX_SPAWN_TIME - (PlayerData.OnslaughtLevel * waveSpawnSubtractor);

            // From about wave 100 onward the interval therefore stays at MIN_SPAWN_TIME.
            if(timeBetweenSpawns < MIN_SPAWN_TIME)
                timeBetweenSpawns = MIN_SPAWN_TIME;
        }

        // Builds the whole pool up front as soldiers parked at x -10000, each on its own z (0, 10,
        // 20...), which SpawnEnemy also uses as the sprite depth.
        for (int i = 0; i < m_MaxEnemies; i++)
        {
            // Spawn enemies far off screen:
            SpawnEnemy(new Vector3(-10000f, 0f, i * 10));
        }
    }

    /// <summary>
    /// Counts down to the next spawn and raises Spawn; the timer pauses while the player is hiding
    /// or dead, and while the pool is still empty.
    /// </summary>
    private void CheckSpawn()
    {
        if (Spawning)
        {
            // With no player object the hide and health checks are skipped and the timer keeps
            // running.
            if (PlayerSpriteCharController.PLAYER != null)
            {
                if (PlayerSpriteCharController.PLAYER.IsHiding())
                    return;
                if (PlayerSpriteCharController.PLAYER.Health <= 0)
                    return;
            }
            if (m_EnemyList.Count > 0)
            {
                // Enemies are spawned if Spawn is true - see below:
                timeToSpawn -= Time.deltaTime;
                if (timeToSpawn <= 0)
                {
                    // The next wait is set fresh rather than added to the remainder, so any
                    // overshoot below zero is dropped and no catch-up spawns follow.
                    timeToSpawn = timeBetweenSpawns + UnityEngine.Random.Range(SpawnRandomMin, SpawnRandomMax);
                    Spawn = true;
                }
            }
        }
    }

    /// <summary>
    /// Level index used in the stat formulas: the story level number from Start's table, or the
    /// Onslaught wave.
    /// </summary>
    int m_CurrentLevel;

    /// <summary>
    /// Number of pooled enemies currently in use, recomputed from zero every frame.
    /// </summary>
    public int ActiveEnemies;

    /// <summary>
    /// Recounts busy enemies, then runs the spawn timer; at most one enemy is spawned per frame
    /// because SpawnOnScreen runs once and clears Spawn.
    /// </summary>
    private void Update()
    {
        ActiveEnemies = 0;
        for(int i=0; i < m_EnemyList.Count; i++)
        {
            EnemySpriteCharController enemyController = m_EnemyList[i].GetComponent<EnemySpriteCharController>();
            // IsAvailable false means the enemy has been claimed and is in play.
            if (!enemyController.IsAvailable)
                ActiveEnemies++;
        }

        CheckSpawn();
        if(Spawn)
            SpawnOnScreen();

    }

    /// <summary>
    /// Places the first free pooled enemy at an exact position with the given type and returns its
    /// controller, or null when every pooled enemy is busy; unlike SpawnOnScreen, no
    /// distance-from-player shift is applied.
    /// </summary>
    public EnemySpriteCharController SpawnCutsceneEnemy(Vector3 position, EnemyData.EnemyType type)
    {
        // Drops a timed spawn that is already pending.
        Spawn = false;
        
        GameObject enemyObject = null;
        EnemySpriteCharController enemyController = null;

        // Searches the object list rather than the controller list; both hold the same enemies in
        // the same order.
        foreach (GameObject enemy in m_EnemyList)
        {
            EnemySpriteCharController controller = enemy.GetComponent<EnemySpriteCharController>();
            if (controller.IsAvailable)
            {
                enemyObject = enemy;
                enemyController = controller;
                break;
            }
        }

        if (enemyObject == null || enemyController == null)
            return null;


        #region SPAWN ENEMY
        float zDepth = -200;
        bool created = false;

        // SpawnAtPosition sets the Resetting pattern, so the cutscene flag and Idle pattern below
        // must be written after it to take effect.
        SpawnAtPosition(enemyObject, zDepth,position);
        created = true;

        enemyController.GetComponent<EnemyBehaviour>().m_Cutscene = true;
        enemyController.GetComponent<EnemyBehaviour>().Pattern = EnemyBehaviour.BehaviourPattern.Idle;
        #endregion

        if (!created)
        {
            Debug.LogWarning("EnemyGenerator: Update() - * Enemy was not spawned - returning *");
            return null;
        }
        #region ENEMY STATS
        // Stats come from the requested type instead of a random pick from the formation.
        EnemyData.EnemyStats stats = EnemyData.GetEnemyStats(type);

        // Same health formula as SetEnemyStats; example: base 100 at level 4 gives 150 - 6 = 144.
        float health = stats.health * 1.5f - (m_CurrentLevel * 1.5f);
        if (!PlayerData.StoryMode)
            health += health * (ONSLAUGHT_HEALTH_MULTIPLIER * PlayerData.OnslaughtLevel);
        if (PlayerData.StoryHardMode)
            health += PlayerData.StoryHardModeHealthIncrease* (PlayerData.StoryHardModeCompletes*(PlayerData.StoryLevel+1));
        
        // A result of zero or below, such as low base health on a high level, falls back to 20.
        if(health <= 0)
            health = 20;
        
        // Current and maximum health are both set, so the reused enemy starts with a full bar.
        enemyController.UpdateHealthBarAmounts(health, health);
        enemyController.IsAvailable = false;
        if (Application.loadedLevelName == "IceLevelD")
            enemyController.speed = surfingSpeed;
        else
            enemyController.speed = stats.speed;

        // Example: base money 30 at level 4 gives 30 - 22 + 6 = 14; hard mode then subtracts its
        // decrease, and the clamp keeps the result between 0 and 30.
        int moneyValue = stats.money - MONEY_REDUCTION + (int)(m_CurrentLevel * 1.5f);
        if (PlayerData.StoryHardMode)
        {
            moneyValue -= PlayerData.StoryHardModeMoneyDecrease;
        }
        enemyController.MoneyValue = Mathf.Clamp(moneyValue, 0, stats.money);

        enemyController.damage = stats.damage;

        FlashAnimation enemyAnimation = enemyObject.GetComponent<FlashAnimation>();

        // Pooled enemies keep these flags from their previous use, so they are cleared before the
        // type-specific setup below.
        enemyController.IsParachuting = false;
        enemyController.IsJetpack = false;

        if (stats.type == EnemyData.EnemyType.Kamikaze)
            enemyController.SetExplosive();

        if (stats.type == EnemyData.EnemyType.Parachuter)
        {
            enemyController.SetParachute();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
        }

        if (stats.type == EnemyData.EnemyType.HelmetParachuter)
        {
            enemyController.SetParachute();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
        }

        if (stats.type == EnemyData.EnemyType.JetpackZombie)
        {
            enemyController.SetJetpack();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
            // Jetpack types also start 20 units higher than the given position.
            enemyController.transform.position += new Vector3(0f, 20, 0f);
        }

        if (stats.type == EnemyData.EnemyType.JetpackArmoured)
        {
            enemyController.SetJetpack();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
            enemyController.transform.position += new Vector3(0f, 20, 0f);
        }

        // Head and arm frames are reapplied on each spawn because the pooled object may have shown
        // a different type before.
        enemyAnimation.GetLayerByName("Head").SetSpriteFrameIndexOverride(stats.headOverride);
        enemyAnimation.GetLayerByName("LeftArm").SetSpriteFrameIndexOverride(stats.leftArmOverride);
        enemyAnimation.GetLayerByName("RightArm").SetSpriteFrameIndexOverride(stats.rightArmOverride);

        // IceLevelD enemies use body frame 25 with both legs hidden and are flagged as surfing.
        if (Application.loadedLevelName.CompareTo("IceLevelD") == 0)
        {
            enemyAnimation.GetLayerByName("Body").SetSpriteFrameIndexOverride(25);
            enemyAnimation.GetLayerByName("LeftLeg").Hide();
            enemyAnimation.GetLayerByName("RightLeg").Hide();

            enemyController.IsSurfing = true;
        }
        else
        {
            enemyAnimation.GetLayerByName("Body").SetSpriteFrameIndexOverride(stats.bodyOverride);
        }
        enemyController.ForceShockEffectUpdate();
        enemyController.ShowShadow();

        #endregion
        enemyController.SetIdle();
        // Layer 8 matches the IgnoreLayerCollision call in Start.
        enemyObject.layer = 8;

        // Force mesh recalculate:
        foreach (AnimationMotionLayer animationMotionLayer in enemyAnimation.MotionLayers)
        {
            animationMotionLayer.GetSprite().meshDirty = true;
        }

        // Pooled enemies are built invisible in SpawnEnemy; showing them last means they appear
        // only once fully set up.
        enemyController.animationController.Visible = true;
        return enemyController;
    } // SpawnCutsceneEnemy End

    // Returns a free enemy from our stored collection: m_EnemyControllerList
    private EnemySpriteCharController GetAvailableEnemyController()
    {
        // Returns the first free controller in pool order, so earlier-built enemies are reused
        // first; null when all are in use.
        foreach (EnemySpriteCharController enemyController in m_EnemyControllerList)
        {
            if (enemyController.IsAvailable)
                return enemyController;
        }
        return null;
    }

    // Sets the enemyController numerical stats from the random EnemyStats object
    private void SetEnemyStats(ref EnemySpriteCharController enemyController, EnemyData.EnemyStats enemyStats)
    {
        // Example: base health 100 at level 4 gives 150 - 6 = 144; in Onslaught wave 2 the value
        // 150 - 3 = 147 is raised by 60% to 235.2.
        float health = enemyStats.health * 1.5f - (m_CurrentLevel * 1.5f);
        if(!PlayerData.StoryMode)
            health += health * (ONSLAUGHT_HEALTH_MULTIPLIER*PlayerData.OnslaughtLevel);
        
        // Hard mode adds a flat amount scaled by completed hard runs times StoryLevel + 1, after
        // any Onslaught scaling.
        if (PlayerData.StoryHardMode)
            health += PlayerData.StoryHardModeHealthIncrease * (PlayerData.StoryHardModeCompletes * (PlayerData.StoryLevel + 1));
        
        if(health <= 0)
            health = 20;

        // Marking the controller unavailable is what claims it from the pool;
        // GetAvailableEnemyController skips it until IsAvailable is set back to true.
        enemyController.UpdateHealthBarAmounts(health, health);
        enemyController.IsAvailable = false;
        if (Application.loadedLevelName == "IceLevelD")
        {
            enemyController.speed = surfingSpeed;
        }
        else
        {
            enemyController.speed = enemyStats.speed;
        }

        // Money is set based on storylevel also:
        int moneyValue = enemyStats.money - MONEY_REDUCTION + (int)(m_CurrentLevel * 1.5f);
        if (PlayerData.StoryHardMode)
        {
            moneyValue -= PlayerData.StoryHardModeMoneyDecrease;
        }
        // Clamp example: base money 10 at level 0 gives 10 - 22 = -12, which becomes 0; the upper
        // bound keeps the level bonus from lifting money above base.
        enemyController.MoneyValue = Mathf.Clamp(moneyValue, 0, enemyStats.money);

        enemyController.damage = enemyStats.damage;
    }

    // Spawns an available enemy off screen or from the ground
    public void SpawnOnScreen()
    {
        // Check player still playing..
        if (PlayerSpriteCharController.PLAYER.HasLevelFinished())
            return;

        // Cleared before the pool check, so a spawn that finds no free enemy is dropped rather
        // than retried next frame.
        Spawn = false;

        EnemySpriteCharController enemyController = GetAvailableEnemyController();
        if (enemyController == null)
            return;

        #region SPAWN LOCATION
        float zDepth = -200;
        bool created = false;
        bool overlapping = false;
        if (CanSpawnFromGround)
        {
            // Ground-capable levels choose off-screen or ground spawn with equal odds, as Range(0,
            // 2) yields 0 or 1.
            int randType = UnityEngine.Random.Range(0, 2);
            if (randType == 0)
            {
                // Off Screen Spawn
                SpawnOutsideScreen(enemyController.gameObject, zDepth);
                created = true;
            }
            if (randType == 1)
            {
                // Ground Spawn
                SpawnFromGround(enemyController.gameObject, zDepth);

                // Ground spawns are marked so the stat roll below excludes Kamikaze.
                overlapping = true;
                created = true;
            }
        }
        else
        {
            // Off Screen Spawn
            SpawnOutsideScreen(enemyController.gameObject, zDepth);
            created = true;
        }

        if (!created)
        {
            Debug.LogWarning("EnemyGenerator: Update() - * Enemy was not spawned - returning *");
            return;
        }

        // If the soldier is spawned on top of the guy, displace it slightly so its not overlapping
        if (Mathf.Abs(enemyController.transform.position.x - PlayerSpriteCharController.PLAYER.transform.position.x) < 300)
        {
            // Any spawn within 300 units of the player horizontally is moved to 500 units right of
            // the player, whichever side it came from; example: player at 1000, enemy at 1200 ends
            // at 1500.
            enemyController.transform.position =
                new Vector3(PlayerSpriteCharController.PLAYER.transform.position.x + 500,
                            enemyController.transform.position.y,
                            enemyController.transform.position.z);
        }
        #endregion
        #region ENEMY STATS
        // Random stats from the level formation; the type chosen here decides all the setup below.
        EnemyData.EnemyStats stats = EnemyData.GetRandomStatsForLevel(m_LevelFormation);

        if (overlapping)
        {
            // Rerolls until the type is not Kamikaze, which relies on the formation offering at
            // least one other type.
            while (stats.type == EnemyData.EnemyType.Kamikaze)
                stats = EnemyData.GetRandomStatsForLevel(m_LevelFormation);
        }

        // Also marks the controller unavailable, claiming it from the pool.
        SetEnemyStats(ref enemyController, stats);
        FlashAnimation enemyAnimation = enemyController.GetComponent<FlashAnimation>();

        enemyController.IsParachuting = false;
        enemyController.IsJetpack = false;

        if (stats.type == EnemyData.EnemyType.Kamikaze)
            enemyController.SetExplosive();

        if (stats.type == EnemyData.EnemyType.Parachuter)
        {
            enemyController.SetParachute();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
        }

        if (stats.type == EnemyData.EnemyType.HelmetParachuter)
        {
            enemyController.SetParachute();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
        }

        if (stats.type == EnemyData.EnemyType.JetpackZombie)
        {
            enemyController.SetJetpack();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
            enemyController.transform.position += new Vector3(0f, 20, 0f);
        }

        if (stats.type == EnemyData.EnemyType.JetpackArmoured)
        {
            enemyController.SetJetpack();
            enemyAnimation.GetLayerByName("LeftLeg").SetSpriteFrameIndexOverride(76);
            enemyAnimation.GetLayerByName("RightLeg").SetSpriteFrameIndexOverride(76);
            enemyController.transform.position += new Vector3(0f, 20, 0f);
        }

        enemyAnimation.GetLayerByName("Head").SetSpriteFrameIndexOverride(stats.headOverride);
        enemyAnimation.GetLayerByName("LeftArm").SetSpriteFrameIndexOverride(stats.leftArmOverride);
        enemyAnimation.GetLayerByName("RightArm").SetSpriteFrameIndexOverride(stats.rightArmOverride);

        if (Application.loadedLevelName.CompareTo("IceLevelD") == 0)
        {
            enemyAnimation.GetLayerByName("Body").SetSpriteFrameIndexOverride(25);
            enemyAnimation.GetLayerByName("LeftLeg").Hide();
            enemyAnimation.GetLayerByName("RightLeg").Hide();

            enemyController.IsSurfing = true;
        }
        else
        {
            enemyAnimation.GetLayerByName("Body").SetSpriteFrameIndexOverride(stats.bodyOverride);
        }
        enemyController.ForceShockEffectUpdate();
        enemyController.ShowShadow();

        #endregion
        enemyController.SetIdle();
        enemyController.gameObject.layer = 8;

        // Force mesh recalculate:
        foreach (AnimationMotionLayer animationMotionLayer in enemyAnimation.MotionLayers)
        {
            animationMotionLayer.GetSprite().meshDirty = true;
        }

        enemyController.animationController.Visible = true;
    }

    // Spawns an enemy somewhere just off screen
    private void SpawnOutsideScreen(GameObject enemy, float zDepth)
    {
        // Resets the off-screen timer and switches the behaviour to Resetting before the move,
        // then marks the controller active.
        EnemyBehaviour behaviour = enemy.GetComponent<EnemyBehaviour>();
        behaviour.m_TimeOffscreen = 0f;
        behaviour.UpdatePattern(EnemyBehaviour.BehaviourPattern.Resetting);
        // The position comes from GetSpawnPosition, which may recurse until it finds an allowed x.
        enemy.transform.position = GetSpawnPosition(zDepth);

        EnemySpriteCharController controller = enemy.GetComponent<EnemySpriteCharController>();
        controller.EnemyActive = true;
    }

    // Spawns an enemy at the given position
    private void SpawnAtPosition(GameObject enemy, float zDepth, Vector3 pos)
    {
        // Same steps as SpawnOutsideScreen but with the caller's exact position; used by
        // SpawnCutsceneEnemy.
        EnemyBehaviour behaviour = enemy.GetComponent<EnemyBehaviour>();
        behaviour.m_TimeOffscreen = 0f;
        behaviour.UpdatePattern(EnemyBehaviour.BehaviourPattern.Resetting);
        enemy.transform.position = pos;

        EnemySpriteCharController controller = enemy.GetComponent<EnemySpriteCharController>();
        controller.EnemyActive = true;
    }

    #region SPAWN ON SCREEN
    // Gets a random position offscreen:
    private Vector3 GetSpawnPosition(float zDepth)
    {
        // Picks a point beside the generator, 480 units out (plus 100 when not dropping) with
        // -25..24 jitter, at y 640 when dropping from above or -50 otherwise.
        Vector3 spawnPosition;
        // Values 3..10 (8 of 11) place the enemy on the side a moving player faces; 0..2, or a
        // standing player, pick a side at random.
        int doformationspawn = UnityEngine.Random.Range(0, 11);

        if (PlayerSpriteCharController.PLAYER.IsMoving && doformationspawn > 2)
        {
            if (PlayerSpriteCharController.PLAYER.IsFacingLeft())
                spawnPosition = new Vector3(m_Transform.position.x - 480 - (m_DropFromAbove ? 0 : WAVE_TO_HIT_MIN_SPAWN_TIME) + UnityEngine.Random.Range(-25,25), m_DropFromAbove ? 640 : -50, zDepth);
            else
                spawnPosition = new Vector3(m_Transform.position.x + 480 + (m_DropFromAbove ? 0 : WAVE_TO_HIT_MIN_SPAWN_TIME) + UnityEngine.Random.Range(-25, 25), m_DropFromAbove ? 640 : -50, zDepth);
        }
        else
        {
            int spawnLeftOrRight = UnityEngine.Random.Range(0, 2);
            if (spawnLeftOrRight == 0)
                spawnPosition = new Vector3(m_Transform.position.x + 480 + (m_DropFromAbove ? 0 : WAVE_TO_HIT_MIN_SPAWN_TIME) + UnityEngine.Random.Range(-25, 25), m_DropFromAbove ? 640 : -50, zDepth);
            else
                spawnPosition = new Vector3(m_Transform.position.x - 480 - (m_DropFromAbove ? 0 : WAVE_TO_HIT_MIN_SPAWN_TIME) + UnityEngine.Random.Range(-25, 25), m_DropFromAbove ? 640 : -50, zDepth);
        }
        if (m_DropFromAbove)
        {
            // Drop-from-above positions outside x -470..1490 are rerolled by recursion; example:
            // generator at x 0 facing left gives -505..-456, so most of those rolls retry.
            if (spawnPosition.x < -470 || spawnPosition.x > 1490)
                return GetSpawnPosition(zDepth);
        }

        return spawnPosition;
    }
    #endregion
    /// <summary>
    /// Puts the enemy 400 units below the camera at a random x around the generator and starts its
    /// Digging pattern.
    /// </summary>
    private void SpawnFromGround(GameObject enemy, float zDepth)
    {
        // bob is the horizontal offset from the generator's x.
        int screenWidth = 480;
        int bob = 0;
        int doformationspawn = UnityEngine.Random.Range(0, 11);

        // With a moving player, 8 times in 11 the offset is 300..479 units on the side the player
        // faces.
        if (PlayerSpriteCharController.PLAYER.IsMoving && doformationspawn > 2)
        {
            if (PlayerSpriteCharController.PLAYER.IsFacingLeft())
                bob = UnityEngine.Random.Range(-screenWidth, -300);
            else
                bob = UnityEngine.Random.Range(300, screenWidth);
        }
        else
        {
            bob = UnityEngine.Random.Range(-screenWidth, screenWidth);

            // Otherwise any offset in -480..479 is allowed except the central -200..200 band,
            // which is rerolled.
            while (bob >= -200 && bob <= 200)
            {
                bob = UnityEngine.Random.Range(-screenWidth, screenWidth);
            }
        }

        enemy.transform.position = new Vector3(m_Transform.position.x + bob, Camera.main.transform.position.y - 400, zDepth);
        EnemyBehaviour behaviour = enemy.GetComponent<EnemyBehaviour>();
        // HasSpawnedRocks is cleared so the flag from an earlier dig does not carry over to this
        // reuse.
        behaviour.UpdatePattern(EnemyBehaviour.BehaviourPattern.Digging);
        behaviour.m_TimeOffscreen = 0f;
        behaviour.HasSpawnedRocks = false;
    }

    /// <summary>
    /// Plays the dig effect at ground level for the given x; the hole animation and the particle
    /// burst are gated separately by QualityManager.CanUse(1) and CanUse(2).
    /// </summary>
    public void SpawnRockParticles(int x)
    {
        if (QualityManager.CanUse(1) && DigHoleAnimationProto != null)
        {
            {
                // Each call instantiates a new hole object; EnemyGroundSpawn is added to it and
                // initialised at y -120, z 50.
                GameObject holeGameObject = Instantiate(DigHoleAnimationProto) as GameObject;
                EnemyGroundSpawn ges = holeGameObject.AddComponent<EnemyGroundSpawn>();
                ges.Initialize(new Vector3(x, -120f, 50f));
            }
        }

        if (QualityManager.CanUse(2))
        {
            EmitRockParticles(new Vector3(x, -120f, -98f));
        }
    }

    private void EmitRockParticles(Vector3 pos)
    {
        if (RockParticleEmitter != null)
        {
            RockParticleEmitter.transform.position = pos;
            // Emits 50 to 74 particles, since the integer Range excludes 75.
            RockParticleEmitter.Emit(UnityEngine.Random.Range(50, 75));
        }
    }

    /// <summary>
    /// Creates one pooled enemy with a FlashAnimation for the sprite layers, a CharacterController,
    /// an EnemySpriteCharController and an EnemyBehaviour, then registers it in both lists; called
    /// from Start through the one-argument overload.
    /// </summary>
    private void SpawnEnemy(Vector3 vec, EnemyData.EnemyType type)
    {
        EnemyData.EnemyStats stats = EnemyData.GetEnemyStats(type);

        GameObject enemy = new GameObject();
        // Names are Enemy_ followed by the running number and the stats name in brackets.
        enemy.name = "Enemy_" + m_EnemyNumber++ + " (" + stats.name + ")";
        enemy.transform.parent = m_EnemyStore.transform;

        FlashAnimation enemyController = enemy.AddComponent(typeof(FlashAnimation)) as FlashAnimation;
        enemyController.Container = Container;
        enemyController.xmlAnimation = XmlAnimation;
        enemy.transform.position = vec;
        enemyController.SpriteOffsets = EnemySpriteOffsets;
        enemyController.Framesets = Framesets;
        enemyController.Initialize();
        // Starts hidden; spawning sets Visible back to true.
        enemyController.Visible = false;
        // Depth comes from the z the caller passed, which Start spaces 10 apart per enemy.
        enemyController.SetDepth((int)vec.z);

        // Set Sprites:
        enemyController.GetLayerByName("Head").SetSpriteFrameIndexOverride(stats.headOverride);
        enemyController.GetLayerByName("Body").SetSpriteFrameIndexOverride(stats.bodyOverride);
        enemyController.GetLayerByName("LeftArm").SetSpriteFrameIndexOverride(stats.leftArmOverride);
        enemyController.GetLayerByName("RightArm").SetSpriteFrameIndexOverride(stats.rightArmOverride);

        // Add CharacterController (before we allocate the EnemySpriteCharController to the object):
        CharacterController charController = enemy.AddComponent(typeof(CharacterController)) as CharacterController;
        // Collision capsule 190 tall with radius 32, centred 5 units below the object's origin.
        charController.height = 190f;
        charController.radius = 32f;
        charController.slopeLimit = 45f;
        charController.stepOffset = 32f;
        charController.center = new Vector3(0f, -5f, 0f);

        // Setup EnemySpriteCharController & atach to object:
        EnemySpriteCharController enemyChar = enemy.AddComponent(typeof(EnemySpriteCharController)) as EnemySpriteCharController;
        enemyChar.characterController = charController;
        enemyChar.Container = Container;
        // Initial stats are the type's raw values; each spawn overwrites them through
        // SetEnemyStats or the cutscene path.
        enemyChar.Health = stats.health;
        enemyChar.MaxHealth = stats.health;
        enemyChar.speed = stats.speed;
        enemyChar.damage = stats.damage;
        enemyChar.MoneyValue = stats.money;
        enemyChar.MinimumPosition = -50;
        enemyChar.GibPrefab = GibPrefab;
        enemyChar.Initialize();

        // Setup EnemyBehaviour & atach to object:
        EnemyBehaviour enemyBehaviour = enemy.AddComponent(typeof(EnemyBehaviour)) as EnemyBehaviour;
        // Parked in Idle until SpawnOutsideScreen, SpawnAtPosition or SpawnFromGround changes the
        // pattern.
        enemyBehaviour.UpdatePattern(EnemyBehaviour.BehaviourPattern.Idle);

        // Both lists are appended together so Update and GetAvailableEnemyController see the same
        // pool.
        m_EnemyList.Add(enemy);
        m_EnemyControllerList.Add(enemyChar);
    }

    private void SpawnEnemy(Vector3 vec)
    {
        // Every pool member starts as a soldier; type-specific looks and stats are applied at
        // spawn time.
        SpawnEnemy(vec, EnemyData.EnemyType.Soldier);
    }
}
