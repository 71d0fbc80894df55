/*
 * Runs each action named in gameActionKeyList through its direct Do(), which skips that action's
 * event, level and count checks. Keys with no registered action are skipped. CanPerformAction
 * reports whether a key is in the list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MultiAction : GameAction
{
    public List<string> gameActionKeyList = new List<string>();

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.MultiAction;
        }
    }

    public override bool CanPerformAction(string aUniqueKey)
    {
        return gameActionKeyList.Contains(aUniqueKey);
    }

    protected override void Action()
    {
        // Actions run in list order, and each finishes before the next starts.
        foreach (string gameActionName in gameActionKeyList)
        {
            if (GameEventManager.HasGameAction(gameActionName))
            {
                GameEventManager.GetGameAction(gameActionName).Do();
            }
        }
    }
}
