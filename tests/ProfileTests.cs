/*
 * Checks the selected player profile through ProfileManager: the default slot on first start,
 * adding and removing slots, saving and reloading across runs, experience caps, what passing
 * levels unlocks, tower and skill upgrades with their refunds, and the bestiary. Each test reads
 * the profile through Current. The damage, range and burn checks go through TowerManager and
 * SkillManager, so they also show that upgrades held by the profile reach the attributes those
 * managers hand out.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : DataWorld
{
	static Profile Current
	{
		get { return ProfileManager.CurrentProfile; }
	}

	/// <summary>
	/// Update follows SetLastPassedLevel because the tests expect tower, skill and level access to
	/// change only after Update runs, as the ResetPassedLevels step further down also shows.
	/// </summary>
	static void Pass(int aLevelNumber)
	{
		Current.SetLastPassedLevel(Level(aLevelNumber));
		Current.Update();
	}

	static float Damage(TowerTypes aTowerType)
	{
		return TowerManager.GetTowerAttributes(aTowerType).damageValue;
	}

	/// <summary>
	/// The cast throws if SkillManager hands out attributes of another type for FlameStrike.
	/// </summary>
	static float FlameBurn
	{
		get { return ((FlameStrikeAttributes)SkillManager.GetSkillAttributes(SkillTypes.FlameStrike)).additionalDamagePerSecond; }
	}

	[Fact]
	public void FirstStartGivesADefaultProfileAtTheFirstLevel()
	{
		Assert.True(ProfileManager.HasSelectedProfile);
		Assert.Equal(0, Current.ExperiencePoints);
		Assert.Equal("Level_1", Current.CurrentLevelInfo.Scene);
		Assert.False(Current.HasAccessToLevel(Level(2)));
	}

	[Fact]
	public void SlotsCanBeAddedSelectedAndRemoved()
	{
		var second = new Profile();
		ProfileManager.AddProfile(1, second);

		Assert.True(ProfileManager.SelectProfileByIndex(1));
		Assert.Same(second, Current);
		ProfileManager.RemoveProfile(1);
		Assert.False(ProfileManager.HasSelectedProfile);
		Assert.False(ProfileManager.SelectProfileByIndex(1));
		Assert.True(ProfileManager.SelectProfileByIndex(0));
	}

	[Fact]
	public void SavedProfilesComeBackOnTheNextRun()
	{
		Pass(2);
		Current.Difficulty = DifficultyTypes.Easy;
		Current.ReceiveExperience(Level(1), 3);
		Current.SetLastPlayedLevel(Level(2));
		Current.UnlockTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 1);
		Current.UnlockMob(MobTypes.Monster_Fast_S);
		Current.BlockGameAction(GameEventTypes.GameState, "intro");
		// Everything set above is saved before the managers update and the next run starts, so
		// each assert after NextRun must be satisfied by what was written to profiles.bin,
		// including the arrow upgrade's damage of 15.
		ProfileManager.SaveProfiles();

		GameManager.UpdateManagers();
		NextRun();

		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "profiles.bin")));
		Assert.Equal(DifficultyTypes.Easy, Current.Difficulty);
		Assert.Equal(3, Current.ExperiencePoints);
		Assert.Equal(3, Current.TotalGainedExperiencePoints);
		Assert.Equal("Level_3", Current.CurrentLevelInfo.Scene);
		Assert.Equal("Level_2", Current.LastPlayedLevelInfo.Scene);
		Assert.Equal(Level(2).RewardGems, Current.LastPlayedLevelInfo.RewardGems);
		Assert.True(Current.HasTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 1));
		Assert.Equal(15, Damage(TowerTypes.Tower_Red_L1));
		Assert.True(Current.HasMobType(MobTypes.Monster_Fast_S));
		Assert.True(Current.HasBlockedGameAction(GameEventTypes.GameState, "intro"));
	}

	[Fact]
	public void BrokenProfilesFileGivesAFreshProfile()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		// The file holds text that is not valid JSON; after NextRun the profile is expected to
		// read like a new one, with no experience and the first level current.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "profiles.bin"), "{ not json");

		NextRun();

		Assert.Equal(0, Current.ExperiencePoints);
		Assert.Equal("Level_1", Current.CurrentLevelInfo.Scene);
	}

	[Fact]
	public void ExperienceIsAtMostThreeALevelAndOnlyTheGainOverTheBest()
	{
		// Experience per level is capped at 3 and only the gain over the best counts: 2 gives 2,
		// then 5 gives 3 minus 2 = 1, then 1 gives 0, and level 2 starts fresh with 2, for 5 in
		// all.
		Assert.Equal(2, Current.ReceiveExperience(Level(1), 2));
		Assert.Equal(1, Current.ReceiveExperience(Level(1), 5));
		Assert.Equal(0, Current.ReceiveExperience(Level(1), 1));
		Assert.Equal(2, Current.ReceiveExperience(Level(2), 2));
		Assert.Equal(5, Current.ExperiencePoints);
	}

	[Fact]
	public void PassingLevelsUnlocksTowersSkillsAndTheNextLevel()
	{
		Current.Update();
		Assert.False(Current.HasTower(TowerTypes.Tower_Red_L1));
		Assert.False(Current.HasSkill(SkillTypes.FlameStrike));

		// Level 1 opens level 2 only and hands out the first red tower and FlameStrike; level 2
		// adds the blue and second red towers and FrostNova, but not Mine.
		Pass(1);
		Assert.True(Current.HasAccessToLevel(Level(2)));
		Assert.False(Current.HasAccessToLevel(Level(3)));
		Assert.True(Current.HasTower(TowerTypes.Tower_Red_L1));
		Assert.False(Current.HasTower(TowerTypes.Tower_Blue_L1));
		Assert.True(Current.HasSkill(SkillTypes.FlameStrike));
		Assert.False(Current.HasSkill(SkillTypes.FrostNova));

		Pass(2);
		Assert.True(Current.HasTower(TowerTypes.Tower_Blue_L1));
		Assert.True(Current.HasTower(TowerTypes.Tower_Red_L2));
		Assert.True(Current.HasSkill(SkillTypes.FrostNova));
		Assert.False(Current.HasSkill(SkillTypes.Mine));

		// Resetting the passed levels to level 1 and updating takes FlameStrike away again, and a
		// CompareTo of 0 shows the profile then matches a new one.
		Current.ResetPassedLevels(Level(1));
		Current.Update();
		Assert.False(Current.HasSkill(SkillTypes.FlameStrike));
		Assert.Equal(0, Current.CompareTo(new Profile()));
	}

	[Fact]
	public void TowerUpgradesChangeTheHandedOutAttributesAndOpenTheNextPack()
	{
		Pass(1);
		// After level 1 only slot 1 of arrow pack 1 can be bought; slot 2 opens once slot 1 is
		// held, and pack 2 only once both slots of pack 1 are held. Damage is 15 after 1,1,
		// against 10 after the reset further down, and Update keeps it.
		Assert.True(Current.CanUpgradeTower(TowerUpgradeTypes.ArrowTower, 1, 1));
		Assert.False(Current.CanUpgradeTower(TowerUpgradeTypes.ArrowTower, 1, 2));
		Assert.False(Current.CanUpgradeTower(TowerUpgradeTypes.MageTower, 1, 1));

		Current.UnlockTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 1);
		Assert.Equal(15, Damage(TowerTypes.Tower_Red_L1));
		Assert.False(Current.CanUpgradeTower(TowerUpgradeTypes.ArrowTower, 2, 1));

		Current.UnlockTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 2);
		Assert.Equal(3.5f, TowerManager.GetTowerAttributes(TowerTypes.Tower_Red_L1).attackRange);
		Assert.True(Current.CanUpgradeTower(TowerUpgradeTypes.ArrowTower, 2, 1));
		Assert.False(Current.CanUpgradeTower(TowerUpgradeTypes.ArrowTower, 2, 2));

		Current.Update();
		Assert.Equal(15, Damage(TowerTypes.Tower_Red_L1));
	}

	[Fact]
	public void SkillUpgradesNeedTheSkillAndChangeItsAttributes()
	{
		Pass(1);
		Assert.False(Current.CanUpgradeSkill(SkillTypes.FrostNova, 1, 1));
		Assert.True(Current.CanUpgradeSkill(SkillTypes.FlameStrike, 1, 1));

		Current.UnlockSkillUpgrade(SkillTypes.FlameStrike, 1, 1);

		Assert.Equal(5, FlameBurn);
		Assert.True(Current.CanUpgradeSkill(SkillTypes.FlameStrike, 1, 2));
		Assert.False(Current.CanUpgradeSkill(SkillTypes.FlameStrike, 2, 1));
	}

	[Fact]
	public void ResetsRefundTheUpgradesAndRestoreTheAttributes()
	{
		Pass(1);
		Current.UnlockTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 1);
		Current.UnlockTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 2);
		Current.UnlockSkillUpgrade(SkillTypes.FlameStrike, 1, 1);

		// The experience after each reset is expected to be 3, then 4, so the two arrow upgrades
		// and the flame upgrade come back as points, and damage and burn return to 10 and 0.
		Current.ResetTowerUpgrades();
		Assert.Equal(3, Current.ExperiencePoints);
		Assert.Equal(10, Damage(TowerTypes.Tower_Red_L1));
		Assert.False(Current.HasTowerUpgrades);

		Current.ResetSkillUpgrades();
		Assert.Equal(4, Current.ExperiencePoints);
		Assert.Equal(0, FlameBurn);
	}

	[Fact]
	public void BestiaryCountsEachMetMobOnce()
	{
		Assert.Equal(0, Current.UnlockedMobCount);
		// A bestiary with nothing unlocked still reports Monster_Normal_M as the last met mob.
		Assert.Equal(MobTypes.Monster_Normal_M, Current.LastMetMob);

		Current.UnlockMob(MobTypes.Monster_Fast_S);
		Current.UnlockMob(MobTypes.Monster_Regen_S);
		// Unlocking a mob already held changes neither the count, which stays 2, nor the last met
		// mob, which stays Monster_Regen_S.
		Current.UnlockMob(MobTypes.Monster_Fast_S);

		Assert.Equal(2, Current.UnlockedMobCount);
		Assert.Equal(MobTypes.Monster_Regen_S, Current.LastMetMob);
		Assert.True(Current.HasMobType(MobTypes.Monster_Fast_S));
	}
}
