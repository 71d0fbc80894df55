/*
 * Base for every game event. Equals accepts any GameEvent and passes the comparison to the
 * subclass's EqualsTo. The hash code is built from the ToString text, which subclasses extend with
 * their own fields.
 */
using UnityEngine;

[System.Serializable]
public abstract class GameEvent
{
    public abstract GameEventTypes Type { get; }

    protected abstract bool EqualsTo(GameEvent aGameEvent);

    protected GameEvent()
    {
    }

    public override bool Equals(object obj)
    {
        GameEvent anEvent = obj as GameEvent;
        return anEvent != null && EqualsTo(anEvent);
    }

    public override int GetHashCode()
    {
        return ToString().GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("[GameEvent: Type={0}]", Type);
    }
}
