using UnityEngine;

/// <summary>
/// The level's HUD: gold, lives and, in survival levels, the time survived; the wave button that
/// starts the waves and calls the next one early, the speed buttons and the pause button.
/// </summary>
public class UIHudPanel : UIFadingPanel
{
	#region Unity Editor Fields

	public UIButton buttonWave;
	public UIButton buttonSpeedUp;
	public UIButton buttonSlowDown;
	public UIButton buttonPause;

	public UILabel labelGold;
	public UILabel labelHealth;
	public UILabel labelTimer;

	#endregion

	private bool isWaveButtonHidden;
	private bool isTimerShown;

	#region Properties

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIHudPanel; }
	}

	/// <summary>
	/// The tutorial hides the wave button until the player is meant to start the waves.
	/// </summary>
	public bool IsWaveButtonHidden
	{
		get { return isWaveButtonHidden; }
		set
		{
			isWaveButtonHidden = value;
			UpdateButtons();
		}
	}

	#endregion

	#region Public Methods

	public void ShowTimer()
	{
		isTimerShown = true;
		UpdateButtons();
	}

	public override void OnEscape()
	{
		OnPause();
	}

	#endregion

	#region Unity Methods

	protected override void Awake()
	{
		base.Awake();
		buttonWave.SetOnClick(OnWave, EventListener.Types.WaveButton);
		buttonSpeedUp.SetOnClick(OnSpeedUp, EventListener.Types.SpeedUpButton);
		buttonSlowDown.SetOnClick(OnSlowDown, EventListener.Types.SlowDownButton);
		buttonPause.SetOnClick(OnPause, EventListener.Types.PauseButton);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		UpdateButtons();
	}

	protected override void Update()
	{
		base.Update();
		LevelController level = GlobalManager.currentLevelController;
		if (level == null)
		{
			return;
		}
		if (labelGold != null)
		{
			labelGold.text = ((int)level.gold).ToString();
		}
		if (labelHealth != null)
		{
			labelHealth.text = level.Health.ToString();
		}
		if (isTimerShown && labelTimer != null)
		{
			int seconds = (int)level.gameTimer;
			labelTimer.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}
	}

	#endregion

	#region Call Backs

	/// <summary>
	/// The first press starts the waves of a level that waits for the player; each press summons
	/// the next wave.
	/// </summary>
	private void OnWave()
	{
		LevelController level = GlobalManager.currentLevelController;
		if (level == null || level.waveController == null)
		{
			return;
		}
		if (!level.isStarted)
		{
			level.isStarted = true;
			level.waveController.paused = false;
		}
		level.waveController.SummonNextWave();
	}

	private void OnSpeedUp()
	{
		GameManager.AccelerateGame(true);
		UpdateButtons();
	}

	private void OnSlowDown()
	{
		GameManager.AccelerateGame(false);
		UpdateButtons();
	}

	private void OnPause()
	{
		GameManager.PauseGame(true);
		UIManager.ShowAboveAll(UIPanelType.UIPausePanel);
	}

	#endregion

	private void UpdateButtons()
	{
		if (buttonWave != null)
		{
			buttonWave.gameObject.SetActive(!isWaveButtonHidden);
		}
		// One of the two speed buttons is shown: the one that changes the current speed.
		if (buttonSpeedUp != null)
		{
			buttonSpeedUp.gameObject.SetActive(!GameManager.IsGameAccelerated);
		}
		if (buttonSlowDown != null)
		{
			buttonSlowDown.gameObject.SetActive(GameManager.IsGameAccelerated);
		}
		if (labelTimer != null)
		{
			labelTimer.gameObject.SetActive(isTimerShown);
		}
	}
}
