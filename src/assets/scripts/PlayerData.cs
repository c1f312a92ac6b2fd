/*
 * Holds the player's progress, settings, purchases and lifetime stats as static fields, each
 * copied to and from a PlayerPrefs key of the same name. LoadData reads every key, using defaults
 * that describe a fresh game. It then has UpgradeManager load its upgrades and turns the equipped
 * weapon indices into EquipmentManager's current weapons. SaveData writes the same keys back and
 * ends by handing off to UpgradeManager.SaveUpgrades. The runtime-only fields are not touched by
 * either method, so they are never persisted. GetMaxHealth and GiveAmmo derive values from the
 * equipped armour and the shared ammo slots.
 */
using UnityEngine;

/// <summary>
/// The saved game: everything a menu sets before loading a level goes through SaveData, since the
/// level loader calls LoadData before every scene. The shop's purchases are kept by UpgradeManager.
/// </summary>
public static class PlayerData
{
	public const string GameVersion = "1.0";
	public const int LivesBaseNum = 3;
	public const int BeserksBaseNum = 1;
	/// <summary>
	/// Souls spent per berserk. SetBeserk refuses to start with fewer than this, and otherwise
	/// subtracts exactly this many from the current mode's counter.
	/// </summary>
	public const int BeserkSoulsNeeded = 20;
	public const float BaseHealth = 100.0f;
	public const float StoryHardModeHealthIncrease = 2.0f;
	public const int StoryHardModeMoneyDecrease = 2;
	public const float StoryHardModeSpawnTimeDecrease = 0.5f;
	/// <summary>
	/// Each GiveAmmo call adds this much to one StoryAmmo slot.
	/// </summary>
	public const int AmmoPerPurchase = 50;
	/// <summary>
	/// Starting count for StoryAmmo slots 0 and 1 when no saved key exists yet.
	/// </summary>
	public const int StartingThrownAmmo = 20;

	// Runtime only
	public static bool DrawingInAppPurchases = false;
	public static bool ProcessingInApp = false;
	public static bool ShopWindowOpen = false;
	public static int KillsAccumulated = 0;
	public static int MoneyAccumulated = 0;
	/// <summary>
	/// PlayerSpriteCharController.Initialize sets these three to zero at the start of each level.
	/// TimeTakenInLevel grows only while the level is being played, and is added to TotalPlayTime
	/// on reaching the exit or on death.
	/// </summary>
	public static float TimeTakenInLevel = 0.0f;

	// Saved
	public static int FirstTimeOpen;
	public static float AudioMusicVolume;
	public static float AudioSoundVolume;
	public static int Monies;
	public static bool StoryMode;
	public static int StoryLevel;
	public static int StoryCheckpointReached;
	public static bool StoryHardMode;
	public static int StoryHardModeCompletes;
	public static int StoryLives;
	public static int StoryBeserks;
	public static float StoryHealth;
	public static int StoryBeserkSouls;
	/// <summary>
	/// One slot per ranged weapon index, saved as keys "StoryAmmo0" up to "StoryAmmo15". GiveAmmo
	/// folds several weapon indices into a shared slot.
	/// </summary>
	public static int[] StoryAmmo = new int[16];
	public static int OnslaughtLevel;
	public static float OnslaughtHealth;
	public static int OnslaughtBeserkSouls;
	public static bool ShopReturnFlag;
	public static int LivesBought;
	public static int BeserksBought;
	public static int HornsBought;
	public static bool UsingHorn;
	public static int EquippedHeadArmour;
	public static int EquippedBodyArmour;
	public static int EquippedMeleeWeapon;
	public static int EquippedRangedWeapon;
	public static int HasInAppBeenPurchased;
	public static int RatingAskedUser;
	public static int RatingUpgradesPurchased;
	public static float TotalPlayTime;
	public static int TotalDeaths;
	public static int TotalZombiesKilled;
	public static float TimeBeserk;
	public static int BulletsFired;
	public static int AxesThrown;
	public static int KnivesThrown;
	public static int DynamiteThrown;
	public static int BazookasFired;
	public static int ZombiesZapped;
	public static int ZombiesFrozen;
	public static int ZombiesMelted;
	public static int ZombiesBBQd;
	public static int ZombiesBeaten;

