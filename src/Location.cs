using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's map: its construction sites, resource fields, sealings, waves and win rule. It
/// makes itself GlobalManager.currentLocation on Awake, before LevelController.Start reads it.
/// </summary>
public class Location : MonoBehaviour
{
	public const string GROUND_TAG = "Ground";

	public List<ConstructionSite> constructionSiteList = new List<ConstructionSite>();
	public List<ResourceField> resourceFieldList = new List<ResourceField>();
	public List<Sealing> sealingList = new List<Sealing>();
	public List<Wave> waveList = new List<Wave>();
	public WinController winController = new WinController();

	void Awake()
	{
		GlobalManager.currentLocation = this;
	}
}
