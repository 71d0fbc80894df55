using UnityEngine;

/// <summary>
/// Turns weather particle objects on or off, and shows all effects only while MainSettings.CameraFX
/// is on.
/// </summary>
public class FXController : CachedMonoBehaviour
{
    [SerializeField]
    private GameObject allEffects;

    [SerializeField]
    private GameObject rain;

    [SerializeField]
    private GameObject snow;

    [SerializeField]
    private GameObject mist;

    [SerializeField]
    private GameObject ash;

    /// <summary>
    /// Starts unset, so the first frame applies CameraFX to all effects whatever their scene state.
    /// </summary>
    private bool? fXEnabled = null;

    public bool SnowState
    {
        get
        {
            return snow.activeSelf;
        }

        set
        {
            if (snow.activeSelf != value)
            {
                snow.SetActive(value);
            }
        }
    }

    public bool MistState
    {
        get
        {
            return mist.activeSelf;
        }

        set
        {
            if (mist.activeSelf != value)
            {
                mist.SetActive(value);
            }
        }
    }

    public bool RainState
    {
        get
        {
            return rain.activeSelf;
        }

        set
        {
            if (rain.activeSelf != value)
            {
                rain.SetActive(value);
            }
        }
    }

    public bool AshState
    {
        get
        {
            return ash.activeSelf;
        }

        set
        {
            if (ash.activeSelf != value)
            {
                ash.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Polls the setting each frame and touches allEffects on the first frame and when the value
    /// changes.
    /// </summary>
    private void Update()
    {
        if (MainSettings.CameraFX != fXEnabled)
        {
            fXEnabled = MainSettings.CameraFX;
            this.allEffects.SetActive(fXEnabled.Value);
        }
    }
}