	public static void LoadData()
	{
		FirstTimeOpen = PlayerPrefs.GetInt("FirstTimeOpen", 0);
		AudioMusicVolume = PlayerPrefs.GetFloat("AudioMusicVolume", 1.0f);
		AudioSoundVolume = PlayerPrefs.GetFloat("AudioSoundVolume", 1.0f);
		Monies = PlayerPrefs.GetInt("Monies", 0);
		StoryMode = PlayerPrefs.GetInt("StoryMode", 1) == 1;
		// A story level of -1 is treated as "no level". The exit logic only advances StoryLevel
		// when it is 0 or more, and GoToNextLevel sends a story player with a negative level to
		// the main menu.
		StoryLevel = PlayerPrefs.GetInt("StoryLevel", -1);
		StoryCheckpointReached = PlayerPrefs.GetInt("StoryCheckpointReached", 0);
		StoryHardMode = PlayerPrefs.GetInt("StoryHardMode", 0) == 1;
		StoryHardModeCompletes = PlayerPrefs.GetInt("StoryHardModeCompletes", 0);
		LivesBought = PlayerPrefs.GetInt("LivesBought", 0);
		BeserksBought = PlayerPrefs.GetInt("BeserksBought", 0);
		HornsBought = PlayerPrefs.GetInt("HornsBought", 0);
		UsingHorn = PlayerPrefs.GetInt("UsingHorn", 0) == 1;
		EquippedHeadArmour = PlayerPrefs.GetInt("EquippedHeadArmour", 0);
		// A body armour index of -1 means none. GetMaxHealth and UpdateArmour both range-check the
		// index, so -1 adds no health and clears the body sprite override.
		EquippedBodyArmour = PlayerPrefs.GetInt("EquippedBodyArmour", -1);
		// The weapon indices are used at the end of LoadData to index
		// EquipmentManager.MeleeWeapons and RangedWeapons without a bounds check. A saved value
		// must therefore be a valid index into those arrays.
		EquippedMeleeWeapon = PlayerPrefs.GetInt("EquippedMeleeWeapon", 1);
		EquippedRangedWeapon = PlayerPrefs.GetInt("EquippedRangedWeapon", 1);
		// The purchase counts are read before lives and berserks because they form these defaults.
		// For example, with no saved StoryLives and 2 lives bought, the player starts with 3 + 2 =
		// 5.
		StoryLives = PlayerPrefs.GetInt("StoryLives", LivesBaseNum + LivesBought);
		StoryBeserks = PlayerPrefs.GetInt("StoryBeserks", BeserksBaseNum + BeserksBought);
		// The armour indices are loaded above, so the default health here already includes their
		// boosts. Reading health before the armour would base the default on the previous values.
		StoryHealth = PlayerPrefs.GetFloat("StoryHealth", GetMaxHealth());
		StoryBeserkSouls = PlayerPrefs.GetInt("StoryBeserkSouls", 0);
		for (int i = 0; i < StoryAmmo.Length; i++)
		{
			// The throwing knives and axes come with some to start
			StoryAmmo[i] = PlayerPrefs.GetInt("StoryAmmo" + i, (i <= 1) ? StartingThrownAmmo : 0);
		}
		OnslaughtLevel = PlayerPrefs.GetInt("OnslaughtLevel", -1);
		OnslaughtHealth = PlayerPrefs.GetFloat("OnslaughtHealth", GetMaxHealth());
		OnslaughtBeserkSouls = PlayerPrefs.GetInt("OnslaughtBeserkSouls", 0);
		ShopReturnFlag = PlayerPrefs.GetInt("ShopReturnFlag", 0) == 1;
		HasInAppBeenPurchased = PlayerPrefs.GetInt("HasInAppBeenPurchased", 0);
		RatingAskedUser = PlayerPrefs.GetInt("RatingAskedUser", 0);
		RatingUpgradesPurchased = PlayerPrefs.GetInt("RatingUpgradesPurchased", 0);
		TotalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0.0f);
		TotalDeaths = PlayerPrefs.GetInt("TotalDeaths", 0);
		TotalZombiesKilled = PlayerPrefs.GetInt("TotalZombiesKilled", 0);
		TimeBeserk = PlayerPrefs.GetFloat("TimeBeserk", 0.0f);
		BulletsFired = PlayerPrefs.GetInt("BulletsFired", 0);
		AxesThrown = PlayerPrefs.GetInt("AxesThrown", 0);
		KnivesThrown = PlayerPrefs.GetInt("KnivesThrown", 0);
		DynamiteThrown = PlayerPrefs.GetInt("DynamiteThrown", 0);
		BazookasFired = PlayerPrefs.GetInt("BazookasFired", 0);
		ZombiesZapped = PlayerPrefs.GetInt("ZombiesZapped", 0);
		ZombiesFrozen = PlayerPrefs.GetInt("ZombiesFrozen", 0);
		ZombiesMelted = PlayerPrefs.GetInt("ZombiesMelted", 0);
		ZombiesBBQd = PlayerPrefs.GetInt("ZombiesBBQd", 0);
		ZombiesBeaten = PlayerPrefs.GetInt("ZombiesBeaten", 0);

