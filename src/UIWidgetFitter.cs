using UnityEngine;

// <summary>
// Used to automatically make this screen element the same size as a UIWidget
// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIWidgetFitter : CachedMonoBehaviour
{
    public UIWidget widgetObject;

    BoxCollider boxCollider;
    public bool fitCollider = true;
    public bool RunOnlyOnce = true;

    void FitToWidget() {
	
        if(widgetObject == null)
            return;

        if (fitCollider && boxCollider != null)
            boxCollider.size = widgetObject.localSize;

	}

    new void Awake()
    {
        // Stays null if the collider is not a BoxCollider, and FitToWidget then skips resizing.
        boxCollider = collider as BoxCollider;

        if(widgetObject  == null)
            widgetObject = GetComponent<UIWidget>();

        FitToWidget();

    }

    void Update()
    {
        if(!RunOnlyOnce)
            FitToWidget();
    }
}
