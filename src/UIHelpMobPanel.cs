/*
 * Shows the mobs of one region a page at a time and, for a clicked mob, its attributes. The region
 * and the page are the only state; every handler changes them and then calls Refresh, which clamps
 * the page, refills the grid, sets the page arrows and empties the attribute box. Awake wires the
 * buttons and the grid's onSelect, and a mob reaches OnSelectMob only when its button forwards the
 * click, which it does for known mobs.
 */
using UnityEngine;

/// <summary>
/// The mob help: the mobs of a region, page by page, and the attributes of the chosen one.
/// </summary>
public class UIHelpMobPanel : UISwitchablePanel
{
	public UIButton buttonForest;
	public UIButton buttonSwamp;
	public UIButton buttonIcyMountains;
	public UIButton buttonVolcanicArea;
	public UIButton buttonLeftPage;
	public UIButton buttonRightPage;
	public UIHelpMobGrid mobGrid;
	public UIAttributeBox attributeBox;

	private RegionTypes region = RegionTypes.Forest;
	private int page;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIHelpMobPanel; }
	}

	/// <summary>
	/// The switch button leads from the mob help to the tower help.
	/// </summary>
	protected override UIPanelType SwitchPanelType
	{
		get { return UIPanelType.UIHelpTowerPanel; }
	}

	public override void Refresh()
	{
		MobTypes[] mobTypes = MobManager.GetMobTypes(region);
		// Ceiling division: 10 mobs on a page of 4 give (10 + 3) / 4 = 3 pages. An empty region
		// still counts as one page, so the clamp below keeps page at 0.
		int pageCount = mobTypes.Length > 0 ? (mobTypes.Length + mobGrid.PageSize - 1) / mobGrid.PageSize : 1;
		// Pulls the page back into range; page 3 with 3 pages becomes 2.
		page = Mathf.Clamp(page, 0, pageCount - 1);
		mobGrid.Fill(mobTypes, page);
		// An arrow shows only where a page lies beyond it in that direction.
		buttonLeftPage.gameObject.SetActive(page > 0);
		buttonRightPage.gameObject.SetActive(page < pageCount - 1);
		// The previously chosen mob may no longer be in the grid, so its attributes are cleared.
		attributeBox.ClearContent();
		attributeBox.Title = string.Empty;
	}

	protected override void Awake()
	{
		base.Awake();
		buttonBack.SetOnClick(OnBack, EventListener.Types.HelpMobBackButton);
		buttonSwitch.SetOnClick(OnSwitch, EventListener.Types.HelpMobSwitchButton);
		buttonForest.SetOnClick(OnForest, EventListener.Types.HelpMobForestButton);
		buttonSwamp.SetOnClick(OnSwamp, EventListener.Types.HelpMobSwampButton);
		buttonIcyMountains.SetOnClick(OnIcyMountains, EventListener.Types.HelpMobIcyMountainsButton);
		buttonVolcanicArea.SetOnClick(OnVolcanicArea, EventListener.Types.HelpMobVolcanicAreaButton);
		buttonLeftPage.SetOnClick(OnLeftPage, EventListener.Types.HelpMobLeftPageButton);
		buttonRightPage.SetOnClick(OnRightPage, EventListener.Types.HelpMobRightPageButton);
		mobGrid.onSelect += OnSelectMob;
	}

	private void ShowRegion(RegionTypes aRegion)
	{
		region = aRegion;
		// A new region always opens on its first page.
		page = 0;
		Refresh();
	}

	private void OnForest()
	{
		ShowRegion(RegionTypes.Forest);
	}

	private void OnSwamp()
	{
		ShowRegion(RegionTypes.Swamp);
	}

	private void OnIcyMountains()
	{
		ShowRegion(RegionTypes.IcyMountains);
	}

	private void OnVolcanicArea()
	{
		ShowRegion(RegionTypes.VolcanicArea);
	}

	private void OnLeftPage()
	{
		page--;
		Refresh();
	}

	private void OnRightPage()
	{
		page++;
		Refresh();
	}

	private void OnSelectMob(UIHelpMobButton aButton)
	{
		MobAttributes attributes = MobManager.GetMobAttributes(aButton.MobType);
		attributeBox.ClearContent();
		// The title is set before the null check, so a mob without attributes still shows its
		// name.
		attributeBox.Title = LanguageManager.GetText("MobTypes", aButton.MobType.ToString());
		if (attributes == null)
		{
			return;
		}
		attributeBox.AddAttribute(LanguageManager.GetText("MobAttributes", "LifePoints"), attributes.lifePoints.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("MobAttributes", "MovingSpeed"), attributes.movingSpeed.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("MobAttributes", "ArmorType"), LanguageManager.GetText("ArmorTypes", attributes.armorType.ToString()));
		attributeBox.AddAttribute(LanguageManager.GetText("MobAttributes", "ArmorValue"), attributes.armorValue.ToString());
		attributeBox.AddAttribute(LanguageManager.GetText("MobAttributes", "Loot"), attributes.loot.ToString());
		// Abilities become name-only rows with an empty value.
		foreach (MobAbilityTypes ability in attributes.GetAbilityTypes())
		{
			attributeBox.AddAttribute(LanguageManager.GetText("MobAbilities", ability.ToString()), string.Empty);
		}
	}
}
