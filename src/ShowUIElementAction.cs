/*
 * Shows or hides one UI element. The wave button is switched through the HUD panel's
 * IsWaveButtonHidden flag. Every other element type is found by UIManager from the type fields and
 * switched with SetActive. When the panel or the element is missing, nothing changes.
 */
using UnityEngine;

[System.Serializable]
public class ShowUIElementAction : GameAction
{
    public UIElementTypes elementType;
    public TowerTypes towerType = TowerTypes.none;
    public SkillTypes skillType = SkillTypes.FlameStrike;
    public TowerUpgradeTypes towerUpgradeType = TowerUpgradeTypes.None;
    public MobTypes mobType = MobTypes.FurDoggy;
    public RegionTypes regionType = RegionTypes.IcyMountains;
    public int upgradePackLevel = 1;

    public bool show = true;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.ShowUIElement;
        }
    }

    protected override void Action()
    {
        switch (elementType)
        {
            case UIElementTypes.WaveButton:
                {
                    UIHudPanel panel = UIManager.GetPanel<UIHudPanel>();

                    if (panel == null)
                    {
                        return;
                    }

                    // The flag is the opposite of show, so show true makes the wave button
                    // visible.
                    panel.IsWaveButtonHidden = !show;
                    return;
                }

            default:
                {
                    // The same lookup that DisableUIElementAction uses. All type fields are passed
                    // whatever elementType is.
                    GameObject element = UIManager.GetUIElement(elementType, towerType, skillType, towerUpgradeType, upgradePackLevel, mobType, regionType);

                    if (element == null)
                    {
                        return;
                    }

                    // SetActive turns the whole GameObject on or off, including its children and
                    // components.
                    element.SetActive(show);
                    return;
                }
        }
    }
}
