/*
 * Base for pooled skills: activating announces PerformBegin with the skill type, and
 * RemoveFromScene deactivates, despawns and announces PerformEnd.
 */
using UnityEngine;

public abstract class BaseSkill : CachedMonoBehaviour
{
	protected bool             isActive;

	public    abstract SkillTypes Type { get; }


	//----------------------------------------
	// PROPERTIES
	//----------------------------------------

	public virtual bool IsActive
	{
		get { return isActive; }
		set
		{
			isActive = value;
			// Only activation is announced; setting false, as Reset does, sends no event.
			if (isActive)
			{
				GameEventManager.Notify(new SkillEvent(SkillEvent.ActionTypes.PerformBegin, Type));
			}
		}
	}


	//----------------------------------------
	// PUBLIC METHODS
	//----------------------------------------

	public virtual void Reset()
	{
		IsActive = false;
	}

	public virtual void RemoveFromScene()
	{
		IsActive = false;
		PoolManager.Despawn(this);
		GameEventManager.Notify(new SkillEvent(SkillEvent.ActionTypes.PerformEnd, Type));
	}


	//----------------------------------------
	// PROTECTED METHODS
	//----------------------------------------

	protected T GetAttributes<T>() where T : SkillAttributes
	{
		// Looks up attributes by Type and casts them to T, which throws if the stored object is
		// another type.
		return (T)SkillManager.GetSkillAttributes(Type);
	}
}
