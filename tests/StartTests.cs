/*
 * Checks the bootstrap scene's startup, quit and retry paths from the fresh world that World
 * starts for each test.
 */
using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void BootstrapClearsStateAndLoadsMainMenuOneFrameAfterStart()
	{
		var bootstrap = Object.FindObjectOfType<MainBootstrap>();
		bootstrap.stateLabel.text = "old";

		// The first frame clears the label and the error panel but stays in Bootstrap; the second
		// loads MainMenu, and the bootstrap object is destroyed.
		Engine.Step();
		Assert.False(bootstrap.errorPanel.activeSelf);
		Assert.True(string.IsNullOrEmpty(bootstrap.stateLabel.text));
		Assert.Equal("Bootstrap", Application.loadedLevelName);

		Engine.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(bootstrap == null);
	}

	[Fact]
	public void EscapeQuitsThroughOnQuit()
	{
		Program.Execute("key Escape");

		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void RetryRunsStartAgain()
	{
		var bootstrap = Object.FindObjectOfType<MainBootstrap>();
		bootstrap.errorPanel.SetActive(true);

		bootstrap.OnRetry();

		Assert.False(bootstrap.errorPanel.activeSelf);
	}
}
