using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world for each test, started as the Player starts it.</summary>
public abstract class World : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "td-tests-" + Guid.NewGuid().ToString("N"));

	protected World()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The game's state is static: a new process starts it afresh.
		SetStatic(typeof(GameManager), "gameState", GameManager.GameState.MainMenu);
		SetStatic(typeof(GameManager), "isLevelStarted", false);
		SetStatic(typeof(GameManager), "isLoadingLevel", false);
		SetStatic(typeof(GameManager), "isLoadingMainMenu", false);
		SetStatic(typeof(GameManager), "lastLoadedLevelInfo", null);
		ForgetProfiles();
		Program.Start(dataPath);
	}

	/// <summary>Forgets the loaded profiles, as a new process would.</summary>
	protected static void ForgetProfiles()
	{
		SetStatic(typeof(ProfileManager), "isLoaded", false);
		SetStatic(typeof(ProfileManager), "currentProfile", null);
		SetStatic(typeof(ProfileManager), "currentProfileIndex", -1);
	}

	static void SetStatic(Type aType, string aField, object aValue)
	{
		aType.GetField(aField, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, aValue);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
		}
	}

	public void Dispose()
	{
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}
}
