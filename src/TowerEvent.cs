/*
 * Tower event pairing an action (build, sell or upgrade) with a tower type; by default it is Build
 * on none. allTowerTypes is left out of the text form.
 */
using UnityEngine;

[System.Serializable]
public class TowerEvent : GameEvent
{
    public ActionTypes actionType;
    public TowerTypes towerType;
    public bool allTowerTypes;

    public TowerEvent()
    {
        actionType = ActionTypes.Build;
        towerType = TowerTypes.none;
    }

    public TowerEvent(ActionTypes anActionType, TowerTypes aTowerType)
    {
        actionType = anActionType;
        towerType = aTowerType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.Tower;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" Tower={0} Action={1}", towerType, actionType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        TowerEvent anEvent = aGameEvent as TowerEvent;
        // If either side has allTowerTypes set, the events are equal whatever their tower and
        // action, so a wildcard Build equals any Sell; otherwise both tower type and action must
        // match.
        return anEvent != null && (allTowerTypes || anEvent.allTowerTypes || towerType == anEvent.towerType && actionType == anEvent.actionType);
    }

    public enum ActionTypes
    {
        Build,
        Sell,
        Upgrade
    }
}
