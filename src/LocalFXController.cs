using UnityEngine;

public class LocalFXController : CachedMonoBehaviour {
    [SerializeField]
    private GameObject effectObject;

    private bool? fXEnabled;

    void Update() {
        // Acts on the first frame, whatever the object's scene state, then only on changes.
        if (MainSettings.CameraFX != fXEnabled) {
            fXEnabled = MainSettings.CameraFX;
            effectObject.SetActive(fXEnabled.Value);
        }
    }
}
