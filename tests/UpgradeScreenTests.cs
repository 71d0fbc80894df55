/*
 * Tests the tower and skill upgrade screens and the help screens, reached from the map, against
 * the profile's experience, bought upgrade levels, pack locks and the attributes that towers and
 * skills take from them. The constructor marks level 1 as passed and updates the profile. It then
 * clicks past the opening screen to reach the map and keeps the map panel, which tests check again
 * when they return. Text reads a label by object path, Locked tests for a pack's Lock child, Buy
 * clicks a pack and then ButtonBuy, and ArrowDamage reads the first arrow tower's current damage.
 */
using UnityEngine;
using Xunit;

/// <summary>The upgrade and help screens, opened from the map of a profile that has passed the first level.</summary>
public class UpgradeScreenTests : DataWorld
{
	readonly UIMapPanel map;

	public UpgradeScreenTests()
	{
		Current.SetLastPassedLevel(Level(1));
		Current.Update();
		// Two 3 s waits surround the Background click, which leads to the map whose panel is then
		// kept.
		Program.Execute("wait 3");
		Program.Execute("click Background");
		Program.Execute("wait 3");
		map = UIManager.GetPanel<UIMapPanel>();
	}

	static Profile Current
	{
		get { return ProfileManager.CurrentProfile; }
	}

	static string Text(string aPath)
	{
		return GameObject.Find(aPath).GetComponent<UILabel>().text;
	}

	static bool Locked(string aPack)
	{
		return GameObject.Find(aPack + "/Lock") != null;
	}

	static void Buy(string aPack)
	{
		Program.Execute("click " + aPack);
		Program.Execute("click ButtonBuy");
	}

	static float ArrowDamage
	{
		get { return TowerManager.GetTowerAttributes(TowerTypes.Tower_Red_L1).damageValue; }
	}

	[Fact]
	public void TowerUpgradesFromTheMapBuyAndReset()
	{
		Current.ExperiencePoints = 3;
		Program.Execute("click ButtonTowerUpgrades");
		Assert.True(UIManager.GetPanel<UIUpgradeTowerPanel>().IsShown);
		Assert.False(map.IsShown);

		Program.Execute("click ArrowTower/Grid/Pack1");
		// Pack 1 costs 1, so 3 experience becomes 2, the pack shows level 1 of 2, and arrow damage
		// rises from 10 to 15.
		Assert.Equal("1", Text("UpgradeInfo/LabelCost"));
		Program.Execute("click ButtonBuy");
		Assert.Equal("2", Text("LabelExperience"));
		Assert.Equal("1/2", Text("ArrowTower/Grid/Pack1/LabelLevel"));
		Assert.Equal(15f, ArrowDamage);

		// Reset gives the point back and returns arrow damage to 10.
		Program.Execute("click ButtonReset");
		Assert.Equal("3", Text("LabelExperience"));
		Assert.Equal(10f, ArrowDamage);
		Program.Execute("click ButtonBack");
		Assert.True(map.IsShown);
	}

	[Fact]
	public void SkillUpgradesBuyAndSwitchBothWaysBackToTheMap()
	{
		Current.ExperiencePoints = 1;
		Program.Execute("click ButtonSkillUpgrades");
		// The switch button is the same object that the UpgradeSkillSwitchButton UI element lookup
		// returns.
		Assert.Same(UIManager.GetPanel<UIUpgradeSkillPanel>().buttonSwitch.gameObject, UIManager.GetUIElement(UIElementTypes.UpgradeSkillSwitchButton));
		Buy("FlameStrike/Grid/Pack1");
		Assert.Equal(0, Current.ExperiencePoints);
		// Spending the single point on FlameStrike's first pack sets its extra damage per second
		// to 5.
		Assert.Equal(5f, ((FlameStrikeAttributes)SkillManager.GetSkillAttributes(SkillTypes.FlameStrike)).additionalDamagePerSecond);

		Program.Execute("click ButtonSwitch");
		Assert.True(UIManager.GetPanel<UIUpgradeTowerPanel>().IsShown);
		Assert.False(UIManager.GetPanel<UIUpgradeSkillPanel>().IsShown);
		Program.Execute("click ButtonSwitch");
		// Escape from the skill panel returns to the map and hides that panel.
		Program.Execute("key Escape");
		Assert.True(map.IsShown);
		Assert.False(UIManager.GetPanel<UIUpgradeSkillPanel>().IsShown);
	}

	[Fact]
	public void UpgradesOpenFromTheWinPanelAndGoBackToIt()
	{
		Program.Execute("click Level2");
		Program.Execute("click ButtonPlay");
		Program.Execute("wait 6");
		GameManager.WinGame(10, 3);
		UIWinPanel win = UIManager.GetPanel<UIWinPanel>();
		// Choosing upgrade from the win panel hides it, and ButtonBack from the tower panel shows
		// it again instead of the map.
		win.OnUpgrade();
		Assert.False(win.IsShown);
		Buy("ArrowTower/Grid/Pack1");
		Assert.Equal("2", Text("LabelExperience"));
		Program.Execute("click ButtonBack");
		Assert.True(win.IsShown);
		Assert.False(UIManager.GetPanel<UIUpgradeTowerPanel>().IsShown);
	}

