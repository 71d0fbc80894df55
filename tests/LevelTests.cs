/*
 * Plays the first Forest level through its waves, towers, damage, win and loss, the HUD and the
 * touch camera. Program.Execute sends clicks, touch presses and moves, and waits in game seconds.
 * Engine.Step moves on one frame at a time where a test must stop at an exact moment. The level
 * starts with 10 lives.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level play on the Player's level scene: waves, building, shooting, winning.</summary>
public class LevelTests : LevelWorld
{
	[Fact]
	public void TheWaveButtonStartsTheWavesWhoseMobsWalkTheTracksAndCostALifeAtTheExit()
	{
		EnterLevel();
		// Five seconds without the wave button start nothing and bring no mobs.
		Program.Execute("wait 5");
		Assert.False(Level.isStarted);
		Assert.Empty(Level.mobList);

		Program.Execute("click ButtonWave");
		Program.Execute("wait 8");
		Assert.True(Level.isStarted);
		// Mobs whose current track starts below z 13 have passed the fork: the fast ones end at x
		// 4 and every other kind at x -4.
		Mob[] pastFork = Level.mobList.Where(m => m.currentTrack.startWaypoint.position.z < 13f).ToArray();
		Assert.Contains(pastFork, m => m.type == MobTypes.Monster_Fast_S);
		Assert.All(pastFork, m => Assert.Equal(m.type == MobTypes.Monster_Fast_S ? 4f : -4f, m.currentTrack.endWaypoint.position.x));

		Program.Execute("wait 5");
		// Five seconds later a mob has reached the exit and cost one of the 10 lives.
		Assert.Equal(9, Level.Health);
	}

	[Fact]
	public void ATowerIsBuiltOnAFreeSiteForItsCostAndSoldForTheRefund()
	{
		EnterLevel();
		// Building a Red_L1 on site 0 leaves 230 gold, puts the tower on the site's spot and hides
		// the site.
		BaseTower tower = Build(0, 0);
		Assert.Equal(TowerTypes.Tower_Red_L1, tower.towerType);
		Assert.Equal(230, (int)Level.gold);
		Assert.Equal(Site(0).transform.position, tower.transform.position);
		Assert.False(Site(0).gameObject.activeSelf);
		Assert.Contains(tower, Level.towerList);

		Build(1, 1);
		Build(2, 1);
		// Two more builds bring gold to 30, too little for the fourth, so site 3 stays shown.
		Build(3, 0);
		Assert.Equal(30, (int)Level.gold);
		Assert.True(Site(3).gameObject.activeSelf);

		Tap(tower);
		// Selling through Button0 refunds 42 and shows site 0 again.
		Program.Execute("click Button0");
		Assert.Equal(30 + 42, (int)Level.gold);
		Assert.True(Site(0).gameObject.activeSelf);
		Assert.DoesNotContain(tower, Level.towerList);
	}

	[Fact]
	public void TowersShootTheMobsInRangeWithSplashAndBurnAndAKillGivesItsLoot()
	{
		EnterLevel();
		BaseTower artillery = Build(1, 1);
		Mob first = Spawn(MobTypes.Monster_Normal_M, new Vector3(-3f, 0f, 8f));
		Mob second = Spawn(MobTypes.Monster_Normal_M, new Vector3(-3f, 0f, 7.5f));
		// After 4 s the first mob has lost more than 20 of its 100 and the second more than 10,
		// and both burn.
		Program.Execute("wait 4");

		Assert.True(first.Health < 100f - 20f && second.Health < 100f - 10f);
		Assert.True(first.HasBuff(BuffTypes.Burning) && second.HasBuff(BuffTypes.Burning));

		// Steps one frame at a time until a ball is in flight, at most 200 frames, so the kill
		// below happens mid-shot.
		for (int i = 0; i < 200 && Object.FindObjectOfType<Projectile>() == null; i++)
		{
			Engine.Step();
		}
		int gold = Level.gold;
		first.ReceiveDamage(1000f);
		Assert.True(first.IsDead);
		Assert.DoesNotContain(first, Level.mobList);
		// The kill pays 10 gold and takes the mob out of the list.
		Assert.Equal(gold + 10, (int)Level.gold);
		// The ball in flight at the dead mob lands and goes back to the pool.
		Program.Execute("wait 1");
		Assert.Null(Object.FindObjectOfType<Projectile>());
	}

	[Theory]
	[InlineData(DifficultyTypes.Easy, 1)]
	[InlineData(DifficultyTypes.Normal, 2)]
	[InlineData(DifficultyTypes.Hard, 3)]
	public void BeatingAllWavesGivesStarsByLivesAndDifficultyTheWinPanelAndSavedProgress(DifficultyTypes aDifficulty, int aStars)
	{
		EnterLevel(1, aDifficulty);
		Program.Execute("click ButtonWave");
		Program.Execute("click ButtonWave");
		// All living mobs are killed each second, for at most ten rounds, until the level is
		// finished; four more seconds let the win panel appear.
		for (int i = 0; i < 10 && !Level.isFinished; i++)
		{
			foreach (Mob mob in Level.mobList.ToArray())
			{
				mob.ReceiveDamage(1000f);
			}
			Program.Execute("wait 1");
		}
		Program.Execute("wait 4");

		Assert.True(UIManager.IsShown(UIPanelType.UIWinPanel));
		// With all lives kept, the star count follows the difficulty, from 1 on Easy to 3 on Hard.
		// The same number is saved as experience, with Level_1 as the last passed level.
		Assert.Equal(aStars, UIManager.GetPanel<UIWinPanel>().stars.Count(s => s.activeSelf));
		Assert.Equal("Level_1", ProfileManager.CurrentProfile.LastPassedLevelInfo.Scene);
		Assert.Equal(aStars, ProfileManager.CurrentProfile.ExperiencePoints);
	}

	[Fact]
	public void NoLivesLeftGivesTheLosePanelAndEachLostLifeGlitchesTheCamera()
	{
		EnterLevel();
		var glitch = Object.FindObjectOfType<GlitchEffect>();
		Assert.False(glitch.enabled);
		Program.Execute("click ButtonWave");
		Program.Execute("click ButtonWave");
		// Steps until the first life is lost, at most 1000 frames. The glitch is on at that moment
		// and off 0.6 s later.
		for (int i = 0; i < 1000 && Level.Health == 10; i++)
		{
			Engine.Step();
		}
		Assert.True(glitch.enabled);
		Program.Execute("wait 0.6");
		Assert.False(glitch.enabled);

		// 40 s later all lives are gone: the lose panel shows and the glitch stays on.
		Program.Execute("wait 40");
		Assert.Equal(0, Level.Health);
		Assert.True(UIManager.IsShown(UIPanelType.UILosePanel));
		Assert.True(glitch.enabled);
	}

	[Fact]
	public void TheHudSpeedsUpAndPausesAndThePausePanelResumesRestartsOrGoesToTheMap()
	{
		EnterLevel();
		Program.Execute("click ButtonSpeedUp");
		// SpeedUp and SlowDown switch between the two ratios. The pause panel holds time at 0, and
		// ButtonClose resumes at 1.
		Assert.Equal(ConstantManager.accelerationRatio, Time.timeScale);
		Program.Execute("click ButtonSlowDown");
		Assert.Equal(ConstantManager.standardRatio, Time.timeScale);

		Program.Execute("click ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Program.Execute("click ButtonClose");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(UIManager.IsShown(UIPanelType.UIPausePanel));

		LevelController level = Level;
		Program.Execute("click ButtonPause");
		Program.Execute("click ButtonRestart");
		Program.Execute("wait 8");
		// Restart destroys the old LevelController, which Unity's overloaded equality then reports
		// as null, and a new one takes over.
		Assert.True(level == null && Level != null);

		Program.Execute("click ButtonPause");
		Program.Execute("click ButtonMap");
		Program.Execute("wait 8");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ADragPansTheCameraThatSnapsBackWithinItsBounds()
	{
		EnterLevel();
		Transform rig = Object.FindObjectOfType<TouchController>().transform;
		Assert.Equal(new Vector3(-2f, 15f, -8f), rig.position);

		// Dragging from the centre to the left and up pans the rig to x above 1 and z above -6.
		Program.Execute("press 640 360");
		Program.Execute("move 540 360");
		Program.Execute("move 340 300");
		Program.Execute("release");
		Program.Execute("wait 0.1");
		Assert.True(rig.position.x > 1f && rig.position.z > -6f);

		// A long drag past the bounds is pulled back within 3 s to about x 2 and z -2.
		Program.Execute("press 1000 600");
		Program.Execute("move 360 240");
		Program.Execute("release");
		Program.Execute("wait 3");
		Assert.InRange(rig.position.x, 1.9f, 2.01f);
		Assert.InRange(rig.position.z, -2.1f, -1.99f);
	}

	[Fact]
	public void TwoFingersSpreadToZoomInAndPinchToZoomOutHeldAtTheCameraBounds()
	{
		EnterLevel();
		Transform rig = Object.FindObjectOfType<TouchController>().transform;
		// Spreading two touches from 200 to 600 pixels apart zooms to height 10, and pinching back
		// returns to 20; Assert.Equal checks the height to one decimal.
		foreach (var zoom in new[] { new { from = "500 300 700 300", to = "300 300 900 300", height = 10f }, new { from = "300 300 900 300", to = "500 300 700 300", height = 20f } })
		{
			Vector3 old = Camera.main.WorldToScreenPoint(Site(3).transform.position + Vector3.up);
			Program.Execute("press " + zoom.from);
			Program.Execute("move " + zoom.to);
			Program.Execute("release");
			Program.Execute("wait 3");
			Assert.Equal(zoom.height, rig.position.y, 1);

			// After the zoom, the screen point where site 3 stood before no longer hits it. A tap
			// on the site itself still opens the building panel, which its background closes
			// again.
			Program.Execute(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", old.x, old.y));
			Assert.False(UIManager.IsShown(UIPanelType.UIBuildingPanel));
			Tap(Site(3));
			Assert.True(UIManager.IsShown(UIPanelType.UIBuildingPanel));
			Program.Execute("click UIBuildingPanel(Clone)/Background");
		}
	}

	[Fact]
	public void FlyingMobsAreShotOnlyByAntiAirTowersAndTheArtilleryFiresOnceAimed()
	{
		EnterLevel();
		Build(0, 0);
		var artillery = (Artillery)Build(3, 1);
		Program.Execute("wait 3");
		Mob ground = Spawn(MobTypes.Monster_Normal_M, new Vector3(0f, 0f, 0.5f));
		Mob low = Spawn(MobTypes.Monster_Flying_S, new Vector3(0f, 0f, 1.5f));
		Mob high = Spawn(MobTypes.Monster_Flying_S, new Vector3(1.5f, 0f, 13f));

		// Half a second in, the ground mob is untouched while the artillery's carriage has already
		// turned to aim.
		Program.Execute("wait 0.5");
		Assert.Equal(100f, ground.Health);
		Assert.NotEqual(Quaternion.identity, artillery.carriage.localRotation);

		Program.Execute("wait 3");
		Assert.True(ground.Health < 100f);
		// The low flyer keeps its 70, while the ground mob and the high flyer are both hit.
		Assert.Equal(70f, low.Health);
		Assert.True(high.Health < 70f);
	}

	[Fact]
	public void DamageFollowsTheArmourTableAndTheArmourValue()
	{
		EnterLevel();
		Mob mob = Spawn(MobTypes.Monster_Armor_Red_M, new Vector3(8f, 0f, 0f));

		// Against this armour, Pierce does 2.5 of 10 and Stub does 7.5 (147.5 down to 140). After
		// ReduceArmor(1), Magic does the full 10, down to 130.
		mob.ReceiveDamage(10f, DamageTypes.Pierce);
		Assert.Equal(150f - 2.5f, mob.Health);
		mob.ReceiveDamage(10f, DamageTypes.Stub);
		Assert.Equal(150f - 10f, mob.Health);
		mob.ReduceArmor(1f);
		mob.ReceiveDamage(10f, DamageTypes.Magic);
		Assert.Equal(150f - 20f, mob.Health);
	}
}
