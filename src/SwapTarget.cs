/*
 * Marks a swap target with one of two highlighter children, a normal one and a locked one. Each
 * child is spun and pulsed by endless tweens that ignore the time scale. initialize chooses which
 * child is shown. Radius scales both children together to a flat disc, and Reset restores unit
 * scale before the marker is reused.
 */
using UnityEngine;

using Holoville.HOTween;

public class SwapTarget : GameHelper
{
    public Transform swapHighlighter;
    public Transform swapHighlighterLocked;

    public EaseType easeRotateType;
    public EaseType easeScaleType;

    public float tweenRotateDuration = 0.5f;
    public float tweenScaleDuration = 0.5f;

    /// <summary>
    /// tweenRotation is added relatively on every Incremental pass, so the child keeps turning;
    /// tweenScale is an absolute target that the scale swings to and back from in Yoyo loops.
    /// </summary>
    public Vector3 tweenRotation = Vector3.zero;
    public Vector3 tweenScale = Vector3.one;

    float radius = 1.0f;

    public override GameHelperTypes Type
    {
        get
        {
            return GameHelperTypes.SwapTarget;
        }
    }

    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            Vector3 size = new Vector3(value * 2.0f, 0.0f, value * 2.0f);
            swapHighlighter.localScale = size;
            swapHighlighterLocked.localScale = size;
        }
    }

    public void initialize(bool anIsLocked)
    {
        if (anIsLocked)
        {
            // Locked case: the locked child is always shown, and two new endless tweens are
            // started on it at each call.
            swapHighlighter.gameObject.SetActive(false);
            swapHighlighterLocked.gameObject.SetActive(true);
            HOTween.To(swapHighlighterLocked, tweenRotateDuration, new TweenParms().Prop("localRotation", tweenRotation, true).
                Loops(-1, LoopType.Incremental).Ease(easeRotateType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(swapHighlighterLocked, tweenScaleDuration, new TweenParms().Prop("localScale", tweenScale, false).
                Loops(-1, LoopType.Yoyo).Ease(easeScaleType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
        else if (swapHighlighterLocked.gameObject.activeSelf || !swapHighlighter.gameObject.activeSelf)
        {
            // Unlocked case: the switch and its tweens run only when the locked child is showing
            // or the normal child is hidden, so a repeat call while already unlocked starts no
            // further tweens.
            swapHighlighter.gameObject.SetActive(true);
            swapHighlighterLocked.gameObject.SetActive(false);
            HOTween.To(swapHighlighter, tweenRotateDuration, new TweenParms().Prop("localRotation", tweenRotation, true).
                Loops(-1, LoopType.Incremental).Ease(easeRotateType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(swapHighlighter, tweenScaleDuration, new TweenParms().Prop("localScale", tweenScale, false).
                Loops(-1, LoopType.Yoyo).Ease(easeScaleType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Reset puts the marker back at its parent's origin.
        transform.localPosition = Vector3.zero;
        swapHighlighter.localScale = Vector3.one;
        swapHighlighterLocked.localScale = Vector3.one;
    }
}
