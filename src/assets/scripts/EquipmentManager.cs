/// <summary>
/// Static catalogue of the player's equipment: armour and weapon tables with their stats, sprite
/// frames and placement values, plus which melee and ranged weapon is current. Equipment carries
/// the unlock flag and sprite data, Weapon adds combat and placement values, and RangedWeapon adds
/// Thrown and an effect. The arrays are readonly only as references, so any caller can change their
/// elements, Unlocked included. The current-weapon fields point at those same elements.
/// </summary>
public class EquipmentManager
{
	/// <summary>
	/// Added to the Beer Mug's base delay: 0.6 + 0.05 gives a TimeBetweenUses of 0.65.
	/// </summary>
	private const float MeleeWeaponSpeedOffset = 0.05f ;
	
    public enum WeaponEffect
	{
		Bullet,
		/// <summary>
		/// None is an alias with the same value 0 as Bullet, so the two compare equal, and Bazooka
		/// continues the numbering at 1. A ranged weapon that sets no Effect holds this value.
		/// </summary>
		None = Bullet,
		Bazooka,
		Dynamite,
		Lightning,
		Flame,
		Ice,
        Sun,
        Ghost,
	}

	/// <summary>
	/// Serializable lets Unity serialize these classes when they appear as fields on serialized
	/// objects.
	/// </summary>
	[System.Serializable]
	public class Equipment
	{
		/// <summary>
		/// Everything starts locked unless its initializer sets Unlocked; in the tables below only
		/// Fists, Knife and Throwing Axes do.
		/// </summary>
		public bool Unlocked = false;

		public int FrameNumber = 0;
		/// <summary>
		/// Only Throwing Knives, Throwing Axes, Pistol, MP-40 and Dynamite set these widths; every
		/// other entry leaves them at 0.
		/// </summary>
		public int SpriteWidthX ;
		public int SpriteWidthY ;
	}

	[System.Serializable]
	public class Weapon : Equipment
	{
		public float XPivot = 0.0f ;
		public float YPivot = 0.0f ;	
		public float Rotation = 0.0f ;		
		public float XOffset = 0.0f ;
		public float YOffset = 0.0f ;
		public float Damage = 0.0f ;
		public float TimeBetweenUses = 0.0f;
		public float Knockback = 0.0f;	
		/// <summary>
		/// No table entry overrides this, so every weapon starts usable. While locked, each weapon
		/// holds back the unlock checks in AVAchievementManager.
		/// </summary>
		public bool CanBeUsed = true ;
		public float AmmoXInset = 0.0f ;
		public float AmmoYInset = 0.0f ;
		public string WeaponName;	
		public string IconName ;
	}

	[System.Serializable]
	public class MeleeWeapon : Weapon
	{
	}

	[System.Serializable]
	public class RangedWeapon : Weapon
	{
		public bool Thrown;
		public WeaponEffect Effect;
	}

	[System.Serializable]
	public class HeadArmour : Equipment
	{
		public string Name;
		public int HealthBoost;
	}

	[System.Serializable]
	public class BodyArmour : Equipment
	{
		public string Name;
		public int HealthBoost;
	}

	/// <summary>
	/// Each HealthBoost is 40 above the one before it: 60, 100, 140, 180.
	/// </summary>
	public static readonly BodyArmour[] BodyArmours = 
	{  
		new BodyArmour() { Name = "Body Armour 1" , FrameNumber= 34, HealthBoost = 60 } ,
		new BodyArmour() { Name = "Body Armour 2" , FrameNumber = 32, HealthBoost = 100 } ,
		new BodyArmour() { Name = "Body Armour 3" , FrameNumber = 33, HealthBoost = 140 } ,
		new BodyArmour() { Name = "Heart" , FrameNumber = 37, HealthBoost = 180 } ,
	} ;

	/// <summary>
	/// Viking Helmet sets no HealthBoost, so it adds 0. The entries are not in boost order, since
	/// Boys' Helmet at 40 comes last.
	/// </summary>
	public static readonly HeadArmour[] HeadArmours = 
	{  
		new HeadArmour() { Name = "Viking Helmet" , FrameNumber = 42 } ,
		new HeadArmour() { Name = "Feather Helmet" , FrameNumber = 44, HealthBoost = 20 } ,
		new HeadArmour() { Name = "Wizard Helmet" , FrameNumber = 45, HealthBoost = 80 } ,
		new HeadArmour() { Name = "Scholars' Headboard" , FrameNumber = 47, HealthBoost = 120 } ,
		new HeadArmour() { Name = "Beer Helmet" , FrameNumber = 46, HealthBoost = 160 } ,
		new HeadArmour() { Name = "Boys' Helmet" , FrameNumber = 43, HealthBoost = 40 } ,
	} ;

