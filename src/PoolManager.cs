/*
 * Keeps per-type stacks of inactive projectiles, mobs, effects, skills, helpers and towers so that
 * game objects can be reused instead of created again. Spawn pops a pooled object when its type
 * has a non-empty stack. Otherwise it instantiates the prefab that ResourcesManager returns and
 * parents it under that category's transform. Despawn reparents the object, deactivates it and
 * pushes it back onto its stack. Stacks are created only in Despawn, so the first spawn of each
 * type always instantiates. Every static entry point works through the singleton instance, and the
 * dictionaries that Init creates must exist before any pooling call.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoSingleton<PoolManager>
{
    private const string NO_POOL_MANAGER_MSG = "PoolManager not exists! Please, add an empty object and attach to it a PoolManager script component.";

    /// <summary>
    /// Parent transforms that group each category in the hierarchy. Fresh clones and despawned
    /// objects are both moved under them.
    /// </summary>
    public Transform projectilesParent;
    public Transform mobsParent;
	public Transform effectsParent;
	public Transform skillsParent;
	public Transform helpersParent;
	public Transform towersParent;
	
    /// <summary>
    /// One stack of inactive objects per type key. Because it is a stack, the most recently
    /// despawned object is the first one reused.
    /// </summary>
    private Dictionary<ProjectileTypes, Stack<Projectile>> projectilePoolsDictionary;
	private Dictionary<MobTypes, Stack<Mob>> mobPoolsDictionary;
	private Dictionary<EffectTypes, Stack<Effect>> effectPoolsDictionary;
	private Dictionary<SkillTypes, Stack<BaseSkill>> skillPoolsDictionary;
	private Dictionary<GameHelperTypes, Stack<GameHelper>> helpersPoolsDictionary;
	private Dictionary<TowerTypes, Stack<BaseTower>> towerPoolsDictionary;

	public static Projectile Spawn(ProjectileTypes aProjectileType)
	{
		// Each public entry point logs the message and returns null when there is no singleton,
		// rather than throwing.
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}

		// HasPool is checked first because GetPool returns null for a type that has never been
		// despawned.
		if(HasPool(aProjectileType))
		{
			Stack<Projectile> pool = GetPool(aProjectileType);
			if(pool.Count > 0)
			{
				Projectile result = pool.Pop();
				// Projectiles are activated before Reset, whereas the other categories reset while
				// they are still inactive.
				result.gameObject.SetActive(true);
				result.Reset();
				return result;
			}
		}

		GameObject prefab = ResourcesManager.GetPrefab(aProjectileType);

		if(prefab != null)
		{
			// A fresh clone gets no Reset call and starts from the prefab's own state.
			// GetComponent gives null if the prefab has no Projectile component.
			GameObject clone = Instantiate(prefab);
			if(clone != null)
			{
				clone.transform.parent = MonoSingleton<PoolManager>.instance.projectilesParent;
				return clone.GetComponent<Projectile>();
			}
		}

		return null;
	}

	public static Mob Spawn(MobTypes aMobType)
	{
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}

		if(HasPool(aMobType))
		{
			Stack<Mob> pool = GetPool(aMobType);
			if(pool.Count > 0)
			{
				Mob result = pool.Pop();
				// Reset runs before SetActive, so the mob's state is restored before it becomes
				// active again.
				result.Reset();
                result.gameObject.SetActive(true);
				return result;
			}
		}

		GameObject prefab = ResourcesManager.GetPrefab(aMobType);
		
		if(prefab != null)
		{
			GameObject clone = Instantiate(prefab);
			if(clone != null)
			{
				// New mobs are grouped under mobsParent, the same transform that Despawn later
				// moves them back to.
				clone.transform.parent = MonoSingleton<PoolManager>.instance.mobsParent;
				return clone.GetComponent<Mob>();
			}
		}
		
		return null;
	}

	public static BaseSkill Spawn(SkillTypes aSkillType)
	{
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}
		
		if(HasPool(aSkillType))
		{
			Stack<BaseSkill> pool = GetPool(aSkillType);
			if(pool.Count > 0)
			{
				BaseSkill result = pool.Pop();
                result.Reset();
                result.gameObject.SetActive(true);
                return result;
			}
		}
		
		GameObject prefab = ResourcesManager.GetPrefab(aSkillType);
		
		if(prefab != null)
		{
			GameObject clone = Instantiate(prefab);
			if(clone != null)
			{
				clone.transform.parent = MonoSingleton<PoolManager>.instance.skillsParent;
				return clone.GetComponent<BaseSkill>();
			}
		}
		
		return null;
	}
	
	public static GameHelper Spawn(GameHelperTypes aGameHelperType)
	{
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}
		
		if(HasPool(aGameHelperType))
		{
			Stack<GameHelper> pool = GetPool(aGameHelperType);
			if(pool.Count > 0)
			{
				GameHelper result = pool.Pop();
                result.Reset();
                result.gameObject.SetActive(true);
                return result;
			}
		}
		
		GameObject prefab = ResourcesManager.GetPrefab(aGameHelperType);
		
		if(prefab != null)
		{
			GameObject clone = Instantiate(prefab);
			if(clone != null)
			{
				clone.transform.parent = MonoSingleton<PoolManager>.instance.helpersParent;
				return clone.GetComponent<GameHelper>();
			}
		}
		
		return null;
	}

	public static BaseTower Spawn(TowerTypes aTowerType)
	{
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}
		
		if(HasPool(aTowerType))
		{
			Stack<BaseTower> pool = GetPool(aTowerType);
			if(pool.Count > 0)
			{
				BaseTower result = pool.Pop();
                // Towers use OnSpawn instead of Reset, and OnSpawn is called on both the pooled
                // path and the freshly instantiated path.
                result.OnSpawn();
                result.gameObject.SetActive(true);
                return result;
			}
		}
		
		GameObject prefab = ResourcesManager.GetPrefab(aTowerType);
		
		if(prefab != null)
		{
			GameObject clone = Instantiate(prefab);
			if(clone != null)
			{
				clone.transform.parent = MonoSingleton<PoolManager>.instance.towersParent;
				
				BaseTower towerBase = clone.GetComponent<BaseTower>();
				// Null is returned when the prefab has no BaseTower component, even though the
				// clone has already been instantiated.
				if(towerBase != null) 
				{
					towerBase.OnSpawn();
					return towerBase;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Shared by Spawn and SpawnAt. It returns an inactive effect without parenting, resetting or
	/// activating it, and leaves those steps to the caller.
	/// </summary>
	public static Effect Get(EffectTypes anEffectType)
	{
		if(instance == null)
		{
            XTDDebug.Log(NO_POOL_MANAGER_MSG);
			return null;
		}
		
		if(HasPool(anEffectType))
		{
			Stack<Effect> pool = GetPool(anEffectType);
			if(pool.Count > 0)
			{
                // A pooled effect is still inactive and under effectsParent, because Despawn left
                // it that way.
                return pool.Pop();
			}
		}
		
		GameObject prefab = ResourcesManager.GetPrefab(anEffectType);
		if(prefab == null)
		{
			return null;
		}
		
		// New clones start at the world origin with the prefab's rotation. They are deactivated at
		// once, so both the pooled path and the fresh path hand back an inactive object.
		GameObject clone = Instantiate(prefab, Vector3.zero, prefab.transform.rotation) as GameObject;
        if(clone != null)
        {
			clone.SetActive(false);
            return clone.GetComponent<Effect>();
        }
		
		return null;
	}
	
	public static Effect Spawn(EffectTypes anEffectType)
	{
		Effect result = Get(anEffectType);
		if(result != null)
		{
			// Parenting is done here and not in Get, so fresh clones also end up under
			// effectsParent.
			result.transform.parent = MonoSingleton<PoolManager>.instance.effectsParent;
            result.Reset();
            result.gameObject.SetActive(true);
		}
		
		return result;
	}
	
	public static Effect SpawnAt(Vector3 aWorldPosition, EffectTypes anEffectType)
	{
		Effect result = Get(anEffectType);
		if(result != null)
		{
			result.transform.parent = MonoSingleton<PoolManager>.instance.effectsParent;
			// The position is set before Reset and activation, so Reset already sees the target
			// position.
			result.transform.position = aWorldPosition;
            result.Reset();
            result.gameObject.SetActive(true);
		}
		
		return result;
	}

    public static void Despawn(Projectile aProjectile)
    {
        // A null object or a missing singleton is ignored without logging.
        if (aProjectile == null || instance == null) return;

        // This is the only place pools are created: the first despawn of a type makes its stack.
        if (!HasPool(aProjectile.type)) AddPool(aProjectile.type);

        aProjectile.transform.parent = MonoSingleton<PoolManager>.instance.projectilesParent;
        aProjectile.gameObject.SetActive(false);
        
        // The stack does not check for duplicates, so each spawned object must be despawned only
        // once. A second push would let two later Spawn calls return the same object.
        GetPool(aProjectile.type).Push(aProjectile);
    }

    public static void Despawn(Mob aMob)
    {
        if (aMob == null || instance == null) return;

        if (!HasPool(aMob.type)) AddPool(aMob.type);

        aMob.transform.parent = MonoSingleton<PoolManager>.instance.mobsParent;
        aMob.gameObject.SetActive(false);

        GetPool(aMob.type).Push(aMob);
    }

    public static void Despawn(Effect anEffect)
    {
        if (anEffect == null || instance == null) return;

        if (!HasPool(anEffect.Type)) AddPool(anEffect.Type);

        anEffect.transform.parent = MonoSingleton<PoolManager>.instance.effectsParent;
        anEffect.gameObject.SetActive(false);

        GetPool(anEffect.Type).Push(anEffect);
    }

    public static void Despawn(BaseSkill aBaseSkill)
    {
        if (aBaseSkill == null || instance == null) return;

        if (!HasPool(aBaseSkill.Type)) AddPool(aBaseSkill.Type);

        aBaseSkill.transform.parent = MonoSingleton<PoolManager>.instance.skillsParent;
        aBaseSkill.gameObject.SetActive(false);

        GetPool(aBaseSkill.Type).Push(aBaseSkill);
    }

    public static void Despawn(GameHelper aGameHelper)
    {
        if (aGameHelper == null || instance == null) return;

        if (!HasPool(aGameHelper.Type)) AddPool(aGameHelper.Type);

        aGameHelper.transform.parent = MonoSingleton<PoolManager>.instance.helpersParent;
        aGameHelper.gameObject.SetActive(false);

        GetPool(aGameHelper.Type).Push(aGameHelper);
    }

    public static void Despawn(BaseTower aBaseTower)
    {
        if (aBaseTower == null || instance == null) return;

        if (!HasPool(aBaseTower.towerType)) AddPool(aBaseTower.towerType);

        aBaseTower.transform.parent = MonoSingleton<PoolManager>.instance.towersParent;
        aBaseTower.gameObject.SetActive(false);
        // OnDespawn runs after deactivation, which mirrors OnSpawn running before activation in
        // Spawn.
        aBaseTower.OnDespawn();

        GetPool(aBaseTower.towerType).Push(aBaseTower);
    }

	/// <summary>
	/// Returns false when there is no singleton. Otherwise it reports whether a stack exists for
	/// the type, even an empty one.
	/// </summary>
	private static bool HasPool(ProjectileTypes aProjectileType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.projectilePoolsDictionary.ContainsKey(aProjectileType);
		}
		
		return false;
	}
	
	private static bool HasPool(MobTypes aMobType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.mobPoolsDictionary.ContainsKey(aMobType);
		}
		
		return false;
	}
	
	private static bool HasPool(EffectTypes anEffectType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.effectPoolsDictionary.ContainsKey(anEffectType);
		}
		
		return false;
	}

	private static bool HasPool(SkillTypes aSkillType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.skillPoolsDictionary.ContainsKey(aSkillType);
		}
		
		return false;
	}
	
	private static bool HasPool(GameHelperTypes aGameHelperType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.helpersPoolsDictionary.ContainsKey(aGameHelperType);
		}
		
		return false;
	}
	
	private static bool HasPool(TowerTypes aTowerType)
	{
		if(instance != null)
		{
			return MonoSingleton<PoolManager>.instance.towerPoolsDictionary.ContainsKey(aTowerType);
		}
		
		return false;
	}
	
    /// <summary>
    /// The indexer would replace an existing stack and drop its objects, so this is called only
    /// after HasPool returns false.
    /// </summary>
    private static void AddPool(ProjectileTypes aProjectileType)
    {
        MonoSingleton<PoolManager>.instance.projectilePoolsDictionary[aProjectileType] = new Stack<Projectile>();
    }

    private static void AddPool(MobTypes aMobType)
    {
        MonoSingleton<PoolManager>.instance.mobPoolsDictionary[aMobType] = new Stack<Mob>();
    }

    private static void AddPool(EffectTypes anEffectType)
    {
        MonoSingleton<PoolManager>.instance.effectPoolsDictionary[anEffectType] = new Stack<Effect>();
    }

    private static void AddPool(SkillTypes aSkillType)
    {
        MonoSingleton<PoolManager>.instance.skillPoolsDictionary[aSkillType] = new Stack<BaseSkill>();
    }

    private static void AddPool(GameHelperTypes aGameHelperType)
    {
        MonoSingleton<PoolManager>.instance.helpersPoolsDictionary[aGameHelperType] = new Stack<GameHelper>();
    }

    private static void AddPool(TowerTypes aTowerType)
    {
        MonoSingleton<PoolManager>.instance.towerPoolsDictionary[aTowerType] = new Stack<BaseTower>();
    }

	/// <summary>
	/// TryGetValue leaves the stack null for an unknown type, so callers check HasPool or call
	/// AddPool first.
	/// </summary>
	private static Stack<Projectile> GetPool(ProjectileTypes aProjectileType)
	{
		Stack<Projectile> stack = null;
		MonoSingleton<PoolManager>.instance.projectilePoolsDictionary.TryGetValue(aProjectileType, out stack);
		return stack;
	}

	private static Stack<Mob> GetPool(MobTypes aMobType)
	{
		Stack<Mob> stack = null;
		MonoSingleton<PoolManager>.instance.mobPoolsDictionary.TryGetValue(aMobType, out stack);
		return stack;
	}

	private static Stack<Effect> GetPool(EffectTypes anEffectType)
	{
		Stack<Effect> stack = null;
		MonoSingleton<PoolManager>.instance.effectPoolsDictionary.TryGetValue(anEffectType, out stack);
		return stack;
	}

	private static Stack<BaseSkill> GetPool(SkillTypes aSkillType)
	{
		Stack<BaseSkill> stack = null;
		MonoSingleton<PoolManager>.instance.skillPoolsDictionary.TryGetValue(aSkillType, out stack);
		return stack;
	}
	
	private static Stack<GameHelper> GetPool(GameHelperTypes aGameHelperType)
	{
		Stack<GameHelper> stack = null;
		MonoSingleton<PoolManager>.instance.helpersPoolsDictionary.TryGetValue(aGameHelperType, out stack);
		return stack;
	}

	private static Stack<BaseTower> GetPool(TowerTypes aTowerType)
	{
		Stack<BaseTower> stack = null;
		MonoSingleton<PoolManager>.instance.towerPoolsDictionary.TryGetValue(aTowerType, out stack);
		return stack;
	}

    /// <summary>
    /// Creates the six empty dictionaries. HasPool, AddPool and GetPool dereference them, so
    /// pooling depends on this having run on the instance.
    /// </summary>
    protected override void Init()
    {
		projectilePoolsDictionary = new Dictionary<ProjectileTypes, Stack<Projectile>>();
		mobPoolsDictionary = new Dictionary<MobTypes, Stack<Mob>>();
        effectPoolsDictionary = new Dictionary<EffectTypes, Stack<Effect>>();
        skillPoolsDictionary = new Dictionary<SkillTypes, Stack<BaseSkill>>();
        helpersPoolsDictionary = new Dictionary<GameHelperTypes, Stack<GameHelper>>();
        towerPoolsDictionary = new Dictionary<TowerTypes, Stack<BaseTower>>();
    }
}
