/*
 * Drives level scenes through scripted clicks, touches and waits, then checks mob abilities,
 * skills, buffs, tower swaps, wave indicators and mob tips against the health, armour, positions
 * and UI state they leave. Each test enters a level, builds towers or spawns mobs at fixed points,
 * and steps time with wait commands, so the order of commands and the length of each wait decide
 * what the assertions see. Cast bundles the arm, press, drag and release steps that several skill
 * tests share, and OnTrack and OnGround are the two aim points they reuse.
 */
using System.Linq;
using Assets.Scripts.UI.Elements.Indicators;
using UnityEngine;
using Xunit;

/// <summary>Abilities, buffs, skills, wave indicators and mob tips on the Player's level scenes.</summary>
public class SkillTests : LevelWorld
{
	/// <summary>
	/// Pressing at OnGround shows a green marker for FlameStrike but a red one for Mine, and both
	/// skills are then dragged to OnTrack before release.
	/// </summary>
	static readonly Vector3 OnTrack = new Vector3(0f, 0.1f, 15f);
	static readonly Vector3 OnGround = new Vector3(-2f, 0f, 8f);

	/// <summary>Arms a skill, presses on one point, drags to another and lets go.</summary>
	static void Cast(SkillTypes aSkill, Vector3 aPress, Vector3 aRelease)
	{
		// In the tests that press at OnGround and release at OnTrack, the hits match the release
		// point, not the press point.
		Program.Execute("click Button" + aSkill);
		Touch("press", aPress);
		Touch("move", aRelease);
		Program.Execute("release");
	}

	[Fact]
	public void MobAbilitiesActInPlay()
	{
		EnterLevel(2);
		BaseTower tower = Build(0, 0);
		Mob regenerating = Spawn(MobTypes.Monster_Regen_S, new Vector3(9f, 0f, 0f));
		regenerating.ReceiveDamage(30f);
		Mob aura = Spawn(MobTypes.Monster_Blocker_M, new Vector3(-8f, 0f, 0f));
		Mob guarded = Spawn(MobTypes.Monster_Normal_M, new Vector3(-8f, 0f, 1.5f));
		Mob summoner = Spawn(MobTypes.Monster_Summoner, new Vector3(-12f, 0f, -20f));
		Mob immune = Spawn(MobTypes.Monster_Armor_Blue_M, new Vector3(12f, 0f, -20f));
		Spawn(MobTypes.Monster_Blocker_S, new Vector3(1.5f, 0f, 13f));
		Program.Execute("wait 0.1");
		// After 0.1 s the mob next to the blocker has armour 4, its 1 raised by 3.
		Assert.Equal(1f + 3f, guarded.Armor);

		// After 3.5 s more, the regenerating mob has recovered 15 of the 30 it lost (80 − 30 + 15
		// = 65), the guarded mob is over 2 units away from the aura mob (squared distance above 4)
		// and back to armour 1, the summoner has brought in a Fodder_XS, the tower reports frozen,
		// and the blue-armoured mob stays at 120 under pierce damage.
		Program.Execute("wait 3.5");
		Assert.Equal(80f - 30f + 15f, regenerating.Health);
		Assert.True(guarded.GetSqrPlaneDistanceTo(aura.transform.position) > 4f);
		Assert.Equal(1f, guarded.Armor);
		Assert.Contains(Level.mobList, m => m.type == MobTypes.Monster_Fodder_XS);
		Assert.True(tower.IsFrozen);
		immune.ReceiveDamage(50f, DamageTypes.Pierce);
		Assert.Equal(120f, immune.Health);
		Assert.False(summoner.IsDead);
	}

