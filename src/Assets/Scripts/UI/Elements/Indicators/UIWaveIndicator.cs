/*
 * Shows one on-screen marker for an upcoming wave, made of a mob icon, a count label and an arrow,
 * and fades it in and out through the alpha of a parent widget. WaveIndicatorInfo carries the
 * spawn position, mob type and count. Initialize copies the type name into the sprite and the
 * count into the label, and keeps the info so the marker can be placed again later. Show and Hide
 * each stop the tracked fade coroutine before starting a new one, so a new call replaces the fade
 * in progress. Fades use unscaled real time, and a fade-in given a display time starts its own
 * fade-out.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Elements.Indicators {
    public struct WaveIndicatorInfo
    {
        /// <summary>
        /// World position that UIWaveIndicatorManager projects through the game camera to place the
        /// indicator.
        /// </summary>
        public readonly Vector3 spawn;
        public readonly MobTypes type;
        public readonly int count;

        /// <summary>
        /// Data structure containing the information used to build a wave indicator.
        /// </summary>
        /// <param name="spawn">World position of the spawn/ or indicator.</param>
        /// <param name="type">Mob type.</param>
        /// <param name="count">Number of this particular mob type suppose to appear.</param>
        public WaveIndicatorInfo(Vector3 spawn, MobTypes type, int count)
        {
            this.spawn = spawn;
            this.type = type;
            this.count = count;
        }
    }

    public class UIWaveIndicator : CachedMonoBehaviour
    {
        [SerializeField]
        private UIWidget _parentWidget;
        [SerializeField]
        private UISprite _arrowSprite;
        [SerializeField]
        private UISprite _mobSprite;
        [SerializeField]
        private UILabel _countLabel;

        /// <summary>
        /// Tracks the fade now running, including a fade-out that FadeIn starts after its display
        /// time, so Show and Hide can stop it.
        /// </summary>
        Coroutine _fadeRoutine;

        /// <summary>
        /// UIWaveIndicatorManager reads Info.spawn each time it positions the indicator.
        /// </summary>
        public WaveIndicatorInfo Info { get; private set; }

        private void OnDestroy()
        {
            StopAllCoroutines();
            Destroy(this);
        }

        public void Initialize(WaveIndicatorInfo info)
        {
            Info = info;
            if(_mobSprite != null)
            {
                // The enum value's name is used as the sprite name.
                _mobSprite.spriteName = info.type.ToString();
            }
            if(_countLabel != null)
            {
                _countLabel.text = info.count.ToString();
            }
        }

        public void UpdatePosition (Vector3 screenVector)
        {
            transform.localPosition = screenVector;
        }

        /// <summary>
        /// Scale is the inverse of the factor: 2 gives half size, and the default 1 restores full
        /// size.
        /// </summary>
        public void Shrink (float shrinkFactor = 1.0f)
        {
            transform.localScale = Vector3.one * (1.0f / shrinkFactor);
        }

        public void Show(float fadeTime = 0, float displayTime = 0)
        {        
            if (_fadeRoutine != null)
                StopCoroutine(_fadeRoutine);

            // Unity will not start a coroutine on an inactive GameObject, so on an inactive
            // indicator this call leaves the alpha unchanged.
            if(gameObject.activeSelf)
                _fadeRoutine = StartCoroutine(FadeIn(fadeTime, displayTime));
        }
        
        public void Hide(float fadeTime = 0)
        {
            if (_fadeRoutine != null)
                StopCoroutine(_fadeRoutine);

            if (gameObject.activeSelf)
                _fadeRoutine = StartCoroutine(FadeOut(fadeTime));
        }

        System.Collections.IEnumerator FadeIn(float fadeTime = 0, float displayTime = 0)
        {
            float startTime = Time.realtimeSinceStartup;

            if (_parentWidget == null)
                yield break;


            if (fadeTime > 0)
            {
                // The loop runs only while alpha is below one, so an indicator that is already
                // fully visible skips the fade and goes straight to the display wait. With
                // fadeTime 1, the first frame gives progress 0.01 and alpha 0.01, and after 0.49
                // seconds alpha is 0.5.
                while (_parentWidget.alpha < 1)
                {
                    // Get Time offset
                    float progress = Time.realtimeSinceStartup - startTime + 0.01F;

                    // update alpha 
                    _parentWidget.alpha = Mathf.Clamp01(progress / fadeTime); ;

                    // Alpha is stepped at most once per rendered frame.
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                _parentWidget.alpha = 1.0f;
            }

            // A display time of zero leaves the indicator visible until Hide is called.
            if(displayTime > 0)
            {
                yield return new WaitForSeconds(displayTime);

                // The chained fade-out becomes the tracked routine, so a later Show or Hide can
                // cancel it.
                if (gameObject.activeSelf)
                    _fadeRoutine = StartCoroutine(FadeOut(fadeTime));
            }

        }

        System.Collections.IEnumerator FadeOut(float fadeTime = 0)
        {
            float startTime = Time.realtimeSinceStartup;

            if (_parentWidget == null)
                yield break;

            if (fadeTime > 0)
            {
                // An indicator already at zero alpha skips the fade.
                while (_parentWidget.alpha > 0)
                {
                    // Get Time offset
                    float progress = Time.realtimeSinceStartup - startTime + 0.01F;

                    // update alpha 
                    _parentWidget.alpha = 1 - Mathf.Clamp01(progress / fadeTime); ;

                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // With no fade time this runs before the coroutine's first yield, so the indicator
                // disappears within the Hide call itself.
                _parentWidget.alpha = 0;
            }
            

            yield return null;
        }
    }
}
