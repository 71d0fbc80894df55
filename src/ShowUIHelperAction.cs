using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

#if UNITY_EDITOR
using UnityEditor;
#endif

#if UNITY_EDITOR
using System;
#endif
#if UNITY_EDITOR
#endif

[System.Serializable]
public class ShowUIHelperAction : GameAction
{
    public int upgradePackLevel = 1;
    public UIHelperTypes helperType;
    public UIElementTypes elementType;
    public TowerTypes towerType;
    public SkillTypes skillType;
    public TowerUpgradeTypes towerUpgradeType;
    public MobTypes mobType;
    public RegionTypes regionType;
    public float pointerAngle;
    public List<GameEvent> closeEventList = new List<GameEvent>();
    public SerializableVector2 pointerOffset = Vector2.zero;
    public GameEvent closeEvent;
    [System.NonSerializedAttribute]
    private Transform highlightParent;

    public ShowUIHelperAction()
    {
    }

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.ShowUIHelper;
        }
    }

    public Transform HighlightParent
    {
        get
        {
            return highlightParent;
        }
    }

    public override bool HasEventOfType(GameEventTypes aGameEventType)
    {
        if (closeEvent != null && closeEvent.Type == aGameEventType)
        {
            return true;
        }
        foreach (GameEvent anEvent in closeEventList)
        {
            if (anEvent.Type == aGameEventType)
            {
                return true;
            }
        }
        return base.HasEventOfType(aGameEventType);
    }

    protected override void Action()
    {
        GameObject aUIElement = UIManager.GetUIElement(elementType, towerType, skillType, towerUpgradeType, upgradePackLevel, mobType, regionType);
        switch (elementType)
        {
            case  UIElementTypes.SpeedUpButton:
            case  UIElementTypes.SlowDownButton:
                highlightParent = aUIElement != null && aUIElement.GetActive() ? aUIElement.transform : null;
                break;
            default:
                highlightParent = aUIElement != null ? aUIElement.transform : null;
                break;
        }
        if (highlightParent != null && aUIElement != null)
        {
            UIBuildingButton aBuildingButton = aUIElement.GetComponent<UIBuildingButton>();
            if (aBuildingButton != null)
            {
                highlightParent = highlightParent.parent;
                pointerAngle = aBuildingButton.Angle;
            }
            UIManager.GetPanel<UITutorialPanel>().GetHelper(helperType).Init(this);
        }
    }

    [OnDeserialized()]
    protected override void OnDeserializedObject(StreamingContext context)
    {
        base.OnDeserializedObject(context);
        if (closeEventList == null)
        {
            closeEventList = new List<GameEvent>();
        }
    }
}
