/*
 * Turns on or off the colliders of the current location's interactive objects of one construction
 * kind, so those objects can or cannot be clicked. Nothing happens when no location is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BlockConstructionAction : GameAction
{
    public bool unblock = false;

    public ConstructionTypes constructionType = ConstructionTypes.ConstructionSite;

    public override GameActionTypes Type
    {
        get
        {
            return GameActionTypes.BlockConstruction;
        }
    }

    protected override void Action()
    {
        if (GlobalManager.currentLocation != null)
        {
            // The matching list is copied into this local list, and the loop below works on that
            // copy.
            List<InteractiveObject> interactiveObjectList = new List<InteractiveObject>();
            switch (constructionType)
            {
                case ConstructionTypes.ConstructionSite:
                    interactiveObjectList.AddRange(GlobalManager.currentLocation.constructionSiteList.ToArray());
                    break;
                case ConstructionTypes.ResourceField:
                    interactiveObjectList.AddRange(GlobalManager.currentLocation.resourceFieldList.ToArray());
                    break;
                case ConstructionTypes.Sealing:
                    interactiveObjectList.AddRange(GlobalManager.currentLocation.sealingList.ToArray());
                    // A ConstructionTypes value without a case leaves the list empty, so no
                    // collider changes.
                    break;
            }
            for (int i = 0; i < interactiveObjectList.Count; i++)
            {
                // The collider's enabled state equals unblock, so with the default false every
                // object of the chosen kind loses its collider.
                interactiveObjectList[i].collider.enabled = unblock;
            }
        }
    }
}
