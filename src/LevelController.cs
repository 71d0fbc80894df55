/*
 * Runs one level scene. It registers itself as the current level controller, sets starting gold
 * from the profile's difficulty and health from the serialized value, starts the music and a
 * WaveController over the current location's waves, and tells GameManager the level has begun.
 * Each physics step advances the waves and the timer and asks the WinController for an outcome. A
 * negative outcome ends in defeat unless GodMode is on, and a positive one scores one to three
 * stars. Game events go out at once, and GameManager's win or lose screen follows after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LevelController : MonoBehaviour {
    public delegate void HealthChangeAction(int magnitude);
    public delegate void LoseAction();
    
    public static event HealthChangeAction OnHealthChange;
    public static event LoseAction OnLose;

    public List<Track> tempTrackList = new List<Track>();
    public LinkedList<Mob> mobList = new LinkedList<Mob>();
    public LinkedList<BaseTower> towerList = new LinkedList<BaseTower>();

    public WaveController waveController;
    public WinController winController;

    public bool isFinished;
    public bool isStarted;
    public bool GodMode;
    public float gameTimer;
    public int waveBonus;
    public AudioClip musicClip;

    /// <summary>
    /// Start overwrites this with goldEasy, goldNormal or goldHard; goldHard covers every
    /// difficulty other than Easy and Normal.
    /// </summary>
    public ObscuredInt gold = 200;
    public bool wavesPausedOnStart = true;

    public int goldEasy = 200;
    public int goldNormal = 200;
    public int goldHard = 200;
    

    [SerializeField]
    private int health = 10;

    public float refundPercent = 0.6f;
    /// <summary>
    /// Copied into ConstantManager.LocalNextWaveDelay in Awake.
    /// </summary>
    public float nextWaveDelay = -0.01f;

    public int initialHealth;

    /// <summary>
    /// Starts true and is cleared at the end of Start, so the first FixedUpdate positions the wave
    /// indicators once, even while the waves are paused.
    /// </summary>
    private bool waveIndicatorsPositioned = true;

    private ObscuredInt currentHealth;

    /// <summary>
    /// A positive value raises OnHealthChange with the difference, e.g. going from 10 to 7 gives
    /// -3. Zero or less clamps to 0 without that event and, in play mode, raises OnLose on every
    /// such assignment.
    /// </summary>
    public int Health {
        set {
            if (value <= 0) {
                currentHealth = 0;
            }
            else {
                if (OnHealthChange != null) {
                    OnHealthChange(value - currentHealth);
                }
                currentHealth = value;
            }
            if (Application.isPlaying && value <= 0 && OnLose != null) {
                OnLose();
            }
        }

        get { return currentHealth; }
    }

    void Awake() {
        // Registered in Awake so it is set before any Start runs; OnDestroy clears the reference.
        GlobalManager.currentLevelController = this;
        ConstantManager.LocalNextWaveDelay = nextWaveDelay;
        GameManager.UpdateProfile();
    }

    void OnDestroy() {
        GlobalManager.currentLevelController = null;
    }

    // Use this for initialization
    void Start() {
        // With waves paused on start, FixedUpdate only places the wave indicators until isStarted
        // becomes true.
        isStarted = !wavesPausedOnStart;
        winController = GlobalManager.currentLocation.winController;
        waveController = new WaveController(GlobalManager.currentLocation.waveList, wavesPausedOnStart);
        initialHealth = health;
        currentHealth = health;

        // Requires a current profile.
        switch (ProfileManager.CurrentProfile.Difficulty) {
            case DifficultyTypes.Easy:
                gold = goldEasy;
                break;
            case DifficultyTypes.Normal:
                gold = goldNormal;
                break;
            default:
                gold = goldHard;
                break;
        }

        AudioController.StopMusic();
        if (musicClip != null) {
            AudioController.PlayMusic(musicClip);
        }

        // GameManager ignores this call when the level was entered through its loading sequence.
        GameManager.StartLevel();

        if (winController != null && winController.survival) {
            UIHudPanel hud = UIManager.GetPanel<UIHudPanel>();
            if (hud != null) {
                hud.ShowTimer();
            }
        }
        this.waveIndicatorsPositioned = false;
    }
    
    void FixedUpdate() {
        if (!waveIndicatorsPositioned && waveController != null) {
            waveIndicatorsPositioned = true;
            waveController.UpdateWaveIndicators();
        }

        // Indicator placement comes before this guard, so it also runs while the level is paused
        // or finished.
        if (isFinished || !isStarted) {
            return;
        }

        waveController.Update();
        gameTimer += Time.deltaTime;

        int outcome = winController.Check();
        // isFinished is set before the delayed coroutines start, so each outcome is acted on only
        // once.
        if (outcome < 0 && !GodMode) {
            isFinished = true;
            StartCoroutine(DelayLosePanel());
        } else if (outcome > 0) {
            isFinished = true;
            int xp = 0;
			RegionTypes locationRegion = RegionTypes.Forest;
            int currentLevel = RegionManager.GetLevelNumber(Application.loadedLevelName, ref locationRegion);

            // if you want to define how many stars in the mission with the guarding of the resources, do here.
            if (winController.resources) {
                // All fields guarded gives 3 stars, and at least half of them, rounded down, gives
                // 2; for example, 5 fields need 2 guarded. Anything less gives 1. Without a field
                // list, xp stays 0.
                List<ResourceField> resourceFields = GlobalManager.currentLocation.resourceFieldList;
                if (resourceFields != null) {
                    int guarded = 0;
                    for (int i = 0; i < resourceFields.Count; i++) {
                        if (resourceFields[i].State) guarded++;
                    }
                    if (guarded == resourceFields.Count) xp = 3;
                    else if (guarded >= (int)(resourceFields.Count*0.5f)) xp = 2;
                    else xp = 1;
                }

            } // if the default if you kill all the mob, then depending on the number lifepoints stars.
            else if (Health == initialHealth) xp = 3;
            else if (Health >= (int)(initialHealth*0.5f)) xp = 2;
            else xp = 1;

            // In health mode the same tiers apply against initialHealth; with 10 starting health,
            // 10 gives 3, 5 to 9 gives 2 and below 5 gives 1. Difficulty then limits the result:
            // Easy is always 1 and Normal is at most 2.
            switch (ProfileManager.CurrentProfile.Difficulty) {
                case DifficultyTypes.Easy:
                    xp = 1;
                    break;
                case DifficultyTypes.Normal:
                    if (xp > 2) xp = 2;
                    break;
            }

            StartCoroutine(DelayWinPanel(Health, xp));
        }
    }

    /// <summary>
    /// Events go out immediately. WaitForSeconds counts scaled time, so the wait stretches with
    /// GameManager's acceleration and stops while the game is paused.
    /// </summary>
    IEnumerator DelayWinPanel(int aHealth, int aXp, float aDelay = 1) {
        GameEventManager.Notify(new PlayerEvent(PlayerEvent.ActionTypes.Win));
        GameEventManager.Notify(new GameStateEvent(GameStateEvent.StateTypes.Win));
        yield return new WaitForSeconds(aDelay);
        GameManager.WinGame(aHealth, aXp);
    }

    /// <summary>
    /// Same pattern for defeat, with a fixed one-second delay before the lose screen.
    /// </summary>
    IEnumerator DelayLosePanel() {
        GameEventManager.Notify(new PlayerEvent(PlayerEvent.ActionTypes.Death));
        GameEventManager.Notify(new GameStateEvent(GameStateEvent.StateTypes.Lose));
        yield return new WaitForSeconds(1);
        GameManager.LoseGame();
    }
}
