using UnityEngine;

/// <summary>
/// Level-editor parents: props being placed wait under a temporary parent, out of the level's own
/// objects.
/// </summary>
public static class ParentManager
{
	private const string TEMP_PARENT_NAME = "TempProps";

	private static Transform tempParent;

	public static void SetTempParent(BaseProp aProp)
	{
		if (aProp == null)
		{
			return;
		}

		if (tempParent == null)
		{
			tempParent = new GameObject(TEMP_PARENT_NAME).transform;
		}
		aProp.transform.parent = tempParent;
	}
}
