/*
 * Holds the settings of a tutorial dialog: anchor sides, offsets and sizes for the billet, sheet,
 * roll, header, description and image, plus the continue, restart and quit buttons. Each text is
 * named by a group name and a keyword, both empty by default. Sizes and offsets are stored as
 * serializable vectors, set here from Vector2 and Vector3 values. After deserialization, null
 * billet values are replaced with the same defaults the field initializers use.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class ShowDialogAction : TutorialAction
{
    public bool hasRestartButton = false;
    public bool hasQuitButton = false;

    public UIAnchor.Side windowLayout = UIAnchor.Side.Center;
    public SerializableVector2 windowOffset = Vector2.zero;

    public SerializableVector2 billetOffset = new Vector2(0f, 0f);
    
    public SerializableVector2 billetSize = new Vector2(1900f, 1150f);
    
    public SerializableVector2 sheetWindowOffset = new Vector2(-380f, 25f);
    
    public SerializableVector2 sheetWindowSize = new Vector2(900f, 800f);
    
    public SerializableVector2 rollWindowOffset = new Vector2(450f, 0f);
    
    public SerializableVector2 rollWindowSize = new Vector2(800f, 900f);

    public UIAnchor.Side headerLayout = UIAnchor.Side.TopLeft;
    public SerializableVector2 headerOffset = new Vector2(350f, 0f);
    public SerializableVector2 headerBackgroundSize = new Vector2(930f, 202f);
    public string headerTextGroupName = string.Empty;
    public string headerTextKeyWord = string.Empty;

    public string descriptionTextGroupName = string.Empty;
    public string descriptionTextKeyWord = string.Empty;

    public UIAnchor.Side imageLayout = UIAnchor.Side.Center;
    public SerializableVector2 imageOffset = new Vector2(0f, 0f);
    public SerializableVector2 imageSize = new Vector2(600f, 600f);
    public string imageSpriteName = "Goblin";

    public UIAnchor.Side buttonsLayout = UIAnchor.Side.BottomRight;

    public bool hasContinueButton = true;
    public SerializableVector3 buttonContinueOffset = new Vector3(0f, 0f, 0f);
    public SerializableVector3 buttonRestartOffset = new Vector3(-250f, 0f, 0f);
    public SerializableVector3 buttonQuitOffset = new Vector3(-500f, 0f, 0f);

    public SerializableVector2 headerLabelSize = new Vector2(72, 72);
    public int headerLabelLineWidth = 650;

    public UIAnchor.Side descriptionLayout = UIAnchor.Side.TopLeft;
    public SerializableVector2 descriptionOffset = new Vector2(75, -150);
    public SerializableVector2 descriptionLabelSize = new Vector2(64f, 64f);
    public int descriptionLabelLineWidth = 760;

    public ShowDialogAction()
    {
        // Marks the dialog panel as the target and queues the action. The hint action sets
        // putInQueue false instead.
        panelType = TutorialPanelTypes.UITutorialDialog;
        putInQueue = true;
    }

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.ShowDialog;
        }
    }

    [OnDeserializedAttribute]
    protected override void OnDeserializedObject(StreamingContext context)
    {
        // The base call runs first and rebuilds performRegions before the dialog's own defaults
        // are applied.
        base.OnDeserializedObject(context);

        // These defaults repeat the field initializers, so when one is changed the other must
        // change with it.
        if (billetOffset == null)
        {
            billetOffset = new Vector2(0f, 0f);
        }

        if (billetSize == null)
        {
            billetSize = new Vector2(1900f, 1150f);
        }
    }
}