	[Fact]
	public void HelpListsTowersAndMetMobsAndShowsTheChosenOnesAttributes()
	{
		Current.UnlockMob(MobTypes.Monster_Fast_S);
		Program.Execute("click ButtonHelp");
		Program.Execute("click ArrowTowers/Tower1");
		UIAttributeBox box = UIManager.GetPanel<UIHelpTowerPanel>().attributeBox;
		Assert.Equal("Arrow Tower", box.Title);
		// Row 1 of the box shows 10, the same value as the arrow tower's base damage.
		Assert.Equal("10", box.content.GetComponentsInChildren<UIAttributeLabel>()[1].labelRight.text);
		Program.Execute("click ButtonCannon");
		box.labelWidth = 600;
		Program.Execute("click CannonTowers/Tower1");
		Assert.Equal("Cannon Tower", box.Title);
		UIAttributeLabel row = box.content.GetComponentsInChildren<UIAttributeLabel>()[1];
		// With the box 600 wide, the dots label takes what is left: 600 minus both side labels and
		// the dots padding twice.
		Assert.Equal(600 - row.labelLeft.width - row.labelRight.width - 2 * row.dotsPixelPadding, row.labelCenter.width);

		Program.Execute("click ButtonSwitch");
		// After Monster_Fast_S is unlocked, Mob5 is named Runner both in the list and in the
		// attribute box.
		Program.Execute("click Mob5");
		Assert.Equal("Runner", Text("Mob5/LabelName"));
		Assert.Equal("Runner", UIManager.GetPanel<UIHelpMobPanel>().attributeBox.Title);
		Program.Execute("click ButtonRightPage");
		Assert.NotNull(GameObject.Find("ButtonLeftPage"));
	}

	[Fact]
	public void PacksOpenByTheOwnedTowerOrSkillAndThePackBefore()
	{
		Current.ExperiencePoints = 10;
		Program.Execute("click ButtonTowerUpgrades");
		// With 10 experience, Mage pack 1 is locked and Cannon pack 1 is open; Arrow pack 2 opens
		// only after Arrow pack 1 has been bought twice, reaching 2/2.
		Assert.True(Locked("MageTower/Grid/Pack1"));
		Assert.False(Locked("CannonTower/Grid/Pack1"));
		Assert.True(Locked("ArrowTower/Grid/Pack2"));
		Buy("ArrowTower/Grid/Pack1");
		Assert.True(Locked("ArrowTower/Grid/Pack2"));
		Program.Execute("click ButtonBuy");
		Assert.False(Locked("ArrowTower/Grid/Pack2"));
		Assert.Equal("2/2", Text("ArrowTower/Grid/Pack1/LabelLevel"));

		Program.Execute("click ButtonSwitch");
		// On the skill side, FrostNova pack 1 is locked and FlameStrike pack 1 is open.
		Assert.True(Locked("FrostNova/Grid/Pack1"));
		Assert.False(Locked("FlameStrike/Grid/Pack1"));
	}

	[Fact]
	public void BuyingTakesAnOpenPackAndEnoughExperience()
	{
		Current.ExperiencePoints = 2;
		Program.Execute("click ButtonTowerUpgrades");
		// Buying from locked packs takes nothing, so 2 experience stays 2.
		Buy("MageTower/Grid/Pack1");
		Buy("ArrowTower/Grid/Pack2");
		Assert.Equal(2, Current.ExperiencePoints);

		Buy("ArrowTower/Grid/Pack1");
		// The first buy of Arrow pack 1 leaves 1 point, and the second leaves both that point and
		// the upgrade level unchanged.
		Program.Execute("click ButtonBuy");
		Assert.Equal(1, Current.ExperiencePoints);
		Assert.False(Current.HasTowerUpgrade(TowerUpgradeTypes.ArrowTower, 1, 2));

		// Cannon pack 1 takes the last point, and the cost label then reads empty.
		Buy("CannonTower/Grid/Pack1");
		Assert.Equal(0, Current.ExperiencePoints);
		Assert.Equal("", Text("UpgradeInfo/LabelCost"));
	}

	[Fact]
	public void LockedTowersAndUnmetMobsTellNothingAndPagesFollowTheRegion()
	{
		Program.Execute("click ButtonHelp");
		Program.Execute("click ArrowTowers/Tower2");
		// Tower2 of the arrow line is locked, so the box has no title.
		Assert.Equal("", UIManager.GetPanel<UIHelpTowerPanel>().attributeBox.Title);

		Program.Execute("click ButtonSwitch");
		Program.Execute("click Mob1");
		// An unmet mob shows ? and leaves the box untitled, and the first page has no left button.
		Assert.Equal("?", Text("Mob1/LabelName"));
		Assert.Equal("", UIManager.GetPanel<UIHelpMobPanel>().attributeBox.Title);
		Assert.Null(GameObject.Find("ButtonLeftPage"));
		// The swamp region's page holds no Mob1 and no right page button.
		Program.Execute("click ButtonSwamp");
		Assert.Null(GameObject.Find("Mob1"));
		Assert.Null(GameObject.Find("ButtonRightPage"));
	}
}
