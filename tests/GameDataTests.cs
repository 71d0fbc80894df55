/*
 * Checks the data the managers load from the game's files: regions and levels, mob, tower, upgrade
 * and skill attributes, localized texts and notifications. Each test gets a fresh DataWorld whose
 * constructor runs UpdateManagers, so values changed in one test are read again from the files.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataTests : DataWorld
{
	[Fact]
	public void ManagersLoadTheDataFiles()
	{
		Assert.Equal(new[] { RegionTypes.Forest }, RegionManager.GetRegions());
		Assert.Equal(3, RegionManager.GetLevelCount(RegionTypes.Forest));
		Assert.Equal("Level_2", RegionManager.GetNextLevelInfo(Level(1)).Scene);
		Assert.Equal("Level_3", RegionManager.GetSceneName(RegionTypes.Forest, 3));
		Assert.Equal(RegionTypes.Swamp, RegionManager.GetNextRegionType(RegionTypes.Swamp));
		Assert.True(RegionManager.HasLevel("Level_2"));
		Assert.Equal(150, MobManager.GetMobAttributes(MobTypes.Monster_Armor_Red_M).lifePoints);
		Assert.Equal(20, TowerManager.GetTowerAttributes(TowerTypes.Tower_Green_L1).damageValue);
		Assert.Equal(2, TowerTree.DefaultTowerTree.GetTowerLevel(TowerTypes.Tower_Red_L2));
		Assert.Equal(2, UpgradeManager.Upgrades.GetTowerUpgradesPack(TowerUpgradeTypes.ArrowTower, 1).GetTowerUpgrade(2).cost);
		Assert.Equal(50, ((FlameStrikeAttributes)SkillManager.GetSkillAttributes(SkillTypes.FlameStrike)).damage);
	}

	[Fact]
	public void UpdateManagersReloadsChangedData()
	{
		// A value changed in memory and a removed mob both come back from the files on reload.
		TowerManager.GetTowerAttributes(TowerTypes.Tower_Red_L1).damageValue = 999;
		MobManager.RemoveMobAttributes(MobTypes.Monster_Normal_M);

		// The same files read the same on a comma-decimal locale.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		GameManager.UpdateManagers();
		// Setting the culture back at once keeps the decimal comma out of the asserts below and
		// out of later tests.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		Assert.Equal(10, TowerManager.GetTowerAttributes(TowerTypes.Tower_Red_L1).damageValue);
		Assert.True(MobManager.HasMobAttributes(MobTypes.Monster_Normal_M));
		// 0.8 and 3.5 still come out right after a reload under de-DE, so the numbers are parsed
		// without the current culture.
		Assert.Equal(0.8f, MobManager.GetMobAttributes(MobTypes.Monster_Armor_Red_M).movingSpeed);
		Assert.Equal(3.5f, TowerManager.GetTowerAttributes(TowerTypes.Tower_Red_L2).attackRange);
	}

	[Fact]
	public void TowerAndMobDescriptionsUseTheLocalizedText()
	{
		string tower = TowerManager.GetTowerAttributes(TowerTypes.Tower_Green_L1).GetDescriptionAs(TowerTypes.Tower_Green_L1);
		string mob = MobManager.GetMobAttributes(MobTypes.Monster_Regen_S).GetDescriptionAs(MobTypes.Monster_Regen_S);

		// The tower text opens with its name in an NGUI colour tag and names its damage kinds, and
		// the mob text carries its localized name and ability.
		Assert.StartsWith("[FFD800]Cannon Tower[-]", tower);
		Assert.Contains("Blunt", tower);
		Assert.Contains("Area damage", tower);
		Assert.Contains("Name: Healer", mob);
		Assert.Contains("Regeneration", mob);
	}

	[Fact]
	public void LanguageSwitchChangesTextsAndTellsListeners()
	{
		int changes = 0;
		LanguageManager.Callback listener = () => changes++;
		LanguageManager.onLanguageChanged += listener;
		try
		{
			Assert.Equal(new[] { "English", "German", "Arabic" }, LanguageManager.GetLanguagesNames());
			// Changing to the language already in use notifies no one, so two calls give one
			// change.
			LanguageManager.ChangeLanguage("German");
			LanguageManager.ChangeLanguage("German");

			Assert.Equal(1, changes);
			Assert.Equal("German", LanguageManager.CurrentLanguage);
			Assert.Equal("Du hast 5 Diamanten erhalten!", LanguageManager.GetTextFormatted("Facebook", "RequestSuccessfullDescription", 5));
			// A key missing from the section gives NO TEXT.
			Assert.Equal("NO TEXT", LanguageManager.GetText("Facebook", "NoSuchKey"));
		}
		finally
		{
			// The manager is static, so the listener is removed and English restored even when an
			// assert fails.
			LanguageManager.onLanguageChanged -= listener;
			LanguageManager.ChangeLanguage("English");
		}
		Assert.Equal("You received 5 diamonds!", LanguageManager.GetTextFormatted("Facebook", "RequestSuccessfullDescription", 5));
	}

	[Fact]
	public void NotificationsAreReadFromTheirFile()
	{
		NotificationWrapper[] notifications = Notifications.AllNotifications().Cast<NotificationWrapper>().ToArray();

		// The notifications file holds two entries; the second repeats every three days.
		Assert.Equal(2, notifications.Length);
		Assert.Equal(System.TimeSpan.FromDays(3), notifications[1].interval);
		Assert.Equal(NotificationType.TimeNotification, notifications[0].type);
	}
}
