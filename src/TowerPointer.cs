/*
 * Bobbing pointer over a construction site or over the last built tower. Init takes the close
 * event from the action and chooses a target by construction type. When no target is found, or the
 * type is neither site nor tower, the pointer hides at once, which returns it to the pool. Unlike
 * the base Init, gameHelperPosition is used only as an offset above the tower.
 */
using UnityEngine;

using Holoville.HOTween;

public class TowerPointer : GameHelper
{
    public Transform geometry;

    public float tweenDuration = 0.5f;

    public Vector3 tweenOffset = Vector3.zero;

    public EaseType easeType = EaseType.EaseInOutSine;

	public override GameHelperTypes Type
    {
        get
        {
            return GameHelperTypes.TowerPointer;
        }
    }

    public override void Init(ShowGameHelperAction aShowGameHelperAction)
    {
        if (aShowGameHelperAction != null)
        {
            closeEvent = aShowGameHelperAction.closeEvent;
            switch (aShowGameHelperAction.constructionType)
            {
                case  ConstructionTypes.ConstructionSite:
                    ShowOnConstructionSite(aShowGameHelperAction);
                break;
                case  ConstructionTypes.Tower:
                    ShowOnTower(aShowGameHelperAction);
                break;
                default:
                    Hide();
                    break;
            }
        }
    }

    private void ShowOnConstructionSite(ShowGameHelperAction aShowGameHelperAction)
    {
        ConstructionSite aConstruction = null;
        // The site is chosen by falling through three options in order: the last freed site if
        // requested, then the first active site if requested, then the site at constructionIndex.
        if (aShowGameHelperAction.overLastFreed)
        {
            aConstruction = UIBuildingPanel.LastFreedConstructionSite;
        }
        if (aConstruction == null && aShowGameHelperAction.overFirstAvailable)
        {
            foreach (ConstructionSite aSite in GlobalManager.currentLocation.constructionSiteList)
            {
                if (aSite.GetActive())
                {
                    aConstruction = aSite;
                    break;
                }
            }
        }
        // The index has to be 0 or above and below the site count to be used.
        if (aConstruction == null && aShowGameHelperAction.constructionIndex >= 0 && aShowGameHelperAction.constructionIndex < GlobalManager.currentLocation.constructionSiteList.Count)
        {
            aConstruction = GlobalManager.currentLocation.constructionSiteList[aShowGameHelperAction.constructionIndex];
        }
        if (aConstruction != null)
        {
            // The chosen site's collider is enabled, and the pointer takes the site's position
            // with no offset.
            aConstruction.collider.enabled = true;
            transform.position = aConstruction.transform.position;
        }
        else
        {
            Hide();
        }
    }

    private void ShowOnTower(ShowGameHelperAction aShowGameHelperAction)
    {
        if (UIBuildingPanel.LastBuiltTower != null)
        {
            // Example: a tower at (4, 0, 2) with gameHelperPosition (0, 1.5, 0) puts the pointer
            // at (4, 1.5, 2).
            transform.position = UIBuildingPanel.LastBuiltTower.transform.position + (Vector3)aShowGameHelperAction.gameHelperPosition;
        }
        else
        {
            Hide();
        }
    }

    void Start()
    {
        // A relative Yoyo tween moves the geometry child from its rest position by tweenOffset and
        // back, without end, on unscaled time.
        HOTween.To(geometry, tweenDuration, new TweenParms().Prop("localPosition", tweenOffset, true).
            Loops(-1, LoopType.Yoyo).Ease(easeType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
}
