using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled enemy. It walks its tracks from waypoint to waypoint, takes damage through its immunity
/// and armour, carries buffs, acts on its abilities, and leaves the level when killed (loot as gold)
/// or at the goal (a life lost).
/// </summary>
public class Mob : CachedMonoBehaviour
{
	/// <summary>
	/// Track distance between mobs spawned together by one mob.
	/// </summary>
	private const float SPAWN_SPACING = 0.3f;

	public MobTypes type;
	public Transform rootBone;
	public Vector3 healthBarOffset = Vector3.up;

	[NonSerialized]
	public Track currentTrack;

	/// <summary>
	/// Raised once when the mob leaves the level, killed or not; the listeners are then dropped.
	/// </summary>
	public event Action mobDied;

	private MobAttributes attributes;
	private readonly Dictionary<BuffTypes, Buff> buffsDictionary = new Dictionary<BuffTypes, Buff>();
	private readonly List<Buff> buffUpdateList = new List<Buff>();
	private LinkedListNode<Mob> mobNode;
	private Waypoint currentWaypoint;
	private float distanceOnTrack;
	private float health;
	private float armor;
	private bool isDead;
	private int waveNumber;
	private float regenerationTime;
	private float summonTime;
	private int summonUses;
	private float freezerTime;
	private float shieldTime;
	private float shieldCooldown;
	private int shieldUses;

	#region Properties

	public MobAttributes Attributes
	{
		get { return attributes; }
	}

	public bool IsDead
	{
		get { return isDead; }
	}

	public bool IsFlying
	{
		get { return attributes.HasAbility(MobAbilityTypes.Flying); }
	}

	public bool IsUnfreezable
	{
		get { return attributes.HasAbility(MobAbilityTypes.Unfreezable); }
	}

	/// <summary>
	/// Set by FreezingBuff: a frozen mob stands still.
	/// </summary>
	public bool IsFrozen { get; set; }

	/// <summary>
	/// Set by SlowBuff: the share of the speed taken away, e.g. 0.4 leaves 60%.
	/// </summary>
	public float SlowValue { get; set; }

	/// <summary>
	/// Raised by a speed aura's buff: 0.5 walks half again as fast.
	/// </summary>
	public float SpeedBonus { get; set; }

	public int WaveNumber
	{
		get { return waveNumber; }
	}

	public TrackType currentTrackType
	{
		get { return currentTrack != null ? currentTrack.trackType : TrackType.Ground; }
	}

	public float Health
	{
		get { return health; }
		set
		{
			health = value;
			if (!isDead && health <= 0f)
			{
				Kill();
			}
		}
	}

