using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled tower on a construction site. Each physics step it picks the mobs in its range, recharges
/// at its rate of fire (shots a second) and shoots pooled projectiles at them. A magic tower grows
/// its next shot at the muzzle while recharging. A freezer mob can freeze it; a tap frees it.
/// </summary>
public class BaseTower : InteractiveObject
{
	public TowerTypes towerType;
	public ProjectileTypes projectileType;
	/// <summary>
	/// Where shots start; the tower's own position when not set.
	/// </summary>
	public Transform muzzle;
	public AudioClip shotSound;
	public float shotSoundVolume = 1.0f;

	protected bool isFrozen;
	protected List<Mob> targetsList = new List<Mob>();

	private TowerAttributes attributes;
	private ConstructionSite constructionSite;
	private LinkedListNode<BaseTower> towerNode;
	private bool chargesProjectile;
	private MagicProjectile chargedProjectile;
	private Effect frozenEffect;
	private float rechargeTime;
	private float pulseTime;
	private float protectionTime;
	private bool isInhibited;

	#region Properties

	public override ConstructionTypes ConstructionType
	{
		get { return ConstructionTypes.Tower; }
	}

	/// <summary>
	/// The tower type's attributes from TowerManager, upgrades included.
	/// </summary>
	public TowerAttributes Attributes
	{
		get { return attributes; }
	}

	/// <summary>
	/// Depth in the tower tree, 1 for a first-level tower.
	/// </summary>
	public int TowerLevel
	{
		get { return TowerTree.DefaultTowerTree.GetTowerLevel(towerType); }
	}

	public bool IsFrozen
	{
		get { return isFrozen; }
	}

	public ConstructionSite ConstructionSite
	{
		get { return constructionSite; }
		set { constructionSite = value; }
	}

