// The start: plays Unity's part for the game's scripts. It builds each scene's root objects (the
// scenes are not written as files), feeds the typed input to the engine stand-in, runs the frame
// loop and prints the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (ContentOptions(args))
		{
			return 0;
		}
		int secondsIndex = Array.IndexOf(args, "--seconds");
		float seconds = secondsIndex >= 0 ? float.Parse(args[secondsIndex + 1]) : 10f;

		Engine.Logged += Console.WriteLine;
		Engine.Stepped += LogFrame;
		Start(Path.Combine(AppContext.BaseDirectory, "PersistentData"));

		List<string> commands = Console.IsInputRedirected ? ReadAll(Console.In) : null;
		if (commands != null && commands.Count == 0)
		{
			commands.Add("wait " + seconds.ToString(CultureInfo.InvariantCulture));
		}
		IEnumerable<string> input = commands ?? ReadInteractive();
		foreach (string line in input)
		{
			if (Engine.HasQuit)
			{
				break;
			}
			Execute(line);
		}
		if (Engine.HasQuit)
		{
			Console.WriteLine("Application quit");
		}
		return 0;
	}

	/// <summary>Resets the engine stand-in, registers the scenes and loads the first one.</summary>
	public static void Start(string persistentDataPath)
	{
		Engine.Reset(persistentDataPath);
		Engine.RegisterScene("Bootstrap", BuildBootstrap);
		Engine.RegisterScene("MainMenu", BuildMainMenu);
		Engine.RegisterScene("Loading", () => { });
		RegisterLevels();
		Engine.LoadFirstScene("Bootstrap");
	}

	/// <summary>Carries out one typed command.</summary>
	public static void Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Step();
				break;
			case "click":
				Click(string.Join(" ", words.Skip(1)));
				break;
			case "tap":
			case "press":
			case "move":
			case "release":
				Touch(words[0], words);
				break;
			case "quit":
				Application.Quit();
				Engine.Step();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	/// <summary>An NGUI click on the active object of that name or path.</summary>
	static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Console.WriteLine("No active object " + name);
			return;
		}
		UICamera.Click(target);
		Engine.Step();
	}

	static string shownPanels = "";

	/// <summary>Prints what the frame changed: the panels shown, the top screen's content, the tutorial.</summary>
	static void LogFrame()
	{
		List<UIBasePanel> shown = UnityEngine.Object.FindObjectsOfType(typeof(UIBasePanel)).Cast<UIBasePanel>()
			.Where(p => p.IsShown).OrderBy(p => p.Depth).ToList();
		LogPanels(shown);
		LogScreens(shown.LastOrDefault());
		LogTutorial();
	}

	/// <summary>Prints the shown panels, bottom to top, whenever they change.</summary>
	static void LogPanels(List<UIBasePanel> aShownPanels)
	{
		string panels = string.Join(", ", aShownPanels.Select(p => p.PanelType.ToString()));
		if (panels != shownPanels)
		{
			shownPanels = panels;
			Console.WriteLine("Panels shown: " + (panels.Length > 0 ? panels : "none"));
		}
	}

	static List<string> ReadAll(TextReader reader)
	{
		return reader.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
	}

	static IEnumerable<string> ReadInteractive()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			yield return line;
		}
	}

	#region Scenes

	static void BuildBootstrap()
	{
		BuildServices();
		var root = new GameObject("Bootstrap");
		var errorPanel = new GameObject("ErrorPanel");
		errorPanel.transform.parent = root.transform;
		var errorLabel = new GameObject("ErrorLabel").AddComponent<UILabel>();
		errorLabel.transform.parent = errorPanel.transform;
		var stateLabel = new GameObject("StateLabel").AddComponent<UILabel>();
		stateLabel.transform.parent = root.transform;

		root.SetActive(false);
		var bootstrap = root.AddComponent<MainBootstrap>();
		bootstrap.errorPanel = errorPanel;
		bootstrap.errorLabel = errorLabel;
		bootstrap.stateLabel = stateLabel;
		root.SetActive(true);
	}

	/// <summary>The main camera, the GameManager and the UI.</summary>
	static void BuildMainMenu()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		new GameObject("GameManager").AddComponent<GameManager>();

		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/UIManager"));
	}

	#endregion
}
