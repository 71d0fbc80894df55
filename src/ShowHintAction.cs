/*
 * Holds the settings of a tutorial hint: an optional close timer, a single close event and a list
 * of close events, and the anchor side, offsets and sizes of the window and label. The label text
 * is named by a group name and a keyword. The constructor targets the hint panel and does not
 * queue the action. HasEventOfType matches the close event, any event in the close list, or a
 * trigger event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class ShowHintAction : TutorialAction
{
    public bool hasTimer = false;

    public float timeToClose = 0f;

    public GameEvent closeEvent;
    public List<GameEvent> closeEventList = new List<GameEvent>();

    public bool isWindowShown = true;

    public UIAnchor.Side windowLayout = UIAnchor.Side.Center;
    public SerializableVector2 windowRelativeOffset = Vector2.zero;
    public SerializableVector3 windowOffset = Vector3.zero;
    public SerializableVector2 windowSize = new Vector2(750f, 200f);

    public UIAnchor.Side labelLayout = UIAnchor.Side.TopLeft;
    public SerializableVector2 labelRelativeOffset = Vector2.zero;
    public SerializableVector3 labelOffset = new Vector3(45f, -30f, -1f);
    public SerializableVector2 labelSize = new Vector2(64f, 64f);
    public int labelLineWidth = 675;
    public string labelTextGroupName = string.Empty;
    public string labelTextKeyWord = string.Empty;

    public ShowHintAction()
    {
        panelType = TutorialPanelTypes.UITutorialHint;
        // Unlike the dialog, a hint is not queued.
        putInQueue = false;
    }

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.ShowHint;
        }
    }

    public override bool HasEventOfType(GameEventTypes aGameEventType)
    {
        if (closeEvent != null && closeEvent.Type == aGameEventType)
        {
            return true;
        }

        // This loop reads closeEventList without a null check, so OnDeserializedObject replaces a
        // null list with an empty one.
        foreach (GameEvent @event in closeEventList)
        {
            if (@event.Type == aGameEventType)
            {
                return true;
            }
        }

        return base.HasEventOfType(aGameEventType);
    }

    [OnDeserializedAttribute]
    protected override void OnDeserializedObject(StreamingContext context)
    {
        base.OnDeserializedObject(context);

        if (closeEventList == null)
        {
            // An empty list means only closeEvent and the trigger events are matched.
            closeEventList = new List<GameEvent>();
        }
    }
}
