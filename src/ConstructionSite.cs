using UnityEngine;

/// <summary>
/// Place a tower can be built on; an Obelisk site is also a swap target. The site's GameObject is
/// switched off while a tower stands on it.
/// </summary>
public class ConstructionSite : InteractiveObject
{
	public ConstructionTypes constructionType = ConstructionTypes.ConstructionSite;

	public override ConstructionTypes ConstructionType
	{
		get { return constructionType; }
	}
}