	/// <summary>
	/// Fists sets no FrameNumber or pivot, so it keeps frame 0 and zero placement. Power Gauntlet
	/// sets no Rotation and is shifted by its XOffset instead.
	/// </summary>
	public static readonly MeleeWeapon[] MeleeWeapons = 
	{ 
		new MeleeWeapon() { WeaponName = "Fists" , Unlocked = true , Knockback = 1.0f , 
								Damage = 5.0f , TimeBetweenUses = 0.6f } ,
		new MeleeWeapon() { WeaponName = "Knife" , Unlocked = true , Knockback = 1.0f , FrameNumber = 13, 
								Damage = 4.0f , TimeBetweenUses = 0.7f , XPivot= 1.2f, YPivot = -0.4f , Rotation = 300f} ,								
		new MeleeWeapon() { WeaponName = "Sword" , Knockback = 1.1f , FrameNumber = 17, 
								Damage = 9.0f , TimeBetweenUses = 0.75f , XPivot= 1.9f, YPivot = -0.35f , Rotation= 300f} ,														
		new MeleeWeapon() { WeaponName = "Axe" , Knockback = 1.25f , FrameNumber = 9, 
								Damage = 13f , TimeBetweenUses = 0.75f , XPivot= 0.7f, YPivot = -0.5f , Rotation= 300f} ,														
		new MeleeWeapon() { WeaponName = "Hammer" , Knockback = 1.5f , FrameNumber = 12, 
								Damage = 18f , TimeBetweenUses = 0.85f , XPivot= 0.525f, YPivot = -0.3f , Rotation= 300f} ,														
		new MeleeWeapon() { WeaponName = "Chainsaw" , Knockback = 1.0f , FrameNumber = 11, 
								Damage = 40f , TimeBetweenUses = 0.95f , XPivot= 0.28f, YPivot = 1.25f , Rotation= 30f} ,														
		new MeleeWeapon() { WeaponName = "Macuahuitl" , Knockback = 1.25f , FrameNumber = 14, 
								Damage = 45f , TimeBetweenUses = 0.95f , XPivot= 0.9f, YPivot = -0.25f , Rotation= 300f} ,														
		new MeleeWeapon() { WeaponName = "Power Gauntlet" , Knockback = 1.75f , FrameNumber = 15, 
								Damage = 60f , TimeBetweenUses = 0.75f , XPivot= 0.05f, YPivot = 0.25f , XOffset = 55.0f} ,														
		new MeleeWeapon() { WeaponName = "Beer Mug" , Knockback = 1.0f , FrameNumber = 10, 
								Damage = 30f , TimeBetweenUses = (0.6f + MeleeWeaponSpeedOffset) , XPivot= 1.0f, Rotation= 300f} ,														
		new MeleeWeapon() { WeaponName = "Street Sign" , Knockback = 1.25f , FrameNumber = 16, 
								Damage = 35f , TimeBetweenUses = 1.05f , XPivot= 0.8f, YPivot = -0.5f, Rotation= 300f} ,														
	} ;

