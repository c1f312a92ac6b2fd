/// <summary>
/// The story's levels in play order, the survival arenas, and the enemies each level sends.
/// </summary>
public static class LevelData
{
	/// <summary>
	/// Pairs a scene name with the title shown for it. Both are public fields set once by the
	/// constructor.
	/// </summary>
	public class Level
	{
		/// <summary>
		/// The scene to load. GetNiceStoryLevelName compares it with == (ordinal and
		/// case-sensitive), so "icelevela" does not match "IceLevelA".
		/// </summary>
		public string levelFileName;
		/// <summary>
		/// The display title. Entries may share one: every onslaught arena is titled "Onslaught".
		/// </summary>
		public string niceName;

		public Level(string fileName, string name)
		{
			levelFileName = fileName;
			niceName = name;
		}
	}

	/// <summary>
	/// Seconds between spawns, and for each enemy type its health (0: the type does not come).
	/// </summary>
	public class EnemyFormations
	{
		/// <summary>
		/// Seconds between spawns. The table runs from 3.0 in the first entry to 1.7 in the last,
		/// in pairs of equal values except for that final one.
		/// </summary>
		public float SpawnTime;
		/// <summary>
		/// Health per enemy type. A field left out of an initializer stays 0, so the first
		/// formation sends only soldiers with health 10, one every 3 seconds.
		/// </summary>
		public int Soldier, HelmetSoldier, ArmouredSoldier, GasSoldier, Runner, Kamikaze,
			Parachuter, HelmetParachuter, GermanCitizen, GermanCitizenFemale, JetpackZombie, JetpackArmoured;
	}

	/// <summary>
	/// The 25 story levels. The player's Scenes class builds a scene for each levelFileName, and
	/// Formations is read in parallel by index. Inserting or removing a level here needs the same
	/// change in Formations, or every later level gets another level's enemies.
	/// </summary>
	public static readonly Level[] StoryModeLevels =
	{
		new Level("IceLevelA", "Ice Stage 1"), new Level("IceLevelB", "Ice Stage 2"),
		new Level("IceLevelC", "Ice Stage 3"), new Level("IceLevelD", "Ice Stage 4"),
		new Level("BaseLevelA", "Base Stage 1"), new Level("BaseLevelB", "Base Stage 2"),
		new Level("BaseLevelC", "Base Stage 3"), new Level("BaseLevelD", "Base Stage 4"),
		new Level("BaseLevelE", "Base Boss"),
		new Level("CarrierLevelA", "Carrier Stage 1"), new Level("CarrierLevelB", "Carrier Stage 2"),
		new Level("CarrierLevelC", "Carrier Stage 3"), new Level("CarrierLevelD", "Carrier Stage 4"),
		new Level("BerlinLevelA", "Berlin Stage 1"), new Level("BerlinLevelB", "Berlin Stage 2"),
		new Level("BerlinLevelC", "Berlin Stage 3"), new Level("BerlinLevelD", "Berlin Stage 4"),
		new Level("BerlinLevelE", "Berlin Stage 5"),
		new Level("BunkerLevelA", "Bunker Stage 1"), new Level("BunkerLevelB", "Bunker Stage 2"),
		new Level("BunkerLevelC", "Bunker Stage 3"), new Level("BunkerLevelD", "Bunker Stage 4"),
		new Level("BunkerLevelE", "Bunker Boss"),
		new Level("JetpackLevelA", "Jetpack Stage 1"), new Level("JetpackLevelB", "Jetpack Stage 2"),
	};

	/// <summary>
	/// Ten survival arenas, each a story scene reused under the title "Onslaught".
	/// GetNiceStoryLevelName searches only StoryModeLevels, so for IceLevelA it still returns "Ice
	/// Stage 1".
	/// </summary>
	public static readonly Level[] OnslaughtModeLevels =
	{
		new Level("IceLevelA", "Onslaught"), new Level("IceLevelB", "Onslaught"),
		new Level("IceLevelC", "Onslaught"), new Level("BaseLevelA", "Onslaught"),
		new Level("BaseLevelB", "Onslaught"), new Level("BaseLevelD", "Onslaught"),
		new Level("CarrierLevelA", "Onslaught"), new Level("BerlinLevelB", "Onslaught"),
		new Level("BunkerLevelA", "Onslaught"), new Level("BunkerLevelB", "Onslaught"),
	};