	public float Armor
	{
		get { return armor; }
		set { armor = value; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Back to the attributes of its type, alive, without buffs and off any track.
	/// </summary>
	public void Reset()
	{
		RemoveFromList();
		attributes = MobManager.GetMobAttributes(type) ?? new MobAttributes();
		health = attributes.lifePoints;
		armor = attributes.armorValue;
		isDead = false;
		IsFrozen = false;
		SlowValue = 0f;
		SpeedBonus = 0f;
		buffsDictionary.Clear();
		currentTrack = null;
		currentWaypoint = null;
		distanceOnTrack = 0f;
		regenerationTime = 0f;
		summonTime = 0f;
		summonUses = 0;
		freezerTime = 0f;
		shieldTime = 0f;
		shieldCooldown = 0f;
		shieldUses = 0;
		mobDied = null;
	}

	/// <summary>
	/// Enters the level at a waypoint: its events fire and the mob takes its first track there.
	/// </summary>
	public void StartAt(Waypoint aWaypoint, int aWaveNumber)
	{
		waveNumber = aWaveNumber;
		transform.position = aWaypoint.position;
		XTDDebug.Log(string.Format("{0} of wave {1} enters at {2}", type, aWaveNumber, aWaypoint.position));
		Join();
		ArriveAt(aWaypoint);
	}

	/// <summary>
	/// Enters the level part way along a track, as mobs spawned by another mob do.
	/// </summary>
	public void StartOn(Track aTrack, float aDistance, int aWaveNumber)
	{
		waveNumber = aWaveNumber;
		currentTrack = aTrack;
		distanceOnTrack = aDistance;
		Join();
		Move(0f);
	}

	/// <summary>
	/// Immune damage types do nothing; the rest goes through DamageManager's armour table and the
	/// armour value.
	/// </summary>
	public void ReceiveDamage(float aDamageValue, DamageTypes aDamageType)
	{
		if (isDead)
		{
			return;
		}

		Immunity immunity = attributes.GetAbility(MobAbilityTypes.Immunity) as Immunity;
		if (immunity != null && Array.IndexOf(immunity.GetDamageTypes(), aDamageType) >= 0)
		{
			XTDDebug.Log(string.Format("{0} is immune to {1}", type, aDamageType));
			return;
		}

		ReceiveDamage(DamageManager.CalculateDamage(aDamageValue, aDamageType, attributes.armorType, armor));
	}

	/// <summary>
	/// Damage that ignores immunity and armour (burning, skills).
	/// </summary>
	public void ReceiveDamage(float aDamageValue)
	{
		if (isDead)
		{
			return;
		}

		if (shieldTime > 0f)
		{
			XTDDebug.Log(string.Format("{0} is shielded", type));
			return;
		}

		health -= aDamageValue;
		XTDDebug.Log(string.Format("{0} takes {1:0.#} damage, {2:0.#} left", type, aDamageValue, Mathf.Max(0f, health)));
		if (health <= 0f)
		{
			Kill();
		}
		else
		{
			OnAttacked();
		}
	}

	public void ReduceArmor(float aValue)
	{
		armor -= aValue;
	}

	public bool HasBuff(BuffTypes aBuffType)
	{
		return buffsDictionary.ContainsKey(aBuffType);
	}

	public Buff GetBuff(BuffTypes aBuffType)
	{
		Buff buff;
		return buffsDictionary.TryGetValue(aBuffType, out buff) ? buff : null;
	}

	public void AddBuff(BuffTypes aBuffType, Buff aBuff)
	{
		XTDDebug.Log(string.Format("{0} gets {1}", type, aBuffType));
		buffsDictionary[aBuffType] = aBuff;
	}

	public void RemoveBuff(BuffTypes aBuffType)
	{
		if (buffsDictionary.Remove(aBuffType))
		{
			XTDDebug.Log(string.Format("{0} loses {1}", type, aBuffType));
		}
	}

	/// <summary>
	/// Squared distance on the ground plane (X and Z), so height does not count.
	/// </summary>
	public float GetSqrPlaneDistanceTo(Vector3 aPosition)
	{
		Vector3 position = transform.position;
		float dx = position.x - aPosition.x;
		float dz = position.z - aPosition.z;
		return dx * dx + dz * dz;
	}

	/// <summary>
	/// Dies: its loot goes to the gold, and a spawn attacker leaves its spawns behind.
	/// </summary>
	public void Kill()
	{
		if (isDead)
		{
			return;
		}

		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController != null)
		{
			levelController.gold += attributes.loot;
			XTDDebug.Log(string.Format("{0} killed: {1} gold, {2} in all", type, attributes.loot, (int)levelController.gold));
		}

		SpawnAttacker spawnAttacker = attributes.GetAbility(MobAbilityTypes.SpawnAttacker) as SpawnAttacker;
		if (spawnAttacker != null)
		{
			SpawnMobs(spawnAttacker.mobType, spawnAttacker.numberOfSpawns);
		}

		Leave();
	}

	/// <summary>
	/// Leaves the level without loot.
	/// </summary>
	public void Remove()
	{
		if (!isDead)
		{
			Leave();
		}
	}

	/// <summary>
	/// Takes one life and leaves the level.
	/// </summary>
	public void ReachGoal()
	{
		if (isDead)
		{
			return;
		}

		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController != null)
		{
			levelController.Health = levelController.Health - 1;
			XTDDebug.Log(string.Format("{0} reached the exit: {1} lives left", type, levelController.Health));
		}

		GameEventManager.Notify(new PlayerEvent(PlayerEvent.ActionTypes.Hurt));
		Leave();
	}

	/// <summary>
	/// Jumps to a waypoint and goes on from there, without firing its events.
	/// </summary>
	public void TeleportTo(Waypoint aWaypoint)
	{
		if (isDead || aWaypoint == null)
		{
			return;
		}

		currentWaypoint = aWaypoint;
		transform.position = aWaypoint.position;
		FollowTrackFrom(aWaypoint);
	}

	#endregion

	#region Private methods

	private void Join()
	{
		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController == null)
		{
			return;
		}

		if (mobNode == null)
		{
			mobNode = levelController.mobList.AddLast(this);
		}

