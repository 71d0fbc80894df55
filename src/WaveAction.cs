/*
 * Game action that controls the current level's waves according to actionType: it pauses them,
 * resumes them, or summons the next wave.
 */
using UnityEngine;

[System.Serializable]
public class WaveAction : GameAction
{
    public ActionTypes actionType;

    public WaveAction()
    {
    }

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.Wave;
        }
    }

    protected override void Action()
    {
        // Does nothing when there is no current level controller or it has no wave controller, so
        // a wave action fired outside a level has no effect.
        if ((GlobalManager.currentLevelController != null) && (GlobalManager.currentLevelController.waveController != null))
        {
            switch (actionType)
            {
                case  ActionTypes.Pause:
                    GlobalManager.currentLevelController.waveController.paused = true;
                    break;
                case  ActionTypes.Unpause:
                    GlobalManager.currentLevelController.waveController.paused = false;
                    break;
                case  ActionTypes.SummonNextWave:
                    GlobalManager.currentLevelController.waveController.SummonNextWave();
                    break;
            }
        }
    }

    public enum ActionTypes
    {
        Pause,
        Unpause,
        SummonNextWave
    }
}
