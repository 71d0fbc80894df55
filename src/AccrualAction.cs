/*
 * Changes one attribute of the current level when the action runs: Action picks gold or health on
 * the level controller and stores the value Calculate returns. Increase adds value, Reduce
 * subtracts it and Set replaces it. For example, gold 100 with Reduce and value 30 becomes 70. No
 * bounds are applied here. Gems, the default attributeType, has no case in Action, so an action
 * left on Gems changes nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AccrualAction : GameAction
{
    public enum AttributeType
    {
        Gems,
        Gold,
        Life
    }

    public enum ActionType
    {
        Increase,
        Set,
        Reduce
    }

    public AttributeType attributeType = AttributeType.Gems;
    public ActionType actionType = ActionType.Increase;
    public int value = 0;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.Accrual;
        }
    }

    protected override void Action()
    {
        switch (attributeType)
        {
            case AttributeType.Gold:
                // Both branches do nothing while no level controller exists, so the action has no
                // effect outside a level.
                if (GlobalManager.currentLevelController != null)
                {
                    GlobalManager.currentLevelController.gold = Calculate(GlobalManager.currentLevelController.gold);
                }
                break;
            case AttributeType.Life:
                if (GlobalManager.currentLevelController != null)
                {
                    GlobalManager.currentLevelController.Health = Calculate(GlobalManager.currentLevelController.Health);
                }
                break;
        }
    }

    private int Calculate(int anAttributeValue)
    {
        switch (actionType)
        {
            case ActionType.Increase:
                return anAttributeValue + value;
            case ActionType.Reduce:
                return anAttributeValue - value;
            case ActionType.Set:
                return value;
            default:
                // Reached only for an ActionType value outside the three named ones; the attribute
                // keeps its current value.
                return anAttributeValue;
        }
    }
}
