/*
 * Describes an event on a GUI element by an object type and an event type. Two such events are
 * equal only when both fields match. The text form appends both values to the base text, and that
 * text is also where the hash code comes from.
 */
using UnityEngine;

[System.Serializable]
public class GUIElementEvent : GameEvent
{
    public EventListener.Types objectType = EventListener.Types.BuildButton;
    public EventListener.Events eventType;

    public GUIElementEvent()
    {
        // The parameterless constructor overwrites the field initializer, so a default-constructed
        // event ends up as Common with OnClick rather than BuildButton.
        objectType = EventListener.Types.Common;
        eventType = EventListener.Events.OnClick;
    }

    public GUIElementEvent(EventListener.Types anObjectType, EventListener.Events anEventType)
    {
        objectType = anObjectType;
        eventType = anEventType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.GUIElement;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" ObjectType={0} eventType={1}", objectType, eventType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        GUIElementEvent anEvent = aGameEvent as GUIElementEvent;
        return anEvent != null && objectType == anEvent.objectType && eventType == anEvent.eventType;
    }
}
