/*
 * Holds the stat table for every enemy type and gives two ways to pick a row: a fixed lookup by
 * EnemyType, and a random pick filtered by a level's formation data. Both methods return the
 * shared row objects from EnemyStatistics, not copies. The random pick writes health into those
 * rows, so later callers of either method see that value. Each row sits at the position equal to
 * its EnemyType's numeric value.
 */
using UnityEngine;

public class EnemyData : MonoBehaviour
{
	public enum EnemyType
	{
		Soldier, 
		HelmetSoldier, 
		ArmouredSoldier,
		GasSoldier,
		Runner,
		Kamikaze,
		Parachuter,
		HelmetParachuter,
		GermanCitizen,
		JetpackZombie,
		JetpackArmoured,
		GiantRobot,
		Grubber,
		GermanCitizenFemale,
		SoldierHuman,
	} ;
	
	/// <summary>
	/// Fields that a row does not set keep these defaults. Giant Robot, Grubber and Soldier Human
	/// get speed 0, Soldier Human gets money 0, and the first row gets type Soldier.
	/// </summary>
	public class EnemyStats
	{
		public string name ;
		public int health = 0 ;
		public float speed = 0 ;
		public int damage = 0 ;
		public int money = 0 ;
		public EnemyType type = EnemyType.Soldier ;	

		/// <summary>
		/// The four override fields default to -1 and change only on rows that name a part.
		/// </summary>
		public int headOverride = -1 ;
		public int bodyOverride = -1 ;
		public int leftArmOverride = -1 ;
		public int rightArmOverride = -1 ;
	}
	
	/// <summary>
	/// Row order must stay in step with the indexes written into both switches below. Adding or
	/// moving a row means updating those indexes as well.
	/// </summary>
	public static EnemyStats[] EnemyStatistics = { new EnemyStats{ name = "Soldier" , health = 20 , speed = 3f, damage = 7, money = 36 }, 
		new EnemyStats{ name= "Helmet Soldier", health = 40 , speed = 2f, damage = 7, money = 54, headOverride = 46, type = EnemyType.HelmetSoldier }, 
		new EnemyStats{ name= "Armoured Soldier", health = 60 , speed = 1.5f, damage = 7, money = 72, bodyOverride = 19, type = EnemyType.ArmouredSoldier }, 
		new EnemyStats{ name= "Gas Soldier", health = 40 , speed = 2f, damage = 7, money = 54, headOverride = 47, type = EnemyType.GasSoldier }, 
		new EnemyStats{ name= "Runner", health = 20 , speed = 8f, damage = 7, money = 38, bodyOverride = 15, type = EnemyType.Runner }, 
		new EnemyStats{ name= "Kamikaze", health = 20 , speed = 3f, damage = 25, money = 36, type = EnemyType.Kamikaze }, 
		new EnemyStats{ name= "Parachuter", health = 20 , speed = 3f, damage = 7, money = 36, type = EnemyType.Parachuter }, 
		new EnemyStats{ name= "Helmet Parachuter", health = 40 , speed = 2f, damage = 7, money = 54, headOverride = 46, type = EnemyType.HelmetParachuter }, 
		new EnemyStats{ name= "German Citizen", health = 20 , speed = 3f, damage = 7, money = 36, leftArmOverride = 3, rightArmOverride = 63, bodyOverride = 17, headOverride = 40, type = EnemyType.GermanCitizen }, 
		new EnemyStats{ name= "Jetpack Zombie", health = 20 , speed = 4f, damage = 7, money = 38, bodyOverride = 20, type = EnemyType.JetpackZombie }, 
		new EnemyStats{ name= "Jetpack Armoured", health = 60 , speed = 3f, damage = 7, money = 76, bodyOverride = 21, headOverride = 46, type = EnemyType.JetpackArmoured }, 
		new EnemyStats{ name= "Giant Robot", health = 800 , damage = 20, money = 1500, type = EnemyType.GiantRobot }, 
		new EnemyStats{ name= "Her. Grubber", health = 2000 , damage = 30, money = 3000, leftArmOverride = 12, rightArmOverride = 60, bodyOverride = 14, headOverride = 29, type = EnemyType.Grubber },
		new EnemyStats{ name = "Female Citizen", health = 20 , speed = 3f, damage = 7, money = 36, leftArmOverride = 2, rightArmOverride = 62, bodyOverride = 16, headOverride = 34, type = EnemyType.GermanCitizenFemale }, 
		new EnemyStats{ name = "Soldier Human", health = 1 , damage = 30 , leftArmOverride = 1, rightArmOverride = 61, headOverride = 51, type = EnemyType.SoldierHuman }} ;
	
