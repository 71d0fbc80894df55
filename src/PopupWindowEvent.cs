/*
 * Popup window event made of a window type plus whether the window opened or closed; by default it
 * is an opened building menu. Opening and closing the same window are different events, because
 * equality needs both fields to match. The text reads, for example, "[GameEvent: Type=PopupWindow]
 * IsOpen=False WindowType=PauseWindow".
 */
using UnityEngine;

[System.Serializable]
public class PopupWindowEvent : GameEvent
{
    public WindowTypes windowType;
    public bool isOpen = true;

    public PopupWindowEvent()
    {
        windowType = WindowTypes.BuildingMenu;
        isOpen = true;
    }

    /// <summary>
    /// The parameter has the same name as the field, hence the this qualifier below.
    /// </summary>
    public PopupWindowEvent(WindowTypes aWindowType, bool isOpen)
    {
        windowType = aWindowType;
        this.isOpen = isOpen;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.PopupWindow;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" IsOpen={0} WindowType={1}", isOpen, windowType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        PopupWindowEvent anEvent = aGameEvent as PopupWindowEvent;
        return anEvent != null && isOpen == anEvent.isOpen && windowType == anEvent.windowType;
    }

    public enum WindowTypes
    {
        BuildingMenu,
        TutorialDialog,
        TutorialHint,
        UpgradeScreenPanel,
        SkillUpgradeWindow,
        TowerUpgradeWindow,
        PauseWindow
    }
}
