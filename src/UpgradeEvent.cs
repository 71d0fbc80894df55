/*
 * Upgrade event that tells a skill upgrade from a tower upgrade, with skill upgrade as the
 * default. It equals another UpgradeEvent with the same action. Its text reads, for example,
 * "[GameEvent: Type=Upgrade] Action=TowerUpgrade".
 */
using UnityEngine;

[System.Serializable]
public class UpgradeEvent : GameEvent
{
    public ActionTypes actionType;

    public UpgradeEvent()
    {
        actionType = ActionTypes.SkillUpgrade;
    }

    public UpgradeEvent(ActionTypes anActionType)
    {
        actionType = anActionType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.Upgrade;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" Action={0}", actionType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        UpgradeEvent anEvent = aGameEvent as UpgradeEvent;
        return anEvent != null && actionType == anEvent.actionType;
    }

    public enum ActionTypes
    {
        SkillUpgrade,
        TowerUpgrade
    }
}
