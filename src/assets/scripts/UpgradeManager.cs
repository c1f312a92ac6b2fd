/*
 * Holds the shop catalogue as one array of Upgrade records, each with a display name, description,
 * price, frame index, shop offsets and a purchased flag. Purchase flags persist in PlayerPrefs
 * under each upgrade's Name: LoadUpgrades reads them, seeding any missing key from the table's
 * default, and SaveUpgrades writes them all back. UpdatePurchases then copies the flags of weapon
 * entries into EquipmentManager's unlock state, matched by UpgradeIndex. GetDPS derives
 * whole-number damage-per-second text for a ranged weapon from EquipmentManager data, and one
 * shared instance, Manager, is created during the class's static initialization.
 */
using UnityEngine;

public class UpgradeManager
{
    /// <summary>
    /// WEAPON_MELEE is the first member and so the enum's default: any Upgrade whose Type is left
    /// unset, as in every melee entry of the table, counts as melee.
    /// </summary>
    public enum UpgradeType
    {
        WEAPON_MELEE,
        WEAPON_RANGE,

        /// <summary>
        /// UpdatePurchases reads only the two WEAPON_ types; entries of these EQUIPMENT_ and STAT_
        /// types never change EquipmentManager unlock flags in this class.
        /// </summary>
        EQUIPMENT_BODY,
        EQUIPMENT_HEAD,

        STAT_BESERK,
        STAT_HEALTH,
        STAT_LIFE,
        STAT_HORN
    }

    /// <summary>
    /// One shop entry. Fields left out of an object initializer keep the defaults declared here,
    /// so, for example, every entry that omits UpgradeIndex uses 0.
    /// </summary>
    public class Upgrade
    {
        /// <summary>
        /// The table marks Knife, Throwing Knife, Throwing Axe and Viking Helmet as purchased. This
        /// value is both the default LoadUpgrades writes for a key it has not stored yet and the
        /// live flag it overwrites from a stored key.
        /// </summary>
        public bool Purchased = false;
        /// <summary>
        /// The exact Name, spaces included, is the PlayerPrefs key in SaveUpgrades and
        /// LoadUpgrades. The names in the table are all distinct; renaming an entry makes
        /// LoadUpgrades miss its stored flag and fall back to the table default.
        /// </summary>
        public string Name = "NAME_N/A";
        /// <summary>
        /// The Axe entry sets no FrameIndex and so holds 0; none of the methods in this class read
        /// this field.
        /// </summary>
        public int FrameIndex = 0;
        public UpgradeType Type;
        public Vector2 SpriteDimensions;
        /// <summary>
        /// Index into the EquipmentManager array for the entry's type; each type's series restarts,
        /// so the same number recurs across types. For equipment it matches the HeadArmours or
        /// BodyArmours index whose HealthBoost the description shows, for example Breastplate at 1
        /// reads BodyArmours[1].
        /// </summary>
        public int UpgradeIndex = 0;
        /// <summary>
        /// Every entry in the table sets a Price, so -1 appears only on an Upgrade created without
        /// one.
        /// </summary>
        public int Price = -1;
        public string Description = "DESC_N/A";
        /// <summary>
        /// No table entry sets PurchasedSprite, so each holds 0.
        /// </summary>
        public int PurchasedSprite = 0;
        /// <summary>
        /// Set on every WEAPON_RANGE entry and on no other.
        /// </summary>
        public int AmmoPrice;
        /// <summary>
        /// Throwing Axe sets neither shop offset, and AK-47 and M-60 set no ShopYOffset, so those
        /// values stay 0.
        /// </summary>
        public int ShopXOffset;
        public int ShopYOffset;
    }

    /// <summary>
    /// Building this instance runs the Upgrades initializer, whose armour descriptions read
    /// EquipmentManager.HeadArmours at 1 to 5 and BodyArmours at 0 to 3, so those entries must
    /// exist when the class initializes. The constructor is public, so another UpgradeManager would
    /// build its own Upgrade objects yet share the same PlayerPrefs keys.
    /// </summary>
    public static UpgradeManager Manager = new UpgradeManager();