		// UpgradeManager.Manager must already exist when LoadData runs, since it is dereferenced
		// here without a check.
		UpgradeManager.Manager.LoadUpgrades();
		UpgradeManager.Manager.UpdatePurchases();
		EquipmentManager.CurrentMeleeWeapon = EquipmentManager.MeleeWeapons[EquippedMeleeWeapon];
		EquipmentManager.CurrentRangedWeapon = EquipmentManager.RangedWeapons[EquippedRangedWeapon];
	}

	/// <summary>
	/// Every key here must match the string used in LoadData exactly. A mismatch would save a value
	/// under one name and read back the default under the other.
	/// </summary>
	public static void SaveData()
	{
		PlayerPrefs.SetInt("FirstTimeOpen", FirstTimeOpen);
		PlayerPrefs.SetFloat("AudioMusicVolume", AudioMusicVolume);
		PlayerPrefs.SetFloat("AudioSoundVolume", AudioSoundVolume);
		PlayerPrefs.SetInt("Monies", Monies);
		PlayerPrefs.SetInt("StoryMode", StoryMode ? 1 : 0);
		PlayerPrefs.SetInt("StoryLevel", StoryLevel);
		PlayerPrefs.SetInt("StoryCheckpointReached", StoryCheckpointReached);
		PlayerPrefs.SetInt("StoryHardMode", StoryHardMode ? 1 : 0);
		PlayerPrefs.SetInt("StoryHardModeCompletes", StoryHardModeCompletes);
		PlayerPrefs.SetInt("LivesBought", LivesBought);
		PlayerPrefs.SetInt("BeserksBought", BeserksBought);
		PlayerPrefs.SetInt("HornsBought", HornsBought);
		PlayerPrefs.SetInt("UsingHorn", UsingHorn ? 1 : 0);
		PlayerPrefs.SetInt("EquippedHeadArmour", EquippedHeadArmour);
		PlayerPrefs.SetInt("EquippedBodyArmour", EquippedBodyArmour);
		PlayerPrefs.SetInt("EquippedMeleeWeapon", EquippedMeleeWeapon);
		PlayerPrefs.SetInt("EquippedRangedWeapon", EquippedRangedWeapon);
		PlayerPrefs.SetInt("StoryLives", StoryLives);
		PlayerPrefs.SetInt("StoryBeserks", StoryBeserks);
		PlayerPrefs.SetFloat("StoryHealth", StoryHealth);
		PlayerPrefs.SetInt("StoryBeserkSouls", StoryBeserkSouls);
		for (int i = 0; i < StoryAmmo.Length; i++)
		{
			PlayerPrefs.SetInt("StoryAmmo" + i, StoryAmmo[i]);
		}
		PlayerPrefs.SetInt("OnslaughtLevel", OnslaughtLevel);
		PlayerPrefs.SetFloat("OnslaughtHealth", OnslaughtHealth);
		PlayerPrefs.SetInt("OnslaughtBeserkSouls", OnslaughtBeserkSouls);
		PlayerPrefs.SetInt("ShopReturnFlag", ShopReturnFlag ? 1 : 0);
		PlayerPrefs.SetInt("HasInAppBeenPurchased", HasInAppBeenPurchased);
		PlayerPrefs.SetInt("RatingAskedUser", RatingAskedUser);
		PlayerPrefs.SetInt("RatingUpgradesPurchased", RatingUpgradesPurchased);
		PlayerPrefs.SetFloat("TotalPlayTime", TotalPlayTime);
		PlayerPrefs.SetInt("TotalDeaths", TotalDeaths);
		PlayerPrefs.SetInt("TotalZombiesKilled", TotalZombiesKilled);
		PlayerPrefs.SetFloat("TimeBeserk", TimeBeserk);
		PlayerPrefs.SetInt("BulletsFired", BulletsFired);
		PlayerPrefs.SetInt("AxesThrown", AxesThrown);
		PlayerPrefs.SetInt("KnivesThrown", KnivesThrown);
		PlayerPrefs.SetInt("DynamiteThrown", DynamiteThrown);
		PlayerPrefs.SetInt("BazookasFired", BazookasFired);
		PlayerPrefs.SetInt("ZombiesZapped", ZombiesZapped);
		PlayerPrefs.SetInt("ZombiesFrozen", ZombiesFrozen);
		PlayerPrefs.SetInt("ZombiesMelted", ZombiesMelted);
		PlayerPrefs.SetInt("ZombiesBBQd", ZombiesBBQd);
		PlayerPrefs.SetInt("ZombiesBeaten", ZombiesBeaten);

		// Saves the prefs too
		UpgradeManager.Manager.SaveUpgrades();
	}

	/// <summary>
	/// Starts from 100 and adds the HealthBoost of each equipped armour whose index is in range.
	/// For example, head armour boosting 25 with no body armour (-1) gives 125. Any out-of-range
	/// index, such as -1, adds nothing.
	/// </summary>
	public static float GetMaxHealth()
	{
		float health = BaseHealth;
		if (EquippedHeadArmour >= 0 && EquippedHeadArmour < EquipmentManager.HeadArmours.Length)
		{
			health += EquipmentManager.HeadArmours[EquippedHeadArmour].HealthBoost;
		}
		if (EquippedBodyArmour >= 0 && EquippedBodyArmour < EquipmentManager.BodyArmours.Length)
		{
			health += EquipmentManager.BodyArmours[EquippedBodyArmour].HealthBoost;
		}
		return health;
	}

	/// <summary>
	/// Gives a clip of ammo for the ranged weapon at that index, in the slot that weapon shares.
	/// </summary>
	public static void GiveAmmo(int rangedWeaponIndex)
	{
		int index = rangedWeaponIndex;
		// Weapons 3, 4, 5, 14 and 15 draw from slot 2, and weapon 11 from slot 10; every other
		// index uses its own slot. So GiveAmmo(4) adds 50 to StoryAmmo[2]. An index outside 0–15
		// throws, because StoryAmmo has 16 slots.
		if (index == 3 || index == 4 || index == 5 || index == 14 || index == 15)
			index = 2;
		if (index == 11)
			index = 10;

		StoryAmmo[index] += AmmoPerPurchase;
	}
}
