using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

#if UNITY_EDITOR
using System;
#endif
#if UNITY_EDITOR
#endif

[System.Serializable]
public abstract class TutorialAction : GameAction
{
    public List<string> onShowActionList = new List<string>();
    public List<string> onHideActionList = new List<string>();
    public bool putInQueue;
    public bool clearScreenOnShow;
    public bool showOverAllScreens;
    public float showDelay;
    protected TutorialPanelTypes panelType;

    protected TutorialAction()
    {
    }

    public override bool CanPerformAction(string aUniqueKey)
    {
        return onShowActionList.Contains(aUniqueKey) || onHideActionList.Contains(aUniqueKey);
    }

    protected override void Action()
    {
        UITutorialPanel aTutorialPanel = UIManager.GetPanel<UITutorialPanel>();
        if (aTutorialPanel == null)
        {
            return;
        }
        if (clearScreenOnShow)
        {
            aTutorialPanel.ClearQueue();
            aTutorialPanel.HideAllShownElements();
        }
        aTutorialPanel.ShowOverAllScreens(showOverAllScreens);
        if (putInQueue)
        {
            switch (doMode)
            {
                case  GameAction.DoMode.ByEvent:
                    aTutorialPanel.PutPanelLast(panelType, this);
                    break;
                case  GameAction.DoMode.Direct:
                    aTutorialPanel.PutPanelFirst(panelType, this);
                    break;
            }
        }
        else
        {
            aTutorialPanel.GetPanel(panelType).Show(this);
        }
    }
}
