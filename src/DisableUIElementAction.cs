/*
 * Enables or disables one UI element found by UIManager from the type fields. A UIButton on the
 * element takes priority and is switched through isEnabled. Without a button, a Collider is
 * switched instead. disable true turns the element off.
 */
using UnityEngine;

[System.Serializable]
public class DisableUIElementAction : GameAction
{
    public UIElementTypes elementType;
    public TowerTypes towerType = TowerTypes.none;
    public SkillTypes skillType = SkillTypes.FlameStrike;
    public TowerUpgradeTypes towerUpgradeType = TowerUpgradeTypes.None;
    public MobTypes mobType = MobTypes.FurDoggy;
    public RegionTypes regionType = RegionTypes.IcyMountains;
    public int upgradePackLevel = 1;

    public bool disable = true;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.DisableUIElement;
        }
    }

    protected override void Action()
    {
        // Every type field is passed to the lookup whatever elementType is, so they keep their
        // defaults when not set.
        GameObject element = UIManager.GetUIElement(elementType, towerType, skillType, towerUpgradeType, upgradePackLevel, mobType, regionType);

        if (element != null)
        {
            UIButton button = element.GetComponent<UIButton>();
            if (button != null)
            {
                button.isEnabled = !disable;
            }
            else if (element.GetComponent<Collider>() != null)
            {
                element.GetComponent<Collider>().enabled = !disable;
            }
        }
    }
}
