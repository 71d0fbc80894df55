/*
 * Keeps the table of game actions loaded from the actions property file and sends each notified
 * event first to the actions that list an event of the same type, then to the onNotify
 * subscribers. The static constructor loads the table and builds an index from event type to
 * actions. After AddAction, RegisterActionsByEvents or UpdateActions has to run again before the
 * new action is indexed. Notifications are ignored until Enable(true) is called. Blocks are stored
 * on the current profile per event type and action key, and only when a profile exists.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameEventManager
{
    public delegate void Callback(GameEvent aGameEvent);

    public static event Callback onNotify;

    private const string PROPS_FILE_NAME = "actions";
    /// <summary>
    /// Full path of the serialized actions file under the resources properties folder, ending in
    /// actions.bytes; LoadActions itself passes only the bare file name to the serializer.
    /// </summary>
    public static string FULL_PROPS_PATH
    {
        get
        {
            return string.Format("{0}/{1}.bytes", ResourcesManager.FULL_RESOURCES_PROPERTIES_PATH, PROPS_FILE_NAME);
        }
    }

    /// <summary>
    /// Action table keyed by each action's uniqueKey; loading replaces a null result with an empty
    /// dictionary, so the lookups below can rely on it existing.
    /// </summary>
    public static Dictionary<string, GameAction> gameActionsDictionary = null;
    /// <summary>
    /// Index from event type to the actions that list at least one event of that type; Notify reads
    /// only this index, never the action table.
    /// </summary>
    private static Dictionary<GameEventTypes, List<GameAction>> eventsDictionary = new Dictionary<GameEventTypes, List<GameAction>>();
    /// <summary>
    /// Starts false, so each Notify before Enable(true) returns at once.
    /// </summary>
    private static bool receiveNotifications = false;

    /// <summary>
    /// Runs on first use of the class; loading has to come first because registration walks the
    /// loaded table.
    /// </summary>
    static GameEventManager()
    {
        LoadActions();
        RegisterActionsByEvents();
    }

    public static void Enable(bool isEnabled)
    {
        receiveNotifications = isEnabled;
    }

    public static void LoadActions()
    {
        XTDDebug.LogSystem("Loading Game Actions...");
        // Both a missing result and one of another type come out null from the as cast, and the
        // check below turns that into an empty table.
        gameActionsDictionary = XTDSerializer.DeserializeObjectFromPropertyFileOld(PROPS_FILE_NAME) as Dictionary<string, GameAction>;
        if (gameActionsDictionary == null)
        {
            gameActionsDictionary = new Dictionary<string, GameAction>();
        }
    }

    public static void RegisterActionsByEvents()
    {
        // Clearing first keeps a rebuild from leaving stale entries for removed actions or for
        // events an action no longer lists.
        eventsDictionary.Clear();
        foreach (GameAction anAction in gameActionsDictionary.Values)
        {
            // Every action is initialised again at each rebuild, not only new ones.
            anAction.Init();
            RegisterAction(anAction);
        }
    }

    /// <summary>
    /// Same full rebuild as RegisterActionsByEvents, including a fresh Init of every action.
    /// </summary>
    public static void UpdateActions()
    {
        RegisterActionsByEvents();
    }

    public static void Notify(GameEvent aGameEvent)
    {
        if (!receiveNotifications)
        {
            return;
        }
        try
        {
            // Only the event's Type selects the actions, so a TowerEvent reaches every action that
            // lists any Tower event; any finer matching is left to each action's Do.
            if (eventsDictionary.ContainsKey(aGameEvent.Type))
            {
                foreach (GameAction aGameAction in eventsDictionary[aGameEvent.Type])
                {
                    aGameAction.Do(aGameEvent);
                }
            }
            // Subscribers such as GameHelper markers run after the actions, and only when no
            // action threw first.
            if (onNotify != null)
            {
                onNotify(aGameEvent);
            }
        }
        catch (System.Exception anException)
        {
            // An exception from an action or a subscriber is logged with the event text and
            // swallowed, so the caller never sees it; the remaining actions and subscribers for
            // that event are skipped.
            XTDDebug.LogError("GameEventManager.Notify failed by " + aGameEvent.ToString());
            XTDDebug.LogException(anException);
        }
    }

    /// <summary>
    /// Null or empty keys give false instead of reaching the dictionary.
    /// </summary>
    public static bool HasGameAction(string aKey)
    {
        return !string.IsNullOrEmpty(aKey) && gameActionsDictionary.ContainsKey(aKey);
    }

    public static GameAction GetGameAction(string aKey)
    {
        // Returns null for a null, empty or unknown key.
        return string.IsNullOrEmpty(aKey) || !gameActionsDictionary.ContainsKey(aKey) ? null : gameActionsDictionary[aKey];
    }

    /// <summary>
    /// Collects the keys of actions of the given type in the table's enumeration order; the array
    /// is empty when none match.
    /// </summary>
    public static string[] GetGameActionNames(GameActionTypes aGameActionType)
    {
        List<string> actionNames = new List<string>();
        foreach (GameAction aGameAction in gameActionsDictionary.Values)
        {
            if (aGameAction.Type == aGameActionType)
            {
                actionNames.Add(aGameAction.uniqueKey);
            }
        }
        return actionNames.ToArray();
    }

    public static void AddAction(GameAction aGameAction)
    {
        // Actions without a key are ignored.
        if (aGameAction == null || string.IsNullOrEmpty(aGameAction.uniqueKey))
        {
            return;
        }
        // Removing first takes the old action with this key out of the event index; the new one is
        // stored but stays unindexed until the next rebuild.
        RemoveAction(aGameAction.uniqueKey);
        gameActionsDictionary[aGameAction.uniqueKey] = aGameAction;
    }

    public static void RemoveAction(string aKey)
    {
        if (gameActionsDictionary.ContainsKey(aKey))
        {
            GameAction aGameAction = gameActionsDictionary[aKey];
            // Takes the action out of the list for each event type it lists; an emptied list stays
            // in the index.
            foreach (GameEvent anEvent in aGameAction.eventsList)
            {
                if (eventsDictionary.ContainsKey(anEvent.Type))
                {
                    eventsDictionary[anEvent.Type].Remove(aGameAction);
                }
            }
            gameActionsDictionary.Remove(aKey);
        }
    }

    public static void BlockAction(string aKey)
    {
        // Without a current profile nothing is recorded; otherwise the key is blocked under every
        // event type the action lists.
        if (ProfileManager.CurrentProfile == null || !gameActionsDictionary.ContainsKey(aKey))
        {
            return;
        }
        foreach (GameEvent anEvent in gameActionsDictionary[aKey].eventsList)
        {
            ProfileManager.CurrentProfile.BlockGameAction(anEvent.Type, aKey);
        }
    }

    /// <summary>
    /// Records the block for this one type even when the key is not in the table.
    /// </summary>
    public static void BlockAction(GameEventTypes aGameEventType, string aKey)
    {
        if (ProfileManager.CurrentProfile != null)
        {
            ProfileManager.CurrentProfile.BlockGameAction(aGameEventType, aKey);
        }
    }

    public static void UnblockAction(string aKey)
    {
        if (ProfileManager.CurrentProfile == null || !gameActionsDictionary.ContainsKey(aKey))
        {
            return;
        }
        // The action's Init runs again before its block entries are cleared.
        gameActionsDictionary[aKey].Init();
        foreach (GameEvent anEvent in gameActionsDictionary[aKey].eventsList)
        {
            ProfileManager.CurrentProfile.UnblockGameAction(anEvent.Type, aKey);
        }
    }

    public static void UnblockAction(GameEventTypes aGameEventType, string aKey)
    {
        // Init runs whenever the key is known, even without a current profile.
        if (gameActionsDictionary.ContainsKey(aKey))
        {
            gameActionsDictionary[aKey].Init();
        }
        if (ProfileManager.CurrentProfile != null)
        {
            ProfileManager.CurrentProfile.UnblockGameAction(aGameEventType, aKey);
        }
    }

    /// <summary>
    /// With no current profile nothing counts as blocked.
    /// </summary>
    public static bool IsActionBlocked(GameEventTypes aGameEventType, string aKey)
    {
        if (ProfileManager.CurrentProfile != null)
        {
            return ProfileManager.CurrentProfile.HasBlockedGameAction(aGameEventType, aKey);
        }
        return false;
    }

    public static bool IsActionBlocked(string aKey)
    {
        if (ProfileManager.CurrentProfile == null || !gameActionsDictionary.ContainsKey(aKey))
        {
            return false;
        }
        // Blocked only if every listed event type is blocked for this key; an action with an empty
        // event list counts as blocked, since the loop never returns false.
        foreach (GameEvent anEvent in gameActionsDictionary[aKey].eventsList)
        {
            if (!ProfileManager.CurrentProfile.HasBlockedGameAction(anEvent.Type, aKey))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds the action once per distinct event type it lists; the Contains check stops an action
    /// with, say, two Tower events from being added twice.
    /// </summary>
    private static void RegisterAction(GameAction aGameAction)
    {
        if (aGameAction == null)
        {
            return;
        }
        foreach (GameEvent anEvent in aGameAction.eventsList)
        {
            if (!eventsDictionary.ContainsKey(anEvent.Type))
            {
                eventsDictionary[anEvent.Type] = new List<GameAction>();
            }
            if (!eventsDictionary[anEvent.Type].Contains(aGameAction))
            {
                eventsDictionary[anEvent.Type].Add(aGameAction);
            }
        }
    }
}
