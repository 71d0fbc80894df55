/*
 * Instantiates the UI prefab named by prefabName, if ResourcesManager returns one, and then
 * destroys its own game object.
 */
using UnityEngine;


public class UIPrefabLoader : MonoBehaviour
{
    public string prefabName;

    void Awake()
    {
        GameObject targetPrefab = ResourcesManager.GetUiPrefabs(prefabName);
        if(targetPrefab != null)  
            Instantiate(targetPrefab);

        //destroy itself
        Destroy(gameObject);
    }
}
