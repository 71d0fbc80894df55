using UnityEngine;

/// <summary>
/// Obstacle over a construction site; paying its cost removes it and opens the site.
/// </summary>
public class Sealing : InteractiveObject
{
	public int cost;
	public ConstructionSite constructionSite;

	public override ConstructionTypes ConstructionType
	{
		get { return ConstructionTypes.Sealing; }
	}

	/// <summary>
	/// Sent by the building panel's Sealing button; nothing happens while the gold is short.
	/// </summary>
	void OnSeal()
	{
		LevelController levelController = GlobalManager.currentLevelController;
		if (levelController == null || levelController.gold < cost)
		{
			return;
		}

		levelController.gold -= cost;
		gameObject.SetActive(false);
		if (constructionSite != null)
		{
			constructionSite.gameObject.SetActive(true);
		}
	}
}
