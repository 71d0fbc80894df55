/*
 * Copies an assigned bone's world position and rotation onto this object every frame; it does
 * nothing while no bone is set.
 */
using UnityEngine;

public class ShipPassenger : CachedMonoBehaviour {

    public Transform rootBone;
	
	// Update is called once per frame
	void Update () {
        if (rootBone == null)
        { 
        
            return;
        }
        
        transform.position = rootBone.position;
        transform.rotation = rootBone.rotation;
	}
}
