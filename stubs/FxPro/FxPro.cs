// Stand-in for FxPro's FxPro component (outside library, a camera bloom and depth-of-field image
// effect): nothing is rendered here, so it is only switched on and off.
using UnityEngine;

public class FxPro : MonoBehaviour
{
}
