/*
 * Shows or hides the tutorial panel's block screen and then sets the game's pause state. When
 * showing, the action passes itself to the panel, which can then read showType, targetPanel and
 * the background flags.
 */
using UnityEngine;

[System.Serializable]
public class BlockScreenAction : GameAction
{
    public enum ShowType
    {
        Default,
        Below,
        BelowAll,
        Above,
        AboveAll
    }

    public ShowType showType = ShowType.Default;
    public UIPanelType targetPanel;
    public bool hasDarkenedBackground = false;
    public bool hasLockedBackground = false;
    public bool isGamePaused = false;

    public bool show = true;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.BlockScreen;
        }
    }

    protected override void Action()
    {
        UITutorialPanel panel = UIManager.GetPanel<UITutorialPanel>();

        if (panel == null)
        {
            // With no tutorial panel the method returns before the pause call, so the pause state
            // stays as it was.
            return;
        }

        if (show)
        {
            panel.ShowBlockScreen(this);
        }
        else
        {
            panel.HideBlockScreen();
        }

        // Runs on hide as well as show, so a hide action with isGamePaused false also resumes the
        // game.
        GameManager.PauseGame(isGamePaused);

    }
}
