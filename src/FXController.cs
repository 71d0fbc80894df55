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
    /// Starts false, so all effects stay in their scene state until the first frame where CameraFX
    /// is true.
    /// </summary>
    private bool fXEnabled = false;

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
    /// Polls the setting each frame and touches allEffects only when the value changes.
    /// </summary>
    private void Update()
    {
        if (MainSettings.CameraFX != fXEnabled)
        {
            fXEnabled = MainSettings.CameraFX;
            this.allEffects.SetActive(fXEnabled);
        }
    }
}