	private Vector3 MuzzlePosition
	{
		get { return muzzle != null ? muzzle.position : transform.position; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Joins the level's tower list, ready to shoot after one recharge.
	/// </summary>
	public virtual void OnSpawn()
	{
		attributes = TowerManager.GetTowerAttributes(towerType);
		isFrozen = false;
		rechargeTime = 0f;
		pulseTime = 0f;
		protectionTime = 0f;
		targetsList.Clear();

		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController != null && towerNode == null)
		{
			towerNode = levelController.towerList.AddLast(this);
		}
	}

	public virtual void OnDespawn()
	{
		if (towerNode != null)
		{
			if (towerNode.List != null)
			{
				towerNode.List.Remove(towerNode);
			}
			towerNode = null;
		}

		if (chargedProjectile != null)
		{
			PoolManager.Despawn(chargedProjectile);
			chargedProjectile = null;
		}

		StopFrozenEffect();
		isFrozen = false;
		targetsList.Clear();
		constructionSite = null;
	}

	/// <summary>
	/// False when already frozen or still protected after the last thaw.
	/// </summary>
	public bool Freeze(EffectTypes anEffectType)
	{
		if (isFrozen || protectionTime > 0f)
		{
			return false;
		}

		isFrozen = true;
		XTDDebug.Log(string.Format("{0} is frozen", towerType));
		targetsList.Clear();
		frozenEffect = PoolManager.Spawn(anEffectType);
		if (frozenEffect != null)
		{
			frozenEffect.Attach(transform);
		}
		return true;
	}

	/// <summary>
	/// Thaws the tower, which cannot be frozen again for its protectionCooldown.
	/// </summary>
	public void Unfreeze()
	{
		if (!isFrozen)
		{
			return;
		}

		isFrozen = false;
		XTDDebug.Log(string.Format("{0} thaws", towerType));
		protectionTime = attributes != null ? attributes.protectionCooldown : 0f;
		StopFrozenEffect();
	}

	#endregion

	#region Protected methods

	protected override void Awake()
	{
		base.Awake();
		attributes = TowerManager.GetTowerAttributes(towerType);
		GameObject projectilePrefab = ResourcesManager.GetPrefab(projectileType);
		chargesProjectile = projectilePrefab != null && projectilePrefab.GetComponent<MagicProjectile>() != null;
	}

	protected virtual void FixedUpdate()
	{
		if (protectionTime > 0f)
		{
			protectionTime -= Time.deltaTime;
		}

		if (isFrozen || attributes == null || GlobalManager.currentLevelController == null)
		{
			return;
		}

		FindTargets();
		CheckRecharge();
		Pulse();
	}

	protected virtual void CheckRecharge()
	{
		float rechargeDuration = attributes.rateOfFire > 0f ? 1f / attributes.rateOfFire : float.PositiveInfinity;
		if (rechargeTime < rechargeDuration)
		{
			rechargeTime += Time.deltaTime * (1f - GetInhibition());
		}

		if (chargesProjectile)
		{
			ChargeProjectile(Mathf.Clamp01(rechargeTime / rechargeDuration));
		}

		if (rechargeTime >= rechargeDuration && targetsList.Count > 0)
		{
			Attack();
		}
	}

	/// <summary>
	/// One projectile for each target; the first takes the charged one.
	/// </summary>
	protected virtual void Attack()
	{
		rechargeTime = 0f;
		for (int i = 0; i < targetsList.Count; i++)
		{
			Projectile projectile = chargedProjectile;
			chargedProjectile = null;
			if (projectile == null)
			{
				projectile = PoolManager.Spawn(projectileType);
			}

			if (projectile != null)
			{
				XTDDebug.Log(string.Format("{0} fires {1} at {2}", towerType, projectileType, targetsList[i].type));
				projectile.Init(targetsList[i], attributes, MuzzlePosition);
			}
		}

		if (shotSound != null)
		{
			AudioController.PlaySound(shotSound, shotSoundVolume);
		}
	}

	/// <summary>
	/// A tap on a frozen tower thaws it instead of opening the building panel.
	/// </summary>
	protected override void OnPress(bool isDown)
	{
		if (isFrozen)
		{
			if (isDown)
			{
				Unfreeze();
			}
			return;
		}

		base.OnPress(isDown);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// The living mobs in range in the order they entered the level, flying ones only for anti-air
	/// towers, as many as Multishot allows (one without it).
	/// </summary>
	private void FindTargets()
	{
		targetsList.Clear();
		Multishot multishot = attributes.GetAbility(TowerAbilityTypes.Multishot) as Multishot;
		int numberOfTargets = multishot != null ? multishot.numberOfTargets : 1;
		bool isAntiAir = attributes.HasAbility(TowerAbilityTypes.AntiAir);

		foreach (Mob mob in GlobalManager.currentLevelController.mobList)
		{
			if (targetsList.Count >= numberOfTargets)
			{
				break;
			}

			if (!mob.IsDead && (isAntiAir || !mob.IsFlying) && mob.GetSqrPlaneDistanceTo(transform.position) <= attributes.SqrAttackRange)
			{
				targetsList.Add(mob);
			}
		}
	}

	private void ChargeProjectile(float aRechargePercent)
	{
		if (chargedProjectile == null)
		{
			chargedProjectile = PoolManager.Spawn(projectileType) as MagicProjectile;
			if (chargedProjectile == null)
			{
				return;
			}
		}

		chargedProjectile.transform.position = MuzzlePosition;
		chargedProjectile.SetStage(aRechargePercent);
	}

	/// <summary>
	/// DamagePulse: every interval, damage to all mobs in the pulse radius, with the tower's damage
	/// when useTowerAttributes is set.
	/// </summary>
	private void Pulse()
	{
		DamagePulse damagePulse = attributes.GetAbility(TowerAbilityTypes.DamagePulse) as DamagePulse;
		if (damagePulse == null)
		{
			return;
		}

		pulseTime += Time.deltaTime;
		if (pulseTime < damagePulse.intervalOfPulse)
		{
			return;
		}
		pulseTime = 0f;

		float damageValue = damagePulse.useTowerAttributes ? attributes.damageValue : damagePulse.damageValue;
		DamageTypes damageType = damagePulse.useTowerAttributes ? attributes.damageType : damagePulse.damageType;
		float sqrRadius = damagePulse.radiusOfPulse * damagePulse.radiusOfPulse;
		bool hasHit = false;

		// Walked from the tail with Previous taken first, as killed mobs leave the list at once.
		LinkedListNode<Mob> mobNode = GlobalManager.currentLevelController.mobList.Last;
		while (mobNode != null)
		{
			Mob mob = mobNode.Value;
			mobNode = mobNode.Previous;

			if (!mob.IsDead && mob.GetSqrPlaneDistanceTo(transform.position) <= sqrRadius)
			{
				mob.ReceiveDamage(damageValue, damageType);
				hasHit = true;
			}
		}

		if (hasHit)
		{
			XTDDebug.Log(string.Format("{0} pulses over a radius of {1}", towerType, damagePulse.radiusOfPulse));
			Effect effect = PoolManager.SpawnAt(transform.position, EffectTypes.DamagePulse);
			if (effect != null)
			{
				effect.StartSize = damagePulse.radiusOfPulse * 2.0f;
			}
		}
	}

	/// <summary>
	/// Inhibitor mobs whose radius reaches the tower slow its recharge by their value (the largest counts).
	/// </summary>
	private float GetInhibition()
	{
		float inhibition = 0f;
		foreach (Mob mob in GlobalManager.currentLevelController.mobList)
		{
			Inhibitor inhibitor = mob.Attributes.GetAbility(MobAbilityTypes.Inhibitor) as Inhibitor;
			if (inhibitor != null && mob.GetSqrPlaneDistanceTo(transform.position) <= inhibitor.radius * inhibitor.radius)
			{
				inhibition = Mathf.Max(inhibition, Mathf.Clamp01(inhibitor.value));
			}
		}

		if (isInhibited != inhibition > 0f)
		{
			isInhibited = inhibition > 0f;
			XTDDebug.Log(string.Format(isInhibited ? "{0} recharges slower near an inhibitor" : "{0} recharges at full rate again", towerType));
		}
		return inhibition;
	}

	private void StopFrozenEffect()
	{
		if (frozenEffect != null)
		{
			frozenEffect.Stop();
			frozenEffect = null;
		}
	}

	#endregion
}
