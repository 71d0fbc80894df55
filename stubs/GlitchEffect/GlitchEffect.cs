// Stand-in for the glitch image effect's GlitchEffect component (outside library): nothing is
// rendered here, so it holds its switch and strength.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
	[Range(0f, 1f)]
	public float intensity;
}
