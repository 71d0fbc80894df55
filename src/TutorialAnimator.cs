/*
 * Drives a tutorial panel that shows a numbered series of textures with a localized headline and
 * description. The frames either advance on their own as a timed slideshow or step when showNext
 * is called. initialize loads the frames, showTutorial activates the object and shows the first
 * one, and LateUpdate watches for an index change each frame. A change starts a fade-out; at alpha
 * 0, switchContent swaps in the new frame and starts a fade-in, unless fadeOut has registered a
 * callback, which is then called in its place.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialAnimator : MonoBehaviour
{
    [SerializeField]
    private UIPanel contentPanel;
    [SerializeField]
    private UILabel headlineLabel;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UILabel nextStepLabel;
    [SerializeField]
    private UITexture uiTexture;

    /// <summary>
    /// Null until initialize finds at least one frame; LateUpdate does nothing while it is null.
    /// </summary>
    private Texture[] tutorialTextures;

    [SerializeField]
    private float framesPerSecond = 1.0f;
    [SerializeField]
    private float currentFadeSpeed = 1.0f;
    private bool showAsSlideshow;
    
    private string currentTutorialIdentifier;

    /// <summary>
    /// nextIndex is the frame requested and currentIndex the frame shown; LateUpdate starts a
    /// transition whenever they differ.
    /// </summary>
    private int nextIndex;
    private int currentIndex;
    private float startTime;
    
    private bool isFading;
    protected bool isFadingOut = true;
    private float targetAlpha;

    // Callback
    private tutorialFadeOutFinished callback;
    public delegate void tutorialFadeOutFinished(string aTutorialIdentifier);

    private GameObject _cachedGameObject;
    internal GameObject cachedGameObject
    {
        get
        {
            if (_cachedGameObject == null) _cachedGameObject = this.gameObject;
            return _cachedGameObject;
        }
    }

    private void Awake()
    {
        // Hidden until showTutorial activates it.
        cachedGameObject.SetActive(false);
    }

    public void initialize(string aTutorialIdentifier, bool aShowSlideShow)
    {
        if (!string.IsNullOrEmpty(aTutorialIdentifier))
        {
            List<Texture2D> tutorialTextureList = new List<Texture2D>();

            currentTutorialIdentifier = aTutorialIdentifier;
            showAsSlideshow = aShowSlideShow;


            // Frames load as Tutorials/<id>/<id>NN with a two-digit index from 00 upwards,
            // stopping at the first missing one. For an id Intro that means Intro00, Intro01 and
            // so on, so a gap in the numbering cuts the series short.
            var index = 0;
            Texture2D texture = Resources.Load("Tutorials/" + aTutorialIdentifier + "/" + aTutorialIdentifier + index.ToString("D2")) as Texture2D;
            while (texture != null)
            {
                tutorialTextureList.Add(texture);
                index++;
                texture = Resources.Load("Tutorials/" + aTutorialIdentifier + "/" + aTutorialIdentifier + index.ToString("D2")) as Texture2D;
            }

            // When no frames are found, tutorialTextures keeps whatever it held before.
            if (tutorialTextureList.Count > 0)
            {
                tutorialTextures = tutorialTextureList.ToArray();
            } 

            // Setup Labels
            nextStepLabel.text = LanguageManager.GetText("Tutorials", "Continue");
            // The continue hint appears only for manual stepping, since a slideshow advances by
            // itself.
            nextStepLabel.cachedGameObject.SetActive(!aShowSlideShow);

            cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false and stays hidden when there are no frames. Both indices start at 0, so
    /// LateUpdate sees no change until showNext or the slideshow clock moves nextIndex.
    /// </summary>
    public bool showTutorial()
    {
        if (tutorialTextures != null && tutorialTextures.Length > 0)
        {
            startTime = Time.time;
            currentIndex = 0;
            nextIndex = 0;
            switchContent();

            cachedGameObject.SetActive(true);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only requests the next frame; LateUpdate shows the change. Returns false once the request is
    /// past the last frame.
    /// </summary>
    public bool showNext()
    {
        nextIndex++;

        if (tutorialTextures != null && nextIndex < tutorialTextures.Length)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fades the content to 0 and, on reaching it, calls aCallback with the tutorial identifier
    /// instead of switching content.
    /// </summary>
    public void fadeOut(tutorialFadeOutFinished aCallback)
    {
        isFading = true;
        isFadingOut = true;
        targetAlpha = 0.0f;

        // Register its callback event,
        this.callback = aCallback;
    }

    /// <summary>
    /// Deactivating the object stops LateUpdate, and alpha returns to 1 for the next showing.
    /// </summary>
    public void cleanUp()
    {
        SetAlpha(1.0f);
        tutorialTextures = new Texture[0];
        cachedGameObject.SetActive(false);

        isFading = false;
        isFadingOut = false;
        targetAlpha = 0.0f;
        callback = null;
    }

    private void LateUpdate()
    {
        if (tutorialTextures == null) return;

        // Check if you want to animate the tutorial, if so update the current index
        if (showAsSlideshow)
        {
            // The frame number is elapsed game time times framesPerSecond, truncated: at 1 frame
            // per second, 2.4 seconds after start gives frame 2.
            nextIndex = (int) ((Time.time - startTime) * framesPerSecond);
        }

        // are we done? make sure we're not changing content durin a fade out
        if (nextIndex != currentIndex && callback == null)
        {
            // Past the last frame the series restarts at frame 0 and the slideshow clock is reset.
            if (nextIndex >= tutorialTextures.Length)
            {
                // loop the animation back to start
                startTime = Time.time;
                currentIndex = 0;
            }
            else
            {
                currentIndex = nextIndex;
            }

            // start fadeout
            targetAlpha = 0.0f;
            isFading = true;
            isFadingOut = true;
        }

        // update fading
        UpdateFade();
    }

    private void UpdateFade()
    {
        if (isFading)
        {
            // Check if we already faded out, if so notify listener and show the current content with fadeIn
            if (contentPanel.alpha == 0.0f)
            {
                if (callback != null)
                {
                    callback(currentTutorialIdentifier);
                }
                else
                {
                    switchContent();
                }
            }
            // Check if we're finished
            else if (contentPanel.alpha == targetAlpha)
            {
                isFading = false;

                // Stop updating alpha if we are done fading.
                return;
            }

            // Update alpha
            var alpha = contentPanel.alpha;

            // Alpha moves by RealTime.deltaTime times currentFadeSpeed per frame and is clamped so
            // it never passes targetAlpha; at speed 1 a full fade from 1 to 0 spans about one
            // second.
            SetAlpha((isFadingOut) ? Mathf.Clamp(alpha - RealTime.deltaTime * currentFadeSpeed, targetAlpha, alpha) : Mathf.Clamp(alpha + RealTime.deltaTime * currentFadeSpeed, alpha, targetAlpha));
        }
    }

    private void switchContent()
    {
        // update Content
        headlineLabel.text = LanguageManager.GetText("Tutorials", currentTutorialIdentifier + currentIndex.ToString("D2") + "_Headline");
        // Keys are built from the identifier and the two-digit index, e.g. Intro01_Headline and
        // Intro01_Desc. Alpha is forced to 0 before the fade-in so the new frame does not first
        // appear at full opacity.
        descriptionLabel.text = LanguageManager.GetText("Tutorials", currentTutorialIdentifier + currentIndex.ToString("D2") + "_Desc");
        uiTexture.mainTexture = tutorialTextures[currentIndex];

        // fadeIn
        SetAlpha(0.0f);
        isFadingOut = false;
        targetAlpha = 1.0f;
        isFading = true;
    }

    private void SetAlpha(float anAlpha)
    {
        contentPanel.alpha = Mathf.Clamp01(anAlpha);
    }
}
