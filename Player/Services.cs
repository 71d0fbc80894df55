// The start's part for the outside services: the options for the content server stand-in
// (stubs/ContentServer), and the service managers of the first scene.
using System;
using System.IO;
using UnityEngine;

public static partial class Program
{
	/// <summary>
	/// `--publish-content FOLDER VERSION` publishes the content of that listing version into the
	/// folder and exits (true); `--bundles URL` starts the game with bundles on, reading the listing at
	/// that URL.
	/// </summary>
	static bool ContentOptions(string[] args)
	{
		int publish = Array.IndexOf(args, "--publish-content");
		if (publish >= 0)
		{
			Console.WriteLine("Published " + ContentServer.Publish(args[publish + 1], int.Parse(args[publish + 2]),
				Path.Combine(AppContext.BaseDirectory, "Resources")));
			return true;
		}
		int bundles = Array.IndexOf(args, "--bundles");
		if (bundles >= 0)
		{
			Build.HasBundles = true;
			Build.BundlesListingUrl = args[bundles + 1];
		}
		return false;
	}

	/// <summary>The attribution and video managers, kept from the first scene on.</summary>
	static void BuildServices()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Managers/TuneScript"));
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Managers/EveryplayManager"));
	}
}
