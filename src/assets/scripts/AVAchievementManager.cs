/*
 * Decides when in-game achievements are earned and passes each earned one, by its numeric ID, to
 * AVAndroidInterface. The Check methods read shared state from EquipmentManager, PlayerData and
 * UpgradeManager and call AwardAchievement when their condition holds. Callers decide when to run
 * the checks. AwardAchievement keeps a flag on each achievement object, so each one is sent at
 * most once while the static instances live.
 */
using UnityEngine;

public class AVAchievementManager : MonoBehaviour
{
	// Local data container
	public class Achievement
	{
		public int ID ;
		public string name ;
		public bool gotInSession ;
	}
	
	/// <summary>
	/// These are shared static instances and the gotInSession flag lives on them, so every caller
	/// that awards the same constant sees the same flag.
	/// </summary>
	public static Achievement ACHIEVEMENT_BABY_STEPS = new Achievement { ID = 1666682 , name = "Baby Steps" } ;
	public static Achievement ACHIEVEMENT_ZOMBIE_HARMER = new Achievement { ID = 1666982 , name = "Zombie Harmer" } ;
	public static Achievement ACHIEVEMENT_ZOMBIE_KILLER = new Achievement { ID = 1666992 , name = "Zombie Killer" } ;
	public static Achievement ACHIEVEMENT_ZOMBIE_DOMINATOR = new Achievement { ID = 1667002 , name = "Zombie Dominator" } ;
	public static Achievement ACHIEVEMENT_ZOMBIE_GENOCIDE = new Achievement { ID = 1667012 , name = "Zombie Genocide" } ;
	public static Achievement ACHIEVEMENT_TOUGH_NUT = new Achievement { ID = 1667022 , name = "Tough Nut" } ;
	public static Achievement ACHIEVEMENT_VIKING_VICTORY = new Achievement { ID = 1667032 , name = "Viking Victory" } ;
	public static Achievement ACHIEVEMENT_GODLIKE = new Achievement { ID = 1667042 , name = "Godlike" } ;
	public static Achievement ACHIEVEMENT_PIGGY_BANK = new Achievement { ID = 1667052 , name = "Piggy Bank" } ;
	public static Achievement ACHIEVEMENT_CURRENT_ACCOUNT = new Achievement { ID = 1667062 , name = "Current Account" } ;
	public static Achievement ACHIEVEMENT_RICH_LIST = new Achievement { ID = 1667082 , name = "Rich List" } ;
	public static Achievement ACHIEVEMENT_DOES_THIS_MAKE_ME_LOOK_FAT = new Achievement { ID = 1667102 , name = "Does This Make Me Look Fat" } ;
	public static Achievement ACHIEVEMENT_TO_THE_TEETH = new Achievement { ID = 1667122 , name = "To The Teeth" } ;
	public static Achievement ACHIEVEMENT_OBTAINED_THE_CRYSTAL_SKULL = new Achievement { ID = 1667142 , name = "Obtained The Crystal" } ;
	public static Achievement ACHIEVEMENT_LOCKED_N_LOADED = new Achievement { ID = 1667162 , name = "Locked N Loaded" } ;
	public static Achievement ACHIEVEMENT_TOOLED_UP = new Achievement { ID = 1667172 , name = "Tooled Up" } ;
	public static Achievement ACHIEVEMENT_MEGA_KILL = new Achievement { ID = 1667192 , name = "Mega Kill" } ;
	public static Achievement ACHIEVEMENT_ULTRA_KILL = new Achievement { ID = 1667212 , name = "Ultra Kill" } ;
	public static Achievement ACHIEVEMENT_MMMMONSTER_KILL = new Achievement { ID = 1667222 , name = "M-M-M-Monster Kill!" } ;
	public static Achievement ACHIEVEMENT_HIDE_N_SEEK = new Achievement { ID = 1667232 , name = "Hide N Seek" } ;
	public static Achievement ACHIEVEMENT_IM_A_WIZARD = new Achievement { ID = 1667242 , name = "I\'m a Wizard" } ;
	public static Achievement ACHIEVEMENT_THANK_YOU_WIKI = new Achievement { ID = 1667252 , name = "Thank you Wiki!" } ;
	public static Achievement ACHIEVEMENT_COME_AT_ME_BRO = new Achievement { ID = 1667262 , name = "Come at me bro!" } ;

	/// <summary>
	/// Awards To The Teeth once no melee weapon is both locked and usable. Weapons with CanBeUsed
	/// false never block it, and an empty table awards at once.
	/// </summary>
	public static void CheckMeleeWeaponAchievement()
	{
		bool b = true ;
		foreach ( EquipmentManager.MeleeWeapon w in EquipmentManager.MeleeWeapons )
		{
			if ( w.Unlocked == false && w.CanBeUsed )
			{
				b = false ;
				break ;
			}
		}
		
		if ( b ) AwardAchievement(ACHIEVEMENT_TO_THE_TEETH) ;
	}

	/// <summary>
	/// Runs the same test as the melee check over RangedWeapons and awards Locked N Loaded. The
	/// loop stops at the first usable weapon that is still locked.
	/// </summary>
	public static void CheckRangedWeaponAchievement()
	{
		
		bool b = true ;
		foreach ( EquipmentManager.RangedWeapon w in EquipmentManager.RangedWeapons )
		{
			if ( w.Unlocked == false && w.CanBeUsed )
			{
				b = false ;
				break ;
			}
		}
		
		if ( b ) AwardAchievement(ACHIEVEMENT_LOCKED_N_LOADED) ;
	}


	public static void CheckBestArmourAchievement()
	{
		// Both the body and head values must match at the same time; matching only one of them
		// awards nothing.
		if ( PlayerData.EquippedBodyArmour == 3 && PlayerData.EquippedHeadArmour == 4 )
		{
			AwardAchievement(ACHIEVEMENT_DOES_THIS_MAKE_ME_LOOK_FAT) ;
		}
	}

	public static void CheckAllUpgrades()
	{
		bool b = true ;
		foreach ( UpgradeManager.Upgrade w in UpgradeManager.Manager.Upgrades )
		{
			// Only upgrades of these four types count, and any other type is ignored even if
			// unpurchased. The literal 0 matches whichever UpgradeType member has the numeric
			// value 0.
			if ( w.Type == UpgradeManager.UpgradeType.EQUIPMENT_BODY ||
			     w.Type == UpgradeManager.UpgradeType.EQUIPMENT_HEAD ||
			     w.Type == 0 ||
			     w.Type == UpgradeManager.UpgradeType.WEAPON_RANGE
			     )
			{
				if ( w.Purchased == false )
				{
					b = false ;
					break ;
				}
			}
		}
		
		if ( b ) AwardAchievement(ACHIEVEMENT_TOOLED_UP) ;
	}


	public static void AwardAchievement(Achievement achievement)
	{
		// Repeat calls return here without reaching the platform, so the Check methods can be
		// called repeatedly.
		if ( achievement.gotInSession )
		{
			return ;
		}
		
		AVAndroidInterface.AwardAchievement(achievement.ID) ;
		// The flag is set after the platform call, so if that call throws, the flag stays false
		// and a later call tries again. Nothing here saves the flag, so a new process starts with
		// every flag false.
		achievement.gotInSession = true ;
	}
}
