/// <summary>
/// Enumerations for effects, mobs, mob and tower abilities, projectiles, regions, skills, towers,
/// upgrades and combat events. None of them sets explicit values, so each member's integer is its
/// position counted from 0, and inserting or reordering a member renumbers every member after it.
/// Several names recur across enums with different numbers, so a value cannot be carried from one
/// enum to another by casting its integer.
/// </summary>
public enum EffectTypes
{
	Fireball,
	FlameGround,
	FlameSplash,
	MineExplosion,
	MineSmoke,
	Regeneration,
	CannonFire,
	CannonExplosion,
	CannonWaterExplosion,
	ArcaneMissile,
	WispExplosion,
	Burning,
	ArmorAura,
	ArtilleryFire,
	IncinerationExplosion,
	WaterSplash,
	RedFireball,
	RedFlameSplash,
	IceSmokeSplash,
	SpawningGround,
	SpawningMob,
	DamagePulse,
	SpeedAura,
	Invulnerable,
	FrostNovaBall,
	FrostNovaSplash,
	InhibitorAura,
	SwapTrail,
	Freezing,
	WispSpawn,
	IceBlock,
	SwapFinish,
	Shield,
	FrostExplosion,
	IceMissile2Splash,
	RootFreeze,
	EnemyBlueDissolve,
	EnemyGreenDissolve,
	EnemyRedDissolve,
	EnemyPurpleDissolve,
	EnemyYellowDissolve,
	/// <summary>
	/// Explosion1 is 41 here, while ProjectileTypes.Explosion1 is 13; casting 13 back to
	/// EffectTypes gives ArtilleryFire, an unrelated member.
	/// </summary>
	Explosion1,
	Explosion2,
	Explosion3,
	Explosion4,
	FTL_Death_Blocker_M,
	FTL_Death_Fast_L,
	FTL_Death_Fast_S,
	FTL_Death_Flying_L,
	FTL_Death_Flying_S,
	FTL_Death_HexArmor_M,
	FTL_Death_HexArmor_S,
	FTL_Death_Hexasplosion,
	FTL_Death_Normal_L,
	FTL_Death_Normal_S,
	FTL_Death_Regen,
	FTL_Death_Strong,
	FTL_Death_Summoner,
	FTL_Death_Ultra_XL,
	FTL_Death_Boss,
	FTL_Death_HexArmor_Green_M,
	FTL_Death_HexArmor_Red_M,
	FTL_Death_Ultra_Blue_XL,
	FTL_Death_Ultra_Green_XL,
	FreezingTower
}

public enum MobAbilityTypes
{
	Flying,
	Swimming,
	/// <summary>
	/// Regeneration is 2 here but 5 in EffectTypes, so the shared name does not mean a shared
	/// value.
	/// </summary>
	Regeneration,
	Boss,
	Immunity,
	SpawnAttacker,
	Summon,
	ArmorAura,
	SpeedAura,
	ShieldOnTarget,
	Freezer,
	Inhibitor,
	Unfreezable
}

public enum MobTypes
{
	/// <summary>
	/// Goblin is 0 and so default(MobTypes); the 93 members run up to FurDoggy at 92.
	/// </summary>
	Goblin,
	Zombie,
	Bat,
	IceWolf,
	FireDemon,
	Mob_Blue_Large,
	Mob_Blue_Medium,
	Mob_Blue_Small,
	Mob_Green_Large,
	Mob_Green_Medium,
	Mob_Green_Small,
	Mob_Red_Large,
	Mob_Red_Medium,
	Mob_Red_Small,
	Mob_PurpleSummonBlue,
	Mob_PurpleSummonGreen,
	Mob_PurpleSummonRed,
	Mob_Yellow_Speedo,
	Mob_Boss_Dodecahedron_25,
	Mob_Boss_Dodecahedron_50,
	Mob_Boss_Dodecahedron_75,
	Mob_Boss_Dodecahedron_100,
	Mob_Boaty,
	Mob_Shield,
	Mob_Razor,
	Mob_Spikey,
	Mob_Bunker,
	Mob_Flitz,
	Mob_Boss_Cubor_25,
	Mob_Boss_Cubor_50,
	Mob_Boss_Cubor_75,
	Mob_Boss_Chunkor_25,
	Mob_Boss_Chunkor_50,
	Mob_Boss_Chunkor_75,
	Mob_Boss_Cubor,
	Mob_Boss_Chunkor,
	Mob_Blue_Large_RedArmor,
	Mob_Blue_Large_GreenArmor,
	Mob_Green_Large_RedArmor,
	Mob_Green_Large_BlueArmor,
	Mob_Red_Large_GreenArmor,
	Mob_Red_Large_BlueArmor,
	Monster_Blocker_M,
	Monster_Blocker_S,
	Monster_Boss_Chunky_25,
	Monster_Boss_Chunky_50,
	Monster_Boss_Chunky_75,
	Monster_Boss_Chunky_Full,
	Monster_Boss_Cubor_25,
	Monster_Boss_Cubor_50,
	Monster_Boss_Cubor_75,
	Monster_Boss_Cubor_Full,
	Monster_Boss_Rectangulor,
	Monster_Boss_Flower,
	Monster_Boss_Ucube_25,
	Monster_Boss_Ucube_50,
	Monster_Boss_Ucube_75,
	Monster_Boss_Ucube_Full,
	Monster_Carrier_Basic,
	Monster_Fast_M,
	Monster_Fast_S,
	Monster_Fast_XS,
	Monster_Flying_L,
	Monster_Flying_S,
	Monster_Flying_SpeedBooster_L,
	Monster_Flying_XS,
	Monster_Fodder_Spectral_XS,
	Monster_Fodder_XS,
	Monster_Normal_L,
	Monster_Normal_M,
	Monster_Regen_L,
	Monster_Regen_S,
	Monster_SpeedBooster_Cylinder_S,
	Monster_Strong_NoArmor_XL,
	Monster_StrongCarrier_XL,
	Monster_Summoner,
	Monster_Ultra_XXL,
	Monster_StrongArmor_Blue_XL,
	Monster_StrongArmor_Green_XL,
	Monster_StrongArmor_Red_XL,
	Monster_Ultra_Blue_XL,
	Monster_Ultra_Green_XL,
	Monster_Ultra_Red_XL,
	Monster_Ultra_NoArmor_XL,
	Monster_Armor_Blue_M,
	Monster_Armor_Green_M,
	Monster_Armor_Red_M,
	Monster_Armor_NoAmor_M,
	Monster_Armor_S,
	Monster_Armor_XS,
	Monster_Strong_XL,
	Monster_SpeedBooster_Cylinder_S_2,
	FurDoggy
}