    /// <summary>
    /// HealthBoost values are concatenated into the descriptions once, when the array is built, so
    /// a boost changed afterwards leaves the old number in the text. Entries are not strictly
    /// grouped by type: head gear and two ranged weapons come after stat entries. The load, save
    /// and unlock methods walk the whole array and key on Name, Type and UpgradeIndex, so none of
    /// them depends on an entry's position.
    /// </summary>
    public Upgrade[] Upgrades = new Upgrade[]
    {
		//melee weapons
        new Upgrade()
        {
            // Melee entries run from 1 to 9, while the ranged, head and body series start at the
            // default 0. UpdatePurchases uses these numbers directly as indices into
            // EquipmentManager.MeleeWeapons and RangedWeapons, so those need entries up to 9 and
            // 15 respectively.
            UpgradeIndex = 1,
            Name = "Knife",
            Description = "A basic melee weapon.\nBetter than your fists.",
            FrameIndex = 21,
            Price = 1000, 
            Purchased = true,
            SpriteDimensions = new Vector2(124, 97),
            ShopXOffset = -31,
            ShopYOffset = 30
        },
        
        new Upgrade()
        {
            UpgradeIndex = 2,
            Name = "Sword",
            Description = "Time to slice 'n' dice with this sword\nfrom ancient times!",
            FrameIndex = 32,
            Price = 2000,
            SpriteDimensions = new Vector2(109, 68),
            ShopXOffset = -35,
            ShopYOffset = 37
        },
        
		new Upgrade()
        {
            UpgradeIndex = 3,
            Name = "Axe",
            Description = "A real Viking weapon!\nLet's crack some zombie skulls!",
            Price = 4500,
            SpriteDimensions = new Vector2(105, 81),
            ShopXOffset = -33,
            ShopYOffset = 30
        },
        
        new Upgrade()
        {
            UpgradeIndex = 4,
            Name = "Hammer",
            Description = "Packs a massive punch.\nHits zombies everywhere!",
            FrameIndex = 13,
            Price = 9000,
            SpriteDimensions = new Vector2(120, 95),
            ShopXOffset = -30,
            ShopYOffset = 29
        },
        
        new Upgrade()
        {
            UpgradeIndex = 5,
            Name = "Chainsaw",
            Description = "The only sound louder than the chainsaw\nwill be the screams of the undead!",
            FrameIndex = 8,
            Price = 16000,
            SpriteDimensions = new Vector2(127.2f, 60.000004f),
            ShopXOffset = -5,
            ShopYOffset = 15
        },
        new Upgrade()
        {
            UpgradeIndex = 6,
            Name = "Macuahaitl",
            Description = "A mysterious aztec weapon, powered\nby ancient aztec curses.",
            FrameIndex = 22,
            Price = 22000,
            SpriteDimensions = new Vector2(137, 98),
            ShopXOffset = -26,
            ShopYOffset = 26
        },
		new Upgrade()
        {
            UpgradeIndex = 7,
            Name = "Power   Fist",
            Description = "An experimental war-time weapon\ncreated by scientists in Germany.",
            FrameIndex = 25,
            Price = 25000,
            SpriteDimensions = new Vector2(121, 86),
            ShopXOffset = -29,
            ShopYOffset = 32
        },
        
        new Upgrade()
        {
            UpgradeIndex = 8,
            Name = "Beer",
            Description = "What is the malted liquor?\nWhat gets you drunker quicker?\nWhat comes in bottles or in cans?",
            FrameIndex = 1,
            Price = 20000,
            SpriteDimensions = new Vector2(91, 85),
            ShopXOffset = -42,
            ShopYOffset = 32
        },
        
		new Upgrade()
        {
            UpgradeIndex = 9,
            Name = "Sign   Post",
            Description = "Zombies might take this the wrong way.",
            FrameIndex = 29,
            Price = 17500,
            SpriteDimensions = new Vector2(128, 88),
            ShopXOffset = -28,
            ShopYOffset = 30
        },
        //ranged weapons
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            Name = "Throwing   Knife",
            Description = "A military grade throwing knife.\nPerfect for sticking into zombie heads.",
            FrameIndex = 34,
            Price = 1000,
            Purchased = true,
			AmmoPrice = 100,
            SpriteDimensions = new Vector2(123, 74),
            ShopXOffset = -24,
            ShopYOffset = 30
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 1,
            Name = "Throwing   Axe",
            Description = "A powerful throwing axe.\nChop zombies like a lumberjack!",
            FrameIndex = 33,
            Price = 1500,
            Purchased = true,
			AmmoPrice=150,
            SpriteDimensions = new Vector2(98, 40)
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 2,
            Name = "Pistol",
            Description = "A simple hangun.\nSHOOT SOME FACES!",
            FrameIndex = 24,
            Price = 100,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(109, 73),
            ShopXOffset = -34,
            ShopYOffset = 32
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 3,
            Name = "Rifle",
            Description = "A powerful hunting rifle.\nTime to go elephant hunting.",
            FrameIndex = 26,
            Price = 4500,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(110, 63),
            ShopXOffset = -33,
            ShopYOffset = 44
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 4,
            Name = "MP-40",
            Description = "A common assault rifle.\nMows down zombies like grass.",
            FrameIndex = 20,
            Price = 7000,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(109, 75),
            ShopXOffset = -35,
            ShopYOffset = 35
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 5,
            Name = "MP-44",
            Description = "A powerful assault rifle.\nMore powerful than the MP-40.",
            FrameIndex = 23,
            Price = 9000,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(115, 77),
            ShopXOffset = -37,
            ShopYOffset = 36
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 6,
            Name = "Shotgun",
            Description = "An epic short ranged weapon.\nEnsures you get the front seat in the car.",
            FrameIndex = 28,
            Price = 9500,
			AmmoPrice = 200,
            SpriteDimensions = new Vector2(131, 89),
            ShopXOffset = -28,
            ShopYOffset = 27
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 7,
            Name = "Dynamite",
            Description = "A hand held explosive.\nWill blow zombie minds.",
            FrameIndex = 9,
            Price = 15000,
			AmmoPrice = 300,
            SpriteDimensions = new Vector2(108, 77),
            ShopXOffset = -41,
            ShopYOffset = 39
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 8,
            Name = "Flamethrower",
            Description = "A World War 2 flamethrower.\nLights up zombies like candles.",
            FrameIndex = 11,
            Price = 18000,
			AmmoPrice = 400,
            SpriteDimensions = new Vector2(137, 93),
            ShopXOffset = -27,
            ShopYOffset = 24
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 9,
            Name = "Bazooka",
            Description = "Fires explosive rockets at enemies.\nWill spray zombie parts everywhere!",
            FrameIndex = 27,
            Price = 25000,
			AmmoPrice = 400,
            SpriteDimensions = new Vector2(132, 83),
            ShopXOffset = -28,
            ShopYOffset = 28
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 10,
            Name = "Lightning   Cannon",
            Description = "One of the mightiest of the viking weapons.\nGoes down a storm.",
            FrameIndex = 19,
            Price = 23000,
			AmmoPrice = 500,
            SpriteDimensions = new Vector2(128, 92),
            ShopXOffset = -29,
            ShopYOffset = 28
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 11,
            Name = "Freeze   Ray",
            Description = "Fires a potent ice beam.\nChills zombies out",
            FrameIndex = 12,
            Price = 23000,
			AmmoPrice = 500,
            SpriteDimensions = new Vector2(131, 91),
            ShopXOffset = -26,
            ShopYOffset = 30
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 12,
            Name = "Aztec   Sun   Stone",
            Description = "IMA CHARGING MY LAZAR.\nIMA FIRING MA LAZARRRRRR.",
            FrameIndex = 31,
            Price = 45000,
			AmmoPrice = 500,
            SpriteDimensions = new Vector2(64, 92),
            ShopXOffset = -59,
            ShopYOffset = 31
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 13,
            Name = "The   Crystal   Skull",
            Description = "A mystical skull of immense power.\nFar better than the film.",
            FrameIndex = 30,
            Price = 50000,
			AmmoPrice = 700,
            SpriteDimensions = new Vector2(91, 101),
            ShopXOffset = -45,
            ShopYOffset = 27
        },
        
