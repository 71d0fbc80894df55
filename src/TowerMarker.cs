/*
 * Tower marker whose geometry child keeps turning. On Start an endless Incremental tween adds
 * tweenRotation on each pass, running on unscaled time so it continues when the time scale is zero
 * or reduced.
 */
using UnityEngine;

using Holoville.HOTween;

public class TowerMarker : GameHelper
{
    public Transform geometry;

    public EaseType easeType;

    public float tweenDuration = 0.5f;

    public Vector3 tweenRotation = Vector3.zero;

    public override GameHelperTypes Type
    {
        get
        {
            return GameHelperTypes.TowerMarker;
        }
    }

    void Start()
    {
        HOTween.To(geometry, tweenDuration, new TweenParms().Prop("localRotation", tweenRotation, true).
            Loops(-1, LoopType.Incremental).Ease(easeType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
}