	/// <summary>
	/// Only Throwing Knives, Throwing Axes and Dynamite are Thrown. Entries without an Effect use
	/// Bullet, and Freeze Ray sets no Damage, so its damage is 0. Several bullet weapons share the
	/// ammo_Bullets icon and the same ammo insets of -74 and -92.
	/// </summary>
	public static readonly RangedWeapon[] RangedWeapons = 
	{ 
		new RangedWeapon() { WeaponName = "Throwing Knives" , IconName = "item_ThrowingKnife" , FrameNumber = 30 , Damage = 4f , 
			XPivot = -4.5f, YPivot = -0.3f , Rotation = 300f  , TimeBetweenUses = 0.3f , Thrown = true , 
			SpriteWidthX = 14,  SpriteWidthY = 95 , AmmoXInset = -131, AmmoYInset = -130},
		new RangedWeapon() { WeaponName = "Throwing Axes" , IconName = "item_ThrowingAxe" , Unlocked = true , FrameNumber = 29 , 
			Damage = 7f , 
			XPivot = -1.9f, YPivot = -0.3f , Rotation = 300f , TimeBetweenUses = 0.25f , Thrown = true , 
			SpriteWidthX = 40,  SpriteWidthY = 98 , AmmoXInset = -125, AmmoYInset = -89},
		new RangedWeapon() { WeaponName = "Pistol" , IconName = "ammo_Bullets" , FrameNumber = 24 , Damage = 10f , 
			TimeBetweenUses = 0.3f  ,SpriteWidthX = 73,  SpriteWidthY = 48 , XPivot = -0.35f, YPivot = 0.35f,
			AmmoXInset = -74, AmmoYInset = -92},
		new RangedWeapon() { WeaponName = "Rifle" , IconName = "ammo_Bullets" , FrameNumber = 25 , Damage = 12f , 
			TimeBetweenUses = 0.3f , XPivot = -0.21f, YPivot = 0.15f , XOffset = 6.0f,
			AmmoXInset = -74, AmmoYInset = -92},
		new RangedWeapon() { WeaponName = "MP-40" , IconName = "ammo_Bullets" , FrameNumber = 22 , Damage = 11f , 
			TimeBetweenUses = 0.2f , XPivot = -0.21f, YPivot = 0.15f , XOffset = 6.0f , SpriteWidthX = 73,  SpriteWidthY = 48,
			AmmoXInset = -74, AmmoYInset = -92},
		new RangedWeapon() { WeaponName = "MP-44" , IconName = "ammo_Bullets" , FrameNumber = 23 , Damage = 13f , 
			TimeBetweenUses = 0.2f , XPivot = -0.18f, YPivot = 0.15f , XOffset = 10.0f,
			AmmoXInset = -74, AmmoYInset = -92},
		new RangedWeapon() { WeaponName = "Shotgun" , IconName = "ammo_Shells" , Knockback = 0.75f , FrameNumber = 26 , Damage = 30f , 
			TimeBetweenUses = 0.7f , XPivot = -0.21f, YPivot = 0.15f , XOffset = 4.0f,
			AmmoXInset = -81, AmmoYInset = -95 },
		new RangedWeapon() { WeaponName = "Dynamite" , IconName = "item_Dynamite" , Knockback = 1f , 
			XPivot = -2.1f, YPivot = -0.2f , SpriteWidthX = 31,  SpriteWidthY = 85 , XOffset = -10.0f , Rotation = 300f ,
			FrameNumber = 63 , Damage = 20f , TimeBetweenUses = 0.4f , Thrown = true , 
			Effect = WeaponEffect.Dynamite ,	AmmoXInset = -133f, AmmoYInset = -128f },
		new RangedWeapon() { WeaponName = "Flamethrower" , IconName = "ammo_Flamethrower" , FrameNumber = 20 , Damage = 2f , 
			TimeBetweenUses = 0.05f , XPivot = -0.21f, YPivot = 0.38f , Effect = WeaponEffect.Flame,
		AmmoXInset = -80, AmmoYInset = -86},
		new RangedWeapon() { WeaponName = "Bazooka" , IconName = "ammo_Rockets" , Knockback = 1f , FrameNumber = 18 , Damage = 80f , 
			TimeBetweenUses = 0.8f , XPivot = -0.24f, YPivot = 0.15f, XOffset = -2.0f , Effect = WeaponEffect.Bazooka,
		AmmoXInset = -80, AmmoYInset = -94},
		new RangedWeapon() { WeaponName = "DonnerKanone" , IconName = "ammo_Lightning" , FrameNumber = 19 , Damage = 2.5f , 
			TimeBetweenUses = 0.1f  , XPivot = -0.27f, YPivot = 0.15f , XOffset = -10.0f, Effect = WeaponEffect.Lightning,
		AmmoXInset = -96, AmmoYInset = -96},
		new RangedWeapon() { WeaponName = "Freeze Ray" , IconName = "ammo_Lightning" , FrameNumber = 21 , 
			TimeBetweenUses = 0.05f , XPivot = -0.15f, YPivot = 0.15f , XOffset = 20.0f, Effect = WeaponEffect.Ice,
		AmmoXInset = -96, AmmoYInset = -96},
        new RangedWeapon() { WeaponName = "Aztec Sun Stone" , IconName = "ammo_SunFlare" ,FrameNumber = 28 , Damage = 4.0f , 
			TimeBetweenUses = 0.05f  ,XPivot = -0.19f, YPivot = 0.14f , XOffset = 6.0f ,Effect = WeaponEffect.Sun,
			AmmoXInset = -95, AmmoYInset = -95} ,
        new RangedWeapon() { WeaponName = "The Crystal Skull" , IconName = "item_Skull" , FrameNumber = 27 , Damage = 200f , 
			TimeBetweenUses = 0.8f  , XPivot = -0.15f, YPivot = 0.13f , XOffset = 16.0f, Effect = WeaponEffect.Ghost,
			AmmoXInset = -134, AmmoYInset = -138},
		new RangedWeapon() { WeaponName = "AK-47" , IconName = "ammo_Bullets" , FrameNumber = 69 , Damage = 15f , 
			TimeBetweenUses = 0.2f , XPivot = -0.25f, YPivot = 0.4f ,
			AmmoXInset = -74, AmmoYInset = -92},
		new RangedWeapon() { WeaponName = "M-60" , IconName = "ammo_Bullets" , FrameNumber = 70 , Damage = 19f , 
			TimeBetweenUses = 0.2f , XPivot = -0.2f, YPivot = 0.4f ,
			AmmoXInset = -74, AmmoYInset = -92},
	} ;

	/// <summary>
	/// Static initializers run in textual order, so these lines must stay below the arrays; if
	/// moved above, indexing a still-null array would throw when the type initializes. Both hold
	/// array elements, not copies: Knife and Throwing Knives.
	/// </summary>
	public static MeleeWeapon CurrentMeleeWeapon = MeleeWeapons[1] ;
	public static RangedWeapon CurrentRangedWeapon = RangedWeapons[0] ;

    /// <summary>
    /// Starts at 0, the same position CurrentRangedWeapon starts at; nothing in this class keeps
    /// the two in step.
    /// </summary>
    public static int RangedWeaponIndex = 0;

	/// <summary>
	/// A shared static starting at 2.0; any caller can change it for all later readers.
	/// </summary>
	public static float DynamiteDelay = 2.0f ;
}