        //equipment
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
            Name = "Viking   Helmet",
            Description = "The helmet of a true Viking!",
            FrameIndex = 35,
            Price = 1000,
            Purchased = true,
            SpriteDimensions = new Vector2(92, 48),
            ShopXOffset = -37,
            ShopYOffset = 43
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
			UpgradeIndex = 1,
            Name = "Winged   Helmet",
            Description = "A helmet originally thought to be a gift\nfrom the Greek legend Hermes.\n+" + EquipmentManager.HeadArmours[1].HealthBoost + " Health Boost",
            FrameIndex = 10,
            Price = 2000,
            SpriteDimensions = new Vector2(74, 64),
            ShopXOffset = -40,
            ShopYOffset = 29
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_BODY,
            Name = "Chainmail",
            Description = "Medieval chainmail designed to keep\nyou safe in battle.\n+" + EquipmentManager.BodyArmours[0].HealthBoost + " Health Boost",
            FrameIndex = 4,
            Price = 4000,
            SpriteDimensions = new Vector2(50, 58),
            ShopXOffset = -58,
            ShopYOffset = 38
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_BODY,
			UpgradeIndex = 1,
            Name = "Breastplate",
            Description = "A sturdier armour made from steel.\nKeeps the zombies away from your insides.\n+"+ EquipmentManager.BodyArmours[1].HealthBoost + " Health Boost",
            FrameIndex = 5,
            Price = 8000,
            SpriteDimensions = new Vector2(56, 62),
            ShopXOffset = -57,
            ShopYOffset = 34
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_BODY,
			UpgradeIndex = 2,
            Name = "Bulletproof   Vest",
            Description = "A vest designed to stop bullets.\nShould be useful against those zombies!\n+" + EquipmentManager.BodyArmours[2].HealthBoost + " Health Boost",
            FrameIndex = 6,
            Price = 12000,
            SpriteDimensions = new Vector2(52, 62),
            ShopXOffset = -54,
            ShopYOffset = 38
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_BODY,
			UpgradeIndex = 3,
            Name = "Heart   of   Chicahua",
            Description = "A mystical lucky heart.\nProtects you better than real armour!\n+"+ EquipmentManager.BodyArmours[3].HealthBoost + " Health Boost",
            FrameIndex = 16,
            Price = 16000,
            SpriteDimensions = new Vector2(64, 58),
            ShopXOffset = -52,
            ShopYOffset = 41
        },
        
        //stats
        new Upgrade()
        {
            Type = UpgradeType.STAT_BESERK,
            Name = "Extra   Berserk",
            Description = "Gives an extra berserk slot and\nreplenishes all berserks to full.\nGets more expensive with each purchase.",
            FrameIndex = 3,
            Price = 1000,
            SpriteDimensions = new Vector2(64, 70),
           ShopXOffset = -53,
            ShopYOffset = 32
        },
        
		new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
			UpgradeIndex = 2,
            Name = "Party   Hat",
            Description = "Time to get your party on!\nZombies are going to be jealous!\n+" + EquipmentManager.HeadArmours[2].HealthBoost + " Health Boost",
            FrameIndex = 36,
            Price = 8000,
            SpriteDimensions = new Vector2(52, 60),
            ShopXOffset = -58,
            ShopYOffset = 32
        },
        
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
			UpgradeIndex = 3,
            Name = "Scholars'   Headboard",
            Description = "A hat for the scholarly.\nShow off your intelligence!.\n+" + EquipmentManager.HeadArmours[3].HealthBoost + " Health Boost",
            FrameIndex = 14,
            Price = 12000,
            SpriteDimensions = new Vector2(98, 44),
            ShopXOffset = -34,
            ShopYOffset = 48
        },
        new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
			UpgradeIndex = 4,
            Name = "Beer   Helmet",
            Description = "Get ready for the superbowl!\n+" + EquipmentManager.HeadArmours[4].HealthBoost + " Health Boost",
            FrameIndex = 2,
            Price = 16000,
            SpriteDimensions = new Vector2(84, 50),
            ShopXOffset = -44,
            ShopYOffset = 45
        },
		new Upgrade()
        {
            Type = UpgradeType.EQUIPMENT_HEAD,
			UpgradeIndex = 5,
            Name = "Helicopter   Hat",
            Description = "It may not look the part, but this hat\nwill keep you alive longer than most!\n+" + EquipmentManager.HeadArmours[5].HealthBoost + " Health Boost",
            FrameIndex = 7,
            Price = 5000,
            SpriteDimensions = new Vector2(58, 40),
            ShopXOffset = -55,
            ShopYOffset = 48
        },

        new Upgrade()
        {
            Type = UpgradeType.STAT_HEALTH,
            Name = "Medi-kit",
            Description = "Replenishes all health!",
            FrameIndex = 15,
            Price = 1000,
            SpriteDimensions = new Vector2(80, 56),
           ShopXOffset = -43,
            ShopYOffset = 37
        },
        
        new Upgrade()
        {
            Type = UpgradeType.STAT_HORN,
            Name = "Horn",
            Description = "Gives a 20% bonus to damage\nfor the next level.\nGets more expensive with each purchase.",
            FrameIndex = 17,
            Price = 500,
            SpriteDimensions = new Vector2(74, 64),
           ShopXOffset = -52,
            ShopYOffset = 34
        },
        
        new Upgrade()
        {
            Type = UpgradeType.STAT_LIFE,
            Name = "Extra   Life",
            Description = "Gives an extra life slot and\nreplenishes all lives to full.\nGets more expensive with each purchase.",
            FrameIndex = 18,
            Price = 3000,
            SpriteDimensions = new Vector2(64, 68),
           ShopXOffset = -43,
            ShopYOffset = 35
        },
        
        new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 14,
            Name = "AK-47",
            Description = "A futuristic assault rifle.\nMows down zombies like grass.",
            FrameIndex = 50,
            Price = 13500,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(111.1f, 75.9f),
            ShopXOffset = -5
        },
        
         new Upgrade()
        {
            Type = UpgradeType.WEAPON_RANGE,
            UpgradeIndex = 15,
            Name = "M-60",
            Description = "This futuristic weapon destroys\nentire hordes of zombies!",
            FrameIndex = 51,
            Price = 20000,
			AmmoPrice = 250,
            SpriteDimensions = new Vector2(115, 76),
			ShopXOffset = -5
        }
    };

    /// <summary>
    /// index addresses EquipmentManager.RangedWeapons, the same array a ranged upgrade's
    /// UpgradeIndex selects in UpdatePurchases, and is not a position in Upgrades.
    /// </summary>
    public static string GetDPS(int index)
    {
        // Damage over TimeBetweenUses is formatted with the invariant culture so the separator is
        // always '.', and everything from the first '.' on is dropped: 10 over 0.75 is 13.33 and
        // shows "13", while 30 over 0.25 is 120, which has no '.' and is returned whole. The value
        // is truncated, not rounded, so 13.9 also shows "13".
        return ((EquipmentManager.RangedWeapons[index].Damage / EquipmentManager.RangedWeapons[index].TimeBetweenUses)).ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[0];
    }

	/// <summary>
	/// Writes each weapon entry's Purchased into the Unlocked flag of the matching EquipmentManager
	/// weapon in both directions, so an unpurchased entry locks its weapon again. Call it after
	/// LoadUpgrades for the unlocks to match saved purchases; equipment and stat entries are
	/// skipped.
	/// </summary>
	public void UpdatePurchases(){
		foreach (Upgrade upgrade in Upgrades)
		{
			// Melee and ranged numbers overlap, both containing 1 to 9, so Type alone decides
			// which EquipmentManager array an UpgradeIndex addresses.
			if (upgrade.Type == UpgradeType.WEAPON_MELEE)
				EquipmentManager.MeleeWeapons[upgrade.UpgradeIndex].Unlocked = upgrade.Purchased;
			if (upgrade.Type == UpgradeType.WEAPON_RANGE)
				EquipmentManager.RangedWeapons[upgrade.UpgradeIndex].Unlocked = upgrade.Purchased;
		}
	}

    /// <summary>
    /// Writes every entry, bought or not, as 1 or 0 under its Name; PlayerPrefs.Save then flushes
    /// them to storage instead of waiting for the application to quit.
    /// </summary>
    public void SaveUpgrades()
    {
        foreach (Upgrade upgrade in Upgrades)
        {
            PlayerPrefs.SetInt(upgrade.Name, (upgrade.Purchased) ? 1 : 0);
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Stored flags win over the in-memory ones, so calling this after purchases that were not yet
    /// saved discards those purchases.
    /// </summary>
    public void LoadUpgrades()
    {
        // Each key is read on its own, so a save written before an entry existed leaves only that
        // entry on its table default.
        foreach (Upgrade upgrade in Upgrades)
        {
            if (PlayerPrefs.HasKey(upgrade.Name))
            {
                // Only a stored 1 counts as purchased; 0 or any other number clears the flag.
                int iPurchased = PlayerPrefs.GetInt(upgrade.Name);
                upgrade.Purchased = (iPurchased == 1) ? true : false;
            }
            else
            {
                // A missing key is seeded from the table default, so a first run stores the four
                // pre-purchased entries as 1 and every other entry as 0.
                PlayerPrefs.SetInt(upgrade.Name, (upgrade.Purchased) ? 1 : 0);
            }
        }
        // Flushes the seeded keys so they persist even when SaveUpgrades is never called.
        PlayerPrefs.Save();
    }
}
