/*
 * Wave event made of a wave state plus either one wave number or a wildcard for any number. The
 * one-argument constructor makes a wildcard, the two-argument one names a specific wave, and the
 * parameterless one gives BeginSpawning for wave 0. A wildcard's text omits the number.
 */
using UnityEngine;

[System.Serializable]
public class WaveEvent : GameEvent
{
    public WaveEvent.StateTypes stateType;
    public bool anyNumber;
    public int number;

    public WaveEvent()
    {
        stateType = StateTypes.BeginSpawning;
        anyNumber = false;
        number = 0;
    }

    public WaveEvent(StateTypes aStateType)
    {
        stateType = aStateType;
        anyNumber = true;
        number = 0;
    }

    public WaveEvent(StateTypes aStateType, int aNumber)
    {
        stateType = aStateType;
        anyNumber = false;
        number = aNumber;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.Wave;
        }
    }

    public override string ToString()
    {
        return !anyNumber ? string.Format("{0} State={1} Number={2}", new object[] { base.ToString(), stateType, number }) : string.Format("{0} State={1}", base.ToString(), stateType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        WaveEvent anEvent = aGameEvent as WaveEvent;
        // Only this event's own anyNumber counts: a wildcard Defeated matches Defeated for wave 3,
        // but Defeated for wave 3 does not match a wildcard, because the wildcard holds number 0.
        return anEvent != null && stateType == anEvent.stateType && ((!anyNumber && number == anEvent.number) || anyNumber);
    }

    public enum StateTypes
    {
        BeginSpawning,
        Defeated,
        WaveFinishedSpawning
    }
}
