/*
 * Base class for actions that game events trigger. Init resets the run mode and the remaining
 * count. Do(event) runs Action only when the action is not blocked for that event type and lists
 * the event, and when the last loaded level passes the level and region filter. After running it
 * lowers the count and blocks itself for that event type once the count is used up. Do() runs
 * Action directly with no checks; MultiAction uses it this way. Subclasses supply Type and Action.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public abstract class GameAction
{
    protected enum DoMode
    {
        ByEvent,
        Direct
    }

    /// <summary>
    /// Key used for blocking in GameEventManager and for lookups by BlockAction and MultiAction.
    /// </summary>
    public string uniqueKey = string.Empty;
    public bool ignoreLevels = true;
    /// <summary>
    /// performLevels and performRegions are parallel lists, so entry i pairs a level with a region.
    /// </summary>
    public List<int> performLevels = new List<int>();
    public List<RegionTypes> performRegions = new List<RegionTypes>(); 
    public bool performAlways = true;
    public int performTimes = 1;
    public List<GameEvent> eventsList = new List<GameEvent>();

    protected GameAction.DoMode doMode;
    /// <summary>
    /// Set only by Init. Before Init it is 0, so with performAlways false Do never runs Action and
    /// blocks the action.
    /// </summary>
    protected int performLeft;

    public abstract GameActionTypes Type { get; }

    public override string ToString()
    {
        return string.Format("[GameAction: Type={0} Name={1} DoMode={2}]", Type, uniqueKey, doMode);
    }

    public virtual void Init()
    {
        doMode = DoMode.ByEvent;
        performLeft = performTimes;
    }

    public void Do(GameEvent aGameEvent)
    {
        doMode = DoMode.ByEvent;

        if (CanBePerformed(aGameEvent))
        {
            if (performAlways)
            {
                Action();
            }
            else if (performLeft > 0)
            {
                Action();
                performLeft--;
            }

            // Checked even when performAlways is true. With performTimes 1 the count stays 1 and
            // nothing is blocked. With performTimes 0 it runs once and is then blocked. With
            // performAlways false and performTimes 2, the second event leaves 0 and blocks the
            // action.
            if (performLeft <= 0)
            {
                // The block is keyed by event type and uniqueKey, the same pair
                // CanBePerformedOnEvent checks, so it applies only to this event type.
                GameEventManager.BlockAction(aGameEvent.Type, uniqueKey);
            }
        }
    }

    /// <summary>
    /// Skips the event, level and count checks and leaves performLeft unchanged.
    /// </summary>
    public void Do()
    {
        doMode = DoMode.Direct;
        Action();
    }

    protected abstract void Action();

    [OnDeserializedAttribute]
    protected virtual void OnDeserializedObject(StreamingContext context)
    {
        // A null region list is rebuilt with the first region for every level, so both lists have
        // the same length for CanBePerformedInLevel.
        if (performRegions == null)
        {
            RegionTypes regionType = RegionManager.GetFirstRegionType();
            performRegions = new List<RegionTypes>();
            for (int i = 0; i < performLevels.Count; ++i)
            {
                performRegions.Add(regionType);
            }
        }
    }

    private bool CanBePerformed(GameEvent aGameEvent)
    {
        if (!CanBePerformedOnEvent(aGameEvent))
        {
            return false;
        }

		LevelInfo levelInfo = GameManager.LastLoadedLevelInfo;

        if (levelInfo != null)
        {
            return CanBePerformedInLevel (levelInfo.Level, levelInfo.Region);
        }
        else
        {
            // With no level loaded, no event can trigger the action.
            return false;
        }
    }

    public bool CanBePerformedOnEvent(GameEvent aGameEvent)
    {
        return !GameEventManager.IsActionBlocked(aGameEvent.Type, uniqueKey) && eventsList.Contains(aGameEvent);
    }

    /// <summary>
    /// ignoreLevels turns the list into an exclusion list. When it is true, the listed pairs are
    /// refused and all others allowed. When it is false, only the listed pairs are allowed. For
    /// example, with false, levels [3] and regions [IcyMountains] allow only level 3 in
    /// IcyMountains. performLevels must be at least as long as performRegions.
    /// </summary>
    public bool CanBePerformedInLevel(int aLevel, RegionTypes aRegion)
    {
        for (int i = 0; i < performRegions.Count; ++i)
        {
            if (performRegions[i] == aRegion && performLevels[i] == aLevel)
            {
                return !ignoreLevels;
            }
        }

        return ignoreLevels;
    }

    public virtual bool HasEventOfType(GameEventTypes aGameEventType)
    {
        foreach (GameEvent @event in eventsList)
        {
            if (@event.Type == aGameEventType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The base class references no other actions. BlockAction and MultiAction override this to
    /// report whether their key list contains the key.
    /// </summary>
    public virtual bool CanPerformAction(string aUniqueKey)
    {
        return false;
    }
}
