/*
 * Keeps one game camera alive and drives its image effects. Awake reads the ImageEffectsEnabled
 * preference, fills missing effect references from the same object and subscribes to level and
 * panel events. Losing health starts a short glitch, and losing the level starts a glitch that
 * does not end on its own. Tutorial and score panels turn blur on and off, unless image effects
 * are off. OnDestroy turns the glitch off and removes the subscriptions.
 */
using System.Collections;
using System;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Holds the first camera to wake. Later ones destroy their own GameObject.
    /// </summary>
    public static GameCamera instance = null;
    [SerializeField]
    public Camera gameCamera;

    [SerializeField]
    private Blur blurEffect;

    [SerializeField]
    private FxPro fxProEffect;

    [SerializeField]
    private GlitchEffect glitchEffect;

    /// <summary>
    /// Read once in Awake. With no saved preference the default 1 turns effects on.
    /// </summary>
    private bool imageEffectsEnabled;

    public float shakeDuration = 0.5f;

    public Vector2 shakeOffset = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Records whether enableBlur switched blur on, so repeated show or hide calls do nothing. With
    /// two panels, the first hide turns blur off even if the other panel is still open.
    /// </summary>
    private bool blurEnabled = false;

    [SerializeField]
    private float glitchDuration = 0.5f;

    [SerializeField]
    private float glitchIntensity = 1.0f;

    private int cameraCullingMask;

    private void Awake()
    {
        imageEffectsEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("ImageEffectsEnabled", 1));
        // Runs before the instance check, so even a duplicate that is about to be destroyed starts
        // with the glitch off.
        DisableGlitchEffects();

        if (instance == null)
        {
            instance = this;

            if (gameCamera == null)
            {
                gameCamera = this.GetComponent<Camera>();
            }

            if (blurEffect == null)
            {
                blurEffect = this.GetComponent<Blur>();
            }

            if (glitchEffect == null)
            {
                glitchEffect = this.GetComponent<GlitchEffect>();
            }

            if (fxProEffect == null)
            {
                fxProEffect = this.GetComponent<FxPro>();
            }
            // Only the FxPro effect follows the preference here. Blur and glitch are switched
            // later by events.
            if (fxProEffect != null)
            {
                fxProEffect.enabled = imageEffectsEnabled;
            }

            LevelController.OnHealthChange += LevelController_OnHealthChange;
            LevelController.OnLose += LevelController_OnLose;
            UITutorialPanel.OnShowPanel += enableBlur;
            UITutorialPanel.OnHidePanel += disableBlur;
            UIScorePanel.OnShowPanel += enableBlur;
            UIScorePanel.OnHidePanel += disableBlur;
        }
        else
        {
            // Destroys the whole GameObject. Its OnDestroy removes handlers that were never added,
            // which C# treats as no change.
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        DisableGlitchEffects();

        // Only the current instance clears the reference, so a destroyed duplicate leaves it in
        // place.
        if (instance == this)
        {
            instance = null;
        }

        LevelController.OnHealthChange -= LevelController_OnHealthChange;
        LevelController.OnLose -= LevelController_OnLose;
        UITutorialPanel.OnShowPanel -= enableBlur;
        UITutorialPanel.OnHidePanel -= disableBlur;
        UIScorePanel.OnShowPanel -= enableBlur;
        UIScorePanel.OnHidePanel -= disableBlur;
    }

    public static void Shake(int aTimes = 10)
    {

        if (instance != null)
        {
            Hashtable hash = new Hashtable();
            
            hash.Add("x", instance.shakeOffset.x);
            hash.Add("y", instance.shakeOffset.y);

            hash.Add("time", instance.shakeDuration);
            // With ignoretimescale set, iTween uses real time, so the shake still plays while the
            // game is paused.
            hash.Add("ignoretimescale", true);
            
            iTween.ShakePosition(instance.gameObject, hash);
        }
    }

    private void DisableGlitchEffects()
    {
        if (glitchEffect != null)
        {
            glitchEffect.enabled = false;
        }

        // A stopped Glitch coroutine never reaches its own disable line, so the effect is switched
        // off here before the coroutines are stopped.
        StopAllCoroutines();
    }

    /// <summary>
    /// Ends at once when there is no glitch effect. WaitForSeconds counts scaled time, so a pause
    /// holds the glitch on.
    /// </summary>
    public IEnumerator Glitch(float duration, float intensity)
    {
        if (glitchEffect != null)
        {
            glitchEffect.intensity = intensity;
            glitchEffect.enabled = true;
            yield return new WaitForSeconds(duration);
            glitchEffect.enabled = false;
        }
    }

    private void LevelController_OnLose()
    {
        DisableGlitchEffects();
        // 99999 seconds keeps the glitch on until coroutines are stopped or the camera is
        // destroyed.
        StartCoroutine(Glitch(99999f, 1f));
    }

    private void LevelController_OnHealthChange(int magnitude)
    {
        StopAllCoroutines();
        if (magnitude < 0)
        {
            // Restarting on each loss means repeated hits time the glitch from the latest hit.
            StartCoroutine(Glitch(glitchDuration, glitchIntensity));
        }
    }

    private void enableBlur()
    {
        // Returns when blur is already on or image effects are off, so blurEnabled changes only
        // when blur is actually switched.
        if ((blurEnabled) || (!imageEffectsEnabled))
        {
            return;
        }

        if (blurEffect != null)
        {
            blurEffect.enabled = true;
        }

        blurEnabled = true;
    }

    private void disableBlur()
    {
        // With image effects off, blurEnabled keeps its value, because enableBlur never set it.
        if ((!blurEnabled) || (!imageEffectsEnabled))
        {
            return;
        }

        if (blurEffect != null)
        {
            blurEffect.enabled = false;
        }

        blurEnabled = false;
    }
}
