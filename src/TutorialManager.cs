/*
 * Shows the tutorial named by tutorialIdentifier once the level has started and a delay has
 * passed, and marks it as seen in PlayerPrefs when the level is completed. The SaveTutorials
 * preference, on by default, controls both the seen check and the marking.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour 
{
    public LevelController levelController;
    public string tutorialIdentifier;

    public float delay = 0.25f;
    public bool showAutomatically = true;

    private UITutorialPanel _cachedTutorialPanel;
    internal UITutorialPanel cachedTutorialPanel
    {
        get
        {
            if (_cachedTutorialPanel == null)
                _cachedTutorialPanel = UIManager.GetPanel<UITutorialPanel>();
            return _cachedTutorialPanel;
        }
    }

    private bool saveTutorials;

	private void Awake() 
    {
        // The preference is stored as an int; any value other than 0 means true, and a missing key
        // counts as 1.
        saveTutorials = Convert.ToBoolean(PlayerPrefs.GetInt("SaveTutorials", 1));
        GameManager.LevelCompleted += GameManager_LevelCompleted;
	}

    private void Start()
    {
        if(showAutomatically)
        {
            startTutorial();
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing from the static event keeps a destroyed manager from being called on later
        // level completions.
        GameManager.LevelCompleted -= GameManager_LevelCompleted;
        this.StopAllCoroutines();
    }
    
    public void startTutorial()
    {
        this.StartCoroutine(showTutorialAfterDelay());
    }

    private IEnumerator showTutorialAfterDelay()
    {
        if(cachedTutorialPanel != null
           && !tutorialAlreadyShown(this.tutorialIdentifier))
        {
            cachedTutorialPanel.initializeTutorialAnimation(this.tutorialIdentifier, false);

            // Initialization happens before the delay, so the frames are loaded by the time the
            // panel is shown. The level's start unpauses the game, so the delay counts from it.
            yield return new WaitUntil(() => GameManager.IsLevelStarted);
            yield return new WaitForSeconds(delay);

            cachedTutorialPanel.showTutorialAnimation(this.tutorialIdentifier);
        }
    }

    /// <summary>
    /// With saving off, the tutorial always counts as unseen. The key is the identifier itself, set
    /// to 1 only by GameManager_LevelCompleted, so a tutorial shown in a level that is not
    /// completed appears again.
    /// </summary>
    private bool tutorialAlreadyShown(string aTutorialIdentifier)
    {
        if(saveTutorials)
        {
            return Convert.ToBoolean(PlayerPrefs.GetInt(aTutorialIdentifier, 0));
        }

        return false;
    }

    private void GameManager_LevelCompleted(LevelInfo aLevelInfo)
    {
        if(saveTutorials && !string.IsNullOrEmpty(this.tutorialIdentifier))
            PlayerPrefs.SetInt(tutorialIdentifier, 1);
    }
}
