/*
 * Aimed skill driven by touch: pressing spawns a range marker, dragging raycasts onto the field
 * and checks the hit collider's tag, and releasing performs the skill on a valid spot or discards
 * it. The marker turns green or red with the validity, and its position becomes the target
 * position sent to analytics.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DamageSkill : Skill
{
	/// <summary>
	/// Tags of colliders the skill may land on; empty until a subclass fills it, and while empty no
	/// spot is valid.
	/// </summary>
	protected    List<string>  colliderTagList;
	protected    SkillRange    skillRange			  = null;
	protected    Vector3       targetPosition        = Vector3.zero;
	private      bool          isAvailable           = false;


	//----------------------------------------
	// PROPERTIES
	//----------------------------------------

	protected bool IsAvailable
	{
		get { return isAvailable; }
	}


	//----------------------------------------
	// CONSTRUCTORS
	//----------------------------------------

	protected DamageSkill()
	{
		colliderTagList	= new List<string>();
	}


	//----------------------------------------
	// PUBLIC METHODS
	//----------------------------------------

	public override void Reset()
	{
		// Does nothing when no marker exists, so isAvailable also keeps its value in that case.
		if (skillRange != null)
		{
			skillRange.Hide();
			skillRange      = null;
			isAvailable     = false;
		}
	}

	/// <summary>
	/// Showing the range marker only when none exists; deactivation hides and releases it through
	/// Reset, while a repeat activation keeps it.
	/// </summary>
	public override void OnActive(bool isSkillActive)
	{
		base.OnActive(isSkillActive);

		if (isSkillActive && skillRange == null)
		{
			skillRange  = PoolManager.Spawn(GameHelperTypes.SkillRange) as SkillRange;
		}
		else if (!isSkillActive)
		{
			Reset();
		}
	}

	public override void OnMove(Vector2 aCurrentPosition)
	{
		// The mask keeps only the Field layer, so aiming over anything else leaves the previous
		// target and validity unchanged.
		RaycastHit raycastHit = TouchController.RaycastScene(aCurrentPosition, 1 << LayerMask.NameToLayer("Field"));
		
		if (raycastHit.transform != null)
		{
			Vector3 point = raycastHit.point;
			point.y = 0.02f;

			isAvailable = IsAvailableOn(raycastHit.collider);
			XTDDebug.Log(string.Format("{0} aimed at {1} on {2}: {3}", Type, point, raycastHit.collider.tag, isAvailable ? "valid" : "not valid"));
			
			SetTargetPosition(point);
		}
	}

	public override void OnPress(bool isDown)
	{
		if (!isDown)
		{
			if (isAvailable)
			{
				Perform();
			}
			else
			{
				Discard();
			}
		}
		else
		{
			// A new press shows the marker and aims at the last touch position at once, before any
			// move.
			OnActive(true);
			OnMove(TouchController.LastPosition);
		}
	}
	
	public virtual void SetTargetPosition(Vector3 aWorldPosition)
	{
		targetPosition = aWorldPosition;

		if (skillRange != null)
		{
			skillRange.transform.position   = aWorldPosition;
			skillRange.MarkerColor          = (isAvailable) ? (Color.green) : (Color.red);
		}
	}

	protected override void Perform()
	{
		base.Perform();

		XTDAnalytics.UseAbility(Type, targetPosition);
	}

	private bool IsAvailableOn(Collider aCollider)
	{
		return aCollider != null && colliderTagList.Contains(aCollider.tag);
	}
}
