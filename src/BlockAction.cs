/*
 * Blocks every action key in gameActionKeyList through GameEventManager, or unblocks them all when
 * unblock is set. CanPerformAction reports whether a key is in that list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BlockAction : GameAction
{
    public List<string> gameActionKeyList = new List<string>();
    public bool unblock = false;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.BlockAction;
        }
    }

    public override bool CanPerformAction(string aUniqueKey)
    {
        return gameActionKeyList.Contains(aUniqueKey);
    }

    protected override void Action()
    {
        foreach (string key in gameActionKeyList)
        {
            // The unblock flag is checked on every key, so each run either blocks all listed keys
            // or unblocks all of them.
            if (unblock)
            {
                GameEventManager.UnblockAction(key);
            }
            else
            {
                GameEventManager.BlockAction(key);
            }
        }
    }
}
