/*
 * Game state event carrying Begin, Win or Lose. It equals only another GameStateEvent with the
 * same state. Its text reads, for example, "[GameEvent: Type=GameState] State=Win", which also
 * feeds the hash code.
 */
using UnityEngine;

[System.Serializable]
public class GameStateEvent : GameEvent
{
    public StateTypes stateType;

    public GameStateEvent()
    {
        stateType = StateTypes.Begin;
    }

    public GameStateEvent(StateTypes aStateType)
    {
        stateType = aStateType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.GameState;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" State={0}", stateType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        GameStateEvent anEvent = aGameEvent as GameStateEvent;
        return anEvent != null && stateType == anEvent.stateType;
    }

    public enum StateTypes
    {
        Begin,
        Win,
        Lose
    }
}