	[Fact]
	public void FlameStrikeAimedOnGroundOrTrackHitsTheRadiusAndCoolsDown()
	{
		// Upgrade level 1 of FlameStrike's first pack is unlocked before the level is entered.
		ProfileManager.CurrentProfile.UnlockSkillUpgrade(SkillTypes.FlameStrike, 1, 1);
		EnterLevel(2);
		// Level 2 offers no Mine button; the Mine test uses level 3.
		Assert.Null(GameObject.Find("ButtonMine"));
		Mob inside = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 14f));
		Mob outside = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 19f));

		Program.Execute("click ButtonFlameStrike");
		Touch("press", OnGround);
		Assert.Equal(Color.green, Object.FindObjectOfType<SkillRange>().MarkerColor);
		Touch("move", OnTrack);
		Program.Execute("release");
		Program.Execute("wait 1.5");

		// The mob at z 14 lies in the radius of a strike released at OnTrack (z 15) and loses 50
		// of 100, while the one at z 19 is untouched.
		Assert.Equal(50f, inside.Health);
		Assert.Equal(100f, outside.Health);
		Assert.Contains("GameAnalytics: design Ability:FlameStrike:1_2", Engine.Log);
		// Moved onto the strike point, the mob loses 5 more within a second (50 → 45).
		inside.transform.position = new Vector3(0f, 0f, 15f);
		Program.Execute("wait 1");
		Assert.Equal(45f, inside.Health);
		UISkillButton button = UIManager.GetPanel<UISkillsPanel>().GetSkillButton(SkillTypes.FlameStrike);
		// A click during cooldown leaves the button inactive, and after 13 s more the same click
		// arms it again.
		Program.Execute("click ButtonFlameStrike");
		Assert.False(button.IsActive);
		Program.Execute("wait 13");
		Program.Execute("click ButtonFlameStrike");
		Assert.True(button.IsActive);
	}

	[Fact]
	public void TheBurnBoughtAfterWinningLevel1BurnsTheMobsAFlameStrikeHitsOnLevel2()
	{
		// Winning level 1 leads to the upgrade screen, ButtonSwitch turns it to skills, and
		// FlameStrike's first pack is bought there.
		EnterLevel();
		GameManager.WinGame(10, 3);
		Program.Execute("click ButtonUpgrades");
		Program.Execute("click ButtonSwitch");
		Program.Execute("click FlameStrike/Grid/Pack1");
		Program.Execute("click ButtonBuy");
		EnterLevel(2);
		Mob mob = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 12.5f));
		Cast(SkillTypes.FlameStrike, OnGround, OnTrack);
		Program.Execute("wait 1.5");
		// The checks start 1.5 s after the cast, at 50, then run one second apart: 45, 40, 35 and
		// again 35, so the burn stops after three ticks of 5.
		foreach (float health in new[] { 50f, 45f, 40f, 35f, 35f })
		{
			Assert.Equal(health, mob.Health);
			Program.Execute("wait 1");
		}
	}

	[Fact]
	public void AMobTypeASummonerBringsInIsMetWithItsTip()
	{
		EnterLevel(2);
		Spawn(MobTypes.Monster_Summoner, new Vector3(-12f, 0f, -20f));
		Program.Execute("wait 3.5");
		// The Fodder_XS the summoner brings in both gets its tip object, found by name, and is
		// recorded in the profile.
		Assert.NotNull(GameObject.Find("MobTipMonster_Fodder_XS"));
		Assert.True(ProfileManager.CurrentProfile.HasMobType(MobTypes.Monster_Fodder_XS));
	}

	[Fact]
	public void FrostNovaFreezesTheMobsInTheRadiusButNotTheUnfreezableEvenWithNoSplashEffect()
	{
		EnterLevel(2);
		Mob frozen = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 14f));
		Mob unfreezable = Spawn(MobTypes.Monster_Armor_Green_M, new Vector3(0f, 0f, 14.5f));
		Cast(SkillTypes.FrostNova, OnTrack, OnTrack);
		// An on-hit effect that the content does not hold: the pool gives none.
		Object.FindObjectOfType<FrostNova>().onHitEffectType = EffectTypes.IceMissile2Splash;
		// The position is sampled 1.1 s after the cast and compared 1 s later, so a frozen mob
		// must not have moved.
		Program.Execute("wait 1.1");
		Vector3 position = frozen.transform.position;

		Program.Execute("wait 1");
		Assert.True(frozen.HasBuff(BuffTypes.Freezing));
		Assert.Equal(position, frozen.transform.position);
		// The green-armoured mob at z 14.5 is also inside the radius, so its lack of Freezing
		// comes from its type.
		Assert.False(unfreezable.HasBuff(BuffTypes.Freezing));
		// By 2.1 s the nova object is gone, even though no splash effect came back from the pool.
		Assert.Null(Object.FindObjectOfType<FrostNova>());
	}

	[Fact]
	public void AMineDroppedOnTheTrackGoesOffUnderAMobAndHitsTheBlastRadius()
	{
		EnterLevel(3);
		Mob first = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 13f));
		Mob second = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 12.5f));
		Mob far = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 10f));

		Program.Execute("click ButtonMine");
		Touch("press", OnGround);
		Assert.Equal(Color.red, Object.FindObjectOfType<SkillRange>().MarkerColor);
		Touch("move", OnTrack);
		Program.Execute("release");
		// 1.2 s after release the mine has not gone off; by 1.7 s it has, taking 80 from both mobs
		// near z 13 and nothing from the one at z 10.
		Program.Execute("wait 1.2");
		Assert.Equal(100f, first.Health);

		Program.Execute("wait 0.5");
		Assert.Equal(20f, first.Health);
		Assert.Equal(20f, second.Health);
		Assert.Equal(100f, far.Health);
	}

	[Fact]
	public void SwapTradesThePlacesOfTwoTowersOfOtherTypes()
	{
		EnterLevel(3);
		BaseTower arrow = Build(0, 0);
		BaseTower cannon = Build(1, 1);
		Vector3 arrowPosition = arrow.transform.position;
		ConstructionSite arrowSite = arrow.ConstructionSite;
		// Targets whose rings both start hidden show the ring they are initialised with.
		Transform rings = ResourcesManager.GetPrefab(GameHelperTypes.SwapTarget).transform;
		rings.Find("HighlighterLocked").gameObject.SetActive(false);
		rings.Find("Highlighter").gameObject.SetActive(false);

		Program.Execute("click ButtonSwapPosition");
		// Arming the swap shows a ring on every swap target.
		Assert.All(Object.FindObjectsOfType<SwapTarget>(), t => Assert.True(t.swapHighlighter.gameObject.activeSelf));
		rings.Find("HighlighterLocked").gameObject.SetActive(true);
		rings.Find("Highlighter").gameObject.SetActive(true);
		Touch("tap", arrowPosition + Vector3.up);
		Touch("tap", cannon.transform.position + Vector3.up);

		// After tapping the arrow tower and then the cannon, the cannon stands where the arrow
		// tower stood, owns its construction site, and the skill is cooling down.
		Assert.Equal(arrowPosition, cannon.transform.position);
		Assert.Equal(arrowSite, cannon.ConstructionSite);
		Assert.True(UIManager.GetPanel<UISkillsPanel>().GetSkillButton(SkillTypes.SwapPosition).Cooldown > 0f);
	}

	[Fact]
	public void WaveIndicatorsShowWhereTheNextWaveEntersAndHideWhenItSpawns()
	{
		EnterLevel(2);
		Program.Execute("click ButtonWave");
		Program.Execute("wait 1.5");
		UIWaveIndicator[] indicators = UIWaveIndicatorManager.Instance.GetComponentsInChildren<UIWaveIndicator>();
		// The indicators at full alpha 1.5 s after the first wave call show three mob types in
		// child order.
		Assert.Equal(new[] { MobTypes.Monster_Armor_Blue_M, MobTypes.Monster_Armor_Green_M, MobTypes.Mob_Boaty },
			indicators.Where(i => i.GetComponent<UIWidget>().alpha == 1f).Select(i => i.Info.type));

		Program.Execute("click ButtonWave");
		Program.Execute("wait 0.1");
		// Once the next wave is called and spawns, every indicator, inactive ones included, has
		// alpha 0.
		Assert.All(UIWaveIndicatorManager.Instance.GetComponentsInChildren<UIWaveIndicator>(true), i => Assert.Equal(0f, i.GetComponent<UIWidget>().alpha));
	}

	[Fact]
	public void ANewMobTypeShowsItsTipWhoseDialogDescribesItAndTheBestiaryCountsItAndFullSlotsQueue()
	{
		EnterLevel(2);
		Program.Execute("click ButtonWave");
		Program.Execute("wait 0.5");
		// Half a second into the first wave the profile counts four unlocked mob types, while the
		// Blocker_S tip has not been shown yet.
		Assert.Equal(4, ProfileManager.CurrentProfile.UnlockedMobCount);
		Assert.Null(GameObject.Find("MobTipMonster_Blocker_S"));

		Program.Execute("click MobTipMonster_Blocker_M");
		UIMobTipDialog dialog = Object.FindObjectOfType<UIMobTipDialog>();
		Assert.True(dialog.IsShown);
		Assert.Equal("Guardian", dialog.labelTitle.text);
		Assert.EndsWith("Abilities:\nArmour aura\n", dialog.labelDescription.text);
		Program.Execute("wait 1");
		// A second after the Blocker_M tip is clicked it is gone, and the Blocker_S tip has taken
		// its place.
		Assert.Null(GameObject.Find("MobTipMonster_Blocker_M"));
		Assert.NotNull(GameObject.Find("MobTipMonster_Blocker_S"));
	}

	[Fact]
	public void SpeedAuraInhibitorAndShieldWorkWithinTheirRadius()
	{
		EnterLevel(3);
		Build(3, 0);
		Mob booster = Spawn(MobTypes.Monster_SpeedBooster_Cylinder_S_2, new Vector3(-8f, 0f, 0f));
		Mob boosted = Spawn(MobTypes.Monster_Normal_M, new Vector3(-8f, 0f, 1f));
		Spawn(MobTypes.Monster_Armor_S, new Vector3(8f, 0f, -20f));
		Mob shielded = Spawn(MobTypes.Monster_Normal_M, new Vector3(8f, 0f, -19f));
		shielded.ReceiveDamage(10f);
		Mob inhibitor = Spawn(MobTypes.Monster_Carrier_Basic, new Vector3(0f, 0f, 1f));
		Program.Execute("wait 1");

		// Booster at z 0 and boosted mob at z 1: after 1 s the gap between them is 1.5, to one
		// decimal place.
		Assert.Equal(1.5f, boosted.transform.position.z - booster.transform.position.z, 1);
		shielded.ReceiveDamage(10f);
		// Health was 90 after the first hit, and this hit takes nothing; 3 s later a hit costs 10
		// again.
		Assert.Equal(90f, shielded.Health);
		Program.Execute("wait 3");
		shielded.ReceiveDamage(10f);
		Assert.Equal(80f, shielded.Health);
		// The inhibitor, near the tower built at site 3, has lost less than 30 health.
		Assert.True(inhibitor.Health > 100f - 3 * 10f);
	}

	[Fact]
	public void FreezeAndSlowExpireAndAFrostNovaNeverShortensAFreeze()
	{
		EnterLevel(2);
		Mob mob = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 14f));
		new FreezingBuff(5f).Attach(mob);
		// A 5 s freeze is attached before the nova; at 4.5 s it still holds and by 5.5 s it has
		// ended, so the nova did not replace it with a shorter one.
		Cast(SkillTypes.FrostNova, OnTrack, OnTrack);
		Program.Execute("wait 4.5");
		Assert.True(mob.HasBuff(BuffTypes.Freezing));
		Program.Execute("wait 1");
		Assert.False(mob.HasBuff(BuffTypes.Freezing));

		new SlowBuff((SlowAbility)TowerManager.GetTowerAttributes(TowerTypes.Tower_Blue_L1).GetAbility(TowerAbilityTypes.Slow)).Attach(mob);
		float z = mob.transform.position.z;
		Program.Execute("wait 1");
		// Under the slow the mob covers 0.7 units in the first second, and from 2.1 s after the
		// slow was attached it covers 1 unit per second again.
		Assert.Equal(0.7f, mob.transform.position.z - z, 1);
		Program.Execute("wait 1.1");
		z = mob.transform.position.z;
		Program.Execute("wait 1");
		Assert.Equal(1f, mob.transform.position.z - z, 1);
	}

	[Fact]
	public void SwapMovesATowerToAnObeliskButRefusesTheSameTypeOrAFrozenTower()
	{
		EnterLevel(3);
		BaseTower first = Build(0, 0);
		BaseTower second = Build(1, 0);
		BaseTower frozen = Build(2, 1);
		frozen.Freeze(EffectTypes.IceBlock);
		// Site 4 of the location's construction site list is the obelisk used below.
		ConstructionSite obelisk = GlobalManager.currentLocation.constructionSiteList[4];
		Vector3 position = first.transform.position;

		Program.Execute("click ButtonSwapPosition");
		Touch("tap", position + Vector3.up);
		Touch("tap", second.transform.position + Vector3.up);
		Touch("tap", frozen.transform.position + Vector3.up);
		// Taps on the second tower (same type) and then the frozen one move nothing, and the first
		// tower is still the one moved by the obelisk tap.
		Assert.Equal(position, first.transform.position);

		Touch("tap", obelisk.transform.position + Vector3.up);
		Assert.Equal(obelisk.transform.position, first.transform.position);
		Assert.Equal(obelisk, first.ConstructionSite);
		// The obelisk's site is hidden once it holds the tower, and the first tower's old site,
		// index 0, is shown again.
		Assert.False(obelisk.gameObject.activeSelf);
		Assert.True(GlobalManager.currentLocation.constructionSiteList[0].gameObject.activeSelf);
	}

	[Fact]
	public void ACarrierLeavesItsSpawnsAndABossEndsTheWaves()
	{
		EnterLevel(3);
		Mob carrier = Spawn(MobTypes.Monster_StrongCarrier_XL, new Vector3(8f, 0f, 0f));
		carrier.ReceiveDamage(1000f);
		// Killing the carrier leaves two Fodder_XS in the mob list.
		Assert.Equal(2, Level.mobList.Count(m => m.type == MobTypes.Monster_Fodder_XS));

		Program.Execute("click ButtonWave");
		Program.Execute("click ButtonWave");
		Program.Execute("wait 3");
		// Two wave calls and 3 s of waiting leave the wave controller finished.
		Assert.True(Level.waveController.IsFinished);
	}
}
