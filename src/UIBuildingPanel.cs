using UnityEngine;

/// <summary>
/// The ring of buttons around a tapped construction site, tower or sealing: build a tower on a
/// free site, upgrade a tower to one of its branches or sell it, open a sealing. Towers cost the
/// level's gold; a sale refunds the level's refund share of the tower's cost.
/// </summary>
public class UIBuildingPanel : UIBasePanel
{
	#region Unity Editor Fields

	/// <summary>
	/// Holds the buttons and is kept over the tapped object on screen.
	/// </summary>
	public Transform ring;
	public UIBuildingButton[] buttons;
	public float radius = 150f;
	public GameObject background;

	/// <summary>
	/// The ring opens while the object is held and closes when it is released, choosing the button
	/// under the finger.
	/// </summary>
	public bool holdAndReleaseMode;

	#endregion

	private static BaseTower lastBuiltTower;
	private static ConstructionSite lastFreedConstructionSite;

	private InteractiveObject target;
	private int shownCount;

	#region Properties

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIBuildingPanel; }
	}

	public static bool IsHoldAndReleaseMode
	{
		get { return UIManager.HasPanel(UIPanelType.UIBuildingPanel) && UIManager.GetPanel<UIBuildingPanel>().holdAndReleaseMode; }
	}

	public static BaseTower LastBuiltTower
	{
		get { return lastBuiltTower; }
	}

	public static ConstructionSite LastFreedConstructionSite
	{
		get { return lastFreedConstructionSite; }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Opens the ring for the object, or closes it when it is already open for that object.
	/// </summary>
	public static void Show(InteractiveObject anObject)
	{
		UIBuildingPanel panel = UIManager.GetPanel<UIBuildingPanel>();
		if (panel == null || anObject == null)
		{
			return;
		}
		if (panel.IsShown && panel.target == anObject && !panel.holdAndReleaseMode)
		{
			panel.Hide();
			return;
		}
		panel.Open(anObject);
	}

	/// <summary>
	/// Closes the ring; with isChoosing the button under the finger is used first.
	/// </summary>
	public static void Hide(bool isChoosing)
	{
		if (!UIManager.HasPanel(UIPanelType.UIBuildingPanel))
		{
			return;
		}
		UIBuildingPanel panel = UIManager.GetPanel<UIBuildingPanel>();
		UIBuildingButton button = isChoosing && UICamera.hoveredObject != null ? UICamera.hoveredObject.GetComponent<UIBuildingButton>() : null;
		if (button != null && panel.IsShown && button.gameObject.activeSelf)
		{
			panel.OnButtonClick(button);
		}
		else
		{
			panel.Hide();
		}
	}

	public override void Hide()
	{
		base.Hide();
		if (target != null)
		{
			target = null;
			GameEventManager.Notify(new PopupWindowEvent(PopupWindowEvent.WindowTypes.BuildingMenu, false));
		}
	}

	public UIBuildingButton GetShownTowerButton(TowerTypes aTowerType)
	{
		for (int i = 0; i < shownCount && IsShown; i++)
		{
			if (buttons[i].ButtonType == UIBuildingButton.Type.Tower && (aTowerType == TowerTypes.none || buttons[i].TowerType == aTowerType))
			{
				return buttons[i];
			}
		}
		return null;
	}

	public UIBuildingButton GetShownButton(UIBuildingButton.Type aType)
	{
		for (int i = 0; i < shownCount && IsShown; i++)
		{
			if (buttons[i].ButtonType == aType)
			{
				return buttons[i];
			}
		}
		return null;
	}

	#endregion

	#region Unity Methods

	protected override void Awake()
	{
		base.Awake();
		foreach (UIBuildingButton button in buttons)
		{
			button.onClick += OnButtonClick;
		}
		if (background != null)
		{
			EventListener.Get(background).onClick += Hide;
		}
	}

	/// <summary>
	/// The ring follows its object on screen, and closes when the object goes.
	/// </summary>
	protected override void Update()
	{
		if (target == null || !target.gameObject.activeInHierarchy)
		{
			Hide();
			return;
		}
		Camera camera = Camera.main;
		if (ring != null && camera != null)
		{
			Vector3 point = camera.WorldToScreenPoint(target.transform.position);
			float scale = UIManager.Height / Screen.height;
			ring.localPosition = new Vector3((point.x - Screen.width * 0.5f) * scale, (point.y - Screen.height * 0.5f) * scale, 0f);
		}
	}

	#endregion

	#region Private Methods

	private void Open(InteractiveObject anObject)
	{
		shownCount = 0;
		switch (anObject.ConstructionType)
		{
			case ConstructionTypes.ConstructionSite:
				foreach (TowerNode node in TowerTree.DefaultTowerTree.GetUnlockedNodes())
				{
					AddTowerButton(node.type);
				}
				break;
			case ConstructionTypes.Tower:
				BaseTower tower = (BaseTower)anObject;
				foreach (TowerNode node in TowerTree.DefaultTowerTree.GetUnlockedNodes(tower.towerType))
				{
					AddTowerButton(node.type);
				}
				AddButton(UIBuildingButton.Type.Sale, tower.towerType, GetRefund(tower));
				break;
			case ConstructionTypes.Sealing:
				AddButton(UIBuildingButton.Type.Sealing, TowerTypes.none, ((Sealing)anObject).cost);
				break;
		}
		if (shownCount == 0)
		{
			Hide();
			return;
		}

		// Buttons spread evenly round the ring, the first one on top.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i < shownCount)
			{
				buttons[i].Init(buttons[i].ButtonType, buttons[i].TowerType, buttons[i].Cost, 90f + i * 360f / shownCount, radius);
			}
			else
			{
				buttons[i].gameObject.SetActive(false);
			}
		}

		bool wasOpen = target != null;
		target = anObject;
		// Below the tutorial, so its pointers stay over the ring.
		ShowBelow(UIManager.GetPanel(UIPanelType.UITutorialPanel));
		Update();
		if (!wasOpen)
		{
			GameEventManager.Notify(new PopupWindowEvent(PopupWindowEvent.WindowTypes.BuildingMenu, true));
		}
	}

	private void AddTowerButton(TowerTypes aTowerType)
	{
		TowerAttributes attributes = TowerManager.GetTowerAttributes(aTowerType);
		AddButton(UIBuildingButton.Type.Tower, aTowerType, attributes != null ? attributes.goldCost : 0);
	}

	private void AddButton(UIBuildingButton.Type aType, TowerTypes aTowerType, int aCost)
	{
		if (shownCount < buttons.Length)
		{
			buttons[shownCount++].Init(aType, aTowerType, aCost, 0f, radius);
		}
	}

	private int GetRefund(BaseTower aTower)
	{
		LevelController level = GlobalManager.currentLevelController;
		return level != null && aTower.Attributes != null ? (int)(aTower.Attributes.goldCost * level.refundPercent) : 0;
	}

	private void OnButtonClick(UIBuildingButton aButton)
	{
		LevelController level = GlobalManager.currentLevelController;
		if (level == null || target == null)
		{
			return;
		}
		switch (aButton.ButtonType)
		{
			case UIBuildingButton.Type.Tower:
				if (level.gold < aButton.Cost)
				{
					XTDDebug.Log(string.Format("{0} costs {1} gold: only {2}", aButton.TowerType, aButton.Cost, (int)level.gold));
					return;
				}
				Build(level, aButton.TowerType, aButton.Cost);
				break;
			case UIBuildingButton.Type.Sale:
				Sell(level, (BaseTower)target, aButton.Cost);
				break;
			case UIBuildingButton.Type.Sealing:
				// The sealing opens itself, paying its cost from the level's gold.
				target.SendMessage("OnSeal", null, SendMessageOptions.DontRequireReceiver);
				break;
		}
		Hide();
	}

	/// <summary>
	/// Builds on the tapped site, or puts the upgraded tower in place of the tapped tower.
	/// </summary>
	private void Build(LevelController aLevel, TowerTypes aTowerType, int aCost)
	{
		BaseTower tower = PoolManager.Spawn(aTowerType);
		if (tower == null)
		{
			return;
		}
		BaseTower oldTower = target as BaseTower;
		ConstructionSite site = oldTower != null ? oldTower.ConstructionSite : (ConstructionSite)target;
		tower.transform.position = target.transform.position;
		tower.ConstructionSite = site;
		if (oldTower != null)
		{
			PoolManager.Despawn(oldTower);
		}
		else
		{
			site.SetActive(false);
		}
		aLevel.gold -= aCost;
		XTDDebug.Log(string.Format("{0} built at {1} for {2} gold: {3} left", aTowerType, tower.transform.position, aCost, (int)aLevel.gold));
		lastBuiltTower = tower;
		GameEventManager.Notify(new TowerEvent(oldTower != null ? TowerEvent.ActionTypes.Upgrade : TowerEvent.ActionTypes.Build, aTowerType));
	}

	private void Sell(LevelController aLevel, BaseTower aTower, int aRefund)
	{
		ConstructionSite site = aTower.ConstructionSite;
		if (site != null)
		{
			site.SetActive(true);
		}
		lastFreedConstructionSite = site;
		PoolManager.Despawn(aTower);
		aLevel.gold += aRefund;
		XTDDebug.Log(string.Format("{0} sold for {1} gold: {2} in all", aTower.towerType, aRefund, (int)aLevel.gold));
		GameEventManager.Notify(new TowerEvent(TowerEvent.ActionTypes.Sell, aTower.towerType));
	}

	#endregion
}
