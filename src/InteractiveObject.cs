/*
 * Pressing down shows the building panel for this object; releasing hides it only when the panel
 * is in hold-and-release mode.
 */
using UnityEngine;

public abstract class InteractiveObject : CachedMonoBehaviour
{
    public abstract ConstructionTypes ConstructionType { get; }
    protected virtual void OnPress(bool isDown)
    {
        if (isDown)
        {
            UIBuildingPanel.Show(this);
        }
        else
        {
            if (UIBuildingPanel.IsHoldAndReleaseMode)
            {
                UIBuildingPanel.Hide(true);
            }
        }

    }
}