	public static EnemyStats GetEnemyStats(EnemyType type)
	{
		// Each case returns a fixed index. Any value without a case, such as an integer cast to
		// EnemyType outside the declared range, falls through to row 0.
		switch ( type )
		{
		case EnemyType.Soldier :					
			return EnemyStatistics[0] ;

		case EnemyType.HelmetSoldier :							
			return EnemyStatistics[1] ;
			
		case EnemyType.ArmouredSoldier :				
			return EnemyStatistics[2] ;
			
		case EnemyType.GasSoldier :							
			return EnemyStatistics[3] ;

		case EnemyType.Runner :						
			return EnemyStatistics[4] ;
			
		case EnemyType.Kamikaze :					
			return EnemyStatistics[5] ;
		
		case EnemyType.Parachuter :					
			return EnemyStatistics[6] ;
			
		case EnemyType.HelmetParachuter :							
			return EnemyStatistics[7] ;

		case EnemyType.GermanCitizen :						
			return EnemyStatistics[8] ;

		case EnemyType.GermanCitizenFemale :						
			return EnemyStatistics[13] ;

		case EnemyType.JetpackZombie :							
			return EnemyStatistics[9] ;
			
		case EnemyType.JetpackArmoured :					
			return EnemyStatistics[10] ;

		case EnemyType.GiantRobot :					
			return EnemyStatistics[11] ;

		case EnemyType.Grubber :					
			return EnemyStatistics[12] ;

		case EnemyType.SoldierHuman :					
			return EnemyStatistics[14] ;
		}
		
		return EnemyStatistics[0] ;
		
	}
	/// <summary>
	/// Draws rows at random and accepts the first whose type has a positive value in level, writing
	/// that value into the row's health before returning it. Every row is equally likely and
	/// rejected draws are repeated, so the result is uniform over the accepted types. For example,
	/// if only Soldier and Runner are positive, each comes back half the time.
	/// </summary>
	public static EnemyStats GetRandomStatsForLevel(LevelData.EnemyFormations level)
	{
		int enemyType = 0 ;
		int index = -1 ;
		
		// enemyType is never changed, so the loop ends only through one of the returns in the
		// switch.
		while ( enemyType == 0 )
		{		
			// Unity's integer Random.Range excludes its upper bound, so the index runs from 0 to
			// 14 for the 15 rows.
			index = Random.Range(0 , EnemyStatistics.Length ) ;		
		
			// Giant Robot, Grubber and Soldier Human have no case here, so drawing one of them
			// just draws again; this method never returns those types.
			switch ( EnemyStatistics[index].type )
			{
			case EnemyType.Soldier :					
				if ( level.Soldier > 0 )
				{
					// The level value becomes the health of the shared row. A Soldier value of 35
					// leaves EnemyStatistics[0].health at 35 for every later
					// GetEnemyStats(Soldier) call until it is overwritten.
					EnemyStatistics[0].health = level.Soldier ;
					return EnemyStatistics[0] ;
				}
				break ;

			case EnemyType.HelmetSoldier :							
				if ( level.HelmetSoldier > 0 )
				{
					EnemyStatistics[1].health = level.HelmetSoldier ;
					return EnemyStatistics[1] ;
				}
				break ;
				
			case EnemyType.ArmouredSoldier :				
				if ( level.ArmouredSoldier > 0 )
				{			
					EnemyStatistics[2].health = level.ArmouredSoldier ;
					return EnemyStatistics[2] ;
				}
				break ;
				
			case EnemyType.GasSoldier :							
				if ( level.GasSoldier > 0 )
				{
					EnemyStatistics[3].health = level.GasSoldier ;
					return EnemyStatistics[3] ;
				}
				break ;
			
			case EnemyType.Runner :						
				if ( level.Runner > 0 )
				{
					EnemyStatistics[4].health = level.Runner ;
					return EnemyStatistics[4] ;
				}
				break ;
				
			case EnemyType.Kamikaze :					
				if ( level.Kamikaze > 0 )
				{
					EnemyStatistics[5].health = level.Kamikaze ;
					return EnemyStatistics[5] ;
				}
				break ;
			
			case EnemyType.Parachuter :					
				if ( level.Parachuter > 0 )
				{
					EnemyStatistics[6].health = level.Parachuter ;
					return EnemyStatistics[6] ;
				}
				break ;
				
			case EnemyType.HelmetParachuter :							
				if ( level.HelmetParachuter > 0 )
				{
					EnemyStatistics[7].health = level.HelmetParachuter ;
					return EnemyStatistics[7] ;
				}
				break ;
			
			case EnemyType.GermanCitizen :						
				if ( level.GermanCitizen > 0 )
				{
					EnemyStatistics[8].health = level.GermanCitizen ;
					return EnemyStatistics[8] ;
				}
				break ;

			// GermanCitizenFemale maps to row 13, after the jetpack and boss rows, which matches
			// its position in the enum.
			case EnemyType.GermanCitizenFemale :						
				if ( level.GermanCitizenFemale > 0 )
				{
					EnemyStatistics[13].health = level.GermanCitizenFemale ;
					return EnemyStatistics[13] ;
				}
				break ;

			case EnemyType.JetpackZombie :							
				if ( level.JetpackZombie > 0 )
				{
					EnemyStatistics[9].health = level.JetpackZombie ;
					return EnemyStatistics[9] ;
				}
				break ;
				
			case EnemyType.JetpackArmoured :					
				if ( level.JetpackArmoured > 0 )
				{
					EnemyStatistics[10].health = level.JetpackArmoured ;
					return EnemyStatistics[10] ;
				}
				break ;

			}
		}
		
		return EnemyStatistics[0] ;
	}
}
