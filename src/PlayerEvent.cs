/*
 * Player event carrying Hurt, Death or Win, with Hurt as the default. Equality needs another
 * PlayerEvent with the same action. The text reads, for example, "[GameEvent: Type=Player]
 * Action=Death", and the hash code is built from it.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEvent : GameEvent
{
    public ActionTypes actionType;

    public PlayerEvent()
    {
        actionType = ActionTypes.Hurt;
    }

    public PlayerEvent(ActionTypes anActionType)
    {
        actionType = anActionType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.Player;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" Action={0}", actionType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        PlayerEvent anEvent = aGameEvent as PlayerEvent;
        return anEvent != null && actionType == anEvent.actionType;
    }

    public enum ActionTypes
    {
        Hurt,
        Death,
        Win
    }
}