public enum ProjectileTypes
{
	Arrow,
	CannonBall,
	MagicMissile,
	ArtilleryBall,
	FireArrow,
	IncinerationBall,
	IceMissile,
	ShadowMissile,
	IceMissile2,
	Blue,
	Green,
	Red,
	Bomb,
	Explosion1,
	Explosion2,
	Explosion3,
	Explosion4,
	/// <summary>
	/// None is last, at 17, so default(ProjectileTypes) is Arrow and an unset field reads as Arrow
	/// rather than None.
	/// </summary>
	None
}

public enum RegionTypes
{
	Forest,
	Swamp,
	IcyMountains,
	VolcanicArea
}

public enum ResourceFieldModelType
{
	/// <summary>
	/// Swamp is 0 here but 1 in RegionTypes, so region and resource-field values do not line up by
	/// integer.
	/// </summary>
	Swamp,
	Snow,
	Volcano
}

public enum ShiftDirections
{
	Left,
	Right,
	Up,
	Down
}

public enum SkillTypes
{
	FlameStrike,
	Mine,
	SwapPosition,
	FrostNova
}

public enum SkillUpgradeAttributeTypes
{
	Cooldown,
	Radius,
	Damage,
	AdditionalDamagePerSecond,
	AdditionalDamageDuration,
	TowerLevel,
	Duration,
	DetonateRadius
}

public enum TDEventType
{
	MobReachedGoal,
	RemoveMob,
	MobReachedResource,
	SpawnWave,
	Teleport,
	ConsiderMobKilled,
	RemoveHP,
	SetMobsHP
}

public enum TowerAbilityTypes
{
	AreaDamage,
	AntiAir,
	Slow,
	Multishot,
	DamagePulse,
	DamageOverTime
}

public enum TowerBuffTypes
{
	/// <summary>
	/// With a single member, every value of this enum except an out-of-range cast integer is
	/// RateOfFire (0).
	/// </summary>
	RateOfFire
}

public enum TowerTypes
{
	/// <summary>
	/// Lowercase none is 0, so an unset TowerTypes reads as none; towers run from Tower_Blue_L1 at
	/// 1 to Tower_Red_MultiShot_2 at 34.
	/// </summary>
	none,
	Tower_Blue_L1,
	Tower_Blue_L2,
	Tower_Blue_L3,
	Tower_Blue_Branch_1_1,
	Tower_Blue_Branch_1_2,
	Tower_Blue_Branch_2_1,
	Tower_Blue_Branch_2_2,
	Tower_Green_L1,
	Tower_Green_L2,
	Tower_Green_L3,
	Tower_Green_Branch_1_1,
	Tower_Green_Branch_1_2,
	Tower_Green_Branch_2_1,
	Tower_Green_Branch_2_2,
	Tower_Red_L1,
	Tower_Red_L2,
	Tower_Red_L3,
	Tower_Red_Branch_1_1,
	Tower_Red_Branch_1_2,
	Tower_Red_Branch_2_1,
	Tower_Red_Branch_2_2,
	Tower_Dragable,
	Tower_Blue_HighDamage_1,
	Tower_Blue_HighDamage_2,
	Tower_Blue_MultiShot_1,
	Tower_Blue_MultiShot_2,
	Tower_Green_HighDamage_1,
	Tower_Green_HighDamage_2,
	Tower_Green_MultiShot_1,
	Tower_Green_MultiShot_2,
	Tower_Red_HighDamage_1,
	Tower_Red_HighDamage_2,
	Tower_Red_MultiShot_1,
	Tower_Red_MultiShot_2
}

public enum TowerUpgradeAttributeTypes
{
	Range,
	Damage,
	RateOfFire,
	AreaDamagePercent,
	AreaDamageRadius,
	ReduceArmorOnHit,
	SlowValue,
	SlowDuration,
	NumberOfTargets,
	DamagePulseDamage,
	DamagePulseRadius,
	DamagePulseInterval,
	BurningDamage,
	BurningInterval,
	BurningDuration
}

public enum TowerUpgradeTypes
{
	ArrowTower,
	CannonTower,
	MageTower,
	/// <summary>
	/// None is 3 here, unlike TowerTypes where none is 0, so the default of this enum is
	/// ArrowTower.
	/// </summary>
	None
}

public enum TrackType
{
	Ground,
	Water
}

public enum UpgradeActionTypes
{
	/// <summary>
	/// Increase is 0, Set is 1 and Reduce is 2, so an unset action reads as Increase.
	/// </summary>
	Increase,
	Set,
	Reduce
}
