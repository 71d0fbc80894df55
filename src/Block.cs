using UnityEngine;

/// <summary>
/// Level-editor block: a top texture turned by quarter turns, a side texture and a rotation about
/// Y, all kept for the level's description.
/// </summary>
public class Block : MonoBehaviour
{
	public string topTexture;
	public int topQuarterTurns;
	public string sideTexture;

	public void Paint(string aTextureName, int aQuarterTurns)
	{
		topTexture = aTextureName;
		topQuarterTurns = ((aQuarterTurns % 4) + 4) % 4;
	}

	public void PaintSide(string aTextureName)
	{
		sideTexture = aTextureName;
	}

	public void SetRotation(float anAngle)
	{
		transform.localRotation = Quaternion.Euler(0f, anAngle, 0f);
	}
}
