/*
 * Tower that turns a carriage about the vertical axis and a cannon about the x axis toward the
 * first entry of targetsList on each physics step, and lets the base attack run only once both are
 * aimed. FixedUpdate runs the base step and then CorrectGun, which aims while targets exist and
 * otherwise turns both parts back to the rotations captured in Awake. The aim and restore flags
 * are shared by these paths: aiming clears both restored flags, so the return trip starts on the
 * next step with no targets. A frozen tower neither aims nor restores.
 */
using System.Diagnostics;
using UnityEngine;

public class Artillery : BaseTower
{
  public Transform carriage;
  public Transform cannon;
  public float carriageBackRotateRate = 45f;
  public float carriageAimRotateRate = 45f;
  public float cannonBackRotateRate = 45f;
  public float cannonAimRotateRate = 45f;
  public float aimAngleEpsilon = 0.1f;
  private Quaternion defaultCarriageRotation;
  private Quaternion defaultCannonRotation;
  private bool isCarriageRestored = true;
  private bool isCannonRestored = true;
  private bool isCarriageAimed = false;
  private bool isCannonAimed = false;

  /// <summary>
  /// Holds fire while either part is still turning; both flags are set only by DirectGunOn.
  /// </summary>
  protected override void Attack ()
  {
    if (!isCarriageAimed || !isCannonAimed)
    {
      return;
    }
    base.Attack ();
  }

  /// <summary>
  /// Captures the rest rotations that RestoreGunPosition returns to, so carriage and cannon have to
  /// be assigned before Awake runs.
  /// </summary>
  protected override void Awake ()
  {
    base.Awake ();
    defaultCarriageRotation = carriage.localRotation;
    defaultCannonRotation = cannon.localRotation;
  }

  protected override void CheckRecharge ()
  {
    base.CheckRecharge ();
  }

  protected override void FixedUpdate ()
  {
    base.FixedUpdate ();
    CorrectGun ();
  }

  private void CorrectGun ()
  {
    if (isFrozen)
    {
      return;
    }
    if (targetsList.Count > 0)
    {
      DirectGunOn (targetsList[0]);
    }
    else
    {
      RestoreGunPosition ();
    }
  }

  private void DirectGunOn (Mob aTarget)
  {
    if (aTarget == null || aTarget.IsDead)
    {
      return;
    }
    var stopwatch = Stopwatch.StartNew ();

    Vector3 position = aTarget.rootBone.position;
    // Keeps only the yaw of the look direction so the carriage turns flat; each step turns at most
    // rate times the frame time, e.g. 45 with 0.02 s gives 0.9 degrees.
    var carriageRotation =
      Quaternion.Euler (Vector3.Scale (Quaternion.LookRotation (position - carriage.position).eulerAngles, Vector3.up));
    carriage.localRotation = Quaternion.RotateTowards (carriage.localRotation, carriageRotation,
      carriageAimRotateRate * Time.deltaTime);
    // Once within aimAngleEpsilon degrees the rotation snaps to the exact target.
    isCarriageAimed = Mathf.Abs (carriage.localRotation.eulerAngles.y - carriageRotation.eulerAngles.y) <=
                      aimAngleEpsilon;
    if (isCarriageAimed)
    {
      carriage.localRotation = carriageRotation;
    }


    var cannonRotation =
      Quaternion.Euler (Vector3.Scale (Quaternion.LookRotation (position - cannon.position).eulerAngles, Vector3.right));
    cannon.localRotation = Quaternion.RotateTowards (cannon.localRotation, cannonRotation,
      cannonAimRotateRate * Time.deltaTime);
    isCannonAimed = Mathf.Abs (cannon.localRotation.eulerAngles.x - cannonRotation.eulerAngles.x) <= aimAngleEpsilon;
    if (isCannonAimed)
    {
      cannon.localRotation = cannonRotation;
    }

    isCarriageRestored = false;
    isCannonRestored = false;

    stopwatch.Stop ();
  }

  private void RestoreGunPosition ()
  {
    if (!isCarriageRestored)
    {
      carriage.localRotation = Quaternion.RotateTowards (carriage.localRotation, defaultCarriageRotation,
        carriageBackRotateRate * Time.deltaTime);
      if (carriage.rotation == defaultCarriageRotation)
      {
        isCarriageRestored = true;
      }
    }
    if (!isCannonRestored)
    {
      cannon.localRotation = Quaternion.RotateTowards (cannon.localRotation, defaultCannonRotation,
        cannonBackRotateRate * Time.deltaTime);
      if (cannon.rotation == defaultCannonRotation)
      {
        isCannonRestored = true;
      }
    }
  }
}