		BossAbility boss = attributes.GetAbility(MobAbilityTypes.Boss) as BossAbility;
		if (boss != null && levelController.waveController != null)
		{
			levelController.waveController.ApplyBoss(boss, waveNumber);
		}
	}

	private void RemoveFromList()
	{
		if (mobNode != null)
		{
			if (mobNode.List != null)
			{
				mobNode.List.Remove(mobNode);
			}
			mobNode = null;
		}
	}

	/// <summary>
	/// Out of the mob list at once, buffs freed, listeners told, back to the pool.
	/// </summary>
	private void Leave()
	{
		isDead = true;
		RemoveFromList();

		foreach (Buff buff in new List<Buff>(buffsDictionary.Values))
		{
			buff.Detach(this);
		}

		Action died = mobDied;
		mobDied = null;
		if (died != null)
		{
			died();
		}

		PoolManager.Despawn(this);
	}

	private void OnAttacked()
	{
		if (buffsDictionary.Count > 0)
		{
			foreach (Buff buff in new List<Buff>(buffsDictionary.Values))
			{
				buff.OnMobAttacked();
			}
		}

		Summon summon = attributes.GetAbility(MobAbilityTypes.Summon) as Summon;
		if (summon != null && summon.conditionType == Summon.ConditionTypes.Attacked && summonTime >= summon.cooldownOfUse)
		{
			TrySummon(summon);
		}
	}

	/// <summary>
	/// Buffs may detach themselves, or kill the mob, while the list is walked.
	/// </summary>
	private void UpdateBuffs()
	{
		if (buffsDictionary.Count == 0)
		{
			return;
		}

		buffUpdateList.Clear();
		buffUpdateList.AddRange(buffsDictionary.Values);
		for (int i = 0; i < buffUpdateList.Count && !isDead; i++)
		{
			Buff buff = buffUpdateList[i];
			if (GetBuff(buff.Type) == buff)
			{
				buff.Update();
			}
		}
	}

	private void UpdateAbilities(float aDeltaTime)
	{
		Regeneration regeneration = attributes.GetAbility(MobAbilityTypes.Regeneration) as Regeneration;
		if (regeneration != null && regeneration.interval > 0f)
		{
			regenerationTime += aDeltaTime;
			if (regenerationTime >= regeneration.interval)
			{
				regenerationTime = 0f;
				if (health < attributes.lifePoints)
				{
					health = Mathf.Min(attributes.lifePoints, health + regeneration.regeneratedLife);
					XTDDebug.Log(string.Format("{0} regenerates to {1:0.#}", type, health));
				}
			}
		}

		AuraAbility armorAura = attributes.GetAbility(MobAbilityTypes.ArmorAura) as AuraAbility;
		if (armorAura != null)
		{
			SpreadAura(armorAura, BuffTypes.ArmorAura);
		}

		AuraAbility speedAura = attributes.GetAbility(MobAbilityTypes.SpeedAura) as AuraAbility;
		if (speedAura != null)
		{
			SpreadAura(speedAura, BuffTypes.SpeedAura);
		}

		Summon summon = attributes.GetAbility(MobAbilityTypes.Summon) as Summon;
		if (summon != null)
		{
			summonTime += aDeltaTime;
			if (summon.conditionType == Summon.ConditionTypes.Cooldown && summon.cooldownOfUse > 0f && summonTime >= summon.cooldownOfUse)
			{
				TrySummon(summon);
			}
		}

		Freezer freezer = attributes.GetAbility(MobAbilityTypes.Freezer) as Freezer;
		if (freezer != null && freezer.numberOfTargets > 0)
		{
			freezerTime += aDeltaTime;
			if (freezerTime >= freezer.interval)
			{
				freezerTime = 0f;
				FreezeTowers(freezer);
			}
		}

		ShieldOnTarget shield = attributes.GetAbility(MobAbilityTypes.ShieldOnTarget) as ShieldOnTarget;
		if (shield != null)
		{
			shieldCooldown -= aDeltaTime;
			if (shieldCooldown <= 0f && shieldUses < shield.numberOfUses)
			{
				ShieldWoundedMob(shield);
			}
		}

		if (shieldTime > 0f)
		{
			shieldTime -= aDeltaTime;
		}
	}

	/// <summary>
	/// Shields the first wounded mob in the radius, itself included, for the ability's duration.
	/// </summary>
	private void ShieldWoundedMob(ShieldOnTarget aShield)
	{
		foreach (Mob mob in GlobalManager.currentLevelController.mobList)
		{
			if (mob.health < mob.attributes.lifePoints && mob.shieldTime <= 0f && mob.GetSqrPlaneDistanceTo(transform.position) <= aShield.radius * aShield.radius)
			{
				mob.shieldTime = aShield.duration;
				shieldUses++;
				shieldCooldown = aShield.cooldownOfUse;
				XTDDebug.Log(string.Format("{0} shields {1} for {2}s", type, mob.type, aShield.duration));
				return;
			}
		}
	}

	/// <summary>
	/// Gives the aura's buff to every other mob in the radius that has none yet; the buff drops
	/// itself once the mob leaves the radius or this mob dies.
	/// </summary>
	private void SpreadAura(AuraAbility anAura, BuffTypes aBuffType)
	{
		float sqrRadius = anAura.radius * anAura.radius;
		foreach (Mob mob in GlobalManager.currentLevelController.mobList)
		{
			if (mob != this && !mob.HasBuff(aBuffType) && mob.GetSqrPlaneDistanceTo(transform.position) <= sqrRadius)
			{
				AuraBuff buff = aBuffType == BuffTypes.ArmorAura ? (AuraBuff)new ArmorAuraBuff(anAura, this) : new SpeedAuraBuff(anAura, this);
				buff.Attach(mob);
			}
		}
	}

	/// <summary>
	/// Freezes up to numberOfTargets towers whose range reaches this mob.
	/// </summary>
	private void FreezeTowers(Freezer aFreezer)
	{
		int frozen = 0;
		foreach (BaseTower tower in GlobalManager.currentLevelController.towerList)
		{
			if (frozen >= aFreezer.numberOfTargets)
			{
				break;
			}

			if (tower.Attributes != null && GetSqrPlaneDistanceTo(tower.transform.position) <= tower.Attributes.SqrAttackRange && tower.Freeze(aFreezer.effectType))
			{
				frozen++;
			}
		}
	}

	private void TrySummon(Summon aSummon)
	{
		if (!aSummon.summonEndlessly && summonUses >= aSummon.numberOfUses)
		{
			return;
		}

		summonUses++;
		summonTime = 0f;
		SpawnMobs(aSummon.mobType, aSummon.numberOfSpawns);
	}

	/// <summary>
	/// The spawns start where this mob stands, each a little further back on its track.
	/// </summary>
	private void SpawnMobs(MobTypes aMobType, int aCount)
	{
		XTDDebug.Log(string.Format("{0} spawns {1} {2}", type, aCount, aMobType));
		WaveController.MeetMob(aMobType);
		for (int i = 0; i < aCount; i++)
		{
			Mob mob = PoolManager.Spawn(aMobType);
			if (mob == null)
			{
				return;
			}

			if (currentTrack != null)
			{
				mob.StartOn(currentTrack, Mathf.Max(0f, distanceOnTrack - i * SPAWN_SPACING), waveNumber);
			}
			else
			{
				mob.StartAt(currentWaypoint, waveNumber);
			}
		}
	}

	/// <summary>
	/// Speed is movingSpeed units a second, cut by slow, raised by speed auras and stopped by freezing.
	/// </summary>
	private void Move(float aDeltaTime)
	{
		if (currentTrack == null)
		{
			return;
		}

		float speed = IsFrozen ? 0f : attributes.movingSpeed * Mathf.Max(0f, 1f - SlowValue) * (1f + SpeedBonus);
		distanceOnTrack += speed * aDeltaTime;

		if (distanceOnTrack >= currentTrack.Length)
		{
			transform.position = currentTrack.endWaypoint.position;
			ArriveAt(currentTrack.endWaypoint);
		}
		else
		{
			transform.position = currentTrack.GetPosition(distanceOnTrack);
			transform.rotation = Quaternion.LookRotation(currentTrack.endWaypoint.position - currentTrack.startWaypoint.position);
		}
	}

	private void ArriveAt(Waypoint aWaypoint)
	{
		currentWaypoint = aWaypoint;
		aWaypoint.visitCounter++;
		aWaypoint.PerformActions(this);

		// The events may have removed, killed or teleported the mob.
		if (!isDead && currentWaypoint == aWaypoint)
		{
			FollowTrackFrom(aWaypoint);
		}
	}

	/// <summary>
	/// A waypoint with no track to go on is the goal.
	/// </summary>
	private void FollowTrackFrom(Waypoint aWaypoint)
	{
		Track track = aWaypoint.trackList != null ? aWaypoint.ChooseTrack(this) : aWaypoint.defaultTrack;
		if (track == null)
		{
			ReachGoal();
			return;
		}

		if (aWaypoint.trackList != null && aWaypoint.trackList.Count > 1)
		{
			XTDDebug.Log(string.Format("{0} takes the track to {1}", type, track.endWaypoint.position));
		}
		currentTrack = track;
		distanceOnTrack = 0f;
	}

	#endregion

	#region Unity methods

	protected override void Awake()
	{
		base.Awake();
		if (rootBone == null)
		{
			rootBone = transform;
		}
		Reset();
	}

	/// <summary>
	/// Idle until StartAt or StartOn puts it in the level.
	/// </summary>
	void FixedUpdate()
	{
		if (isDead || mobNode == null)
		{
			return;
		}

		UpdateBuffs();
		if (!isDead)
		{
			UpdateAbilities(Time.deltaTime);
		}
		if (!isDead)
		{
			Move(Time.deltaTime);
		}
	}

	#endregion
}
