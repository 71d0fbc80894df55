using UnityEngine;

public class LocalFXController : CachedMonoBehaviour {
    [SerializeField]
    private GameObject effectObject;

    private bool fXEnabled;

    void Update() {
        // Acts only on changes. If CameraFX is off at start, the object keeps its scene state.
        if (MainSettings.CameraFX != fXEnabled) {
            fXEnabled = MainSettings.CameraFX;
            effectObject.SetActive(fXEnabled);
        }
    }
}
