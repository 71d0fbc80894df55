/*
 * Lets the player pick a tower and then a second tower or a construction target, and moves them
 * into each other's places. Press and release events feed CheckObjects: a release close to its
 * press selects, while drags move the camera. The first pick fills object1 and spawns a marker;
 * the second fills object2 and calls Perform, which runs SwapPosition before the base Perform.
 * Pooled swap-target overlays show which objects can be picked and are hidden before each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwapPositionSkill : Skill
{
  /// <summary>
  /// Turns a vector 90 degrees about the vertical axis, bending each swap trail sideways off the
  /// straight line.
  /// </summary>
  private static readonly Quaternion QUATERNION_90_CW = Quaternion.Euler(0f, 90f, 0f);
  private const float PRESS_MIN_DISTANCE_TO_CLICK = 10f;
  private readonly SwapPositionAttributes swapPositionAttributes;
  /// <summary>
  /// Overlays spawned by AddSwapTarget, kept so ClearSwapTargets can hide each one.
  /// </summary>
  private readonly List<SwapTarget> swapTargetList = new List<SwapTarget>();
  private InteractiveObject object1;
  private InteractiveObject object2;
  private TowerMarker marker;
  private Vector2 pressDownPosition;

  public SwapPositionSkill ()
  {
    // Fetched once; its towerLevel caps which towers may be picked.
    swapPositionAttributes = GetAttributes<SwapPositionAttributes> ();
  }

  public override SkillTypes Type
  {
    get
    {
      return SkillTypes.SwapPosition;
    }
  }

  /// <summary>
  /// Deselecting the first pick resets the whole selection; any other object only rebuilds the
  /// highlights.
  /// </summary>
  public void UncheckObject (InteractiveObject anObject)
  {
    if (object1 == anObject)
    {
      Reset ();
    }
    HighlightSwappableObjects ();
  }

  public override void Reset ()
  {
    if (marker != null)
    {
      marker.Hide ();
    }
    object1 = null;
    object2 = null;
    marker = null;
    ClearSwapTargets ();
  }

  public override void OnActive (bool isSkillActive)
  {
    if (!isSkillActive)
    {
      Reset ();
    }
    // Highlights are rebuilt only while this skill's button is the active one, even right after a
    // reset.
    if (UIManager.GetPanel<UISkillsPanel> ().IsActiveSkillButton (Type))
    {
      HighlightSwappableObjects ();
    }
    base.OnActive (isSkillActive);
  }

  public override void OnPress (bool isDown)
  {
    // On a press, or on a release that moved 10 units or more, the position is stored as the new
    // press point; a release 4 units away counts as a tap.
    if (!isDown && Vector2.Distance (pressDownPosition, TouchController.LastPosition) < PRESS_MIN_DISTANCE_TO_CLICK)
    {
      CheckObjects ();
    }
    else
    {
      pressDownPosition = TouchController.LastPosition;
    }
  }

  public override void OnMove (Vector2 aCurrentPosition)
  {
    TouchController.MoveCamera (aCurrentPosition);
  }

  protected override void Perform ()
  {
    SwapPosition ();
    base.Perform ();
  }

  /// <summary>
  /// Fills the first empty slot from the tapped object; a pick that fails a check goes back to null
  /// so the next tap retries.
  /// </summary>
  private void CheckObjects ()
  {
    if (object1 == null)
    {
      object1 = TryGetPressedInteractiveObject ();
      if (object1 != null)
      {
        if (object1.ConstructionType != ConstructionTypes.Tower)
        {
          object1 = null;
        }
        else if (object1.ConstructionType == ConstructionTypes.Tower)
        {
          var tower = ((BaseTower) object1);
          // Frozen towers and towers above the level cap, e.g. level 3 with cap 2, cannot be
          // picked.
          if (tower.IsFrozen || tower.TowerLevel > swapPositionAttributes.towerLevel)
          {
            object1 = null;
          }
        }
        if (object1 != null)
        {
          marker = PoolManager.Spawn (GameHelperTypes.TowerMarker) as TowerMarker;
          if (marker != null)
          {
            marker.transform.position = object1.transform.position;
          }
          HighlightSwappableObjects ();
        }
      }
    }
    else if (object2 == null)
    {
      object2 = TryGetPressedInteractiveObject ();
      if (object2 != null)
      {
        // Tapping the first pick again deactivates the skill, which resets the selection.
        if (object2.Equals (object1))
        {
          OnActive (false);
        }
        else if (object2.ConstructionType != ConstructionTypes.Tower &&
                 object2.ConstructionType != ConstructionTypes.Obelisk)
        {
          object2 = null;
        }
        else if (object2.ConstructionType == ConstructionTypes.Tower)
        {
          var towerFromSelector = ((BaseTower) object1);
          var towerSwapped = ((BaseTower) object2);
          // A target tower must be unfrozen, within the level cap and of another tower type than
          // the first pick.
          if (towerSwapped.IsFrozen || towerFromSelector.towerType == towerSwapped.towerType ||
              towerSwapped.TowerLevel > swapPositionAttributes.towerLevel)
          {
            object2 = null;
          }
        }
        if (object2 != null)
        {
          Perform ();
        }
      }
    }
  }

  /// <summary>
  /// Returns null when the raycast hits nothing or the hit object has no InteractiveObject.
  /// </summary>
  private InteractiveObject TryGetPressedInteractiveObject ()
  {
    RaycastHit hit = TouchController.RaycastScene (TouchController.LastPosition);
    if (hit.transform != null)
    {
      return hit.transform.gameObject.GetComponent<InteractiveObject> ();
    }
    return null;
  }

  /// <summary>
  /// CheckObjects keeps only towers as object1, so the cast below holds; object2 is either a tower
  /// or is used as a construction site.
  /// </summary>
  private void SwapPosition ()
  {
    if (object1 == null || object2 == null)
    {
      return;
    }
    AudioController.PlaySwapPositionSound ();
    Vector3 o1Pos = object1.transform.position;
    Vector3 o2Pos = object2.transform.position;
    // Trails start 2 units above the source and land 0.07 above the destination.
    Vector3 deltaFrom = new Vector3 (0f, 2f, 0f);
    Vector3 deltaTo = new Vector3 (0f, 0.07f, 0f);
    Vector3 from = o1Pos + deltaFrom;
    Vector3 to = o2Pos + deltaTo;
    Vector3 mid = ((to - from) * 0.5f);
    // The control point is the midpoint pushed 2 units sideways, e.g. from (0,2,0) to (4,0.07,0)
    // gives mid (2,-0.965,0) and control about (2,0.17,-1.8).
    Vector3 control = from + mid + QUATERNION_90_CW * (mid.normalized * 2f);
    PoolManager.SpawnAt (from, EffectTypes.SwapTrail).BezierThrow (from, control, to, 0.4f, EffectTypes.SwapFinish);

    var o1tower = (BaseTower) object1;

    if (object2.ConstructionType == ConstructionTypes.Tower)
    {
      // SWAP TOWERS
      from = o2Pos + deltaFrom;
      to = o1Pos + deltaTo;
      mid = ((to - from) * 0.5f);
      control = from + mid + QUATERNION_90_CW * (mid.normalized * 2f);
      PoolManager.SpawnAt (from, EffectTypes.SwapTrail).BezierThrow (from, control, to, 0.4f, EffectTypes.SwapFinish);

      object1.transform.position = o2Pos;
      object2.transform.position = o1Pos;

      var o2tower = (BaseTower) object2;
      // The towers trade construction sites so each stays linked to the site it now stands on.
      ConstructionSite buffer = o2tower.ConstructionSite;
      o2tower.ConstructionSite = o1tower.ConstructionSite;
      o1tower.ConstructionSite = buffer;
    }
    else
    {
      object1.transform.position = o2Pos;
      if (o1tower != null)
      {
        // The old site becomes active again as a free spot, and the new one is deactivated once
        // the tower holds it.
        o1tower.ConstructionSite.SetActive (true);
        o1tower.ConstructionSite = object2 as ConstructionSite;
        o1tower.ConstructionSite.SetActive (false);
      }
    }

    XTDDebug.Log (object2 is BaseTower ?
      string.Format ("{0} moves to {1}, {2} to {3}", o1tower.towerType, o2Pos, ((BaseTower) object2).towerType, o1Pos) :
      string.Format ("{0} moves to the {1} at {2}, the site at {3} is free", o1tower.towerType, object2.ConstructionType, o2Pos, o1Pos));
    XTDAnalytics.UseAbility (Type, o2Pos);
  }

  private void HighlightSwappableObjects ()
  {
    ClearSwapTargets ();
    LevelController levelController = GlobalManager.currentLevelController;
    Location location = GlobalManager.currentLocation;
    if (levelController == null || location == null)
    {
      return;
    }
    if (object1 != null)
    {
      foreach (ConstructionSite site in location.constructionSiteList)
      {
        // With a tower picked, every active construction site is shown as an open destination.
        if (site.GetActive ())
        {
          AddSwapTarget (site.transform.position, false);
        }
      }

      var o1tower = object1 as BaseTower;
      foreach (BaseTower tower in levelController.towerList)
      {
        // Eligible towers are unlocked and others locked, except the picked tower itself, which
        // fails the type check and gets no overlay.
        if (o1tower != null && !tower.IsFrozen && tower.towerType != o1tower.towerType &&
            swapPositionAttributes.towerLevel >= tower.TowerLevel)
        {
          AddSwapTarget (tower.transform.position, false);
        }
        else if (tower != o1tower)
        {
          AddSwapTarget (tower.transform.position);
        }
      }
    }
    else
    {
      foreach (BaseTower tower in levelController.towerList)
      {
        // Before any pick, unfrozen towers within the level cap are unlocked and the rest locked.
        if (!tower.IsFrozen && swapPositionAttributes.towerLevel >= tower.TowerLevel)
        {
          AddSwapTarget (tower.transform.position, false);
        }
        else
        {
          AddSwapTarget (tower.transform.position);
        }
      }
    }
  }

  /// <summary>
  /// Overlays are locked unless told otherwise; a failed pool spawn adds nothing.
  /// </summary>
  private void AddSwapTarget (Vector3 aWorldPosition, bool anIsLocked = true)
  {
    var swapTarget = PoolManager.Spawn (GameHelperTypes.SwapTarget) as SwapTarget;
    if (swapTarget == null)
    {
      return;
    }
    swapTarget.transform.position = aWorldPosition;
    swapTarget.Radius = 0.5f;

    swapTarget.initialize (anIsLocked);

    swapTargetList.Add (swapTarget);
  }

  private void ClearSwapTargets ()
  {
    foreach (SwapTarget swapTarget in swapTargetList)
    {
      swapTarget.Hide ();
    }
    swapTargetList.Clear ();
  }
}