	// One a story level, in the order of StoryModeLevels.
	public static readonly EnemyFormations[] Formations =
	{
		new EnemyFormations() { SpawnTime = 3.0f, Soldier = 10 },
		new EnemyFormations() { SpawnTime = 3.0f, Soldier = 10, Runner = 8 },
		new EnemyFormations() { SpawnTime = 2.8f, Soldier = 12, Runner = 8 },
		new EnemyFormations() { SpawnTime = 2.8f, Soldier = 12, Runner = 10 },
		new EnemyFormations() { SpawnTime = 2.7f, Soldier = 14, HelmetSoldier = 20 },
		new EnemyFormations() { SpawnTime = 2.7f, Soldier = 14, HelmetSoldier = 20, Runner = 10 },
		new EnemyFormations() { SpawnTime = 2.6f, HelmetSoldier = 22, GasSoldier = 16, Kamikaze = 8 },
		new EnemyFormations() { SpawnTime = 2.6f, HelmetSoldier = 22, GasSoldier = 16, Runner = 12, Kamikaze = 8 },
		new EnemyFormations() { SpawnTime = 2.5f, Soldier = 16, HelmetSoldier = 24 },
		new EnemyFormations() { SpawnTime = 2.5f, Soldier = 16, ArmouredSoldier = 35 },
		new EnemyFormations() { SpawnTime = 2.4f, HelmetSoldier = 26, ArmouredSoldier = 35, Kamikaze = 10 },
		new EnemyFormations() { SpawnTime = 2.4f, ArmouredSoldier = 38, GasSoldier = 20, Runner = 14 },
		new EnemyFormations() { SpawnTime = 2.3f, ArmouredSoldier = 40, GasSoldier = 22, Kamikaze = 12 },
		new EnemyFormations() { SpawnTime = 2.3f, Parachuter = 20, HelmetParachuter = 30 },
		new EnemyFormations() { SpawnTime = 2.2f, GermanCitizen = 20, GermanCitizenFemale = 20 },
		new EnemyFormations() { SpawnTime = 2.2f, GermanCitizen = 22, GermanCitizenFemale = 22, Soldier = 18 },
		new EnemyFormations() { SpawnTime = 2.1f, GermanCitizen = 24, GermanCitizenFemale = 24, HelmetSoldier = 28, Kamikaze = 12 },
		new EnemyFormations() { SpawnTime = 2.1f, GermanCitizen = 26, HelmetSoldier = 30, Runner = 16 },
		new EnemyFormations() { SpawnTime = 2.0f, ArmouredSoldier = 45, GasSoldier = 26 },
		new EnemyFormations() { SpawnTime = 2.0f, ArmouredSoldier = 45, GasSoldier = 26, Kamikaze = 14 },
		new EnemyFormations() { SpawnTime = 1.9f, HelmetSoldier = 32, ArmouredSoldier = 48, Runner = 18 },
		new EnemyFormations() { SpawnTime = 1.9f, ArmouredSoldier = 50, GasSoldier = 28, Kamikaze = 16 },
		new EnemyFormations() { SpawnTime = 1.8f, Soldier = 20, HelmetSoldier = 34, ArmouredSoldier = 50 },
		new EnemyFormations() { SpawnTime = 1.8f, JetpackZombie = 30 },
		new EnemyFormations() { SpawnTime = 1.7f, JetpackZombie = 32, JetpackArmoured = 50 },
	};

	// Every survival wave sends these; the spawn time comes from the wave number.
	public static readonly EnemyFormations OnslaughtFormation = new EnemyFormations()
	{
		SpawnTime = 3.0f, Soldier = 12, HelmetSoldier = 20, ArmouredSoldier = 35, GasSoldier = 16, Runner = 10, Kamikaze = 8
	};

	/// <summary>
	/// The title of a story level, or string.Empty for a scene that is not one.
	/// </summary>
	public static string GetNiceStoryLevelName(string sceneName)
	{
		// This is a linear search in play order, and the first match wins. If a scene were listed
		// twice, the earlier title would be returned.
		foreach (Level level in StoryModeLevels)
		{
			if (level.levelFileName == sceneName)
			{
				return level.niceName;
			}
		}
		// This is reached for any scene not in the story list, such as "ShopScreen", and for a
		// null name, which == compares without throwing.
		return string.Empty;
	}
}
