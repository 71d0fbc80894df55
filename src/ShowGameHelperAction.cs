/*
 * Spawns a pooled game helper of gameHelperType and passes this action to its Init, so the helper
 * can read the position and construction fields. HasEventOfType also matches the type of
 * closeEvent, so the action counts as listening for its close event.
 */
using UnityEngine;

[System.Serializable]
public class ShowGameHelperAction : GameAction
{
    public ConstructionTypes constructionType = ConstructionTypes.ConstructionSite;

    public int constructionIndex = -1;

    public GameEvent closeEvent;

    public GameHelperTypes gameHelperType = GameHelperTypes.TowerPointer;

    public SerializableVector3 gameHelperPosition = Vector3.zero;

    public bool overLastFreed = true;

    public bool overFirstAvailable = true;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.ShowGameHelper;
        }
    }

    public override bool HasEventOfType(GameEventTypes aGameEventType)
    {
        // A null closeEvent is skipped, and the check falls back to the trigger events in
        // eventsList.
        if (closeEvent != null && closeEvent.Type == aGameEventType)
        {
            return true;
        }
        
        return base.HasEventOfType(aGameEventType);
    }

    protected override void Action()
    {
       GameHelper gameHelper = PoolManager.Spawn(gameHelperType);
       // Init runs only when the pool returns a helper.
       if (gameHelper != null)
       {
           gameHelper.Init(this);
       }
    }
}
